using UnityEngine;

/// <summary>
/// Toggles the active state of an gameobject.
/// </summary>
public class ActiveStateToggler : MonoBehaviour
{
    public void ToggleActive() {
        // Flips only this object's own flag; parent objects keep their state.
        gameObject.SetActive(!gameObject.activeSelf);
    }
}
