/*
 * Widens the orthographic view on screens narrower than the 1080×1920 design, so the design width
 * still fits.
 */
using UnityEngine;

public class CameraAspect : MonoBehaviour
{
    float device_width;
    float device_height;
    float adjustor;
    float orthographicSize;
    float standard_width = 1080;
    float standard_height = 1920;
    float devHeight = 5.4f;
    float devWidth = 9.6f;

    // Start is called before the first frame update
    void Start()
    {
        // The base size is captured once, and each adjustment multiplies this stored value, so
        // repeated frames do not compound.
        orthographicSize = GetComponent<Camera>().orthographicSize;
    }

    // Update is called once per frame
    void Update()
    {
        device_width = Screen.width;
        device_height = Screen.height;
        float standard_aspect = standard_width / standard_height;
        float aspect = device_width / device_height;
        // Example: a 1080×2400 screen gives 0.5625 / 0.45 = 1.25, so the size becomes 1.25 times
        // the base. Screens at 9:16 or wider leave the size unchanged.
        adjustor = standard_aspect / aspect;
        if (adjustor > 1)
        {
            GetComponent<Camera>().orthographicSize = orthographicSize * adjustor;
        }
    }
}
