/*
 * Item brick whose hit calls shieldAll(false) on the scene's BrickScroll.
 */
using UnityEngine;

public class BrickBreakShield : BrickItems
{
   
    public override void hitEffect()
    {
        FindObjectOfType<BrickScroll>().shieldAll(false);
    }
}
