/*
 * Holds the game's shared state in one instance reached through Instance. Run values such as
 * score, level, ball count, damage and bonuses live only in memory and are set back by reset().
 * Volumes, best records and story progress are read from PlayerPrefs when the instance is built,
 * and their setters write them back on every assignment. GameSystem and BrickAddBall change these
 * values directly and then redraw the screen from them.
 */
using UnityEngine;

/// <summary>
/// 游戏数据
/// </summary>
public class GameData
{
    private int point;
    private int level;
    private int ball;
    private int damage;
    private int addBall;
    private int leftBall;
    private int atkadd;
    private float speedadd;
    private float bgmVolume;
    private float soundVolume;
    private int maxLevel;
    private int maxCount;
    private int maxPoint;
    private int storyProgress;
    /// <summary>
    /// The static initializer builds this the first time the class is used, so the PlayerPrefs
    /// reads in the constructor run once at that point.
    /// </summary>
    private static GameData instance = new GameData();

    private GameData()
    {
        // reset() fills the run values first. The stored values follow, with defaults of 1.0 for
        // the volumes and 0 for the records and story progress when no key exists.
        reset();
        bgmVolume = PlayerPrefs.GetFloat("bgmVolume", 1.0f);
        soundVolume = PlayerPrefs.GetFloat("soundVolume", 1.0f);
        maxLevel = PlayerPrefs.GetInt("maxLevel", 0);
        maxCount = PlayerPrefs.GetInt("maxCount", 0);
        maxPoint = PlayerPrefs.GetInt("maxPoint", 0);
        storyProgress = PlayerPrefs.GetInt("storyProgress", 0);
    }

    /// <summary>
    /// 单例模式
    /// </summary>
    public static GameData Instance { get => instance; set => instance = value; }

    /// <summary>
    /// 重置游戏属性
    /// </summary>
    public void reset()
    {
        //游戏重置
        Point = 0;
        Level = 0;
        //角色重置
        Ball = 1;
        // Ball and Damage both restart at 1. LeftBall, the volumes, the records and story progress
        // are not touched here.
        Damage = 1;
        AddBall = 0;
        Atkadd = 0;
        Speedadd = 0f;
    }

    /// <summary>
    /// 获取或设置当前分数
    /// </summary>
    public int Point { get => point; set => point = value; }
    /// <summary>
    /// 获取或设置当前关卡的数值
    /// </summary>
    public int Level { get => level; set => level = value; }
    /// <summary>
    /// 获取或设置玩家球的数量
    /// </summary>
    public int Ball { get => ball; set => ball = value; }
    /// <summary>
    /// 获取或设置球的伤害
    /// </summary>
    public int Damage { get => damage; set => damage = value; }
    /// <summary>
    /// 获取或设置增加的球的数量大小
    /// </summary>
    public int AddBall { get => addBall; set => addBall = value; }
    /// <summary>
    /// 获取或设置音效大小
    /// </summary>
    public float SoundVolume { get => soundVolume; set { soundVolume = value; PlayerPrefs.SetFloat("soundVolume", soundVolume); } }
    /// <summary>
    /// 获取或设置背景音乐大小
    /// </summary>
    public float BgmVolume { get => bgmVolume; set { bgmVolume = value; PlayerPrefs.SetFloat("bgmVolume", bgmVolume); } }
    /// <summary>
    /// 获取或设置历史最大回合数
    /// </summary>
    public int MaxLevel { get => maxLevel; set { maxLevel = value; PlayerPrefs.SetInt("maxLevel", maxLevel); } }
    /// <summary>
    /// 获取或设置历史最大击球数
    /// </summary>
    public int MaxCount { get => maxCount; set { maxCount = value; PlayerPrefs.SetInt("maxCount", maxCount); } }
    /// <summary>
    /// 获取或设置历史最大得分
    /// </summary>
    public int MaxPoint { get => maxPoint; set { maxPoint = value; PlayerPrefs.SetInt("maxPoint", maxPoint); } }
    /// <summary>
    /// 获取或设置未发射的剩余球数
    /// </summary>
    public int LeftBall { get => leftBall; set => leftBall = value; }
    /// <summary>
    /// 射击伤害增加量
    /// </summary>
    public int Atkadd { get => atkadd; set => atkadd = value; }
    /// <summary>
    /// 射击速度增加
    /// </summary>
    public float Speedadd { get => speedadd; set => speedadd = value; }
    /// <summary>
    /// 获取或设置剧情任务进度
    /// </summary>
    public int StoryProgress { get => storyProgress; set { storyProgress = value; PlayerPrefs.SetInt("storyProgress", storyProgress); } }
}
