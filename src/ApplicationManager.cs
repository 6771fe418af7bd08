using UnityEngine;

/// <summary>
/// Holds an Quit method. used by an button onclick component, since
/// there is no _good_ way to call an exit app netho with an nonnull
/// scope method.
/// :(
/// This is not really to good to maintain. 
/// </summary>
public class ApplicationManager : MonoBehaviour
{
    public void Quit() {
        // Application.Quit is ignored inside the Unity editor; only built players close.
        Application.Quit();
    }
}
