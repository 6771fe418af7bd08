// The host's part of Unity: starts the scene, runs the frame loop, hands typed commands to the UI and
// the 3D scene, and prints the screen as text.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using Vuforia;

/// <summary>
/// Runs all game time through Host.Frame with one fixed step, so the effects of a command show only
/// after frames have run; the screen text comes from walking the active hierarchy.
/// </summary>
public class Player
{
    /// <summary>
    /// Every Host.Frame call gets this fixed step of 1/60 second, whether it comes from Run, Tap or
    /// Drag, so one second of game time is about 60 frames.
    /// </summary>
    const float FrameTime = 1f / 60;

    /// <summary>
    /// Host and Vuforia state are reset before loading, so the scene is built on empty state.
    /// Scene.Build runs between BeginLoad and EndLoad. Three seconds of frames then run before the
    /// constructor returns, so the first Screen call already shows their effects.
    /// </summary>
    public Player(FeatureLevel level)
    {
        Host.Reset();
        VuforiaRuntime.Reset();
        Host.BeginLoad();
        Scene.Build(level);
        Host.EndLoad();
        Run(3);
    }

    /// <summary>
    /// Program's read loop checks this after each command and stops reading once a quit has been
    /// requested.
    /// </summary>
    public bool Quit => Host.QuitRequested;

    /// <summary>Runs the frames of some seconds of game time, about 60 a second.</summary>
    public void Run(float seconds)
    {
        // The quit flag is checked before each frame, so a quit request ends the run early. The
        // frame count is the seconds divided by the step, rounded up: Run(3) gives about 180
        // frames, and zero or negative seconds give none.
        for (int i = 0; i < Math.Ceiling(seconds / FrameTime) && !Host.QuitRequested; i++) Host.Frame(FrameTime);
    }

    /// <summary>
    /// Depth-first and pre-order: the object itself, then the subtree of each child in transform
    /// order. Inactive objects are included here and filtered out by Active.
    /// </summary>
    static IEnumerable<GameObject> Tree(GameObject go) =>
        new[] { go }.Concat(go.transform.Cast<Transform>().SelectMany(t => Tree(t.gameObject)));

    /// <summary>Every active object, in the order of the hierarchy.</summary>
    public static IEnumerable<GameObject> Active() =>
        Host.Roots.SelectMany(Tree).Where(g => g.activeInHierarchy);

    /// <summary>
    /// Names repeat in this scene (several toMainMenu buttons, for example), so the first active
    /// match in hierarchy order wins. Returns null when nothing matches.
    /// </summary>
    public static GameObject Find(string name) => Active().FirstOrDefault(g => g.name == name);

    /// <summary>
    /// Text of the first Text on the object or its children, or null when there is none; Click uses
    /// it so that a button can be named by its caption.
    /// </summary>
    static string Label(GameObject go) => go.GetComponentInChildren<Text>()?.text;

    /// <summary>Carries out one command, then runs at least one more second of game time.</summary>
    public string Do(string line)
    {
        // The line is split only at the first space, so "type" keeps the spaces in its text and
        // "click setRotationDirection left" keeps the full button name as its argument.
        string[] words = line.Trim().Split(' ', 2);
        string argument = words.Length > 1 ? words[1].Trim() : "";
        string answer = null;
        switch (words[0])
        {
            case "click": answer = Click(argument); break;
            case "type":
                // The text goes into the first active InputField in hierarchy order, whatever its
                // name, and is written straight into its text.
                InputField field = Active().Select(g => g.GetComponent<InputField>()).FirstOrDefault(f => f != null);
                if (field == null) answer = "no input field";
                else field.text = argument;
                break;
            case "tap": answer = Tap(argument); break;
            case "drag":
                // The argument must be two numbers separated by one space, parsed with the
                // invariant culture so that "1.5" reads the same under any locale; fewer than two
                // parts, or a part that is not a number, throws out of Do.
                string[] d = argument.Split(' ');
                Drag(float.Parse(d[0], CultureInfo.InvariantCulture), float.Parse(d[1], CultureInfo.InvariantCulture));
                break;
            // The 1.1 seconds after the switch still follow, so "wait 2" runs about 3.1 seconds of
            // game time in all.
            case "wait": Run(float.Parse(argument, CultureInfo.InvariantCulture)); break;
            case "": return "";
            default: answer = "unknown command: " + words[0]; break;
        }
        // Every non-empty command, known or not, ends with these frames. The answer, if there is
        // one, is printed as a line above the screen text.
        Run(1.1f);
        return (answer != null ? answer + "\n" : "") + Screen();
    }

