/*
 * Item brick that finds the hero in Start and, when hit, calls stopShooting, ending any running
 * volley at once.
 */
using UnityEngine;

public class BrickStop : BrickItems
{
    private BallHero hero;
    
    private void Start()
    {
        hero = FindObjectOfType<BallHero>();
    }

    public override void hitEffect()
    {
        hero.stopShooting();
    }
}
