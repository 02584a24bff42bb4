/*
 * Drives the splash and menu scenes with commands and reads back the rendered screen, the game
 * data and the PlayerPrefs file. Settings are checked both in memory and on disk. After
 * PlayerPrefs.Save, the file at PlayerPrefs.Path, a fresh temporary file from Play.Open, holds one
 * "key type value" line per entry.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class MenuTests
{
    [Fact]
    public void SplashOpensTheMenuWhenItIsDestroyed()
    {
        Play.Open("Splash");
        // The splash is still shown after 98 frames and gives way to the menu two frames later.
        Assert.Contains("== Splash", Play.Do("wait 98"));
        Assert.Contains("== Menu", Play.Do("wait 2"));
    }

    [Fact]
    public void StartOpensTheGameWithTheClickSound()
    {
        Play.Open("Menu");
        string screen = Play.Do("click Start");
        Assert.Contains("== Game", screen);
        Assert.Contains("click", screen);
    }

    [Fact]
    public void SettingsShowStoredVolumesAndKeepNewOnesInTheFile()
    {
        Play.Open("Menu");
        GameData.Instance.BgmVolume = 0.3f;
        // The slider takes its start value from the stored BgmVolume set before the panel opens.
        Assert.Contains("slider Music 0.30", Play.Do("click Setting"));
        string screen = Play.Do("slide Music 0.5", "slide Sound 0.25");
        Assert.Contains("music menu volume 0.50", screen);
        PlayerPrefs.Save();
        string[] file = File.ReadAllLines(PlayerPrefs.Path);
        Assert.Contains("bgmVolume float 0.5", file);
        Assert.Contains("soundVolume float 0.25", file);
    }

    [Fact]
    public void BearTalksLineByLineWithItsOwnMusicAndBackRestoresTheMenu()
    {
        Play.Open("Menu");
        string screen = Play.Do("click Bear");
        Assert.Contains("BearText: 你好呀，我是小熊。", screen);
        // Opening the bear stops the menu music and starts the bear's own track.
        Assert.Contains("music menu volume 1.00 pitch 1.00 stopped", screen);
        Assert.Contains("music bear volume 1.00 pitch 1.00 playing", screen);
        Assert.Contains("BearText: 点我干什么？\n    我在听音乐呢。", Play.Do("click Bear"));
        // Four more clicks after the second line bring back a line that starts with the first
        // greeting, so the lines cycle.
        Assert.Contains("BearText: 你好呀", Play.Do("click Bear", "click Bear", "click Bear", "click Bear"));
        screen = Play.Do("click Back");
        Assert.DoesNotContain("BearText", screen);
        Assert.Contains("music menu volume 1.00 pitch 1.00 playing", screen);
    }

    [Fact]
    public void CleanResetsRecordsAndStoryInMemoryAndFile()
    {
        Play.Open("Menu");
        GameData data = GameData.Instance;
        data.MaxPoint = 900;
        data.MaxLevel = 50;
        data.StoryProgress = 2;
        Play.Do("click Setting", "click Clean");
        Assert.Equal(0, data.MaxPoint + data.MaxLevel + data.MaxCount + data.StoryProgress);
        PlayerPrefs.Save();
        Assert.Contains("maxPoint int 0", File.ReadAllLines(PlayerPrefs.Path));
        Assert.Contains("storyProgress int 0", File.ReadAllLines(PlayerPrefs.Path));
    }

    [Fact]
    public void EscapeTogglesTheQuitPanelAndYesQuits()
    {
        Play.Open("Menu");
        Assert.Contains("[Yes]", Play.Do("key escape"));
        Assert.DoesNotContain("[Yes]", Play.Do("key escape"));
        Assert.DoesNotContain("[Yes]", Play.Do("click Quit", "click No"));
        Play.Do("click Quit", "click Yes");
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void FeedbackLinkOpensTheAddress()
    {
        Play.Open("Menu");
        var output = new StringWriter();
        // Output goes to a StringWriter only for the clicks and back to the console before the
        // assert, so a failure does not leave it redirected.
        Engine.Out = output;
        Play.Do("click Feedback", "click Link");
        Engine.Out = System.Console.Out;
        Assert.Contains("open url: https://example.com/feedback", output.ToString());
    }

    [Fact]
    public void TitleSwellsByPulseSizeOverABeat()
    {
        Play.Open("Menu");
        Transform title = Play.Find<ImagePulse>().transform;
        float largest = 0;
        for (int frame = 0; frame < 100; frame++)
        {
            Play.Do("wait");
            largest = System.Math.Max(largest, title.localScale.x);
        }
        Assert.InRange(largest, 1.18f, 1.21f);
    }

    [Theory]
    [InlineData(2340, "camera size 5.85")]
    [InlineData(1920, "camera size 4.80")]
    public void CameraFitsTallScreens(int height, string expected)
    {
        // Both expected sizes equal 2.7 x height / 1080: 2.7 x 2340 / 1080 = 5.85 and 2.7 x 1920 /
        // 1080 = 4.80.
        Screen.SetResolution(1080, height, true);
        Play.Open("Menu");
        string screen = Play.Do("wait");
        // The default 1080 by 1920 screen is restored before the assert, so a failure does not
        // leave the tall screen for later tests.
        Screen.SetResolution(1080, 1920, true);
        Assert.Contains(expected, screen);
    }
}
