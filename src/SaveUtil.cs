/*
 * Saves and restores a run in PlayerPrefs as three text records (bricks, items and game state)
 * plus a flag marking that a save is present. saveData reads every BrickSimple and BrickItems in
 * the scene and the hero's shot settings, storing floats as integers scaled by 10000. loadData
 * rebuilds the brick scroll from those records, restores GameData and the hero, then clears the
 * flag, so each save is restored at most once. autoSave writes at level 90 or 190, but only when
 * no unused save exists.
 */
using UnityEngine.SceneManagement;
using UnityEngine;

/*
 * 保存的内容
 * 1.ball数量等数据
 * 2.砖块的位置
 */
public class SaveUtil
{
    /// <summary>
    /// Created when the class is first used; it takes GameData.Instance at that moment and keeps
    /// that reference.
    /// </summary>
    public static SaveUtil instance = new SaveUtil();
    GameData data;
    
    private SaveUtil()
    {
        this.data = GameData.Instance;
    }


    public void autoSave()
    {
        // Both checkpoints behave the same way: a save is written only when the flag shows no
        // unused save, so an existing save is not overwritten.
        if (data.Level==90)
        {
            bool save = PlayerPrefs.GetInt("savedata", 0) ==1;
            if (!save)
            {
                saveData();
            }
        }
        else if (data.Level==190)
        {
            bool save = PlayerPrefs.GetInt("savedata", 0) == 1;
            if (!save)
            {
                saveData();
            }
        }
    }

