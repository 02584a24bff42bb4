/*
 * Shows one help page at a time inside a shared panel. A cursor, HelpIndex, moves on after each
 * call, so repeated calls to the parameterless showHelp step through the pages in order.
 */
using UnityEngine;

public class GameHelper : MonoBehaviour
{
    [SerializeField]
    private GameObject helpPanel;
    [SerializeField]
    private GameObject[] helps;
    private int helpIndex = 1;
    /// <summary>
    /// 获取或设置帮助数量
    /// </summary>
    public int HelpIndex { get => helpIndex; set { helpIndex = value; helpIndex %= helps.Length; } }

    /// <summary>
    /// 展示帮助
    /// </summary>
    public void showHelp()
    {
        showHelp(HelpIndex);
    }
    /// <summary>
    /// 展示帮助
    /// </summary>
    /// <param name="index">展示的帮助编号</param>
    public void showHelp(int index)
    {
        // A null slot closes the whole panel instead of showing a page, and the cursor still
        // advances below.
        if(helps[index] == null)
        {
            helpPanel.SetActive(false);
        }
        else if (index < helps.Length)
        {
            helpPanel.SetActive(true);
            HelpIndex = index;
            for(int i = 0; i < helps.Length;i++)
            {
                if(helps[i] != null)
                {
                    helps[i].gameObject.SetActive(false);
                    if(i == index)
                    {
                        helps[i].gameObject.SetActive(true);
                    }
                }
            }
        }
        // Moves the cursor past the page just handled. The setter wraps it: with 3 pages, index 2
        // becomes 3 and then 0.
        HelpIndex++;
    }
}
