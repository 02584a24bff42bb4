/*
 * Rapid-fire buff lasting 30 seconds. It sets the hero's ShootSpeedTime to 0.02 with a yellow
 * tint, then restores 0.08 and white when it ends.
 */
using UnityEngine;

public class BuffFast : BuffBase
{
    internal override void initBuff()
    {
        Type = BUFF_FAST;
        BuffTime = 30f;
    }

    internal override void buffTick()
    {
        
    }

    internal override void onBuffOver()
    {
        BallHero hero = FindObjectOfType<BallHero>();
        hero.ShootSpeedTime = 0.08f;
        hero.changeColor(Color.white);
    }

    internal override void onBuffStart()
    {
        BallHero hero = FindObjectOfType<BallHero>();
        hero.ShootSpeedTime = 0.02f;
        hero.changeColor(new Color(1, 1, 0.6f, 1));
    }

}
