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
        player.Do("click toFreeMode");
        Assert.Equal("To disectiontable", App.Text("text_free_toggleDisectionTable"));
        player.Do("tap Herz");
        Assert.Equal("Heart", App.Text("text_organName"));

        player.Do("click clickedBackButton");
        player.Do("click toMainMenu");
        player.Do("click openSetup");
        Assert.Contains("\"Freies Erkunden\"", player.Do("click german"));
        Assert.Equal("de", App.Text("language"));
    }

    [Fact]
    public void TheMusicFollowsItsToggle()
    {
        Player player = App.Registered();
        player.Do("click openSetup");
        player.Do("click toggleMusic");
        Assert.True(UnityEngine.GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>().backgroundMusic.activeSelf);
        player.Do("click toggleMusic");
        Assert.False(UnityEngine.GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>().backgroundMusic.activeSelf);
    }
}
