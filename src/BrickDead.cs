/*
 * Item brick whose hit ends the game through GameSystem.gameOver.
 */
using UnityEngine;

public class BrickDead : BrickItems
{
    public override void hitEffect()
    {
        system.gameOver();
    }
}
