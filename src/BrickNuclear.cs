/*
 * Item brick that spawns its explosion effect without a position and then calls clear() on the
 * scene's BrickScroll.
 */
using UnityEngine;

public class BrickNuclear : BrickItems
{
    [SerializeField]
    private GameObject effectExplode;

    public override void hitEffect()
    {
        Instantiate(effectExplode);
        FindObjectOfType<BrickScroll>().clear();
    }
}
