/*
 * Serializable holder for two string arrays: organ names and organ descriptions.
 */
using System;

[Serializable]
class infoTexts {
    public string[] organName;
    public string[] organDescription;
}
