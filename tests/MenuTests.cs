/*
 * These tests cover the menus. Achievements show a popup, add points once and light their frog
 * image, and earning all eight grants a delayed bonus. The hamburger menu resets to the top and
 * collapses its submenus. Leaving asks first only from the quiz and tutorial. Quitting through
 * Program.Main keeps profiles stored for the next start.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    /// <summary>
    /// The handler is looked up afresh on each access.
    /// </summary>
    static Achievement_Handler Achievements => App.Get<Achievement_Handler>("AchievementManager");

    [Fact]
    public void AnEarnedAchievementShowsItsPopupAndPointsOnceAndLightsItsFrog()
    {
        Player player = App.Registered();
        player.Do("click toTutorialMode");
        player.Do("click next");
        player.Do("click openCloseInfo");
        player.Do("tap Herz");
        // The first achievement popup uses frog_light_1 and plays its sound once. Re-inspecting
        // the heart after closing it shows no popup and no second sound.
        Assert.Equal("frog_light_1", App.Get<Image>("achievementImage").sprite.name);
        Assert.Equal("Herzensangelegenheit: Du hast das Herz untersucht.", App.Text("achievementText"));
        Assert.Equal(1, Achievements.achievementSound.timesPlayed);
        player.Do("click closeNewAchievement");
        Assert.Null(App.Find("newAchievementUI"));

        player.Do("click clickedBackButton");
        player.Do("tap Herz");
        Assert.Null(App.Find("newAchievementUI"));
        Assert.Equal(1, Achievements.achievementSound.timesPlayed);
        player.Do("click clickedBackButton");
        player.Do("click openHamburgerMenu");
        player.Do("click homeButton");
        // One achievement gives a score of 5. The label has two spaces after the colon.
        Assert.Contains("\"Annas Score:  5\"", player.Do("click toMainMenu"));
        player.Do("click openAchievements");
        // Substring(5) strips the "frog_" prefix, so only image 1 shows as light.
        Assert.Equal(new[] { "dark_0", "light_1", "dark_2", "dark_3", "dark_4", "dark_5", "dark_6", "dark_7", "dark_8" },
            Enumerable.Range(0, 9).Select(i => App.Get<Image>("frogimage" + i).sprite.name.Substring(5)));
        Assert.True(App.Stored().list[0].earnedAchievements[1]);
        Assert.DoesNotContain("frogimage", player.Do("click closeAchievements"));
    }

    [Fact]
    public void AllEightEarnedBringTheBonusAfterItsWaitAndNothingTwice()
    {
        Player player = App.Registered();
        // Earning indices 0 to 7 gives 115 points and marks index 8 at once. The bonus popup, its
        // 50 extra points and the ninth sound appear only after the popup is closed and four
        // seconds pass.
        for (int i = 0; i < 8; i++) Achievements.newAchievement(i);
        Assert.Equal(115, GameManager.currentUser.highscore);
        Assert.True(GameManager.currentUser.earnedAchievements[8]);
        player.Do("click closeNewAchievement");
        Assert.Null(App.Find("newAchievementUI"));
        Assert.Equal(115, GameManager.currentUser.highscore);

        player.Do("wait 4");
        Assert.NotNull(App.Find("newAchievementUI"));
        Assert.Equal("frog_light_8", App.Get<Image>("achievementImage").sprite.name);
        Assert.Equal(165, GameManager.currentUser.highscore);
        Assert.Equal(9, Achievements.achievementSound.timesPlayed);
        // Earning index 8 or 3 again changes neither the stored score nor the sound count.
        Achievements.newAchievement(8);
        Achievements.newAchievement(3);
        player.Do("wait 6");
        Assert.Equal(165, App.Stored().list[0].highscore);
        Assert.Equal(9, Achievements.achievementSound.timesPlayed);
    }

    [Fact]
    public void TheHamburgerMenuOpensAtTheTopAndClosesItsSubmenus()
    {
        Player player = App.Registered();
        // The scroll is set to the bottom first, so opening the menu must move it back to 1, the
        // top.
        App.Controller.HamburgerScrollRect.verticalNormalizedPosition = 0;
        string screen = player.Do("click openHamburgerMenu");
        Assert.Equal(1, App.Controller.HamburgerScrollRect.verticalNormalizedPosition);
        // homeButton is absent from the main-menu hamburger but present during the quiz.
        Assert.DoesNotContain("[homeButton]", screen);
        Assert.Contains("[openChangeName]", player.Do("click toggleProfileMenu"));
        player.Do("click toggleSettingsMenu");
        Assert.NotNull(App.Find("settingsMenu"));
        player.Do("click toggleSettingsMenu");
        Assert.Null(App.Find("settingsMenu"));
        player.Do("click closeHamburgerMenu");
        // After the menu is closed, the profile submenu opens collapsed again.
        Assert.DoesNotContain("[openChangeName]", player.Do("click openHamburgerMenu"));

        player.Do("click closeHamburgerMenu");
        player.Do("click toQuizMode");
        Assert.Contains("[homeButton]", player.Do("click openHamburgerMenu"));
    }

    [Fact]
    public void LeavingAsksFirstOnlyWhereSomethingWouldBeLost()
    {
        Player player = App.Registered();
        player.Do("click toQuizMode");
        // Leaving the quiz asks for confirmation, and cancelling returns to the question. Leaving
        // free mode goes straight to the main menu.
        Assert.Contains("[closeLeaveToMain]", player.Do("click toMainMenu"));
        string screen = player.Do("click closeLeaveToMain");
        Assert.DoesNotContain("[closeLeaveToMain]", screen);
        Assert.Contains("[selectedA]", screen);
        player.Do("click openHamburgerMenu");
        player.Do("click homeButton");
        Assert.Contains("[toFreeMode]", player.Do("click toMainMenu"));

        player.Do("click toFreeMode");
        Assert.Contains("[toFreeMode]", player.Do("click toMainMenu"));

        player.Do("click toTutorialMode");
        player.Do("click openHamburgerMenu");
        player.Do("click toggleProfileMenu");
        // Leaving the tutorial for the start page also asks first. Confirming reaches the start
        // page with its register button.
        Assert.Contains("[closeLeaveToStart]", player.Do("click openLeaveToStart"));
        screen = player.Do("click closeLeaveToStart");
        Assert.DoesNotContain("[closeLeaveToStart]", screen);
        Assert.Contains("[next]", screen);
        player.Do("click openHamburgerMenu");
        player.Do("click toggleProfileMenu");
        player.Do("click openLeaveToStart");
        Assert.Contains("[toRegister]", player.Do("click toStartPage"));
    }

    [Fact]
    public void QuitEndsTheProgramWithTheProfilesStored()
    {
        App.Start();
        TextReader input = Console.In;
        TextWriter output = Console.Out;
        var screen = new StringWriter();
        // Program.Main reads these commands from Console.In and echoes each with "> ". The command
        // after Quit never appears, so reading stops at Quit.
        Console.SetIn(new StringReader("click toRegister\ntype Anna\nclick confirmRegister\nclick openHamburgerMenu\nclick Quit\nclick closeHamburgerMenu\n"));
        Console.SetOut(screen);
        try
        {
            Program.Main(new string[0]);
        }
        finally
        {
            // The console streams are restored in finally so a failing Main cannot leave later
            // tests reading this input.
            Console.SetIn(input);
            Console.SetOut(output);
        }
        Assert.Contains("> click Quit", screen.ToString());
        Assert.DoesNotContain("> click closeHamburgerMenu", screen.ToString());

        // keepData restarts with the stored data, so the login list still offers Anna.
        Player player = App.Start(keepData: true);
        Assert.Contains("\"Anna\"", player.Do("click toLogin"));
    }
}
