/*
 * Plays the boss rounds end to end through typed commands and the rendered screen. Arrive starts a
 * test-mode Game at a chosen round and story step and ends two volleys with Stop. Talk clicks
 * through the dialog until the boss state moves on, and each test then checks the state, hit
 * points, music, panels and reward that follow. Boss is looked up again on every use, so it reads
 * the boss of whichever scene is open at that moment.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BossTests
{
    static BossAbu Boss => Play.Find<BossAbu>();

    static bool Shown(string panel) => Object.FindObjectsOfType<RectTransform>().Any(p => p.name == panel);

    /// <summary>Two volleys ended with Stop take a --test run from round 98 to the boss at 100.</summary>
    static string Arrive(int storyProgress = 1, int level = 98)
    {
        Play.Open("Game", testFlag: true);
        Play.Data.StoryProgress = storyProgress;
        Play.Data.Level = level;
        // The fast buff lowers the hero's ShootSpeedTime from 0.08 to 0.03, as RunTests checks.
        // The first test asserts that no buff is still running once the boss has entered.
        Play.Find<BuffManager>().buff(BuffBase.BUFF_FAST);
        Play.Do("aim 0", "shoot", "click Stop", "wait 2");
        return Play.Do("aim 0", "shoot", "click Stop", "wait 2");
    }

    /// <summary>Lets each line type out and taps Continue, until the state changes.</summary>
    static string Talk()
    {
        int state = Boss.State;
        // Ten tries bound the loop, so a state that never changes cannot hang the test.
        for (int line = 0; line < 10 && Boss.State == state; line++)
        {
            Play.Do("wait 100", "click Continue");
        }
        return Play.Do("wait");
    }

    [Fact]
    public void BossEntersTalksAndFightsAtRoundHundred()
    {
        string screen = Arrive();
        Assert.Contains("Round: 100", screen);
        Assert.Contains("music bossIdle", screen);
        // Before the talk the boss shows 0/0 hit points; the 2048 appear only after Talk.
        Assert.Contains("boss state 0, hp 0/0, Abu-enter, shown", screen);
        Assert.True(Shown("BossBackground"));
        Assert.DoesNotContain(Object.FindObjectsOfType<BuffBase>(), b => b.OnBuff);
        screen = Play.Do("wait 50");
        // After 50 frames the boss is in state 1, but the dialog has no Continue button yet; that
        // needs 40 more frames.
        Assert.Contains("boss state 1", screen);
        Assert.DoesNotContain("[Continue]", screen);
        screen = Play.Do("wait 40");
        Assert.Contains("Dialog: 你们这些球，终于\n    来了！", screen);
        Assert.Contains("[Continue]", screen);
        screen = Talk();
        Assert.Contains("BossHP: 2048/2048", screen);
        Assert.Contains("music bossFight", screen);
        Assert.False(Shown("BossBackground"));
        // From 1000, the bar reads 1028 after 195 frames, so the first boss wins hit points back
        // during the fight.
        Boss.Hp = 1000;
        Assert.Contains("BossHP: 1028/2048", Play.Do("wait 195"));
    }

    [Fact]
    public void BallsHurtTheBossAndItsDefeatBringsTheReward()
    {
        Arrive();
        Play.Do("wait 50");
        Talk();
        Play.Lay();
        Play.Volley();
        Assert.InRange(Boss.Hp, 1, 2047);
        // With 3 hit points left, one straight shot ends the fight. The point total is zeroed so
        // the reward reads exactly 20000.
        Boss.Hp = 3;
        Play.Data.Point = 0;
        Play.Do("aim 0", "shoot", "wait 40");
        Assert.Contains("boss state 4", Display.Render());
        Assert.Contains("[Stop (off)]", Display.Render());
        Assert.Empty(Object.FindObjectsOfType<BallSimple>());
        string screen = Talk();
        Assert.Contains("music common", screen);
        Assert.DoesNotContain("boss state", screen);
        Assert.Contains("Point: 20000", screen);
        Assert.Contains("HelpText4", screen);
        Assert.Contains("[Concentrate]", screen);
        Assert.Equal(2, Play.Data.StoryProgress);
    }

    [Fact]
    public void SecondBossHasAShieldMoreHpAndABiggerReward()
    {
        Assert.Contains("shown with shield", Arrive(2, 198));
        Play.Do("wait 50");
        string screen = Talk();
        Assert.Contains("BossHP: 8848/8848", screen);
        Boss.Hp = 8000;
        // The second boss holds at 8000 for 210 frames, then reads 8052 ten frames later.
        Assert.Contains("BossHP: 8000/8848", Play.Do("wait 210"));
        Assert.Contains("BossHP: 8052/8848", Play.Do("wait 10"));
        Boss.Hp = 0;
        Play.Data.Point = 0;
        Play.Do("wait");
        screen = Talk();
        Assert.Contains("Point: 50000", screen);
        Assert.Contains("HelpText6", screen);
        Assert.Equal(3, Play.Data.StoryProgress);
    }

    [Fact]
    public void SaveAndQuitDuringTheBossDoesNotSave()
    {
        Arrive();
        Assert.Contains("== Menu", Play.Do("click Pause", "click Save & quit"));
        // savedata stays at its default of 0, so no save was written.
        Assert.Equal(0, PlayerPrefs.GetInt("savedata", 0));
    }
}
