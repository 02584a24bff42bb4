/*
 * Item brick that applies the fast buff through BuffManager when hit, then refreshes the UI.
 */
using UnityEngine;

public class BrickFast : BrickItems
{
    public override void hitEffect()
    {
        FindObjectOfType<BuffManager>().buff(BuffBase.BUFF_FAST);
        system.refreshUI();
    }
}
