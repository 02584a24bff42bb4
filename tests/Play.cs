// Runs the game as the example does: the scenes from example/Scenes.cs, frames, commands and the screen.
using System.IO;
using System.Linq;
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

    public static GameData Data => GameData.Instance;

    /// <summary>Empties the board, then lays bricks and items (size 0.5, a 0.6 cell) as a restored save does.</summary>
    public static void Lay(params (float x, float y, int durability, int item)[] cells)
    {
        BrickScroll scroll = Find<BrickScroll>();
        scroll.clear();
        Do("wait");
        foreach (var (x, y, durability, item) in cells)
        {
            if (item == 0)
            {
                scroll.createBrick(new Vector2(x, y), 0.5f, durability);
            }
            else
            {
                scroll.createItem(new Vector2(x, y), 0.5f, item);
            }
        }
    }

    /// <summary>Aims, shoots and lets frames pass until the volley has ended; returns the screen.</summary>
    public static string Volley(string aim = "0")
    {
        Do("aim " + aim, "shoot");
        UnityEngine.UI.Button stop = Object.FindObjectsOfType<UnityEngine.UI.Button>().First(b => b.name == "Stop");
        for (int frame = 0; frame < 3000 && stop.interactable; frame++)
        {
            Do("wait");
        }
        Assert.False(stop.interactable, "the volley did not end");
        return Display.Render();
    }
}
