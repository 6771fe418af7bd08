/*
 * Sets one login-list button's label; Login_Userlist passes each user's name.
 */
using UnityEngine;
using UnityEngine.UI;

public class Login_Button : MonoBehaviour
{
    public Text myText;
    public void SetText(string textString)
    {
        myText.text = textString;
    }
}
