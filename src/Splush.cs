using UnityEngine;
using UnityEngine.SceneManagement;

public class Splush : MonoBehaviour
{
    /// <summary>
    /// Opens the build-index 1 scene whenever this object is destroyed.
    /// </summary>
    private void OnDestroy()
    {
        // 종료가 될 적에 호출할 것
        SceneManager.LoadScene(1);
    }

}
