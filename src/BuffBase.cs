/*
 * Shared timing for buffs that sit on the same object as a BuffUI. Subclasses set Type and
 * BuffTime in initBuff. startBuff resets the countdown and calls onBuffStart. Each physics step
 * then lowers the timer, updates the displayed time and calls buffTick; when the timer runs out,
 * the UI is hidden and onBuffOver is called.
 */
using UnityEngine;

public abstract class BuffBase : MonoBehaviour
{
    /// <summary>
    /// Type ids that BuffManager.buff compares to choose which component to start.
    /// </summary>
    public const int BUFF_ATKUP = 5010;
    public const int BUFF_FLY = 5110;
    public const int BUFF_HEAVY = 5111;
    public const int BUFF_DOUBLE = 5210;
    public const int BUFF_LIFELINE = 5310;
    public const int BUFF_FAST = 5410;

    [SerializeField]
    private Sprite buffSprite;
    private int type;
    private float buffTime;
    private float buffTimer;
    private bool onBuff;

    internal abstract void initBuff();
    internal abstract void onBuffStart();
    internal abstract void buffTick();
    internal abstract void onBuffOver();
    public int Type { get => type; set => type = value; }
    public float BuffTime { get => buffTime; set => buffTime = value; }
    public bool OnBuff { get => onBuff; set => onBuff = value; }

    // Start is called before the first frame update
    void Start()
    {
        initBuff();
    }

    public void startBuff()
    {
        // Restarting an active buff resets it to the full duration without calling onBuffOver
        // first.
        buffTimer = BuffTime;
        OnBuff = true;
        onBuffStart();
        GetComponent<BuffUI>().showBuff(true);
        GetComponent<BuffUI>().setBuffImg(buffSprite);
    }
    public void stopBuff()
    {
        // Unlike the timed ending, this leaves the BuffUI shown and calls onBuffOver whether or
        // not the buff was running.
        OnBuff = false;
        onBuffOver();
    }

    void FixedUpdate()
    {
        buffTiming();
    }
    void buffTiming()
    {
        if (OnBuff)
        {
            if (buffTimer > 0)
            {
                // Inside FixedUpdate, Time.deltaTime returns the fixed timestep, so BuffTime
                // counts down in game seconds.
                buffTimer -= Time.deltaTime;
                GetComponent<BuffUI>().freshTime(buffTimer);
                buffTick();
            }
            else
            {
                OnBuff = false;
                GetComponent<BuffUI>().showBuff(false);
                onBuffOver();
            }
        }
        
    }

   
}
