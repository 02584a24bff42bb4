/*
 * Opens a link given either directly or as the text of a TextAsset.
 */
using UnityEngine;

public class OpenURL : MonoBehaviour
{
    public void openUrl(string url)
    {
        Application.OpenURL(url);
    }

    public void openUrl(TextAsset text)
    {
        Application.OpenURL(text.text);
    }

}