    string Click(string name)
    {
        // A match by object name or by caption counts only if the object has an enabled,
        // interactable Button or Toggle, so a button that Screen shows as "(locked)" gives "no
        // active button".
        GameObject target = Active().FirstOrDefault(g => (g.name == name || Label(g) == name)
            && ((g.GetComponent<Button>() is Button b && b.enabled && b.interactable) || (g.GetComponent<Toggle>() is Toggle t && t.enabled && t.interactable)));
        if (target == null) return "no active button " + name;
        // An exception thrown by a listener is logged and not rethrown, so Do still runs its
        // frames and returns the screen.
        try
        {
            // A Button has its onClick listeners invoked directly, with no pointer events; a
            // Toggle has isOn flipped instead.
            if (target.GetComponent<Button>() is Button button) button.onClick.Invoke();
            else target.GetComponent<Toggle>().isOn = !target.GetComponent<Toggle>().isOn;
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
        return null;
    }

    /// <summary>
    /// Projects the centre of the collider's bounds through Camera.main. Returns null when there is
    /// no main camera, the collider is disabled, the point lies behind the camera (z &lt;= 0) or it
    /// falls outside the screen. Tap and Screen both use it, so every object that Screen lists as
    /// "3D" is one that tap can reach.
    /// </summary>
    static Vector3? ScreenPoint(Collider collider)
    {
        Camera camera = Camera.main;
        if (camera == null || !collider.enabled) return null;
        Vector3 p = camera.WorldToScreenPoint(collider.bounds.center);
        return p.z > 0 && p.x >= 0 && p.y >= 0 && p.x <= UnityEngine.Screen.width && p.y <= UnityEngine.Screen.height ? p : (Vector3?)null;
    }

    string Tap(string name)
    {
        // The first active object with that exact name that has a Collider; same-named objects
        // without one are skipped.
        Collider collider = Active().Where(g => g.name == name).Select(g => g.GetComponent<Collider>()).FirstOrDefault(c => c != null);
        Vector3? point = collider == null ? null : ScreenPoint(collider);
        if (point == null) return "nothing to tap named " + name;
        Vector3 p = point.Value;
        // Mouse and touch input are fed together: pressed with a Began touch for one frame,
        // released with an Ended touch for the next, and then the touches are cleared so later
        // frames see none.
        Input.Set(p, true);
        Input.SetTouches(new Touch { position = p, phase = TouchPhase.Began });
        Host.Frame(FrameTime);
        Input.Set(p, false);
        Input.SetTouches(new Touch { position = p, phase = TouchPhase.Ended });
        Host.Frame(FrameTime);
        Input.SetTouches();
        return null;
    }

    void Drag(float dx, float dy)
    {
        // The drag starts wherever the mouse was left, for example at the point of the last tap.
        // It holds the button for one frame, then moves in ten equal steps: "drag 100 50" moves 10
        // and 5 per frame up to +100, +50, and releases there on a twelfth frame.
        Vector3 start = Input.mousePosition;
        Input.Set(start, true);
        Host.Frame(FrameTime);
        for (int i = 1; i <= 10; i++)
        {
            Input.Set(start + new Vector3(dx * i / 10, dy * i / 10, 0), true);
            Host.Frame(FrameTime);
        }
        Input.Set(Input.mousePosition, false);
        Host.Frame(FrameTime);
    }

    /// <summary>The screen as text: one short line an element, in the order of the hierarchy.</summary>
    public static string Screen()
    {
        // One object can add several lines, one for each kind of component it has. Text drops
        // carriage returns and turns line breaks into " / ". Buttons and toggles are listed by
        // object name, not caption. InputFields are listed even when disabled. A 3D line names the
        // collider's parent, or nothing after "on" when there is no parent.
        var screen = new StringBuilder();
        foreach (GameObject go in Active())
        {
            if (go.GetComponent<Text>() is Text text && text.enabled && text.text != "")
                screen.Append("  \"").Append(text.text.Replace("\r", "").Replace("\n", " / ")).Append("\"\n");
            if (go.GetComponent<Button>() is Button button && button.enabled)
                screen.Append("  [").Append(go.name).Append(button.interactable ? "]\n" : "] (locked)\n");
            if (go.GetComponent<Toggle>() is Toggle toggle && toggle.enabled)
                screen.Append("  [").Append(go.name).Append(toggle.isOn ? ": on]\n" : ": off]\n");
            if (go.GetComponent<InputField>() is InputField field)
                screen.Append("  ").Append(go.name).Append(": ____").Append(field.text).Append("____\n");
            if (go.GetComponent<Image>() is Image image && image.enabled && image.overrideSprite != null)
                screen.Append("  <").Append(go.name).Append(": ").Append(image.overrideSprite.name).Append(">\n");
            if (go.GetComponent<Collider>() is Collider collider && ScreenPoint(collider) != null)
                screen.Append("  3D ").Append(go.name).Append(" on ").Append(go.transform.parent?.name).Append('\n');
        }
        return screen.ToString();
    }
}
