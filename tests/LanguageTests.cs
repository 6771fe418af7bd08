/*
 * These tests cover the settings screen. Choosing English relabels menus, tutorial texts, organ
 * names, achievement texts and quiz questions, and choosing German brings the German labels back.
 * The other test checks that the music toggle flips backgroundMusic and the quality switch
 * alternates antiAliasing.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LanguageTests
{
    [Fact]
    public void EnglishAndBackToGermanChangesLabelsAndTexts()
    {
        Player player = App.Registered();
        player.Do("click openSetup");
        Assert.Equal("de", App.Text("language"));
        string screen = player.Do("click english");
        Assert.Equal("en", App.Text("language"));
        Assert.Contains("\"Free mode\"", screen);

        player.Do("click closeSetup");
        player.Do("click toTutorialMode");
        Assert.Equal("Introduction", App.Text("step"));
        Assert.Equal("To disectiontable", App.Text("text_tutorial_toggleDisectionTable"));
        player.Do("click next");
        player.Do("click openCloseInfo");
        player.Do("tap Herz");
        Assert.Equal("Heart", App.Text("text_organName"));
        Assert.Equal("Matter of the heart: you inspected the heart.", App.Text("achievementText"));

        player.Do("click clickedBackButton");
        player.Do("click openHamburgerMenu");
        player.Do("click homeButton");
        player.Do("click toMainMenu");
        player.Do("click toQuizMode");
        // The shown question must be one of the titles in the questions_en resource, so the quiz
        // loads the English set.
        Assert.Contains(App.Text("QuestionText"), JsonUtility.FromJson<QuestionList>(Resources.Load<TextAsset>("questions_en").text).list.Select(q => q.questionTitle));
        player.Do("click toMainMenu");
        player.Do("click toMainMenu");
        player.Do("click openSetup");
        Assert.Contains("\"Freies Erkunden\"", player.Do("click german"));
        Assert.Equal("de", App.Text("language"));
    }

    [Fact]
    public void TheSettingsTogglesSwitchTheMusicAndTheQualityLevel()
    {
        Player player = App.Registered();
        GameObject music = App.Controller.backgroundMusic;
        player.Do("click openSetup");
        // Music is off after registration, so the first toggle turns it on and the second turns it
        // off.
        player.Do("click toggleMusic");
        Assert.True(music.activeSelf);
        player.Do("click toggleMusic");
        Assert.False(music.activeSelf);
        // Each switch alternates antiAliasing between 2 and 0.
        player.Do("click switchGraphicsQualityLevel");
        Assert.Equal(2, QualitySettings.antiAliasing);
        player.Do("click switchGraphicsQualityLevel");
        Assert.Equal(0, QualitySettings.antiAliasing);
    }
}
