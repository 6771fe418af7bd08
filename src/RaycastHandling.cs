/*
 * Returns its own GameObject when isMasterObject is set, otherwise the assigned masterObject.
 */
using UnityEngine;

public class RaycastHandling : MonoBehaviour
{
    public bool isMasterObject;
    public GameObject masterObject;

    public GameObject getMaster()
    {
        if (isMasterObject)
            return gameObject;
        return masterObject;
    }
}
