/*
 * Extra volley ball that destroys itself on death(), so BallHero's count of BallSimple objects
 * drops as these balls end.
 */
using UnityEngine;

public class BallSimple : BallBase
{
    

    public override void death()
    {
        Destroy(gameObject);
    }

    public override void hit()
    {
        
    }
}
