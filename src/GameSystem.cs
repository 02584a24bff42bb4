/*
 * Runs a play session. Start calls init, which finds the scene's managers, resets the run through
 * restart, shows the first help on a new story, loads saved data and draws the HUD. Each frame,
 * until gameOver sets overFlag, it handles Escape for pause, checks the story levels that call up
 * the boss, and lets SaveUtil autosave; after game over it only slows the music. Every number on
 * screen comes from the GameData singleton, so callers change GameData and then call refreshUI. It
 * also owns the music player, sound effects and volume settings.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// 游戏系统
/// </summary>
public class GameSystem : MonoBehaviour
{
    private GameData data;
    private BrickScroll brickScroll;
    private BallHero hero;
    //UI
    [SerializeField]
    private RectTransform gameOverPanel;
    [SerializeField]
    private RectTransform pausePanel;
    [SerializeField]
    private Slider bgmSlider;
    [SerializeField]
    private Slider soundSlider;
    [SerializeField]
    private Text gameoverData;
    [SerializeField]
    private Text pointText;
    [SerializeField]
    private Text levelText;
    [SerializeField]
    private Text ballText;
    [SerializeField]
    private Text leftBallText;
    //Sound
    [SerializeField]
    private AudioSource sfxManager;
    [SerializeField]
    private GameObject clickSound;
    [SerializeField]
    private GameObject gameoverSound;
    [SerializeField]
    private AudioSource bgmPlayer;
    [SerializeField]
    private AudioClip common;
    [SerializeField]
    private AudioClip bossIdle;
    [SerializeField]
    private AudioClip bossFight;
    //others
    private bool overFlag;
    private float bgmSpeed;
    private bool pauseFlag;
    private BossAbu abu;
    private bool bossShow;
    private GameHelper helper;
    private SkillManager skill;
    private BuffManager buff;
    private SaveUtil saveUtil;

    void Start()
    {
        init();
    }
    void Update()
    {
        // After game over the other per-frame work stops, so Escape, the boss checks and autosave
        // do nothing until restart clears overFlag.
        if (overFlag)
        {
            gameOverBgm();
        }
        else
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                pause();
            }
            eventCheck();
            saveUtil.autoSave();
        }
    }
    /// <summary>
    /// 初始化，开始游戏
    /// </summary>
    private void init()
    {
        // References are gathered before restart() because restart uses data, brickScroll, hero,
        // buff and abu.
        data = GameData.Instance;
        hero = FindObjectOfType<BallHero>();
        brickScroll = FindObjectOfType<BrickScroll>();
        abu = FindObjectOfType<BossAbu>();
        helper = FindObjectOfType<GameHelper>();
        skill = FindObjectOfType<SkillManager>();
        buff = FindObjectOfType<BuffManager>();
        saveUtil = SaveUtil.instance;
        bgmPlayer.volume = data.BgmVolume;
        overFlag = false;
        pauseFlag = false;
        bossShow = false;
        restart();
        //剧情推动
        if (data.StoryProgress == 0)
        {
            // Progress 0 marks a first game: help page 0 is shown once and progress moves to 1,
            // which the setter stores in PlayerPrefs.
            helper.showHelp(0);
            data.StoryProgress = 1;
        }
        // This runs after restart, so whatever loadData writes is not overwritten by the values
        // reset() set.
        saveUtil.loadData();
        refreshUI();
    }
    private void eventCheck()
    {
        // Boss fights start at level 100 with progress 1 and at level 200 with progress 2. This
        // check runs every frame, and bossShow keeps it from calling showOut again while the boss
        // is out.
        if (data.Level == 100 && data.StoryProgress == 1 && !bossShow)
        {
            bossShow = true;
            buff.stopAll();
            abu.showOut();
        }
        else if (data.Level == 200 && data.StoryProgress == 2 && !bossShow)
        {
            bossShow = true;
            buff.stopAll();
            abu.showOut();
        }
    }
    /// <summary>
    /// Called with the boss number after a win. It clears bossShow, adds the point bonus, unlocks a
    /// skill and raises StoryProgress so the same level check in eventCheck no longer matches, then
    /// opens the next help page.
    /// </summary>
    public void reward(int i)
    {
        switch (i)
        {
            case 1:
                bossShow = false;
                data.Point += 20000;
                skill.unlockSkill(SkillManager.SKILL_CONCENTRATE);
                data.StoryProgress = 2;
                helper.showHelp(4);
                break;
            case 2:
                bossShow = false;
                data.Point += 50000;
                skill.unlockSkill(SkillManager.SKILL_CONCENTRATE);
                data.StoryProgress = 3;
                helper.showHelp(6);
                break;
        }
        refreshUI();
    }
    /// <summary>
    /// 刷新UI
    /// </summary>
    public void refreshUI()
    {
        if (data != null)
        {
            pointText.text = string.Empty + data.Point;
            levelText.text = string.Empty + data.Level;
            if (data.Damage > 1)
            {
                // The shown count adds the bonus balls. For example, Ball 5, AddBall 3 and Damage
                // 2 give "8 x 2", while damage 1 shows just "8".
                ballText.text = string.Empty + (data.Ball + data.AddBall) + " x " + data.Damage;
            }
            else
            {
                ballText.text = string.Empty + (data.Ball + data.AddBall);
            }
            leftBallText.text = string.Empty + data.LeftBall;
            // The concentrate skill button stays disabled until Ball alone reaches 100; AddBall
            // does not count toward this.
            if (data.Ball < 100)
            {
                skill.freezeSkill(SkillManager.SKILL_CONCENTRATE, true);
            }
            else
            {
                skill.freezeSkill(SkillManager.SKILL_CONCENTRATE, false);
            }
            bgmSlider.value = data.BgmVolume;
            soundSlider.value = data.SoundVolume;
        }
    }
    /// <summary>
    /// 游戏结束
    /// </summary>
    public void gameOver()
    {
        // The flag makes repeat calls do nothing, so records are compared and stored once per run.
        if (!overFlag)
        {
            overFlag = true;
            abu.dismiss();
            bossShow = false;
            brickScroll.clear();
            hero.stopShooting();
            gameOverPanel.gameObject.SetActive(true);
            playSound(gameoverSound);
            saveUtil.clearData();
            string countRecord = string.Empty;
            string levelRecord = string.Empty;
            string pointRecord = string.Empty;
            // Record marks use 65% of the text's font size, so a size of 40 becomes 26 after the
            // cast truncates.
            int fontSize = (int)(gameoverData.fontSize * 0.65f);
            // Only a strictly higher value counts as a new record, and the Max setters write it to
            // PlayerPrefs at once.
            if (data.MaxCount < data.Ball + data.AddBall)
            {
                data.MaxCount = data.Ball + data.AddBall;
                countRecord = " <color=red><size=" + fontSize + ">新纪录</size></color>";
            }
            if (data.MaxLevel < data.Level)
            {
                data.MaxLevel = data.Level;
                levelRecord = " <color=red><size=" + fontSize + ">新纪录</size></color>";
            }
            if (data.MaxPoint < data.Point)
            {
                data.MaxPoint = data.Point;
                pointRecord = " <color=red><size=" + fontSize + ">新纪录</size></color>";
            }
            gameoverData.text = "得分 " + data.Point + pointRecord + "\n"
                + "回合 " + data.Level + levelRecord + "\n"
                + "数量 " + (data.Ball + data.AddBall) + countRecord;
        }
    }
    /// <summary>
    /// 存储并退出
    /// </summary>
    public void saveAndQuit()
    {
        // The run is saved only while the boss is in the NPC_STATE_UNACT state; otherwise the menu
        // loads without saving.
        if (abu.State == NPCbase.NPC_STATE_UNACT)
        {
            saveUtil.saveData();
        }
        quit();
    }
    public void save()
    {
        saveUtil.saveData();
    }
    /// <summary>
    /// 退出
    /// </summary>
    public void quit()
    {
        SceneManager.LoadScene("Menu");
    }
    /// <summary>
    /// 重新开始
    /// </summary>
    public void restart()
    {
        // Rebuilds the run. overFlag is cleared last, and from the next frame Update goes back to
        // the normal per-frame checks.
        data.reset();
        brickScroll.clear();
        brickScroll.create();
        hero.reset();
        buff.stopAll();
        abu.dismiss();
        bossShow = false;
        gameOverPanel.gameObject.SetActive(false);
        startBgm();
        overFlag = false;
    }

    /// <summary>
    /// 开始播放背景音乐
    /// </summary>
    private void startBgm()
    {
        // Pitch returns to normal speed because gameOverBgm may have lowered it.
        bgmSpeed = 1f;
        playBgm("common");
    }
    /// <summary>
    /// 死亡背景音乐
    /// </summary>
    private void gameOverBgm()
    {
        // Pitch drops by 0.05 per second from 1 and stops near 0.5, so the slowdown lasts about
        // ten seconds.
        if (bgmSpeed > 0.5f)
        {
            bgmSpeed -= 0.05f * Time.deltaTime;
            if (bgmPlayer.isPlaying)
            {
                bgmPlayer.pitch = bgmSpeed;
            }
        }
    }
    /// <summary>
    /// 暂停，并显示panel
    /// </summary>
    public void pause()
    {
        if (pauseFlag)
        {
            dismissPanel(pausePanel);
        }
        else
        {
            showPanel(pausePanel);
        }
        // The flag flips after the panel change so that it records the new state, and the music
        // pauses or resumes to match.
        pauseFlag = !pauseFlag;
        pauseBgm(pauseFlag);
    }
    /// <summary>
    /// 显示Panel
    /// </summary>
    /// <param name="panel"></param>
    public void showPanel(RectTransform panel)
    {
        clickEffect();
        refreshUI();
        panel.gameObject.SetActive(true);
    }
    /// <summary>
    /// 隐藏Panel
    /// </summary>
    /// <param name="panel"></param>
    public void dismissPanel(RectTransform panel)
    {
        clickEffect();
        panel.gameObject.SetActive(false);
    }
    /// <summary>
    /// 点击音效
    /// </summary>
    public void clickEffect()
    {
        // Unlike playSound, the click is spawned at any volume and with no limit on live sources.
        AudioSource asp = Instantiate(clickSound).GetComponent<AudioSource>();
        asp.volume = data.SoundVolume;
    }
    /// <summary>
    /// 播放音效
    /// </summary>
    /// <param name="soundPrefab"></param>
    public void playSound(GameObject soundPrefab)
    {
        // Skips near-silent volumes, and also skips when 20 or more AudioSource objects already
        // exist in the scene, the music and effect players included.
        if (data.SoundVolume > 0.015f && FindObjectsOfType<AudioSource>().Length < 20)
        {
            AudioSource asp = Instantiate(soundPrefab).GetComponent<AudioSource>();
            asp.volume = data.SoundVolume;
        }
    }
    /// <summary>
    /// 播放人物音效
    /// </summary>
    /// <param name="audio"></param>
    public void playSound(AudioClip audio)
    {
        if (data.SoundVolume > 0.015f && FindObjectsOfType<AudioSource>().Length < 20)
        {
            // Uses one shared source, so clips overlap through PlayOneShot instead of through new
            // objects.
            sfxManager.volume = data.SoundVolume;
            sfxManager.PlayOneShot(audio);
        }
    }

    public void playBgm(string type)
    {
        if (bgmPlayer.isPlaying)
        {
            bgmPlayer.Stop();
        }
        // An unknown type leaves the previous clip in place and restarts it.
        switch (type)
        {
            case "common":
                bgmPlayer.clip = common;
                break;
            case "bossIdle":
                bgmPlayer.clip = bossIdle;
                break;
            case "bossFight":
                bgmPlayer.clip = bossFight;
                break;
        }
        // The current bgmSpeed is applied, so a track started during the slowdown keeps the
        // lowered pitch.
        bgmPlayer.pitch = bgmSpeed;
        bgmPlayer.Play();
    }
    public void pauseBgm(bool v)
    {
        if (v)
        {
            bgmPlayer.Pause();
        }
        else
        {
            bgmPlayer.UnPause();
        }
    }
    /// <summary>
    /// 设置音效大小
    /// </summary>
    /// <param name="v"></param>
    public void setSound(float v)
    {
        // The value is only stored here; each new sound reads the volume when it plays.
        data.SoundVolume = v;
    }
    /// <summary>
    /// 设置背景音乐大小
    /// </summary>
    /// <param name="v"></param>
    public void setBGM(float v)
    {
        // The music changes at once because the playing source is updated as well.
        data.BgmVolume = v;
        bgmPlayer.volume = v;
    }
}
