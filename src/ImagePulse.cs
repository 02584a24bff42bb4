/*
 * Makes a UI element beat at BPM: each FixedUpdate grows its scale, and a repeating call every 60
 * / BPM seconds snaps it back to the scale captured in Start, giving a sawtooth pulse up to about
 * 1 + pulseSize times the base size.
 */
using UnityEngine;
using UnityEngine.UI;

public class ImagePulse : MonoBehaviour
{
    [SerializeField]
    private int BPM;//비피엠
    private float timer; //타이머
    
    private RectTransform image;
    private Vector3 imageScale;
    private float time;
    [SerializeField]
    private float pulseSize = 0.2f;

    void Start()
    {
        // Seconds per beat, for example 0.5 at 120 BPM.
        time = 60f / BPM;
        image = GetComponent<RectTransform>();
        imageScale = image.localScale;
        InvokeRepeating("pulse", 0 , time);
    }

    private void FixedUpdate()
    {
        timeEffect();
    }

    private void pulsex()
    {
        if (timer >= 0)
        {
            timer -= Time.deltaTime;
            image.localScale = (1f + ((time - timer) / time) * pulseSize) * imageScale;
        }
        else
        {
            timer = time;
        }
    }
    private void timeEffect()
    {
        // Grows by pulseSize times the base scale over a beat until the beat reset restores it.
        image.localScale = image.localScale + pulseSize * imageScale * Time.deltaTime / time;
    }
    private void pulse()
    {
        image.localScale = imageScale;
    }
}
