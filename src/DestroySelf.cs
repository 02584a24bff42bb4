/*
 * Destroys its object after a count of physics steps set in the Inspector. The default 50 lasts 51
 * steps, because removal happens only once the counter drops below zero.
 */
using UnityEngine;

public class DestroySelf : MonoBehaviour
{
    [SerializeField]
    int destroyTime=50;
    int destroyTimer;

    public int DestroyTime { get => destroyTime; set => destroyTime = value; }

    // Start is called before the first frame update
    void Start()
    {
        destroyTimer = DestroyTime;
    }

    void FixedUpdate()
    {
        destroyTimer--;
        if (destroyTimer< 0)
        {
            Destroy(gameObject);
        }
    }
}
