/*
 * Sets this object's Text from the I18n table by TextId, both at Start and whenever reloadText is
 * called. The id "ISOCode" shows I18n's current language code instead of a table entry. An empty
 * or null id, or a missing Text component, leaves the text as it is.
 */
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

public class I18nTextTranslator : MonoBehaviour
{
    public string TextId;

    // Start is called before the first frame update
    void Start()
    {
        if (TextId != null && TextId != "")
        {
            UnityEngine.UI.Text textField = GetComponent<Text>();
            if (textField != null )
            {
                if (TextId == "ISOCode")
                {
                    textField.text = I18n.GetLanguage();
                }
                else
                {
                    textField.text =  I18n.Fields[TextId];
                }
            }
        }
    }

    /// <summary>
    /// Repeats Start's lookup, so an existing label can be refreshed at any time, for example after
    /// I18n's language changes.
    /// </summary>
    public void reloadText()
    {
        if (TextId != null && TextId != "")
        {
            Debug.Log("TextId = " + TextId);
            UnityEngine.UI.Text textField = GetComponent<Text>();
            if (textField != null )
            {
                if (TextId == "ISOCode")
                {
                    textField.text = I18n.GetLanguage();
                }
                else
                {
                    textField.text =  I18n.Fields[TextId];
                }
            }
        }
    }
}
