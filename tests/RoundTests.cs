/*
 * Drives whole rounds through the Arena harness and captures the printed log text. The tests check
 * that starting a round and ending it by timeout each print their message once and leave the
 * shared GlobalVariables and MainScene state as expected.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class RoundTests
{
    [Fact]
    public void PlayStartsARoundOfTheSelectedCharacter()
    {
        GlobalVariables.isBannerLoaded = false;
        GameObject player = null;
        string printed = Arena.Printed(() =>
        {
            player = Arena.Play(1, 2);
            Input.Press(KeyCode.Space);
            Arena.Run(0.1f);
        });

        Assert.Contains("player created :Player3", printed);
        Assert.Single(Regex.Matches(printed, "banner loaded"));
        Assert.Equal("Player3P(Clone)", player.name);
        // One Space press splits the first piece, which gives two live players.
        Assert.Equal(2, Arena.Live("Player").Length);
        Assert.Equal(500, Arena.Live("Bait").Length);
        Assert.False(MainScene.loadingScreen.activeSelf);
        Assert.True(GlobalVariables.isGameRunning);
    }

    [Fact]
    public void TimeOutEndsTheRoundAndReloadsMain()
    {
        GameObject player = Arena.Play(2);
        StartMenu menu = MainScene.startMenu;
        // Two Space presses double the pieces twice, from 1 to 2 to 4.
        for (int i = 0; i < 2; i++)
        {
            Input.Press(KeyCode.Space);
            Arena.Run(0.04f);
        }
        // Losing one of four pieces leaves the round to the other three.
        Object.Destroy(player);
        Arena.Run(0.02f);
        Assert.True(GlobalVariables.isGameRunning);
        Assert.Equal(3, GlobalVariables.myPlayers.Count);
        GlobalVariables.timeLeft = 0.5f;
        string printed = Arena.Printed(() =>
        {
            // The loop is capped at 1500 steps of 0.02 s, which is 30 simulated seconds. While the
            // round runs, the health bar must equal timeLeft.
            for (int i = 0; i < 1500 && GlobalVariables.isGameRunning; i++)
            {
                Arena.Run(0.02f);
                if (GlobalVariables.isGameRunning) Assert.Equal(GlobalVariables.timeLeft, MainScene.healthBar.value);
            }
        });

        Assert.Single(Regex.Matches(printed, "interstitial shown"));
        Assert.False(GlobalVariables.isGameRunning);
        // Ending the round resets timeLeft to 10, replaces the start menu and clears all pieces.
        Assert.Equal(10, GlobalVariables.timeLeft);
        Assert.NotSame(menu, MainScene.startMenu);
        Assert.Empty(Arena.Live("Player"));

        Arena.Run(0.04f);
        // A new round started from the fresh menu has only GlobalVariables.Player.
        MainScene.startMenu.Play();
        Arena.Run(0.02f);
        Assert.True(GlobalVariables.isGameRunning);
        Assert.Equal(new[] { GlobalVariables.Player }, Arena.Live("Player"));
        Assert.Single(GlobalVariables.myPlayers);
    }
}
