/*
 * Handles main-menu events: Escape toggles the quit panel, and buttons open and close panels, load
 * the Game scene, quit, wipe saved records and set the two volumes stored in GameData. Each panel
 * action spawns a click-sound object at the current sound volume. Touching the bear swaps the menu
 * music for the hidden panel's own music and shows the next line of a '|'-separated text, cycling
 * back to the first line. back() closes every panel and resumes the menu music.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MenuEvent : MonoBehaviour
{
    [SerializeField]
    private RectTransform quitPanel;
    [SerializeField]
    private RectTransform settingPanel;
    [SerializeField]
    private RectTransform hidePanel;
    [SerializeField]
    private RectTransform feedPanel;
    [SerializeField]
    private RectTransform thankPanel;

    [SerializeField]
    private Slider bgmSlider;
    [SerializeField]
    private Slider soundSlider;
    [SerializeField]
    private Text beartext;
    //声音
    [SerializeField]
    private GameObject clickSound;
    [SerializeField]
    private TextAsset bearHanashi;
    /// <summary>
    /// Index of the next bear line, kept below the line count by the modulo in touchBear.
    /// </summary>
    private int hanashi = 0;
    private string[] hanashiWords;

    GameData data;
    AudioSource mainBGM;
    // Start is called before the first frame update
    void Start()
    {
        data = GameData.Instance;
        mainBGM= GetComponent<AudioSource>();
        mainBGM.volume = data.BgmVolume;
        // Turns the two-character sequence backslash-n in the asset into real line breaks before
        // splitting.
        hanashiWords = bearHanashi.text.Replace("\\n", "\n").Split('|');
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Pressing Escape while the quit panel is open closes it instead of opening it.
            if (!quitPanel.gameObject.activeInHierarchy)
            {
                showPanel(quitPanel);
            }
            else
            {
                dismissPanel(quitPanel);
            }
        }
    }


    public void enterGame()
    {
        clickEffect();
        SceneManager.LoadScene("Game");
    }

    public void quit()
    {
        Application.Quit();
    }
    

    public void setSound(float v)
    {
        data.SoundVolume = v;
    }
    public void setBGM(float v)
    {
        data.BgmVolume = v;
        // The new volume applies immediately to the playing menu music as well as being stored.
        GetComponent<AudioSource>().volume = v;
    }
    public void back()
    {
        if (!mainBGM.isPlaying)
        {//如果没播放，继续播放bgm
            mainBGM.Play();
        }
        clickEffect();
        // All five panels are closed, whichever one is open.
        quitPanel.gameObject.SetActive(false);
        settingPanel.gameObject.SetActive(false);
        hidePanel.gameObject.SetActive(false);
        feedPanel.gameObject.SetActive(false);
        thankPanel.gameObject.SetActive(false);
    }
    public void touchBear()
    {
        clickEffect();
        if (!hidePanel.gameObject.activeInHierarchy)
        {
            showPanel(hidePanel);
            // The music swap and the reset to the first line happen only when the menu music is
            // playing at that moment.
            if (mainBGM.isPlaying)
            {//如果在播放，停止播放bgm
                mainBGM.Stop();
                hidePanel.GetComponent<AudioSource>().Play();
                hidePanel.GetComponent<AudioSource>().volume = data.BgmVolume;
                hanashi = 0;
            }
        }
        beartext.text = hanashiWords[hanashi];
        hanashi++;
        // Example with 4 lines: the index goes 0, 1, 2, 3 and then wraps back to 0.
        hanashi %= hanashiWords.Length;
    }

    public void showPanel(RectTransform panel)
    {
        clickEffect();
        panel.gameObject.SetActive(true);
        // Opening the settings panel first moves both sliders to the stored volumes.
        if (panel.Equals(settingPanel))
        {
            bgmSlider.value = data.BgmVolume;
            soundSlider.value = data.SoundVolume;
        }
    }
    public void dismissPanel(RectTransform panel)
    {
        clickEffect();
        panel.gameObject.SetActive(false);
    }
    public void clickEffect()
    {
        // Each click creates a new copy of the sound prefab, and its volume is set after creation.
        AudioSource source= Instantiate(clickSound).GetComponent<AudioSource>();
        source.volume= data.SoundVolume;
    }
    public void cleanData()
    {
        // Removes every PlayerPrefs key, then zeroes the matching GameData fields as well.
        PlayerPrefs.DeleteAll();
        data.StoryProgress = 0;
        data.MaxCount = 0;
        data.MaxLevel = 0;
        data.MaxPoint = 0;
    }

}
