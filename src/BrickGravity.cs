/*
 * Item brick that sets its own gravity and color on the hero's spawned balls, both those now
 * flying and those to come. It also applies a buff chosen by the parity of ItemType.
 */
using UnityEngine;

public class BrickGravity : BrickItems
{
    [SerializeField]
    private float gravity = 0.1f;
    [SerializeField]
    private Color color = Color.white;

    public float Gravity
    {
        get { return gravity; }
        set
        {
            gravity = value;
        }
    }
    public override void hitEffect()
    {
        // ITEM_FLY (1600) is even and ITEM_HEAVY (1601) is odd, so parity picks the buff. Gravity
        // and color come from this brick's serialized fields in both branches.
        if (ItemType%2==0)
        {
            FindObjectOfType<BuffManager>().buff(BuffBase.BUFF_FLY);
            BallHero hero = FindObjectOfType<BallHero>();
            hero.changeGravity(gravity);
            hero.changeColor(color);
            system.refreshUI();
        }
        else
        {
            FindObjectOfType<BuffManager>().buff(BuffBase.BUFF_HEAVY);
            BallHero hero = FindObjectOfType<BallHero>();
            hero.changeGravity(gravity);
            hero.changeColor(color);
            system.refreshUI();
        }
    }
}
