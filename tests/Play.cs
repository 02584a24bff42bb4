// Runs the game as the example does: the scenes from example/Scenes.cs, frames, commands and the screen.
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Play
{
    /// <summary>A new world, an empty PlayerPrefs file and fresh game data, then the scene, woken and started.</summary>
    public static void Open(string scene, bool testFlag = false, int seed = 1)
    {
        Engine.Reset();
        PlayerPrefs.Path = Path.GetTempFileName();
        GameData data = GameData.Instance;
        data.reset();
        data.StoryProgress = 0;
        data.MaxLevel = data.MaxCount = data.MaxPoint = 0;
        data.BgmVolume = data.SoundVolume = 1;
        Scenes.TestFlag = testFlag;
        Scenes.Register();
        UnityEngine.Random.InitState(seed);
        Engine.LoadScene(scene);
        Engine.Step();
    }

    /// <summary>Runs the player's commands, one a line, and returns the screen after the last.</summary>
    public static string Do(params string[] commands)
    {
        foreach (string command in commands)
        {
            Program.Run(command);
        }
        return Display.Render();
    }

    public static T Find<T>() where T : Object => Object.FindObjectOfType<T>();
}
