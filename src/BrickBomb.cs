/*
 * Item brick that spawns a Boom at its own position and sets its damage to Level × 1.2, rounded,
 * so Level 10 gives 12. It sets the range to 3.9 and explodes it right away.
 */
using UnityEngine;

public class BrickBomb : BrickItems
{
    [SerializeField]
    private GameObject boomObj;

    public override void hitEffect()
    {
        Boom boom = Instantiate(boomObj, transform.position, Quaternion.Euler(Vector3.zero)).GetComponent<Boom>();
        boom.Damage = Mathf.RoundToInt(data.Level * 1.2f);
        boom.Range = 3.9f;
        boom.explode();
    }
}
