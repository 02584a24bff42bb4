/*
 * Checks what each brick item does once a ball reaches it, mostly by laying a board with Play.Lay
 * and firing one volley aimed at 0. Hit places the item first, at (-0.3, 0) in the hero's path,
 * and then any extra cells. Other tests set the round, ball count or story step first, since bomb
 * damage and the item mix depend on them.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ItemTests
{
    /// <summary>An item straight above the hero, hit by a ball shot straight up.</summary>
    static string Hit(int item, params (float, float, int, int)[] others)
    {
        Play.Open("Game");
        Play.Lay(new[] { (-0.3f, 0f, 0, item) }.Concat(others).ToArray());
        return Play.Volley();
    }

    [Fact]
    public void AddBallCountsFromTheNextVolley()
    {
        Play.Open("Game");
        Play.Lay((-0.3f, 0, 0, BrickItems.ITEM_ADDBALL2));
        Play.Do("aim 0", "shoot", "wait 20");
        // The two balls are not added to the volley in flight: Ball is still 1 while the HUD
        // already shows 3.
        Assert.Equal(1, Play.Data.Ball);
        Assert.Contains("Balls: 3", Display.Render());
        Play.Volley();
        Assert.Equal(3, Play.Data.Ball);
        Assert.Equal(3, Play.Data.LeftBall);
    }

    [Fact]
    public void AngleAndForceItemsChangeTheHero()
    {
        Hit(BrickItems.ITEM_MINANGLE);
        Assert.Equal(100, Play.Find<BallHero>().ShootAngle);
        Hit(BrickItems.ITEM_ADDSPEED);
        Assert.Equal(1.25f, Play.Find<BallHero>().Force, 3);
    }

    [Fact]
    public void AngleAndForceAreClamped()
    {
        Play.Open("Game");
        BallHero hero = Play.Find<BallHero>();
        hero.ShootAngle = 155;
        hero.ShootAngle += 10;
        hero.Force = 0.62f;
        hero.Force -= 0.05f;
        // Limits traced: 155 + 10 stops at 160, 0.62 - 0.05 stops at 0.6, 20 rises to 30 and 3
        // falls to 2.
        Assert.Equal(160, hero.ShootAngle);
        Assert.Equal(0.6f, hero.Force);
        hero.ShootAngle = 20;
        hero.Force = 3;
        Assert.Equal(30, hero.ShootAngle);
        Assert.Equal(2f, hero.Force);
    }

    [Fact]
    public void BombDamageDecaysWithDistanceAndRemovesItemsAround()
    {
        Play.Open("Game");
        Play.Data.Level = 20;
        Play.Lay((-0.3f, 0, 0, BrickItems.ITEM_BOMB), (0.7f, 0, 50, 0), (-0.3f, 2, 50, 0), (2.3f, 3.5f, 50, 0), (-2.3f, 0, 0, BrickItems.ITEM_FAST));
        Play.Do("aim 0", "shoot", "wait 20");
        // The brick at (2.3, 3.5) is about 4.36 from the bomb, past the 3.9 range, so it keeps 50;
        // the other two sit 1 and 2 away.
        int[] durabilities = Object.FindObjectsOfType<BrickSimple>().Select(b => b.Durability).ToArray();
        // Damage 24 (round 20 x 1.2) times the curve, which falls from 1 to 0.25 across the 3.9 range.
        Assert.Equal(new[] { 31, 35, 50 }, durabilities);
        Assert.Null(Play.Find<BrickFast>());
    }

    [Fact]
    public void NuclearClearsTheBoard()
    {
        string screen = Hit(BrickItems.ITEM_NUCLEAR, (1.5f, 1, 5, 0), (-2, 2, 0, BrickItems.ITEM_ADDBALL1));
        // Only one row line is left: the fresh row at y 3.80 that the scroll adds after the board
        // is cleared.
        Assert.Single(screen.Split('\n'), line => line.StartsWith("row y"));
        Assert.Contains("row y 3.80", screen);
    }

    [Fact]
    public void StopEndsTheVolleyAtOnce()
    {
        Play.Open("Game");
        Play.Data.Ball = Play.Data.LeftBall = 5;
        Play.Lay((-0.3f, -2, 0, BrickItems.ITEM_STOP));
        Play.Do("aim 0", "shoot");
        string screen = Play.Do("wait 10");
        // Within 10 frames every ball is gone, the hero is back at its start, and the next round
        // begins with all 5 balls.
        Assert.Contains("balls in flight 0, hero at (0.00, -3.89)", screen);
        Assert.Contains("Round: 2", screen);
        Assert.Contains("BallsLeft: 5", screen);
    }

    [Fact]
    public void DeadItemEndsTheGame()
    {
        Assert.Contains("GameOverText: 得分", Hit(BrickItems.ITEM_DEAD));
    }

    [Fact]
    public void ShieldRebuildsBricksStrongAndBreakRebuildsThemSimple()
    {
        Hit(BrickItems.ITEM_SHIELD, (1.5f, 1, 7, 0));
        BrickSimple brick = Play.Find<BrickSimple>();
        // The shield keeps the brick's durability of 7 and changes only its kind, which the name
        // shows.
        Assert.StartsWith("Strong", brick.name);
        Assert.Equal(7, brick.Durability);
        Play.Lay((-0.3f, 0, 0, BrickItems.ITEM_BREAK));
        // A 300-durability brick survives the volley, so shieldAll can make it strong before the
        // break item turns it simple.
        Play.Find<BrickScroll>().createBrick(new Vector2(1.5f, 1), 0.5f, 300);
        Play.Do("wait");
        Play.Find<BrickScroll>().shieldAll(true);
        Play.Volley();
        Assert.All(Object.FindObjectsOfType<BrickSimple>(), b => Assert.StartsWith("Simple", b.name));
    }

    [Fact]
    public void ShieldAndBreakItemsComeOnlyFromStoryStepThree()
    {
        Play.Open("Game");
        BrickScroll scroll = Play.Find<BrickScroll>();
        int Count()
        {
            int count = 0;
            for (int row = 0; row < 60; row++)
            {
                scroll.clear();
                scroll.create();
                count += Object.FindObjectsOfType<BrickItems>().Count(i => i.ItemType == BrickItems.ITEM_SHIELD || i.ItemType == BrickItems.ITEM_BREAK);
                Play.Do("wait");
            }
            return count;
        }
        Play.Data.StoryProgress = 2;
        Assert.Equal(0, Count());
        Play.Data.StoryProgress = 3;
        Assert.True(Count() > 0);
    }

    [Fact]
    public void AnItemNotHitVanishesAfterThreeScrolls()
    {
        Play.Open("Game");
        Play.Lay((2, 3, 0, BrickItems.ITEM_FAST));
        BrickItems item = Play.Find<BrickItems>();
        BrickScroll scroll = Play.Find<BrickScroll>();
        // After two calls to create the item is still there; after a third and one frame it is
        // gone.
        scroll.create();
        scroll.create();
        Play.Do("wait");
        Assert.Contains(item, Object.FindObjectsOfType<BrickItems>());
        scroll.create();
        Play.Do("wait");
        Assert.DoesNotContain(item, Object.FindObjectsOfType<BrickItems>());
    }
}
