/*
 * Resets the app's static state, then starts it and returns a Player that tests drive with text
 * commands such as "click name" and "type text". Start gives each run a new temporary preferences
 * file, while keepData leaves Folder and PlayerPrefs.FilePath as the previous Start set them.
 * Registered and RegisterAnother are fixed command sequences built on Start, and the lookups all
 * go through Player.Find.
 */
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The scripts keep static state (GameManager.Instance, currentUser, OnVariableChange), so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the app through the example's scene, with its own preferences file, as a new process would.</summary>
public static class App
{
    /// <summary>
    /// The temporary folder of the last fresh Start. A keepData start reuses it, so the earlier
    /// run's preferences path stays in force.
    /// </summary>
    public static string Folder;

    public static Player Start(FeatureLevel level = FeatureLevel.SmartphoneOnly, bool keepData = false)
    {
        if (!keepData)
        {
            Folder = Path.Combine(Path.GetTempPath(), "frog-tests", Guid.NewGuid().ToString("N"));
            PlayerPrefs.FilePath = Path.Combine(Folder, "PlayerPrefs.json");
        }
        // Discards log output so that tests which check text are not flooded with logs.
        Debug.Output = TextWriter.Null;
        const BindingFlags statics = BindingFlags.Static | BindingFlags.NonPublic;
        // These statics are non-public and survive from one test to the next in the same process,
        // so each is reset by reflection. Clearing OnVariableChange drops listeners that belong to
        // objects of an earlier test.
        typeof(GameManager).GetField("OnVariableChange", statics).SetValue(null, null);
        typeof(GameManager).GetField("m_currentUser", statics).SetValue(null, new User(null, -999));
        typeof(GameManager).GetField("m_featureLevel", statics).SetValue(null, level);
        typeof(informationHandler).GetField("vibrateOnClose", statics).SetValue(null, false);
        // Tests compare German texts, such as "Distanz", so the "de" language is loaded before
        // each start.
        I18n.LoadLanguage("de");
        return new Player(level);
    }

    public static Player Registered(string name = "Anna", FeatureLevel level = FeatureLevel.SmartphoneOnly)
    {
        Player player = Start(level);
        player.Do("click toRegister");
        player.Do("type " + name);
        player.Do("click confirmRegister");
        return player;
    }

    /// <summary>From the main menu: logs out and registers another profile.</summary>
    public static string RegisterAnother(Player player, string name)
    {
        player.Do("click toStartPage");
        player.Do("click toRegister");
        player.Do("type " + name);
        return player.Do("click confirmRegister");
    }

    public static GameObject Find(string name) => Player.Find(name);

    public static GameController Controller => Get<GameController>("GameController");

    public static string Text(string name) => Find(name).GetComponent<Text>().text;

    public static T Get<T>(string name) => Find(name).GetComponent<T>();

    /// <summary>
    /// If "AllUsers" was never set, GetString gives "" and the stub's FromJson returns null for an
    /// empty string, so this gives null rather than an empty list.
    /// </summary>
    public static UserList Stored() => JsonUtility.FromJson<UserList>(PlayerPrefs.GetString("AllUsers"));
}
