/*
 * Base behaviour for balls: on Awake it tags its GameObject "ball", and on 2D collisions it sends
 * contact with "bottom" to death() and with "brick" to hit(), which subclasses implement.
 */
using UnityEngine;

/// <summary>
/// 球体基类
/// </summary>
public abstract class BallBase : MonoBehaviour
{
    private int durability;

    /// <summary>
    /// 碰撞到底部或方块
    /// </summary>
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.collider.tag.Equals("bottom"))
        {
            death();
        }
        else if (collision.collider.tag.Equals("brick"))
        {
            hit();
        }
    }

    private void Awake()
    {
        gameObject.tag = "ball";
    }

    /// <summary>
    /// 碰到底部
    /// </summary>
    public abstract void death();
    /// <summary>
    /// 碰到方块
    /// </summary>
    public abstract void hit();
}
