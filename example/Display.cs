// What the screen would show: the scene, its texts, buttons and sliders, the board, the balls,
// the music and sounds, the buff and the boss.
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class Display
{
    public static string Render()
    {
        var screen = new StringBuilder();
        void Line(string text) => screen.AppendLine(text);
        string F(float f) => f.ToString("0.00", CultureInfo.InvariantCulture);

        Line("== " + Engine.SceneName + " (" + Time.time.ToString("0.00", CultureInfo.InvariantCulture) + " s) ==");
        foreach (Camera camera in Object.FindObjectsOfType<Camera>())
        {
            Line("camera size " + F(camera.orthographicSize));
        }
        foreach (ImagePulse pulse in Object.FindObjectsOfType<ImagePulse>())
        {
            Line(pulse.name + " scale " + F(pulse.transform.localScale.x));
        }
        foreach (Text text in Object.FindObjectsOfType<Text>().Where(t => t.transform.parent?.GetComponent<BrickBase>() == null && t.name != "BuffTime"))
        {
            Line(text.name + ": " + text.text.Replace("\n", "\n    "));
        }
        foreach (Slider slider in Object.FindObjectsOfType<Slider>())
        {
            Line("slider " + slider.name + " " + F(slider.value));
        }
        string buttons = string.Join(", ", Object.FindObjectsOfType<Button>().Select(b => "[" + b.name + (b.interactable ? "]" : " (off)]")));
        if (buttons.Length > 0)
        {
            Line("buttons " + buttons);
        }
        foreach (var row in Object.FindObjectsOfType<BrickBase>().GroupBy(b => F(b.transform.position.y)).OrderByDescending(r => float.Parse(r.Key, CultureInfo.InvariantCulture)))
        {
            Line("row y " + row.Key + ": " + string.Join(" ", row.OrderBy(b => b.transform.position.x).Select(b =>
                F(b.transform.position.x) + (b is BrickSimple ? (b.name.StartsWith("Strong") ? " strong " : " ") + b.Durability : " " + b.name.Replace("(Clone)", string.Empty)))));
        }
        BallHero hero = Object.FindObjectOfType<BallHero>();
        if (hero != null)
        {
            LineRenderer line = hero.GetComponentInChildren<LineRenderer>();
            Line("balls in flight " + Object.FindObjectsOfType<BallSimple>().Length + ", hero at " + (Vector2)hero.transform.position
                + (line != null && line.positionCount == 2 ? ", aim " + (Vector2)line.GetPosition(0) + " -> " + (Vector2)line.GetPosition(1) : string.Empty));
        }
        foreach (AudioSource music in Object.FindObjectsOfType<AudioSource>().Where(a => a.loop && a.clip != null))
        {
            Line("music " + music.clip.name + " volume " + F(music.volume) + " pitch " + F(music.pitch) + (music.isPlaying ? " playing" : " stopped"));
        }
        if (AudioSource.Played.Count > 0)
        {
            Line("sounds " + string.Join(", ", AudioSource.Played));
            AudioSource.Played.Clear();
        }
        foreach (BuffBase buff in Object.FindObjectsOfType<BuffBase>().Where(b => b.OnBuff))
        {
            Line("buff " + buff.GetType().Name + " " + Object.FindObjectsOfType<Text>().First(t => t.name == "BuffTime").text);
        }
        BossAbu boss = Object.FindObjectOfType<BossAbu>();
        if (boss != null && boss.State != NPCbase.NPC_STATE_UNACT)
        {
            bool shown = boss.transform.Find("Sprites").gameObject.activeSelf, shield = boss.transform.Find("Shield").gameObject.activeSelf;
            Line("boss state " + boss.State + ", hp " + boss.Hp + "/" + boss.MaxHp + ", " + boss.NpcAnimator.CurrentState
                + (shown ? ", shown" : string.Empty) + (shield ? " with shield" : string.Empty));
        }
        return screen.ToString();
    }
}
