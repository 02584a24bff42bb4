/*
 * Checks how a run goes on across volleys: buffs that start and end, game over, pause, save and
 * restore, and the Stop, Concentrate and help screens. Board turns every brick into a sorted "x y
 * durability-or-name" string. That lets a board be compared before and after a save and restore
 * whatever order the objects are found in.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RunTests
{
    static string[] Board() => Object.FindObjectsOfType<BrickBase>()
        .Select(b => $"{b.transform.position.x:0.0} {b.transform.position.y:0.0} {(b is BrickSimple ? b.Durability.ToString() : b.name)}")
        .OrderBy(s => s).ToArray();

    [Fact]
    public void BuffShowsItsTimeLeftAndGivesBackTheHeroAtItsEnd()
    {
        Play.Open("Game");
        Play.Lay((-0.3f, 0, 0, BrickItems.ITEM_FAST));
        Play.Do("aim 0", "shoot", "wait 20");
        BallHero hero = Play.Find<BallHero>();
        // The fast item drops ShootSpeedTime to 0.03; once the buff ends it is back at 0.08.
        Assert.Equal(0.03f, hero.ShootSpeedTime);
        Assert.Matches("buff BuffFast 0:29", Display.Render());
        Assert.Contains("buff BuffFast 09.", Play.Do("wait 1000"));
        Play.Do("wait 500");
        Assert.DoesNotContain(Object.FindObjectsOfType<BuffBase>(), b => b.OnBuff);
        Assert.Equal(0.08f, hero.ShootSpeedTime);
    }

    [Fact]
    public void ANewBuffStopsTheRunningOneAndItsEndGivesBallsTheirGravityAndColourBack()
    {
        Play.Open("Game");
        Play.Lay((-0.3f, 0, 0, BrickItems.ITEM_ATKUP));
        Play.Volley();
        Assert.Equal(10, Play.Data.Atkadd);
        Play.Lay((-0.3f, 0, 0, BrickItems.ITEM_HEAVY));
        Play.Data.Ball = Play.Data.LeftBall = 2;
        Play.Do("aim 0", "shoot", "wait 20");
        // Taking the heavy item ends the attack buff, so Atkadd falls to 0 and only BuffHeavy is
        // on.
        Assert.Equal(0, Play.Data.Atkadd);
        Assert.Equal(new[] { "BuffHeavy" }, Object.FindObjectsOfType<BuffBase>().Where(b => b.OnBuff).Select(b => b.GetType().Name));
        // During the heavy buff, balls fall with gravityScale 0.5. A ball shot after 800 frames
        // has 0.1 and plain white again.
        Assert.Equal(0.5f, Play.Find<BallSimple>().GetComponent<Rigidbody2D>().gravityScale);
        Play.Do("wait 800", "aim 0", "shoot");
        BallSimple ball = Play.Find<BallSimple>();
        Assert.Equal(0.1f, ball.GetComponent<Rigidbody2D>().gravityScale);
        Assert.Equal(Color.white, ball.GetComponent<SpriteRenderer>().color);
    }

    [Fact]
    public void BrickAtTheDeadlineEndsTheGameWithRecordsAndSlowingMusic()
    {
        Play.Open("Game");
        Play.Data.MaxPoint = 100;
        Play.Data.MaxLevel = 3;
        Play.Find<GameSystem>().save();
        // One round later, the brick at y -2.9 has scrolled far enough to end the game.
        Play.Lay((1.5f, -2.9f, 5, 0));
        Play.Data.Point = 50;
        Play.Data.Level = 2;
        string screen = Play.Do("aim 0", "shoot", "click Stop", "wait");
        // Trace: 50 points is below the record of 100, and round 3 only equals the record of 3. A
        // count of 1 beats the stored 0, so only the count line carries the red tag.
        Assert.Contains("GameOverText: 得分 50\n    回合 3\n    数量 1 <color=red><size=26>新纪录</size></color>", screen);
        Assert.Equal(1, Play.Data.MaxCount);
        // Game over leaves savedata at 0, so no run can be restored.
        Assert.Equal(0, PlayerPrefs.GetInt("savedata", 0));
        Assert.Contains("pitch 0.75", Play.Do("wait 250"));
        Assert.Contains("pitch 0.50", Play.Do("wait 300"));
        screen = Play.Do("click Restart");
        Assert.Contains("Round: 1", screen);
        Assert.DoesNotContain("GameOverText", screen);
        // gameOver is called directly to bring the panel back for its Quit button.
        Play.Find<GameSystem>().gameOver();
        Assert.Contains("== Menu", Play.Do("click Quit"));
    }

    [Fact]
    public void PauseShowsThePanelPausesTheMusicAndSetsVolumes()
    {
        Play.Open("Game");
        string screen = Play.Do("key escape");
        Assert.Contains("[Continue]", screen);
        Assert.Contains("music common volume 1.00 pitch 1.00 stopped", screen);
        // The music slider sets the paused track's volume at once; the sound slider shows up only
        // in SoundVolume.
        Assert.Contains("music common volume 0.40", Play.Do("slide Music 0.4", "slide Sound 0.2"));
        Assert.Equal(0.2f, Play.Data.SoundVolume);
        screen = Play.Do("click Continue");
        Assert.DoesNotContain("[Continue]", screen);
        Assert.Contains("music common volume 0.40 pitch 1.00 playing", screen);
        Assert.Contains("[Continue]", Play.Do("click Pause"));
    }

    [Fact]
    public void SaveAndQuitThenStartRestoresTheRunOnce()
    {
        Play.Open("Game");
        Play.Volley("0.5");
        Play.Volley("-0.5");
        string[] board = Board();
        int point = Play.Data.Point, level = Play.Data.Level, balls = Play.Data.Ball;
        Assert.Contains("== Menu", Play.Do("click Pause", "click Save & quit"));
        Play.Do("click Start", "wait");
        Assert.Equal(board, Board());
        Assert.Equal((point, level, balls), (Play.Data.Point, Play.Data.Level, Play.Data.Ball));
        Assert.Equal(0, PlayerPrefs.GetInt("savedata", 0));
        // A new program run reads the save back from the file.
        Play.Do("click Pause", "click Save & quit");
        PlayerPrefs.Path = PlayerPrefs.Path;
        Play.Do("click Start", "wait");
        Assert.Equal(board, Board());
        Play.Do("click Pause", "click Save & quit", "click Start", "wait");
        // After a restored run, Restart starts over at round 1; the escape keys open and close the
        // pause panel around it.
        Play.Do("key escape", "click Restart", "key escape");
        Assert.Equal(1, Play.Data.Level);
    }

    [Fact]
    public void TheGameSavesByItselfAtRoundNinety()
    {
        Play.Open("Game");
        Play.Data.Level = 89;
        Play.Do("aim 0", "shoot", "click Stop");
        // Ending round 89 reaches round 90, where the game writes savedata 1 and a savestates
        // string that begins with the round.
        Assert.Equal(1, PlayerPrefs.GetInt("savedata", 0));
        Assert.StartsWith("90,", PlayerPrefs.GetString("savestates", string.Empty));
    }

    [Fact]
    public void StopWorksOnlyDuringAVolleyAndEndsIt()
    {
        Play.Open("Game");
        Assert.Contains("[Stop (off)]", Play.Do("wait"));
        Play.Data.Ball = Play.Data.LeftBall = 5;
        // With 5 balls the volley is still going 10 frames after the shot, so Stop is on.
        Assert.Contains("[Stop]", Play.Do("aim 0.3", "shoot", "wait 10"));
        string screen = Play.Do("click Stop");
        Assert.Contains("balls in flight 0, hero at (0.00, -3.89)", screen);
        Assert.Contains("Round: 2", screen);
        Assert.Contains("[Stop (off)]", screen);
    }

    [Fact]
    public void ConcentrateTradesFortyPercentOfTheBallsForDamage()
    {
        Play.Open("Game");
        Play.Data.StoryProgress = 2;
        Play.Do("key escape", "click Restart", "key escape");
        Play.Data.Ball = Play.Data.LeftBall = 99;
        Play.Find<GameSystem>().refreshUI();
        Assert.Contains("[Concentrate (off)]", Display.Render());
        Play.Data.Ball = Play.Data.LeftBall = 150;
        Play.Find<GameSystem>().refreshUI();
        string screen = Play.Do("click Concentrate");
        // Concentrate keeps 60 percent of the balls: 150 x 0.6 = 90, shown as 90 x 2.
        Assert.Contains("Balls: 90 x 2", screen);
        Assert.Contains("BallsLeft: 90", screen);
        Assert.Contains("[Concentrate (off)]", Play.Do("aim 0", "shoot"));
        // A trade while the hero is in flight keeps the volley's count: it fires no more copies.
        Play.Data.Ball = 100;
        while (Play.Data.LeftBall > 0)
        {
            Play.Do("wait");
        }
        // The copies are all fired once LeftBall reaches 0. A trade then still cuts Ball to 60
        // (100 x 0.6) for the next volley.
        Play.Do("wait 3", "click Concentrate", "wait 10");
        Assert.Equal(0, Play.Data.LeftBall);
        Assert.Contains("BallsLeft: 60", Play.Volley());
    }

    [Fact]
    public void HelpWalksItsScreensOnAFirstPlayOnly()
    {
        Play.Open("Game");
        Assert.Contains("HelpText0", Play.Do("wait"));
        Assert.Contains("HelpText1", Play.Do("click Next"));
        Assert.Contains("HelpText2", Play.Do("click Next"));
        // The third Next closes help, and a reloaded Game scene shows no help again.
        Assert.DoesNotContain("[Next]", Play.Do("click Next"));
        Engine.LoadScene("Game");
        Assert.DoesNotContain("HelpText", Play.Do("wait"));
    }
}
