/*
 * Attack-up buff lasting 15 seconds. While it is active, GameData.Atkadd is 10, which BrickSimple
 * adds to every hit's damage, and the hero is tinted pink.
 */
using UnityEngine;

public class BuffAtkup : BuffBase
{
    internal override void initBuff()
    {
        Type = BUFF_ATKUP;
        BuffTime = 15f;
    }

    internal override void buffTick()
    {
        
    }

    internal override void onBuffOver()
    {
        // The bonus is reset to 0 rather than reduced, so ending the buff always clears it fully.
        GameData.Instance.Atkadd = 0;
        BallHero hero = FindObjectOfType<BallHero>();
        hero.changeColor(Color.white);
    }

    internal override void onBuffStart()
    {
        GameData.Instance.Atkadd= 10;
        BallHero hero = FindObjectOfType<BallHero>();
        hero.changeColor(new Color(1,0.5f,0.6f,1));
    }
}
