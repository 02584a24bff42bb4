using UnityEngine;

/// <summary>
/// Item brick: any hit applies its effect once and removes it, whatever the damage.
/// </summary>
public abstract class BrickItems : BrickBase
{
    [System.NonSerialized]
    public GameData data;
    [System.NonSerialized]
    public GameSystem system;

    [SerializeField]
    private GameObject effect;
    [SerializeField]
    private GameObject itemAudio;
    [SerializeField]
    private int itemType;

    //道具类型
    public const int ITEM_ADDBALL1 = 1010;//增加一个球
    public const int ITEM_ADDBALL2 = 1020;//增加两个球
    public const int ITEM_ADDBALL3 = 1030;//增加三个球
    public const int ITEM_ADDANGLE = 1110;//增加发射角度
    public const int ITEM_MINANGLE = 1111;//减少发射角度
    public const int ITEM_ADDSPEED = 1210;//增加发射速度
    public const int ITEM_MINSPEED = 1211;//减少发射速度
    public const int ITEM_BOMB = 1310;//爆炸
    public const int ITEM_NUCLEAR = 1320;//升天
    public const int ITEM_STOP = 1411;//中止发射
    public const int ITEM_DEAD = 1421;//游戏结束
    public const int ITEM_ATKUP = 1500;//攻击力增加
    public const int ITEM_FLY = 1600;//彩球
    public const int ITEM_HEAVY = 1601;//重球
    public const int ITEM_FAST = 1700;//加速
    public const int ITEM_BREAK = 1800;//全体破防
    public const int ITEM_SHIELD = 1801;//全体免疫破防

    [SerializeField]
    private int moveStep = 3;
    private bool used;

    public int ItemType
    {
        get { return itemType; }
    }

    public int MoveStep
    {
        get { return moveStep; }
        set
        {
            
            moveStep = value;
        }
    }

    /// <summary>
    /// The effect runs before Destroy, so it can still use this brick's position and fields. Destroy
    /// waits until the end of the frame, so a second hit before then is ignored.
    /// </summary>
    public override void hit(int damage)
    {
        if (used)
        {
            return;
        }
        used = true;
        hitEffect();
        system.playSound(itemAudio);
        Instantiate(effect, transform.position, Quaternion.Euler(Vector3.zero));
        Destroy(gameObject);
    }

    /// <summary>
    /// Reaching the deadline just removes the item, with no effect and no game over.
    /// </summary>
    public override void over()
    {
        Destroy(gameObject);
    }

    /// <summary>
    /// Each board move uses up one step; at zero or less the item vanishes unused.
    /// </summary>
    public override void move()
    {
        MoveStep--;
        if (MoveStep <= 0)
        {
            Destroy(gameObject);
        }
    }
    public abstract void hitEffect();

    /// <summary>
    /// References are set in Awake so hitEffect can use them even when hit in the frame it appears.
    /// </summary>
    private void Awake()
    {
        data = GameData.Instance;
        system = FindObjectOfType<GameSystem>();
    }
}
