using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Texts of the current language for I18nTextTranslator, read from Resources/I18n/&lt;code&gt;, one
/// "id=text" a line. Starts in German ("de").
/// </summary>
public static class I18n
{
    public static Dictionary<string, string> Fields = new Dictionary<string, string>();
    private static string language;

    static I18n()
    {
        LoadLanguage("de");
    }

    public static void LoadLanguage(string code)
    {
        TextAsset file = Resources.Load<TextAsset>("I18n/" + code);
        language = code;
        Fields = new Dictionary<string, string>();
        foreach (string line in file.text.Split('\n'))
        {
            int separator = line.IndexOf('=');
            if (separator > 0)
            {
                Fields[line.Substring(0, separator).Trim()] = line.Substring(separator + 1).Trim();
            }
        }
    }

    public static string GetLanguage()
    {
        return language;
    }

    public static string GetCurrentLanguage()
    {
        return language;
    }
}
