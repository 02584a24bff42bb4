/*
 * Explosion that spawns its effect and then looks at every collider within Range of its position.
 * Item bricks end through over(). Other bricks take damage scaled by DecayRate, and colliders with
 * neither component are left alone.
 */
using UnityEngine;

public class Boom : MonoBehaviour
{
    [SerializeField]
    private GameObject effect;
    [SerializeField]
    private int damage;
    [SerializeField]
    private float range;
    [SerializeField]
    private AnimationCurve decayRate;

    public int Damage
    {
        get { return damage; }
        set
        {
            damage = value;
        }
    }
    public float Range
    {
        get
        {
            return range;
        }

        set
        {
            range = value;
        }
    }
    public AnimationCurve DecayRate
    {
        get
        {
            return decayRate;
        }

        set
        {
            decayRate = value;
        }
    }

    public void explode()
    {
        GameObject fx = Instantiate(effect, transform.position, Quaternion.Euler(Vector3.zero));
        Collider2D[] bricks = Physics2D.OverlapCircleAll(transform.position, Range);
        for (int i = 0; i < bricks.Length; i++)
        {
            if (bricks[i].GetComponent<BrickItems>() != null)
            {
                bricks[i].GetComponent<BrickItems>().over();
            }else if (bricks[i].GetComponent<BrickBase>() != null)
            {
                float distance = Vector2.Distance(transform.position, bricks[i].transform.position);
                // The curve is sampled at distance over Range, measured to the brick's transform.
                // With Range 3.9 and a brick 1.95 away, the curve at 0.5 times damage, rounded, is
                // the damage dealt.
                int lossDamage = Mathf.RoundToInt(DecayRate.Evaluate(distance / Range) * damage);
                bricks[i].GetComponent<BrickBase>().hit(lossDamage);
            }
            
        }
    }

}