    /*
     * 保存的数据的顺序
     * 砖块数据格式:   "|"
     * 位置x,位置y,大小值,耐久;
     * 位置x,位置y,大小值,耐久
     * 道具数据格式:
     * 位置x,位置y,大小值,类型;
     * 位置x,位置y,大小值,类型;
     * 状态数据格式: "|"
     * 关卡,球数量,剩余数量,分数,伤害,发射角度,发射速度,重量;
     */
    public void saveData()
    {
        string  bricks = bricksToStr();
        string  items = itemsToStr();
        string  states= statesToStr();

        // The flag and the three strings are set together, then written out by PlayerPrefs.Save.
        PlayerPrefs.SetInt("savedata", 1);
        PlayerPrefs.SetString("savebricks", bricks);
        PlayerPrefs.SetString("saveitems", items);
        PlayerPrefs.SetString("savestates", states);
        PlayerPrefs.Save();
        Debug.Log("保存存档");
    }
    //读取后，清除数据
    public void loadData()
    {
        bool save = PlayerPrefs.GetInt("savedata", 0) == 1;
        if (save)
        {
            string bricks = PlayerPrefs.GetString("savebricks", string.Empty);
            string items = PlayerPrefs.GetString("saveitems", string.Empty);
            string states = PlayerPrefs.GetString("savestates", string.Empty);
            resumeScroll(bricks, items);
            resumeState(states);

            // Clearing the flag makes the save single-use. The strings stay stored but are ignored
            // until the next save.
            PlayerPrefs.SetInt("savedata", 0);
            Debug.Log("存档还原");
        }
        else
        {
            Debug.Log("没有存档");
        }

    }
    public void clearData()
    {
        PlayerPrefs.SetInt("savedata", 0);
    }
    void resumeScroll(string brickstr,string itemstr)
    {
        BrickScroll scroll = Object.FindObjectOfType<BrickScroll>();
        scroll.clear();
        // A length greater than 1 skips the empty string that is written when there were no bricks
        // or items.
        if (brickstr.Length > 1)
        {
            resumeBrick(brickstr);
        }
        if (itemstr.Length > 1)
        {
            resumeItem(itemstr);
        }
    }
    void resumeState(string statestr)
    {
        string[] states = statestr.Split(new char[] { ',' });
        // These defaults apply to any field not parsed. Fields parsed before a failure are kept,
        // so a record with only five fields keeps level through damage but uses angle 110.
        int level=1, ball=1,leftball=1, point=0, damage=1, angle=110;
        float speed=0.08f, force =1.2f;
        try
        {
             level = int.Parse(states[0]);
             ball = int.Parse(states[1]);
             leftball = int.Parse(states[2]);
             point= int.Parse(states[3]);
             damage = int.Parse(states[4]);
             angle = int.Parse(states[5]);
             // Speed and force were multiplied by 10000 and truncated when saved; for example, a
             // force of 1.25 was stored as 12500 and reads back as 1.25.
             speed= int.Parse(states[6])/10000f;
             force = int.Parse(states[7])/10000f;

        }
        catch (System.Exception e)
        {
            Debug.Log("状态恢复异常:"+e);
        }
        BallHero hero= Object.FindObjectOfType<BallHero>();
        // The hero is reset before the restored values are applied, so the reset cannot overwrite
        // them.
        hero.reset();
        data.Level = level;
        data.Ball = ball;
        // A stored left-ball count of 0 or less is raised to 1.
        leftball = leftball > 0 ? leftball : 1;
        data.LeftBall = leftball;
        data.Point = point;
        data.Damage = damage;
        hero.ShootAngle = angle;
        hero.ShootSpeedTime = speed;
        hero.Force = force;
    }
    void resumeBrick(string brickstr)
    {
        string[] bricks = brickstr.Split(new char[] { '|' });
        string[] brick;
        Vector2 position;
        float size;
        int durability;

        BrickScroll scroll = Object.FindObjectOfType<BrickScroll>();
        for (int i = 0; i < bricks.Length; i++)
        {
            brick = bricks[i].Split(new char[] { ',' });
            // Each record is x,y,scale,durability, with the first three scaled by 10000;
            // "15000,-32000,5000,7" becomes position (1.5, -3.2), size 0.5 and durability 7.
            position.x = int.Parse(brick[0])/10000f;
            position.y = int.Parse(brick[1]) / 10000f;
            size = int.Parse(brick[2])/10000f;
            durability = int.Parse(brick[3]);
            scroll.createBrick(position, size, durability);
        }
    }
    void resumeItem(string itemstr)
    {
        string[] items = itemstr.Split(new char[] { '|' });
        string[] item;
        Vector2 position;
        float size;
        int itemType;

        BrickScroll scroll = Object.FindObjectOfType<BrickScroll>();
        for (int i = 0; i < items.Length; i++)
        {
            item = items[i].Split(new char[] { ',' });
            // Uses the same layout as the brick records, with the item type in the last field.
            position.x = int.Parse(item[0]) / 10000f;
            position.y = int.Parse(item[1]) / 10000f;
            size = int.Parse(item[2])/ 10000f;
            itemType = int.Parse(item[3]);
            scroll.createItem(position, size, itemType);
        }
    }
    string statesToStr()
    {
        string states = string.Empty;
        BallHero hero = Object.FindObjectOfType<BallHero>();
        states += data.Level+",";
        // Stores Ball plus AddBall as the ball count, so a restore folds added balls into Ball.
        states += (data.Ball+data.AddBall) + ",";
        states += data.LeftBall + ",";
        states += data.Point + ",";
        states += data.Damage + ",";
        states += hero.ShootAngle + ",";
        // The (int) cast truncates after scaling rather than rounding, so digits beyond the fourth
        // decimal place are lost.
        states += (int)(hero.ShootSpeedTime * 10000f) + ",";
        states += (int)(hero.Force * 10000f);
        return states;
    }
    string bossToStr()
    {
        return string.Empty;
    }
    string bricksToStr()
    {
        BrickSimple[] bricks = GameObject.FindObjectsOfType<BrickSimple>();
        Vector2 pos;
        float size;
        int durability;
        string abrick;
        string bricksStr = string.Empty;
        for(int i=0;i<bricks.Length;i++)
        {
            pos = bricks[i].transform.position;
            // Only the x scale is recorded as the brick's size.
            size = bricks[i].transform.localScale.x;
            durability = bricks[i].Durability;
            abrick =""+ (int)(pos.x * 10000f) + "," + (int)(pos.y * 10000f) + "," + (int)(size * 10000f) + "," + durability;
            bricksStr += abrick + "|";
        }
        if (bricksStr.Length > 1)
        {
            // Drops the trailing '|' so that splitting on load does not produce an empty last
            // record, which int.Parse would reject.
            bricksStr = bricksStr.Substring(0, bricksStr.Length - 1);
        }
        return bricksStr;
    }
    string itemsToStr()
    {
        BrickItems[] items = GameObject.FindObjectsOfType<BrickItems>();
        Vector2 pos;
        float size;
        int itemType;
        string aitem;
        string itemsStr = string.Empty;
        for (int i = 0; i < items.Length; i++)
        {
            pos = items[i].transform.position;
            // Only the x scale is recorded as the item's size.
            size = items[i].transform.localScale.x;
            itemType = items[i].ItemType;
            aitem = "" + (int)(pos.x * 10000f) + "," + (int)(pos.y * 10000f) + "," + (int)(size * 10000f) + "," +itemType;
            itemsStr += aitem + "|";
        }
        if (itemsStr.Length > 1)
        {
            // Drops the trailing '|' for the same reason as in bricksToStr.
            itemsStr = itemsStr.Substring(0, itemsStr.Length - 1);
        }
        return itemsStr;
    }
}
