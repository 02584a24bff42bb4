/*
 * Checks the first frame of a new Game: HUD values, the first row, music and the first help
 * screen.
 */
using Xunit;

public class StartTests
{
    [Fact]
    public void GameStartsAtRoundOneWithARowHudMusicAndFirstHelp()
    {
        Play.Open("Game");
        string screen = Play.Do("wait");
        Assert.Contains("== Game", screen);
        Assert.Contains("Round: 1", screen);
        Assert.Contains("Point: 0", screen);
        Assert.Contains("Balls: 1", screen);
        Assert.Contains("BallsLeft: 1", screen);
        // The first row sits at y 3.80 and starts at x -2.70.
        Assert.Matches(@"row y 3\.80: -2\.70 ", screen);
        Assert.Contains("music common volume 1.00 pitch 1.00 playing", screen);
        Assert.Contains("HelpText0: 帮助 0", screen);
    }
}
