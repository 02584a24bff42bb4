/*
 * Base for all bricks. It tags itself "brick", takes GameData.Damage on each collision with a
 * "ball"-tagged collider, and calls over() when it enters a "deadline" trigger. Subclasses decide
 * what hit, over and move do.
 */
using UnityEngine;

public abstract class BrickBase : MonoBehaviour
{
    private float x, y;
    private int durability;
    
    public float X
    {
        get { return x; }
        set { x = value; }
    }
    public float Y
    {
        get { return y; }
        set { y = value; }
    }
    public int Durability
    {
        get { return durability; }
        set { durability = value; }
    }

    private void Awake()
    {
        gameObject.tag = "brick";
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.collider.tag.Equals("ball"))
        {            
            // Damage is read at the moment of impact, so a concentrate during a volley raises the
            // damage of the hits that follow.
            hit(GameData.Instance.Damage);
        }
    }

    private void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.tag.Equals("deadline"))
        {
            over();
        }
    }

    public abstract void hit(int damage);
    public abstract void over();
    public abstract void move();

}
