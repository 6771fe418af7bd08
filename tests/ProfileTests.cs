/*
 * These tests cover profiles: registration and name rules, login, persistence across restarts,
 * renaming, deleting, highscore ordering and the password-protected examiner overview. They use
 * App.Registered and App.RegisterAnother to create users, and App.Stored to read the saved user
 * list. Column reads one column of a rendered list as text.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ProfileTests
{
    /// <summary>
    /// Picks active objects named column whose parent's parent's parent is named list, and returns
    /// their Text values in Player.Active() order.
    /// </summary>
    static string[] Column(string list, string column) =>
        Player.Active().Where(g => g.name == column && g.transform.parent.parent.parent.name == list).Select(g => g.GetComponent<Text>().text).ToArray();

    [Fact]
    public void RegisterStoresTheProfileAndRefreshesTheLists()
    {
        Player player = App.Registered("Anna");
        // Registration stores the profile and the main menu shows its score of 0.
        Assert.Equal(new[] { "Anna" }, App.Stored().list.Select(u => u.name));
        Assert.Equal("Annas Score:  0", App.Text("userScore"));

        player.Do("click openHighscore");
        player.Do("click closeHighscore");
        // The highscore list is opened and closed before Ben registers, so the later count tests
        // that a closed list is refreshed too.
        App.RegisterAnother(player, "Ben");
        // The highscore list, closed meanwhile, was rebuilt by the account-created event.
        GameObject highscore = App.Controller.highscore;
        Assert.Equal(3, highscore.transform.GetChild(0).childCount);
    }

    /// <summary>
    /// One-character names, empty names, 24-character names and duplicates are refused.
    /// </summary>
    [Theory]
    [InlineData("A", "Du musst einen Namen eingeben, um starten zu können")]
    [InlineData("", "Du musst einen Namen eingeben, um starten zu können")]
    [InlineData("ABCDEFGHIJKLMNOPQRSTUVWX", "Der Name ist leider zu lang: Er darf maximal 24 Zeichen lang sein. Deiner war 24 Zeichen lang")]
    [InlineData("Anna", "Dieser Name ist bereits vergeben.")]
    public void BadNamesAreRefusedWithTheirMessage(string name, string message)
    {
        Player player = App.Registered("Anna");
        string screen = App.RegisterAnother(player, name);

        // Each message appears quoted in the screen text. The registration page stays open and
        // only Anna is stored.
        Assert.Contains("\"" + message + "\"", screen);
        Assert.True(App.Find("registrationPage").activeSelf);
        Assert.Single(App.Stored().list);
    }

    [Fact]
    public void NamesOfTwoAndOfTwentyThreeCharactersAreTaken()
    {
        Player player = App.Registered("Al");
        // The two-character and 23-character names are accepted and stored in registration order.
        App.RegisterAnother(player, "ABCDEFGHIJKLMNOPQRSTUVW");
        Assert.Equal(new[] { "Al", "ABCDEFGHIJKLMNOPQRSTUVW" }, App.Stored().list.Select(u => u.name));
    }

    [Fact]
    public void LoginListsEachProfileAndOpensTheMainMenu()
    {
        Player player = App.Registered("Anna");
        App.RegisterAnother(player, "Ben");
        player.Do("click toStartPage");
        string screen = player.Do("click toLogin");
        // The login page lists one cloned button per stored profile.
        Assert.Equal(2, screen.Split('\n').Count(l => l.Contains("[buttonTemplate(Clone)]")));

        screen = player.Do("click Anna");
        Assert.Contains("\"Annas Score:  0\"", screen);
        Assert.Equal("Anna", GameManager.currentUser.name);
    }

    [Fact]
    public void WhatAUserEarnsLastsToTheNextStart()
    {
        Player player = App.Registered("Anna");
        // The score is changed without the UI, then one second passes and the app quits. The
        // restarted app still shows 35, so the change reached storage.
        GameManager.currentUser.highscore = 35;
        player.Do("wait 1");
        Host.Quit();

        player = App.Start(keepData: true);
        player.Do("click toLogin");
        Assert.Contains("\"Annas Score:  35\"", player.Do("click Anna"));
    }

    [Fact]
    public void RenameFollowsTheNameRulesAndStoresTheNewName()
    {
        Player player = App.Registered("Anna");
        App.RegisterAnother(player, "Ben");
        player.Do("click openHamburgerMenu");
        player.Do("click Profil");
        player.Do("click openChangeName");
        // Renaming refuses a taken name and a one-character name with the rename wording of the
        // message.
        player.Do("type Anna");
        Assert.Contains("\"Dieser Name ist bereits vergeben.\"", player.Do("click changeName"));
        player.Do("type B");
        Assert.Contains("\"Du musst einen Namen eingeben, um ihn ändern zu können\"", player.Do("click changeName"));

        // The current user is Ben, so the accepted new name replaces his entry in place and the
        // list reads Anna, Bernd.
        player.Do("type Bernd");
        player.Do("click changeName");
        Assert.Equal("Bernds Score:  0", App.Text("userScore"));
        Assert.Null(App.Find("changeName"));
        Assert.Equal(new[] { "Anna", "Bernd" }, App.Stored().list.Select(u => u.name));
    }

    [Fact]
    public void DeleteRemovesTheProfileAndShowsTheStartPage()
    {
        Player player = App.Registered("Anna");
        App.RegisterAnother(player, "Ben");
        player.Do("click openHamburgerMenu");
        player.Do("click Profil");
        player.Do("click openConfirmDeletion");
        // Deleting removes the logged-in profile, Ben, and returns to the start page.
        string screen = player.Do("click deleteProfile");

        Assert.Equal(new[] { "Anna" }, App.Stored().list.Select(u => u.name));
        Assert.Contains("[toRegister]", screen);
        Assert.DoesNotContain("[deleteProfile]", screen);
    }

    [Fact]
    public void HighscoresRankHighestFirstAndKeepTiesInStoredOrder()
    {
        Player player = App.Start();
        // Profiles are written straight into the AllUsers PlayerPrefs key as JSON before login.
        PlayerPrefs.SetString("AllUsers", JsonUtility.ToJson(new UserList { list = new[] { new User("Cleo", 5), new User("Dan", 20), new User("Eva", 5) } }));
        player.Do("click toLogin");
        player.Do("click Dan");
        player.Do("click openHighscore");

        Assert.Equal(new[] { "1.", "2.", "3." }, Column("highscore", "rank"));
        // Dan with 20 ranks first. Cleo and Eva tie at 5 and keep their stored order, each with
        // its own rank.
        Assert.Equal(new[] { "Dan", "Cleo", "Eva" }, Column("highscore", "username"));
        Assert.Equal(new[] { "20", "5", "5" }, Column("highscore", "score"));
        player.Do("click closeHighscore");
        Assert.Null(App.Find("highscore"));
    }

    [Fact]
    public void ExaminerOverviewNeedsThePassword()
    {
        Player player = App.Registered("Anna");
        // The error counts are set directly and a zero wait lets a frame pass before logging out.
        GameManager.currentUser.totalErrors = 2;
        GameManager.currentUser.errorsPerQuestion = new[] { 0, 2, 1 };
        player.Do("wait 0");
        player.Do("click toStartPage");
        player.Do("click openPasswordMask");
        player.Do("type hci");
        // The first typed password is refused with its message and no overview opens. The second
        // one opens it.
        Assert.Contains("\"Das Passwort ist nicht korrekt.\"", player.Do("click confirmPassword"));
        Assert.Null(App.Find("examinerUI"));

        player.Do("type HCI");
        player.Do("click confirmPassword");
        Assert.Equal(new[] { "1." }, Column("examinerUI", "rank"));
        Assert.Equal(new[] { "Anna" }, Column("examinerUI", "username"));
        Assert.Equal(new[] { "2" }, Column("examinerUI", "totalErrors"));
        // errorsPerQuestion is shown as a bracketed, comma-separated list.
        Assert.Equal(new[] { "[0,2,1]" }, Column("examinerUI", "errorsPerQuestion"));
        player.Do("click closeExaminerUI");
        Assert.Null(App.Find("examinerUI"));
    }

    [Fact]
    public void BackToTheStartPageAndLogInAgain()
    {
        Player player = App.Registered("Anna");
        // Going to the start page closes the main menu, and logging in again shows Anna's score.
        Assert.Contains("[toRegister]", player.Do("click toStartPage"));
        Assert.Null(App.Find("mainMenu"));
        player.Do("click toLogin");
        Assert.Contains("\"Annas Score:  0\"", player.Do("click Anna"));
    }
}
