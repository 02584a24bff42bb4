/*
 * Keeps skill buttons by index, 0 for stop shooting and 1 for concentrate. Other classes use it to
 * reveal a button or to set whether it can be pressed.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkillManager : MonoBehaviour
{
    [SerializeField]
    private GameObject[] skills;
    public static int SKILL_CONCENTRATE = 1;
    public static int SKILL_STOPSHOOTING = 0;

    /// <summary>
    /// 解锁装备
    /// </summary>
    /// <param name="i"></param>
    public void unlockSkill(int i)
    {
        // Indexes past the end of the array and empty slots are ignored.
        if (i < skills.Length && skills[i] != null)
        {
            skills[i].SetActive(true);
        }
    }
    /// <summary>
    /// 冻结装备
    /// </summary>
    /// <param name="i"></param>
    public void freezeSkill(int i, bool v)
    {
        if (i < skills.Length && skills[i] != null)
        {
            // Passing true makes the button unpressable, and false enables it again.
            skills[i].GetComponent<Button>().interactable = !v;
        }
    }
}
