/*
 * These tests drive the frog scene through a scripted Player, covering tutorial steps and their
 * locking, organ inspection, the dissection board, Vuforia setup per feature level, and vibration.
 * Each test starts from App.Registered or InFreeMode and sends command strings to Player.Do. It
 * then checks the returned screen text, App.Text values, object transforms and the stored user.
 * Some tests set static GameManager fields such as featureLevel or currentUser.checkedOrgans
 * between commands instead of going through the UI. Several tests read non-public fields by
 * reflection.
 */
using System.Linq;
using NativeVibration;
using UnityEngine;
using UnityEngine.UI;
using Vuforia;
using Xunit;

public class FrogTests
{
    /// <summary>
    /// Searches Player.Active() before Host.Roots, so an active object wins over a root of the same
    /// name. Only objects carrying ObjectInformation count. First throws when nothing matches, so a
    /// misspelled organ fails the test here.
    /// </summary>
    static GameObject Organ(string name) => Player.Active().Concat(Host.Roots).First(g => g.name == name && g.GetComponent<ObjectInformation>() != null);

    /// <summary>
    /// Registers "Anna" at the given level, SmartphoneOnly by default, and opens free mode,
    /// returning the player for further commands.
    /// </summary>
    static Player InFreeMode(FeatureLevel level = FeatureLevel.SmartphoneOnly)
    {
        Player player = App.Registered("Anna", level);
        player.Do("click toFreeMode");
        return player;
    }

