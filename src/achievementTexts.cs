/*
 * Holds the achievement strings read from JSON, in order of achievement number.
 */
using UnityEngine;

internal class achievementTexts
{
    public string[] texts;
}
