/*
 * Base for NPCs that balls can hit. It stores hp, max hp and a numeric state, and mirrors hp into
 * a text label and a slider. Each collision with an object tagged "ball" becomes a hit using the
 * global damage value. Subclasses implement hit and move State through the constants declared
 * here.
 */
using UnityEngine;
using UnityEngine.UI;

public abstract class NPCbase : MonoBehaviour
{
    /// <summary>
    /// UNACT is 255, outside the 0–4 range. BossAbu advances OP_WAIT → OP → FIGHT with State++, so
    /// those three values must stay consecutive.
    /// </summary>
    public const int NPC_STATE_UNACT = 255;
    public const int NPC_STATE_OP_WAIT = 0;
    public const int NPC_STATE_OP = 1;
    public const int NPC_STATE_FIGHT = 2;
    public const int NPC_STATE_DUEL = 3;
    public const int NPC_STATE_ED = 4;

    GameSystem system;
    Animator npcAnimator;

    [SerializeField]
    Text textHp;
    [SerializeField]
    Slider sliderHp;
    int hp;
    int maxHp;
    int state = NPC_STATE_UNACT;

    public int Hp {
        get { return hp; }
        set {
            // Values above maxHp are capped: at 2048 max, a heal of 28 at full health stays at
            // 2048. There is no lower bound, so damage can drive hp negative.
            if (value > maxHp) value = maxHp;
                hp = value;
            textHp.text = hp + "/" + MaxHp;
            sliderHp.value = hp;
        }
    }
    public int MaxHp
    {
        get { return maxHp; }
        set {
            // Set this before Hp, because the Hp setter caps against the current maxHp and the
            // slider range has to cover the value.
            maxHp = value;
            sliderHp.maxValue = maxHp;
        }
    }

    public Animator NpcAnimator { get => npcAnimator; set => npcAnimator = value; }
    public int State { get => state; set => state = value; }
    public GameSystem Gamesystem { get => system; set => system = value; }
    // Start is called before the first frame update
    void Start()
    {
        NpcAnimator = GetComponent<Animator>();
        Gamesystem = FindObjectOfType<GameSystem>();
    }

    public void talkAnimation(bool action)
    {
        // The animation names are fixed to the Abu clips for every subclass.
        if(action)
            NpcAnimator.Play("Abu-talk");
        else
            NpcAnimator.Play("Abu-idle");
    }
    public abstract void hit(int damage);
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.collider.tag.Equals("ball"))
        {
            hit(GameData.Instance.Damage);
        }
    }
}
