/*
 * Traces single volleys: what a ball hit does to durability and points, how copies leave the hero,
 * and how the board scrolls at the round's end.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class VolleyTests
{
    [Fact]
    public void VolleyHitsBricksLandsAndScrollsInANewRow()
    {
        Play.Open("Game");
        Play.Lay((-0.3f, 0, 3, 0), (-0.3f, 1, 1, 0), (1.5f, 1, 5, 0));
        // Aiming at 0 draws a 5-unit line straight up from the hero's start at (0, -3.89).
        Assert.Contains("aim (0.00, -3.89) -> (0.00, 1.11)", Play.Do("aim 0"));
        string screen = Play.Volley();
        Assert.Contains("Round: 2", screen);
        // One hit on the brick in the way; the ball comes straight back down.
        Assert.Contains("Point: 1", screen);
        Assert.Matches(@"row y 3\.80: ", screen);
        BrickSimple hit = Play.Find<BrickSimple>();
        Assert.Equal(2, hit.Durability);
        // The hit brick began at y 0, so a y below -0.4 means it moved down after the volley.
        Assert.True(hit.transform.position.y < -0.4f, "the board dropped one cell");
    }

    [Fact]
    public void CopiesLeaveShootSpeedTimeApartAndTheHeroLast()
    {
        Play.Open("Game");
        Play.Data.Ball = Play.Data.LeftBall = 3;
        Play.Do("aim 0.5", "shoot");
        // Copies appear four frames apart, and the hero sets off only after the last one, by frame
        // 11.
        Assert.Contains("balls in flight 1, hero at (0.00, -3.89)", Play.Do("wait 3"));
        Assert.Contains("balls in flight 2, hero at (0.00, -3.89)", Play.Do("wait 4"));
        Assert.Contains("BallsLeft: 1", Display.Render());
        Assert.Contains("BallsLeft: 0", Play.Do("wait 4"));
        Assert.True(Play.Find<BallHero>().transform.position.y > -3.8f, "the hero went last");
        Play.Volley();
        Assert.Equal(-3.89f, Play.Find<BallHero>().transform.position.y, 2);
    }

    [Fact]
    public void BreakPaysHalfTheRoundPlusOneAndAnEmptyBoardPaysRoundTimesThirtyOnce()
    {
        Play.Open("Game");
        Play.Data.Level = 7;
        Play.Lay((-0.3f, 0, 1, 0));
        Play.Volley();
        // A hit (1) and a break at round 7 ((int)3.5 + 1), then the empty board while shooting (7 x 30).
        Assert.Equal(1 + 4 + 210, Play.Data.Point);
    }

    [Fact]
    public void AttackBuffAddsToEveryBrickHit()
    {
        Play.Open("Game");
        Play.Data.Atkadd = 10;
        Play.Lay((-0.3f, 0, 50, 0));
        Play.Volley();
        // One hit took 11, the base 1 plus Atkadd 10, so 50 - 11 = 39.
        Assert.Equal(39, Play.Find<BrickSimple>().Durability);
    }
}
