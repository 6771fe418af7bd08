/*
 * Starts the app at every FeatureLevel, checking that the start page appears and a new profile can
 * register, with Host reporting no exceptions at either step.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
    [Theory]
    [InlineData(FeatureLevel.SmartphoneOnly)]
    [InlineData(FeatureLevel.PaperModel)]
    [InlineData(FeatureLevel.PaperAR)]
    [InlineData(FeatureLevel.HapticAR)]
    [InlineData(FeatureLevel.FreeMode)]
    public void EachLevelShowsTheStartPageAndRegisters(FeatureLevel level)
    {
        Player player = App.Start(level);
        Assert.Contains("[toRegister]", Player.Screen());
        Assert.Empty(Host.Exceptions);

        player.Do("click toRegister");
        player.Do("type Anna");
        string screen = player.Do("click confirmRegister");

        // A new profile's greeting shows a score of 0, with two spaces after the colon.
        Assert.Contains("\"Annas Score:  0\"", screen);
        Assert.Empty(Host.Exceptions);
    }
}
