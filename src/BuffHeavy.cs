/*
 * Declares BuffFly (25 s) and BuffHeavy (15 s). Their start and tick hooks have empty bodies, and
 * both end by calling changeGravity(0.1f) and resetting the hero's color to white.
 */
using UnityEngine;

/// <summary>
/// Uses Type BUFF_FLY (5110); its ending hook matches BuffHeavy's.
/// </summary>
public class BuffFly : BuffBase
{
    internal override void initBuff()
    {
        Type = BUFF_FLY;
        BuffTime = 25f;
    }

    internal override void buffTick()
    {
        
    }

    internal override void onBuffOver()
    {
        BallHero hero = FindObjectOfType<BallHero>();
        hero.changeGravity(0.1f);
        hero.changeColor(Color.white);
    }

    internal override void onBuffStart()
    {
    }

}
/// <summary>
/// Uses Type BUFF_HEAVY (5111) with a 15-second duration.
/// </summary>
public class BuffHeavy : BuffBase
{
    internal override void initBuff()
    {
        Type = BUFF_HEAVY;
        BuffTime = 15f;
    }

    internal override void buffTick()
    {
        
    }

    internal override void onBuffOver()
    {
        BallHero hero = FindObjectOfType<BallHero>();
        hero.changeGravity(0.1f);
        hero.changeColor(Color.white);
    }

    internal override void onBuffStart()
    {
    }

}
