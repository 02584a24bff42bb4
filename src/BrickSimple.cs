/*
 * A brick whose durability is shown in a child Text. Each hit scores one point and lowers
 * durability by the hit damage plus the global attack bonus. When durability reaches zero, the
 * brick adds a level-based bonus, plays its effects and destroys itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class BrickSimple : BrickBase
{
    GameSystem system;
    GameData data;
    SpriteRenderer sprite;
    Text durabilityText;

    [SerializeField]
    GameObject brokenEffect;
    [SerializeField]
    GameObject breakAudio;
    [SerializeField]
    GameObject hitAudio;

    private void Awake()
    {
        sprite = GetComponentInChildren<SpriteRenderer>();
        durabilityText = GetComponentInChildren<Text>();
        system= FindObjectOfType<GameSystem>();
        data = GameData.Instance;
        // Every brick starts at 3, whatever the level.
        Durability = 3;
        setText();
    }

    public void setText()
    {
        durabilityText.text = Durability.ToString();
    }

    public override void hit(int damage)
    {
        data.Point++;
        Durability-=(damage + data.Atkadd);
        if (Durability <= 0)//被击碎
        {
            // The break bonus is floor(Level / 2) + 1; for example, level 7 gives 3 + 1 = 4 extra
            // points.
            data.Point+= (int)(data.Level *0.5f) +1;
            system.playSound(breakAudio);
            Instantiate(brokenEffect, transform.position, Quaternion.Euler(Vector3.zero));
            Destroy(gameObject);
        }
        // This still runs after Destroy, because Destroy takes effect at the end of the frame, so
        // the text and UI are refreshed.
        setText();
        system.refreshUI();
    }

    public override void over()
    {
        print("over");
        system.gameOver();
        Destroy(gameObject);
    }

    public override void move()
    {
      
    }
}
