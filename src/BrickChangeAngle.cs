/*
 * Item brick that adds Angle, 10 by default, to the hero's ShootAngle. The setter clamps the sum,
 * so at 160 the item changes nothing.
 */
using UnityEngine;

public class BrickChangeAngle : BrickItems
{
    [SerializeField]
    private int angle = 10;

    public int Angle
    {
        get
        {
            return angle;
        }

        set
        {
            angle = value;
        }
    }   
    
    public override void hitEffect()
    {
        FindObjectOfType<BallHero>().ShootAngle += Angle;
    }
}
