/*
 * Item brick that applies the attack-up buff through BuffManager when hit, then refreshes the UI.
 */
using UnityEngine;

public class BrickAtkUp : BrickItems
{
    
    public override void hitEffect()
    {
        FindObjectOfType<BuffManager>().buff(BuffBase.BUFF_ATKUP);
        system.refreshUI();
    }
}
