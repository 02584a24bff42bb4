/*
 * Item brick that adds Force, -0.05 by default, to the hero's clamped Force, so 1.2 becomes 1.15.
 */
using UnityEngine;

public class BrickChangeSpeed : BrickItems
{
    [SerializeField]
    private float force = -0.05f;

    public float Force
    {
        get { return force; }
        set { force = value; }
    }

    public override void hitEffect()
    {
        FindObjectOfType<BallHero>().Force += Force;
    }
}
