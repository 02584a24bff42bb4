/*
 * Shows a buff panel with a timer and an icon, animating it in and out. showBuff(true) plays
 * "UI-in" and sets show; while it is set, each physics step checks the BuffBase components on this
 * object and plays "UI-out" once none reports OnBuff. The animator is fetched in Start, so it must
 * run before showBuff.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuffUI : MonoBehaviour
{
    [SerializeField]
    private Text timeText;

    [SerializeField]
    private Image buffIMG;

    [SerializeField]
    private RectTransform bg;

    private bool show = false;

    private Animator animator;

    // Start is called before the first frame update
    void Start()
    {
        animator = GetComponent<Animator>();
    }

    private void FixedUpdate()
    {
        if (show)
        {
            // Only components on this same GameObject are scanned, not its children.
            BuffBase[] buffs = transform.GetComponents<BuffBase>();
            bool anyOnBuff = false;
            for (int i = 0; i < buffs.Length; i++)
            {
                if (buffs[i].OnBuff)
                {
                    anyOnBuff = true;
                    break;
                }
            }
            if (!anyOnBuff)
            {
                animator.Play("UI-out");
                // Clearing show stops further scans until showBuff(true) is called again.
                show = false;
            }
                
        }
    }

    public void showBuff(bool v)
    {
        // Passing false does nothing; the panel hides only through FixedUpdate.
        if (v)
        {
            animator.Play("UI-in");
            show = true;
        }
    }

    public void freshTime(float t)
    {
        timeText.text = timeStr(t);
    }

    public void setBuffImg(Sprite sprite)
    {
        buffIMG.sprite = sprite;
    }

    private string timeStr(float t)
    {
        string str = string.Empty;
        // Casting truncates, so t = 3.47 gives time 34, sec 3 and tenth 4, which becomes "03.4".
        int time = (int)(t * 10);
        int sec = time / 10;
        int tenth = time % 10;
        if (sec < 10)
        {
            str = "0" + sec + "." + tenth;
        }
        else
        {
            str = "0:" + sec;
        }

        return str;
    }
}
