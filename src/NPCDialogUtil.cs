/*
 * Types a line into a popup one character every PopTime seconds and reports completion through
 * PopFinished. While typing, the NPC on the same object plays its talk animation, and it returns
 * to idle afterwards. Two seconds after typing ends, the popup closes itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class NPCDialogUtil : MonoBehaviour
{
    [SerializeField]
    RectTransform popwindow;
    [SerializeField]
    Text textView;
    [SerializeField]
    float popTime = 0.05f;
    int strLength;
    int popIndex;
    int lineWords = 9;
    string popStr = string.Empty;
    NPCbase npc;
    bool popFinished= true;
    public Text Text {
        get { return textView; }
        set { textView = value; }
    }
    public bool PopFinished { get => popFinished; set => popFinished = value; }
    public float PopTime { get => popTime; set => popTime = value; }

    // Start is called before the first frame update
    void Start()
    {
        npc = GetComponent<NPCbase>();
    }

    public void popText(string str)
    {
        popStr = str;
        popIndex = 0;
        strLength = str.Length;
        this.textView.text = string.Empty;
        PopFinished = false;
        npc.talkAnimation(true);
        // Cancels any pending popWord or dismissPopWindow left from the previous line, so a new
        // line is not closed early.
        CancelInvoke();
        InvokeRepeating("popWord", PopTime, PopTime);
        popwindow.gameObject.SetActive(true);
    }
    void popWord()
    {
        // The tick after the last character sets PopFinished, and the tick after that stops the
        // timer and schedules the close. A line of n characters therefore reports finished after n
        // + 1 ticks; an empty line finishes on the first tick.
        if (PopFinished)
        {
            CancelInvoke("popWord");
            Invoke("dismissPopWindow", 2);
            npc.talkAnimation(false);
        }
        else if (popIndex < strLength)
        {
            // With lineWords 9, breaks come before indexes 8, 17, 26 and so on. The first row
            // holds 8 characters and each later row holds 9.
            if ((popIndex + 1) % lineWords == 0)
            {
                this.textView.text += "\n";
            }
            this.textView.text += popStr[popIndex];
            popIndex++;
        }
        else
        {
            PopFinished = true;
        }
       

    }
    public void dismissPopWindow()
    {
        popwindow.gameObject.SetActive(false);
    }
}