    /// <summary>
    /// Each row gives a level, the expected step count of its tutorial content and the text of step
    /// 1. SmartphoneOnly and PaperModel share the same first text but differ in step count, five
    /// against four.
    /// </summary>
    [Theory]
    [InlineData(FeatureLevel.SmartphoneOnly, 5, "Tippe auf das Herz, um es genauer anzusehen. Schließe dazu zuerst diese Info.")]
    [InlineData(FeatureLevel.PaperAR, 5, "Lege dein Papiermodell vor dich und richte die Kamera darauf.")]
    [InlineData(FeatureLevel.HapticAR, 4, "Nimm das Modell in die Hand; das Telefon vibriert bei jedem Schritt.")]
    [InlineData(FeatureLevel.PaperModel, 4, "Tippe auf das Herz, um es genauer anzusehen. Schließe dazu zuerst diese Info.")]
    public void TheTutorialShowsTheLevelsSteps(FeatureLevel level, int steps, string first)
    {
        Player player = App.Registered("Anna", level);
        // The tutorial opens on the introduction page, which has no previous button. The first
        // next click reaches step 1, where previous appears.
        string screen = player.Do("click toTutorialMode");
        Assert.Equal("Einführung", App.Text("step"));
        Assert.DoesNotContain("[previous]", screen);

        screen = player.Do("click next");
        Assert.Equal("Schritt 1", App.Text("step"));
        Assert.Equal(first, App.Text("infoText"));
        Assert.Contains("[previous]", screen);
        // Reads the non-public instance field tc of the tutorialUIHandler found as tutorialUIH. It
        // then reads the tutorial string array through the TutorialContent type's field on that
        // value and compares the array's length with the expected step count.
        Assert.Equal(steps, ((string[])typeof(tutorialUIHandler).Assembly.GetType("TutorialContent").GetField("tutorial")
            .GetValue(typeof(tutorialUIHandler).GetField("tc", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(App.Get<tutorialUIHandler>("tutorialUIH")))).Length);
    }

    [Fact]
    public void AStepThatNeedsAnOrganKeepsNextLockedUntilItIsInspected()
    {
        Player player = App.Registered();
        player.Do("click toTutorialMode");
        // On step 1, next stays locked until the heart is inspected. The info panel is closed
        // first so the organ can be tapped.
        Assert.Contains("[next] (locked)", player.Do("click next"));
        player.Do("click openCloseInfo");
        // The AudioSource is captured before the taps so its timesPlayed can be checked after each
        // one.
        AudioSource quest = App.Get<tutorialUIHandler>("tutorialUIH").questFullfilled;

        // Inspecting the wrong organ, the liver, leaves next locked and plays no quest sound.
        player.Do("tap Leber");
        Assert.False(App.Get<Button>("next").interactable);
        player.Do("click clickedBackButton");
        Assert.Equal(0, quest.timesPlayed);

        // Inspecting the heart unlocks next, plays the quest sound once, sets achievement index 1
        // and shows its text.
        player.Do("tap Herz");
        Assert.True(App.Get<Button>("next").interactable);
        Assert.Equal(1, quest.timesPlayed);
        Assert.True(GameManager.currentUser.earnedAchievements[1]);
        Assert.Equal("Herzensangelegenheit: Du hast das Herz untersucht.", App.Text("achievementText"));
        // A second heart inspection leaves timesPlayed at 1, so the quest sound does not repeat.
        player.Do("click clickedBackButton");
        player.Do("tap Herz");
        Assert.Equal(1, quest.timesPlayed);
    }

    [Fact]
    public void AnInspectedStomachStaysCheckedWhenItsStepIsShownAgain()
    {
        Player player = App.Registered();
        player.Do("click toTutorialMode");
        player.Do("click next");
        player.Do("click openCloseInfo");
        player.Do("tap Herz");
        player.Do("click clickedBackButton");
        player.Do("click next");
        player.Do("click openCloseInfo");
        player.Do("tap Magen");
        player.Do("click clickedBackButton");
        // checkedOrgans has eight entries. After the heart and the stomach, only indices 0 and 3
        // are set.
        Assert.Equal(new[] { true, false, false, true, false, false, false, false }, GameManager.currentUser.checkedOrgans);
        // Going forward and back to step 2 leaves next unlocked, because the stomach's
        // checkedOrgans[3] is already true.
        player.Do("click next");
        player.Do("click previous");
        Assert.Equal("Schritt 2", App.Text("step"));
        Assert.True(App.Get<Button>("next").interactable);
    }

    [Fact]
    public void FinishingCountsTheTutorialAndTheThirdGrantsAnAchievement()
    {
        // PaperModel is used because its tutorial has four steps.
        Player player = App.Registered("Anna", FeatureLevel.PaperModel);
        for (int round = 1; round <= 3; round++)
        {
            player.Do("click toTutorialMode");
            // Presetting checkedOrgans[0] lets four next clicks run from the introduction to
            // Schritt 4 without tapping an organ.
            GameManager.currentUser.checkedOrgans[0] = true;
            string screen = "";
            for (int step = 0; step < 4; step++) screen = player.Do("click next");
            Assert.Contains("[toMainMenu]", screen);
            Assert.Equal("Schritt 4", App.Text("step"));
            // The stored completedTutorials equals the round number right after each finish, so
            // every completion is saved immediately.
            Assert.Equal(round, App.Stored().list.Single().completedTutorials);
            // Achievement index 3 is earned only in the third round.
            Assert.Equal(round == 3, GameManager.currentUser.earnedAchievements[3]);
            player.Do("click toMainMenu");
        }
        // With exactly three tutorials finished, each save schedules the next; logging out skips the pending one.
        player.Do("click toStartPage");
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void ATappedOrganComesForwardWithItsTextTurnsAndGoesBack()
    {
        // The heart's starting position is saved so the return after going back can be checked.
        Player player = InFreeMode();
        GameObject heart = Organ("Herz");
        Vector3 place = heart.transform.position;
        string screen = player.Do("tap Herz");

        Assert.Equal("Herz", App.Text("text_organName"));
        Assert.Equal("Das Herz hat zwei Vorhöfe und eine Kammer. Es pumpt das Blut durch den Körper.", App.Text("text_organDescription"));
        Assert.Contains("[clickedBackButton]", screen);
        // While inspected, the heart moves to (0,0,-10) under objectHandling.
        Assert.Equal(new Vector3(0, 0, -10), heart.transform.position);
        Assert.Equal("objectHandling", heart.transform.parent.name);

        Quaternion before = heart.transform.rotation;
        // A drag of (4,3) leaves the rotation unchanged but one of (200,0) turns the organ.
        // Rotations are compared through ToString, which uses Unity's rounded text form rather
        // than exact floats.
        player.Do("drag 4 3");
        Assert.Equal(before.ToString(), heart.transform.rotation.ToString());
        player.Do("drag 200 0");
        Assert.NotEqual(before.ToString(), heart.transform.rotation.ToString());

        Assert.DoesNotContain("[hideOrganInfo]", player.Do("click hideOrganInfo"));
        // A vibration is started just before going back, so the later check shows that going back
        // stops it.
        Vibrate.doVibration(100, 1);
        player.Do("click clickedBackButton");
        Assert.Equal("imageTarget", heart.transform.parent.name);
        // Vector3 == in Unity compares within a small tolerance, so the return need not be
        // bit-exact.
        Assert.True(place == heart.transform.position);
        Assert.False(Vibrate.Vibrating);
        Assert.Null(App.Find("touchedControls"));
    }

    [Fact]
    public void OnFreeModeAnOrganIsReadAboutInPlaceAndDoesNotTurn()
    {
        Player player = InFreeMode();
        // Switching featureLevel to FreeMode after entering free mode makes a tapped organ show
        // its text but stay in place. A drag then leaves its rotation at identity.
        GameManager.featureLevel = FeatureLevel.FreeMode;
        GameObject lung = Organ("Lunge");
        Vector3 place = lung.transform.position;
        player.Do("tap Lunge");
        Assert.Equal("Lunge", App.Text("text_organName"));
        player.Do("drag 200 0");

        Assert.True(place == lung.transform.position);
        Assert.Equal(Quaternion.identity.ToString(), lung.transform.rotation.ToString());
    }

    [Fact]
    public void OrgansCanBeInspectedAfterTheTutorialIsFinished()
    {
        Player player = App.Registered();
        // Presetting the heart and stomach checks lets five next clicks reach step_finish on
        // SmartphoneOnly. After that, free mode still shows the kidney without any exception.
        GameManager.currentUser.checkedOrgans[0] = GameManager.currentUser.checkedOrgans[3] = true;
        player.Do("click toTutorialMode");
        for (int step = 0; step < 5; step++) player.Do("click next");
        Assert.NotNull(App.Find("step_finish"));
        player.Do("click toMainMenu");
        player.Do("click toFreeMode");
        player.Do("tap Niere");
        Assert.Equal("Niere", App.Text("text_organName"));
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void TheBoardSlidesAndSwapsTheButton()
    {
        Player player = InFreeMode();
        GameObject table = App.Find("disectionTable");
        // The board rests at anchoredPosition.x 20. Each toggle click alternates it with 0, moves
        // frogContent to -20, and swaps the button's icon and label.
        Assert.Equal(20, table.GetComponent<RectTransform>().anchoredPosition.x);

        string screen = player.Do("click button_free_toggle_DisectionTable");
        Assert.Equal(0, table.GetComponent<RectTransform>().anchoredPosition.x);
        Assert.Equal(-20, App.Get<RectTransform>("frogContent").anchoredPosition.x);
        Assert.Contains("<button_free_toggle_DisectionTable: icon_frog>", screen);
        Assert.Equal("Zum Frosch", App.Text("text_free_toggleDisectionTable"));
        // While the board is shown, the 3D heart is missing from the screen text. After toggling
        // back it is listed again on imageTarget.
        Assert.DoesNotContain("3D Herz", screen);

        screen = player.Do("click button_free_toggle_DisectionTable");
        Assert.Equal(20, table.GetComponent<RectTransform>().anchoredPosition.x);
        Assert.Contains("<button_free_toggle_DisectionTable: icon_disectionTable>", screen);
        Assert.Contains("3D Herz on imageTarget", screen);
    }

    [Theory]
    [InlineData(FeatureLevel.SmartphoneOnly)]
    [InlineData(FeatureLevel.PaperAR)]
    public void ASelectedOrganIsLaidOnTheFirstFreePlaceOfTheBoard(FeatureLevel level)
    {
        Player player = InFreeMode(level);
        // Each organ is tapped, the board is toggled, and one second of time passes. The liver
        // takes the first board slot and the intestine the second.
        player.Do("tap Leber");
        player.Do("click button_free_toggle_DisectionTable");
        player.Do("wait 1");
        player.Do("tap Darm");
        player.Do("click button_free_toggle_DisectionTable");
        player.Do("wait 1");

        TargetPositions board = App.Get<TargetPositions>("TargetPositions");
        Assert.Equal(new[] { "Leber", "Darm" }, board.objects.Take(2).Select(o => o.name));
        GameObject liver = Organ("Leber");
        Assert.Equal("TargetPositions", liver.transform.parent.name);
        Assert.True(liver.GetComponent<ObjectInformation>().isDisected());
        // The first two slots sit at local (-3,2,-10) and (-1,2,-10), and a laid organ keeps a
        // world scale of one.
        Assert.True(new Vector3(-3, 2, -10) == liver.transform.localPosition);
        Assert.True(Vector3.one == liver.transform.lossyScale);
        Assert.True(new Vector3(-1, 2, -10) == Organ("Darm").transform.localPosition);
        Assert.Equal(20, App.Get<RectTransform>("disectionTable").anchoredPosition.x);

        string screen = player.Do("click button_free_toggle_DisectionTable");
        Assert.Contains("3D Leber on TargetPositions", screen);
        Assert.Contains("3D Darm on TargetPositions", screen);

        // Returning to the main menu puts each organ back under imageTarget, clears its dissected
        // flag and empties every board slot.
        player.Do("click toMainMenu");
        Assert.Equal("imageTarget", liver.transform.parent.name);
        Assert.False(liver.GetComponent<ObjectInformation>().isDisected());
        Assert.All(board.objects, o => Assert.Null(o));
    }

    [Fact]
    public void SmartphoneOnlyTurnsVuforiaOffAndShowsItsUI()
    {
        Player player = InFreeMode();
        // On SmartphoneOnly, Vuforia is disabled, the smartphone hint is shown, and neither AR
        // detection nor loading UI appears.
        Assert.False(VuforiaBehaviour.Instance.enabled);
        Assert.NotNull(App.Find("smartphoneHint"));
        Assert.Null(App.Find("ARDetection"));
        Assert.Null(App.Find("loadingUI"));
    }

    [Theory]
    [InlineData(FeatureLevel.PaperModel)]
    [InlineData(FeatureLevel.PaperAR)]
    public void PaperLevelsStartVuforiaAndDetectOnlyInTheFrogView(FeatureLevel level)
    {
        Player player = InFreeMode(level);
        // Both paper levels start Vuforia with continuous autofocus and show ARDetection in the
        // frog view.
        Assert.True(VuforiaARController.Instance.HasStarted);
        Assert.Equal(CameraDevice.FocusMode.FOCUS_MODE_CONTINUOUSAUTO, CameraDevice.Instance.CurrentFocusMode);
        Assert.Null(App.Find("loadingUI"));
        Assert.Null(App.Find("smartphoneHint"));
        Assert.NotNull(App.Find("ARDetection"));
        if (level == FeatureLevel.PaperAR)
        {
            // On PaperAR, showing the board hides ARDetection. Going to the main menu hides it on
            // both levels.
            player.Do("click button_free_toggle_DisectionTable");
            Assert.Null(App.Find("ARDetection"));
        }
        player.Do("click toMainMenu");
        Assert.Null(App.Find("ARDetection"));
    }

    [Fact]
    public void ChangingTheLevelWhileRunningRedoesTheSetupAndTheTutorial()
    {
        Player player = App.Registered();
        // The level is changed while the main menu is open. After two seconds Vuforia has started
        // and the tutorial uses the PaperAR text.
        GameManager.featureLevel = FeatureLevel.PaperAR;
        player.Do("wait 2");
        Assert.True(VuforiaARController.Instance.HasStarted);
        player.Do("click toTutorialMode");
        player.Do("click next");
        Assert.Equal("Lege dein Papiermodell vor dich und richte die Kamera darauf.", App.Text("infoText"));

        GameManager.featureLevel = FeatureLevel.SmartphoneOnly;
        // Switching back to SmartphoneOnly disables Vuforia at once, without any wait.
        Assert.False(VuforiaBehaviour.Instance.enabled);

        // Once the scene is destroyed, no handler of it stays on the static level event.
        foreach (GameObject root in Host.Roots) Object.Destroy(root);
        Host.Frame(0.1f);
        // Reads the static non-public OnVariableChange field of GameManager. Null means no
        // delegate remains subscribed.
        Assert.Null(typeof(GameManager).GetField("OnVariableChange", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).GetValue(null));
    }

    [Fact]
    public void OnPaperAROrgansGoBackOnlyWhileTheirTargetIsTracked()
    {
        Player player = InFreeMode(FeatureLevel.PaperAR);
        GameObject heart = Organ("Herz");
        Vector3 place = heart.transform.localPosition;
        player.Do("tap Herz");
        // With Vuforia disabled, going back parks the heart at local (1000,1000,1000). After
        // Vuforia is re-enabled and one frame runs, the heart is back at its saved local position.
        VuforiaBehaviour.Instance.enabled = false;
        player.Do("click clickedBackButton");
        Assert.True(new Vector3(1000, 1000, 1000) == heart.transform.localPosition);

        VuforiaBehaviour.Instance.enabled = true;
        player.Do("wait 0");
        Assert.True(place == heart.transform.localPosition);
    }

    [Fact]
    public void VibrationPatternsReachTheMotorAndCancelStopsIt()
    {
        Player player = InFreeMode();
        VibrationControl control = App.Get<VibrationControl>("Vibration");
        control.SingleShortWeak();
        // SingleShortWeak sends one 50 timing, SingleLongStrong sends amplitude 250, and Single
        // sends amplitude -1.
        Assert.Equal(new long[] { 50 }, Vibrate.LastTimings);
        control.SingleLongStrong();
        Assert.Equal(new[] { 250 }, Vibrate.LastAmplitudes);
        control.Single();
        Assert.Equal(new[] { -1 }, Vibrate.LastAmplitudes);
        VibrationControl.HeartBeat();
        // HeartBeat sends a pattern of 400 timings that sum to 116000, and Cancel stops the motor.
        Assert.Equal(400, Vibrate.LastTimings.Length);
        Assert.Equal(116000, Vibrate.LastTimings.Sum());
        VibrationControl.Cancel();
        Assert.False(Vibrate.Vibrating);

        // After setVibrate, hiding the organ info sends a single 400 timing. A second inspection
        // and hide afterwards leaves the motor idle.
        informationHandler.setVibrate();
        player.Do("tap Herz");
        player.Do("click hideOrganInfo");
        Assert.Equal(new long[] { 400 }, Vibrate.LastTimings);
        VibrationControl.Cancel();
        player.Do("click clickedBackButton");
        player.Do("tap Herz");
        player.Do("click hideOrganInfo");
        Assert.False(Vibrate.Vibrating);
    }
}
