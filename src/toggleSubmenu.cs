/*
 * Switches the submenu GameObject between active and inactive on each toggleMenu call.
 */
using UnityEngine;

public class toggleSubmenu : MonoBehaviour
{
    public GameObject submenu;
    public void toggleMenu()
    {
        if (submenu.activeSelf)
        {
            submenu.SetActive(false);
        }
        else
        {
            submenu.SetActive(true);
        }
    }

}
