// The host's part of running the game: loads the Splash scene, steps frames, takes the player's typed
// commands and prints what the screen would show.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public static class Program
{
    public static void Main(string[] args)
    {
        Console.OutputEncoding = Encoding.UTF8;
        Random.InitState(Environment.TickCount);
        for (int i = 0; i < args.Length; i++)
        {
            switch (args[i])
            {
                case "--seed": Random.InitState(int.Parse(args[++i])); break;
                case "--test": Scenes.TestFlag = true; break;
                case "--prefs": PlayerPrefs.Path = args[++i]; break;
                case "--screen":
                    int[] size = args[++i].Split('x').Select(int.Parse).ToArray();
                    Screen.SetResolution(size[0], size[1], true);
                    break;
            }
        }
        Scenes.Register();
        Engine.LoadScene(0);
        Console.Write(Display.Render());
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            if (line.Trim().Length > 0)
            {
                Run(line.Trim());
                Console.Write(Display.Render());
            }
        }
        PlayerPrefs.Save();
    }

    /// <summary>Does what the player does in the next frame (wait N lets N frames pass).</summary>
    public static void Run(string command)
    {
        string[] words = command.Split(' ', 2);
        string rest = words.Length > 1 ? words[1] : string.Empty;
        int frames = 1;
        Action input = null;
        switch (words[0])
        {
            case "wait":
                frames = rest.Length > 0 ? int.Parse(rest) : 1;
                break;
            case "click":
                input = () =>
                {
                    Button button = Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.name == rest);
                    if (button == null)
                    {
                        Console.WriteLine("no active button " + rest);
                    }
                    else if (button.interactable)
                    {
                        button.onClick.Invoke();
                    }
                };
                break;
            case "slide":
                int space = rest.LastIndexOf(' ');
                input = () =>
                {
                    Slider slider = Object.FindObjectsOfType<Slider>().FirstOrDefault(s => s.name == rest.Substring(0, Math.Max(space, 0)));
                    if (slider == null)
                    {
                        Console.WriteLine("no active slider " + rest);
                    }
                    else
                    {
                        slider.value = float.Parse(rest.Substring(space + 1), CultureInfo.InvariantCulture);
                    }
                };
                break;
            case "aim":
                input = () => Board()?.setVelocity(new Vector2(float.Parse(rest, CultureInfo.InvariantCulture), 0));
                break;
            case "shoot":
                input = () => Board()?.shoot();
                break;
            case "key":
                if (rest == "escape")
                {
                    Input.Press(KeyCode.Escape);
                }
                break;
            case "quit":
                Application.Quit();
                return;
            default:
                Console.WriteLine("unknown command: " + command);
                return;
        }
        for (int i = 0; i < frames && !Engine.QuitRequested; i++)
        {
            Engine.Step(i == 0 ? input : null);
        }
    }

    /// <summary>The hero that the drag control reaches; the pause and game-over panels cover the board.</summary>
    static BallHero Board()
    {
        bool covered = Object.FindObjectsOfType<RectTransform>().Any(panel => panel.name == "PausePanel" || panel.name == "GameOverPanel");
        return covered ? null : Object.FindObjectOfType<BallHero>();
    }
}
