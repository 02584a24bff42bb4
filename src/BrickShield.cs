/*
 * Item brick whose hit calls shieldAll(true) on the scene's BrickScroll.
 */
using UnityEngine;

public class BrickShield : BrickItems
{
    
    public override void hitEffect()
    {
        FindObjectOfType<BrickScroll>().shieldAll(true);
    }
}
