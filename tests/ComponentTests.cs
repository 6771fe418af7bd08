/*
 * Tests the small scene components one at a time. Each test builds bare GameObjects, attaches a
 * component and sets its fields by hand. It then feeds mouse, touch or key state into Input and
 * advances time with Host.Frame in steps of 0.02 s. The constructor runs before every test, so the
 * host and SwipeDetection's static events start empty. The assertions read the component's
 * effects: positions, colours, texts, counters and Host.Exceptions.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>The small components, each attached to a GameObject as a scene author would, with frames run by the host.</summary>
public class ComponentTests
{
    /// <summary>
    /// xUnit makes a new instance for each test, so this resets the host before every test.
    /// SwipeDetection's static events are cleared by reflection. Otherwise they would keep
    /// delegates from detectors of earlier tests, and the single-listener check at the end of the
    /// swipe test would count those too.
    /// </summary>
    public ComponentTests()
    {
        Host.Reset();
        Debug.Output = TextWriter.Null;
        foreach (string name in new[] { "Swipe", "OnSwipeFinish" })
            typeof(SwipeDetection).GetField(name, BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
    }

    /// <summary>
    /// Each call sets the held keys anew, so Frames(n) with no keys named runs n frames with none
    /// of the keys from an earlier call. For example, Frames(10) advances 0.2 s of game time.
    /// </summary>
    static void Frames(int count, params KeyCode[] held)
    {
        Input.SetKeys(held);
        for (int i = 0; i < count; i++) Host.Frame(0.02f);
    }

    static T Attach<T>(string name = "object") where T : Component => new GameObject(name).AddComponent<T>();

    /// <summary>
    /// Runs one frame with the button up, then six frames with it held. For dx = 200 the pointer
    /// moves 540, 580, … 740. The button is then released, and 20 more frames (0.4 s) let whatever
    /// the release starts play out before the test asserts.
    /// </summary>
    static void MouseSwipe(float dx)
    {
        Input.Set(new Vector3(540, 960), false);
        Frames(1);
        for (int i = 0; i <= 5; i++)
        {
            Input.Set(new Vector3(540 + dx * i / 5, 960), true);
            Frames(1);
        }
        Input.Set(new Vector3(540 + dx, 960), false);
        Frames(20);
    }

    /// <summary>
    /// Gives the Began, Moved and Ended phases one frame each, then clears the touches and runs 20
    /// frames, as the mouse swipe does.
    /// </summary>
    static void TouchSwipe(float dx)
    {
        foreach (Touch touch in new[] { new Touch { position = new Vector2(540, 960), phase = TouchPhase.Began },
            new Touch { position = new Vector2(540 + dx, 960), phase = TouchPhase.Moved }, new Touch { position = new Vector2(540 + dx, 960), phase = TouchPhase.Ended } })
        {
            Input.SetTouches(touch);
            Frames(1);
        }
        Input.SetTouches();
        Frames(20);
    }

    [Fact]
    public void SwipesSlideFrogAndBoardBetweenTheViewsAndAreReported()
    {
        SwipeDetection swipe = Attach<SwipeDetection>("swipe");
        RectTransform frog = Attach<RectTransform>("frogContent"), board = Attach<RectTransform>("disectionTable");
        (swipe.frogContent, swipe.disectionTable, swipe.tutorialUI) = (frog.gameObject, board.gameObject, Attach<RectTransform>("tutorialUI").gameObject);
        swipe.t = Attach<Text>("t").gameObject;
        (swipe.swipeThreshold, swipe.objectMovementDistance) = (1, 20);
        var reported = new List<SwipeDirection>();
        SwipeDetection.Swipe += reported.Add;
        // A few frames run before SetActive(true), so the component has started before it is
        // shown.
        Frames(5);
        swipe.SetActive(true);
        Frames(20);
        Assert.Equal(ViewStatus.NormalView, swipe.getCurrentView());

        // A right swipe in the normal view leaves the view unchanged, yet it is still reported.
        // That is why the reported list begins with Right.
        MouseSwipe(200);
        Assert.Equal(ViewStatus.NormalView, swipe.getCurrentView());
        MouseSwipe(-200);
        Assert.Equal(ViewStatus.DisectionBoardView, swipe.getCurrentView());
        Assert.Equal(-20, frog.anchoredPosition.x, 3);
        Assert.Equal(0, board.anchoredPosition.x, 3);
        MouseSwipe(200);
        Assert.Equal(ViewStatus.NormalView, swipe.getCurrentView());
        Assert.Equal(0, frog.anchoredPosition.x, 3);
        Assert.Equal(20, board.anchoredPosition.x, 3);

        // A touch moving left swipes left, as the mouse does.
        TouchSwipe(-200);
        Assert.Equal(ViewStatus.DisectionBoardView, swipe.getCurrentView());
        Assert.Equal(new[] { SwipeDirection.Right, SwipeDirection.Left, SwipeDirection.Right, SwipeDirection.Left }, reported);
        Assert.Empty(Host.Exceptions);

        // A destroyed detector no longer listens to the static event.
        UnityEngine.Object.Destroy(swipe.gameObject);
        Frames(1);
        // After the destroy and one frame, only reported.Add remains on the event, which shows
        // that the detector removed its own handler.
        var swipeEvent = (Delegate)typeof(SwipeDetection).GetField("Swipe", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
        Assert.Single(swipeEvent.GetInvocationList());
    }

    [Fact]
    public void TogglersFlipTheirOwnFlagWhileAParentHidesIt()
    {
        GameObject parent = new GameObject("parent"), child = new GameObject("child");
        child.transform.SetParent(parent.transform, false);
        parent.SetActive(false);
        // The child is still active itself, so the toggle turns activeSelf off even though the
        // hidden parent keeps it out of the hierarchy.
        child.AddComponent<ActiveStateToggler>().ToggleActive();
        Assert.False(child.activeSelf);
        toggleSubmenu toggle = Attach<toggleSubmenu>();
        toggle.submenu = child;
        // toggleSubmenu flips activeSelf back to true. activeInHierarchy stays false while the
        // parent is inactive.
        toggle.toggleMenu();
        Assert.True(child.activeSelf);
        Assert.False(child.activeInHierarchy);
    }

    /// <summary>Counts OnEnable and OnDisable, and the frames that its coroutine runs.</summary>
    class Probe : MonoBehaviour
    {
        public int enables, disables, frames;
        void OnEnable() => enables++;
        void OnDisable() => disables++;
        /// <summary>
        /// The coroutine counts one per frame while the object is active, so a count that stops
        /// growing shows that it was paused.
        /// </summary>
        System.Collections.IEnumerator Start() { while (true) { frames++; yield return null; } }
    }

    [Fact]
    public void TogglingRunsOnDisableAndOnEnableOnTheObjectAndItsActiveChildrenOnly()
    {
        ActiveStateToggler toggler = Attach<ActiveStateToggler>();
        Probe own = toggler.gameObject.AddComponent<Probe>(), child = Attach<Probe>("child"), underHidden = Attach<Probe>("grandchild");
        GameObject hidden = new GameObject("hidden");
        child.transform.SetParent(toggler.transform, false);
        hidden.transform.SetParent(toggler.transform, false);
        hidden.SetActive(false);
        underHidden.transform.SetParent(hidden.transform, false);
        // Two frames let the Start coroutines begin before any toggling.
        Frames(2);

        toggler.ToggleActive();
        int frames = own.frames;
        Frames(3);
        // The single enable comes from attaching. The toggle adds one disable, and the frame count
        // does not grow during the three frames it stays off.
        Assert.Equal((1, 1, frames), (own.enables, own.disables, own.frames));
        Assert.Equal(1, child.disables);
        toggler.ToggleActive();
        toggler.ToggleActive();
        Assert.Equal((2, 2), (own.enables, own.disables));
        Assert.Equal((2, 2), (child.enables, child.disables));
        // The grandchild was enabled when attached and disabled when moved under the hidden
        // object. Its parent never becomes active, so the toggles reach it no more.
        Assert.Equal((1, 1), (underHidden.enables, underHidden.disables));
    }

    [Fact]
    public void TheSliderLabelShowsAWholePercent()
    {
        ShowSliderValue label = Attach<ShowSliderValue>();
        label.UpdateLabel(0.456f);
        // 0.456 becomes 45.6 percent and is shown rounded to the whole number 46.
        Assert.Equal("46%", label.GetComponent<Text>().text);
    }

    [Fact]
    public void ChangeColorSetsOneChannelOfTheRendererElseTheLightAndAClickPicksAnother()
    {
        ChangeColor onRenderer = Attach<ChangeColor>();
        Material material = onRenderer.gameObject.AddComponent<MeshRenderer>().material;
        onRenderer.SetRed(0.2f);
        onRenderer.SetBlue(0.6f);
        // Green stays 1 after only red and blue are set, so the material started white.
        Assert.Equal(new Color(0.2f, 1, 0.6f, 1), material.color);
        onRenderer.OnPointerClick(new PointerEventData(EventSystem.current));
        // The click picks a different colour, but alpha stays 1.
        Assert.NotEqual(new Color(0.2f, 1, 0.6f, 1), material.color);
        Assert.Equal(1, material.color.a);

        ChangeColor onLight = Attach<ChangeColor>();
        Light light = onLight.gameObject.AddComponent<Light>();
        onLight.SetGreen(0.5f);
        // With no renderer on its object, the channel goes to the Light instead: green becomes 0.5
        // and the rest stay 1.
        Assert.Equal(new Color(1, 0.5f, 1, 1), light.color);
    }

    static void AssertRotation(Quaternion expected, Quaternion actual)
    {
        foreach (var (e, a) in new[] { (expected.x, actual.x), (expected.y, actual.y), (expected.z, actual.z), (expected.w, actual.w) })
            Assert.Equal(e, a, 3);
    }

    [Fact]
    public void TheWindowTiltsTowardTheMouseWithinItsRange()
    {
        Transform window = Attach<TiltWindow>().transform;
        Input.Set(new Vector3(810, 960), false);
        // 150 frames, that is 3 s, let the tilt settle at 2.5 degrees about y. The far point in
        // the next step tilts it only to the limits of 3 and 5 degrees.
        Frames(150);
        AssertRotation(Quaternion.Euler(0, 2.5f, 0), window.localRotation);
        Input.Set(new Vector3(5000, -5000), false);
        Frames(150);
        AssertRotation(Quaternion.Euler(3, 5, 0), window.localRotation);
    }

    [Fact]
    public void TheArrowKeysSpinTheWheelAndTheMotionAmountFollowsClamped()
    {
        ExampleWheelController wheel = Attach<ExampleWheelController>();
        Rigidbody body = wheel.gameObject.AddComponent<Rigidbody>();
        wheel.acceleration = 1;
        wheel.motionVectorRenderer = Attach<MeshRenderer>();
        int motion = Shader.PropertyToID("_MotionAmount");
        Frames(1);
        Frames(10, KeyCode.UpArrow);
        // Ten held frames give -10, so the velocity changes by the acceleration of 1 each frame,
        // not each second.
        Assert.Equal(-10, body.angularVelocity.x, 3);
        // The motion amount follows the spin: 10 gives 0.1. After 40 frames the velocity of -40
        // would give 0.4, so the value is held at 0.25.
        Assert.Equal(0.1f, wheel.motionVectorRenderer.material.GetFloat(motion), 3);
        Frames(30, KeyCode.UpArrow);
        Assert.Equal(0.25f, wheel.motionVectorRenderer.material.GetFloat(motion), 3);
        Frames(80, KeyCode.DownArrow);
        // Eighty frames of DownArrow turn -40 into 40, and the motion amount is held at -0.25.
        Assert.Equal(40, body.angularVelocity.x, 3);
        Assert.Equal(-0.25f, wheel.motionVectorRenderer.material.GetFloat(motion), 3);
    }

    [Fact]
    public void TheDebuggingHelperWritesDistanceAndPositionsEachFrame()
    {
        Debugging_Helper helper = Attach<Debugging_Helper>("ARCamera");
        helper.transform.position = new Vector3(0, 0, -20);
        (helper.other, helper.heart) = (new GameObject("table"), new GameObject("heart"));
        helper.heart.transform.position = new Vector3(0, 4, 0);
        helper.text_image = Attach<Text>("text").gameObject;
        Frames(1);
        helper.other.transform.position = new Vector3(0, 0, -10);
        // The second frame shows the table's new position. Its distance to the camera at z = -20
        // is 10, and positions are written with two decimals.
        Frames(1);
        Assert.Equal("Distanz: 10\n ARCamera: (0.00, 0.00, -20.00)\n DisectionTable: (0.00, 0.00, -10.00)\n Heart: (0.00, 4.00, 0.00)",
            helper.text_image.GetComponent<Text>().text);
    }

    [Fact]
    public void PetLogsItsLine()
    {
        var log = new StringWriter();
        Debug.Output = log;
        LogCat.Pet();
        // Pet writes "Meow" as one log line through Debug.Output, which ends it with a newline.
        Assert.Equal("Meow" + Environment.NewLine, log.ToString());
    }
}
