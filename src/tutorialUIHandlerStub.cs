using UnityEngine;

//For architecture Test
//Stub for testing

public class tutorialUIHandlerStub : MonoBehaviour
{
    /// <summary>
    /// Has the same signature as tutorialUIHandler.setOrganCheckedTrue, so it can replace it in
    /// tests. It does nothing.
    /// </summary>
    public void setOrganCheckedTrue(string s)
    {
    }

}
