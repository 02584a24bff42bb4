/*
 * Builds the brick field row by row: on Awake it clears existing bricks and spawns the first row,
 * and each create call pushes every BrickBase down one cell height and fills a new top row at y
 * 3.8 with randomly chosen bricks and item pickups. Row content depends on GameData.Level, read
 * before create increments it, and on StoryProgress, while rarer items are gated by per-item level
 * counters kept on this component so they carry over between rows. The row builder needs
 * screenAdjust to have run first, since cell scale and x offset come from baseSize and width.
 * Public helpers also place a single brick or item at a given spot and swap every brick between
 * simple and strong prefabs.
 */
using UnityEngine;

// 브릭의 생성을 담당하는 스크립트
// 생성과 아이템 생성을 관리한다.

public class BrickScroll : MonoBehaviour
{
    [SerializeField]
    private GameObject perBrickSimple;      // 프리팹 간단한 블럭(SimpleBrick)
    [SerializeField]
    private GameObject perBrickStrongL;     // 프리팹 내구도가 좌로 쏠린 블럭(StrongBrick)
    [SerializeField]
    private GameObject perBrickStrongR;     // 프리팹 내구도가 우로 쏠린 블럭(StrongBrick)
    [SerializeField]
    private GameObject perBrickStrongD;     // 프리팹 내구도가 중심인 블럭(StrongBrick)

    [SerializeField]
    private GameObject perItemAddBall;      // 프리팹 볼 추가1
    [SerializeField]
    private GameObject perItemAddBall2;     // 프리팹 볼 추가2
    [SerializeField]
    private GameObject perItemAddBall3;     // 프리팹 볼 추가3
    [SerializeField]
    private GameObject perItemAddAngle;     // 프리팹 발사 각도 증가
    [SerializeField]
    private GameObject perItemMinAngle;     // 프리팹 발사 각도 감소
    [SerializeField]
    private GameObject perItemAddSpeed;     // 프리팹 속도 증가
    [SerializeField]
    private GameObject perItemMinSpeed;     // 프리팹 속도 감소
    [SerializeField]
    private GameObject perItemSmallBomb;    // 프리팹 작은 폭탄
    [SerializeField]
    private GameObject perItemNuclear;      // 프리팹 핵 폭탄
    [SerializeField]
    private GameObject perItemStop;         // 프리팹 스탑 아이템
    [SerializeField]
    private GameObject perItemDead;         // 프리팹 데드 라인
    [SerializeField]
    private GameObject perItemAtkUp;        // 프리팹 공격력 증가
    [SerializeField]
    private GameObject perItemFly;          // 프리팹 공중 볼 아이템
    [SerializeField]
    private GameObject perItemHeavy;        // 프리팹 무거운 볼 아이템
    [SerializeField]
    private GameObject perItemFast;         // 프리팹 빠른 볼 아이템
    [SerializeField]
    private GameObject perItemShield;       // 프리팹 방어막 아이템
    [SerializeField]
    private GameObject perItemBreak;        // 프리팹 단단한 브릭 파괴 아이템

    private GameSystem system;              // 게임 시스템
    private GameData data;                  // 게임 데이터


    private int xCount;                 // 현재 생성된 브릭의 x좌표 수
    private float width;                // 전체 길이
    private float height;               // 전체 높이
    private float baseSize;             // 프리팹의 기본 사이즈
    private float offsetX;              // 오프셋 (조정을 위해 필요한 변수)

    private float pixPerUnit = 200;     // 유닛당 픽셀 수
    
    private int maxCount = 12;          // x좌표 생성 갯수 최대 값
    private int minCount = 8;           // x좌표 생성 갯수 최소 값

    /// <summary>
    /// Each Counter is the lowest Level at which its item may appear again, and spawning that item
    /// raises it to the current Level plus its Cycle; the counters live on this instance, so they
    /// persist across rows.
    /// </summary>
    private int bombCycle = 10;         // 작은 폭탄 생성 주기
    private int bombCounter = 4;        // 작은 폭탄 생성 가능 레벨
    private int nuclearCycle = 15;      // 핵 폭탄 생성 주기
    private int nuclearCounter = 30;    // 핵 폭탄 생성 가능 레벨
    private int deadCycle = 10;         // 데드 라인 생성 주기
    private int deadCounter = 40;       // 데드 라인 생성 가능 레벨
    private int stopCycle = 2;          // 스탑 아이템 생성 주기
    private int stopCounter = 10;       // 스탑 아이템 생성 가능 레벨

    /// <summary>
    /// Order matters here: screenAdjust sets baseSize and width before create lays out a row, and
    /// clear removes leftover bricks before the first row is spawned.
    /// </summary>
    void Awake()
    {
        // 데이터 연결
        data = GameData.Instance;
        // 시스템 연결
        system = FindObjectOfType<GameSystem>();


        // 스크린 연산해주는 메소드 호출해줌
        screenAdjust();

        // 초기화
        clear();

        // 브릭 생성
        create();
    }

    // 스프라이트 정보 받아오기
    private void screenAdjust()
    {
        // Cell scale is computed against this width, so every prefab is sized relative to the
        // simple brick's sprite.
        baseSize = perBrickSimple.GetComponentInChildren<SpriteRenderer>().size.x;
        // The field is treated as 5.4 units wide, so offsetX is 2.7 and cell 0 starts at x = -2.7.
        width = 5.4f;
        height = 9.6f;
        offsetX = width / 2;
    }

    // 브릭 초기화
    public void clear()
    {
        // Destroys every BrickBase object found in the scene.
        BrickBase[] brickArr = FindObjectsOfType<BrickBase>();
        for (int i = 0; i < brickArr.Length; i++)
        {
            Destroy(brickArr[i].gameObject);
        }
    }

    // 브릭과 아이템을 생성해주는 메소드
    public void create()
    {
        // The integer Random.Range excludes its upper bound, so a row has 8 to 11 cells.
        xCount = Random.Range(minCount, maxCount);
        // 20레벨 이후 5레벨마다 적이 강해진다. (135% 내구도)
        if ((data.Level + 1) % 5 == 0 && data.Level > 20)
        {
            // The boosted durability is truncated: at Level 24 it is (int)32.4 = 32 instead of 24,
            // and Levels 29, 34 and so on also qualify.
            createLine(xCount, (int)(data.Level * 1.35f));
        }
        else  // 이 외의 경우에는 레벨 값을 내구도로 진행한다.
        {
            createLine(xCount,data.Level);
        }
        // Level rises only after the row is built, so createLine and its item gates see the value
        // from before the increment.
        data.Level++;

        // The UI refresh comes after the increment, so it reflects the new Level.
        system.refreshUI();
    }



    // 조건에 맞게 블럭을 생성하는 코드                
    public void createLine(int count, int durability)
    {
        // Cells are square with side width / count, for example 5.4 / 9 = 0.6, and existing bricks
        // move down by that same amount to make room for the new row.
        float cellWidth = width / count;
        moveLine(cellWidth);
        
        float gradation;                                // 생성될 브릭의 랜덤 그라데이션 값을 할당
        // addBall counts the balls offered by add-ball items in this row, not the number of those
        // items.
        int addBall = 0;
        int brickRoll;
        // Records whether a brick was placed, so a late roll of 74 or more can still put a brick
        // in a row that has none.
        bool oneBrickSpawn = false;
        for (int x = 0; x < count; x++)
        {
            // Values 0 to 44 (45%) place a brick; otherwise a second roll picks an item through
            // cumulative thresholds.
            brickRoll = Random.Range(0, 100);
            if (brickRoll < 45)
            {
                gradation = Random.Range(0.8f, 1.2f);
                // Durability varies by about 20% either way and gets 1 added: durability 10 with
                // gradation 1.05 gives (int)10.5 + 1 = 11, and durability 0 still gives 1.
                createBrick(cellWidth, (int)(durability * gradation) + 1, x);
                oneBrickSpawn = true;
            }
            else
            {
                int itemRoll = Random.Range(0, 100);
                if (itemRoll < 32)
                {
                    // After the first add-ball item, more are allowed only below Level 10; the
                    // thresholds 5, 4 and 3 in these three branches keep a row's total at 6 balls
                    // or less, and a failed gate leaves the cell empty.
                    if (addBall == 0 || (data.Level < 10 && addBall <= 5))
                    {
                        createItem(perItemAddBall, cellWidth, x);
                        addBall++;
                    }
                }

                else if (itemRoll < 40)
                {
                    if(addBall == 0 || (data.Level < 10 && addBall <= 4))
                    {
                        createItem(perItemAddBall2, cellWidth, x);
                        addBall += 2;
                    }
                }
                else if (itemRoll < 45)
                {
                    if (addBall == 0 || (data.Level < 10 && addBall <= 3))
                    {
                        createItem(perItemAddBall3, cellWidth, x);
                        addBall += 3;
                    }
                }
                else if (itemRoll < 49)
                {
                    createItem(perItemAddSpeed, cellWidth, x);
                }
                else if (itemRoll < 51)
                {
                    createItem(perItemMinSpeed, cellWidth, x);
                }
                else if (itemRoll < 54)
                {
                    createItem(perItemAddAngle, cellWidth, x);
                }
                else if (itemRoll < 56)
                {
                    createItem(perItemMinAngle, cellWidth, x);
                }
                else if (itemRoll < 59)
                {
                    // When a gated item is not yet allowed, the cell stays empty rather than
                    // rerolling.
                    if (data.Level >= stopCounter)
                    {
                        createItem(perItemStop, cellWidth, x);
                        stopCounter = data.Level + stopCycle;
                    }
                }
                else if (itemRoll < 62)
                {
                    if (data.Level >= bombCounter)
                    {
                        createItem(perItemSmallBomb, cellWidth, x);
                        // For example, a small bomb placed at Level 4 sets bombCounter to 14.
                        bombCounter = data.Level + bombCycle;
                    }
                }
                else if (itemRoll < 64)
                {
                    if (data.Level >= nuclearCounter)
                    {
                        createItem(perItemNuclear, cellWidth, x);
                        nuclearCounter = data.Level + nuclearCycle;
                    }
                }
                else if (itemRoll < 66)
                {
                    if (data.Level >= deadCounter)
                    {
                        createItem(perItemDead, cellWidth, x);
                        deadCounter = data.Level + deadCycle;
                    }
                }
                else if (itemRoll < 67)
                {
                    createItem(perItemAtkUp, cellWidth, x);
                }
                else if (itemRoll < 68)
                {
                    createItem(perItemFly, cellWidth, x);
                }
                else if (itemRoll < 69)
                {
                    createItem(perItemHeavy, cellWidth, x);
                }
                else if (itemRoll < 71)
                {
                    createItem(perItemFast, cellWidth, x);
                }
                else if (itemRoll < 73)
                {
                    // Break and shield items appear only once StoryProgress is above 2; otherwise
                    // the cell stays empty.
                    if(data.StoryProgress > 2)
                        createItem(perItemBreak, cellWidth, x);
                }
                else if (itemRoll < 74)
                {
                    if (data.StoryProgress > 2)
                        createItem(perItemShield, cellWidth, x);
                }

                else if (!oneBrickSpawn)
                {
                    // Rolls of 74 to 99 arrive here: place a brick if the row has none yet, else
                    // an add-ball item if none was placed, else leave the cell empty.
                    gradation = Random.Range(0.8f, 1.2f);
                    createBrick(cellWidth, (int)(durability * gradation) + 1, x);
                    oneBrickSpawn = true;


                }
                else if (addBall == 0)
                {
                    createItem(perItemAddBall, cellWidth, x);
                    addBall++;
                    
                }
            }
        }
    }
    // 브릭 생성
    private void createBrick(float length, int durability, int x)
    {
        GameObject obj;
        BrickSimple brick;
        // 난수가 50 미만이거나 내구도가 100 미만이면 심플 블럭, 그 외에는 스트롱 블록으로 생성
        var rd = Random.Range(0, durability);
        // A strong brick needs durability of at least 100 and a roll of 50 or more: at durability
        // 200 that is 150 of 200 values, a 75% chance.
        if (rd < 50 || durability < 100)
        {
            obj = Instantiate(perBrickSimple, transform);
        }
        else
        {
            // Each of the three strong variants is equally likely.
            int dirRd = Random.Range(0, 3);

            switch (dirRd)
            {
                case 0:
                    obj = Instantiate(perBrickStrongL, transform);
                    break;
                case 1:
                    obj = Instantiate(perBrickStrongR, transform);
                    break;
                case 2:
                    obj = Instantiate(perBrickStrongD, transform);
                    break;
                default:
                    obj = Instantiate(perBrickSimple, transform);
                    break;
            }
        }
        
        // Every brick prefab, the strong ones included, is expected to carry a BrickSimple
        // component, since Durability and setText are set through it.
        brick = obj.GetComponent<BrickSimple>();
        // Scales the prefab so its sprite, baseSize wide, matches the width of one cell.
        float scale = length / baseSize;
        // With 9 cells of 0.6, cell 3 sits at 3 * 0.6 - 2.7 = -0.9, and every new row spawns at y
        // 3.8.
        obj.transform.position = new Vector2(x * length - offsetX, 3.8f);
        obj.transform.localScale = new Vector2(scale, scale);

        brick.Durability = durability;
        brick.setText();
    }

    // 아이템 생성
    private void createItem(GameObject item, float length, int x)
    {
        // Items get the same cell position and scale as bricks, but no durability.
        GameObject obj = Instantiate(item, transform);
        float scale = length / baseSize;
        obj.transform.position = new Vector2(x * length - offsetX, 3.8f);
        obj.transform.localScale = new Vector2(scale, scale);

        

    }

    // 브릭 y좌표 이동하기
    private void moveLine(float distance)
    {
        // Each BrickBase is shifted down by one cell and then its move is called, so bricks from
        // earlier rows step down as each new row arrives.
        BrickBase[] bricks = FindObjectsOfType<BrickBase>();
        for (int i = 0; i < bricks.Length; i++)
        {
            bricks[i].transform.Translate(Vector2.down * distance);
            bricks[i].move();
        }
    }

    /// <summary>
    /// Places one brick at a given world position and uniform scale, using the same
    /// simple-or-strong choice as the row builder, without touching Level, the grid or the UI.
    /// </summary>
    public void createBrick(Vector2 location, float size, int durability)
    {
        GameObject obj;
        BrickSimple brick;
        // 난수가 50 미만이거나 내구도가 100 미만이면 심플 블럭, 그 외에는 스트롱 블록으로 생성
        var rd = Random.Range(0, durability);
        if (rd < 50 || durability < 100)
        {
            obj = Instantiate(perBrickSimple, transform);
        }
        else
        {
            int dirRd = Random.Range(0, 3);

            switch (dirRd)
            {
                case 0:
                    obj = Instantiate(perBrickStrongL, transform);
                    break;
                case 1:
                    obj = Instantiate(perBrickStrongR, transform);
                    break;
                case 2:
                    obj = Instantiate(perBrickStrongD, transform);
                    break;
                default:
                    obj = Instantiate(perBrickSimple, transform);
                    break;
            }
        }

        obj.transform.position = location;
        obj.transform.localScale = Vector2.one * size;

        brick = obj.GetComponent<BrickSimple>();

        brick.Durability = durability;
        brick.setText();
    }

    /// <summary>
    /// Maps a BrickItems constant to its prefab; a type with no matching case leaves obj null, so
    /// nothing is spawned.
    /// </summary>
    public void createItem(Vector2 location, float size, int type)
    {
        GameObject obj = null;


        switch (type)
        {
            case BrickItems.ITEM_ADDBALL1:
                obj = Instantiate(perItemAddBall, transform);
                break;
            case BrickItems.ITEM_ADDBALL2:
                obj = Instantiate(perItemAddBall2, transform);
                break;
            case BrickItems.ITEM_ADDBALL3:
                obj = Instantiate(perItemAddBall3, transform);
                break;
            case BrickItems.ITEM_ADDANGLE:
                obj = Instantiate(perItemAddAngle, transform);
                break;
            case BrickItems.ITEM_MINANGLE:
                obj = Instantiate(perItemMinAngle, transform);
                break;
            case BrickItems.ITEM_ADDSPEED:
                obj = Instantiate(perItemAddSpeed, transform);
                break;
            case BrickItems.ITEM_MINSPEED:
                obj = Instantiate(perItemMinSpeed, transform);
                break;
            case BrickItems.ITEM_BOMB:
                obj = Instantiate(perItemSmallBomb, transform);
                break;
            case BrickItems.ITEM_NUCLEAR:
                obj = Instantiate(perItemNuclear, transform);
                break;
            case BrickItems.ITEM_STOP:
                obj = Instantiate(perItemStop, transform);
                break;
            case BrickItems.ITEM_DEAD:
                obj = Instantiate(perItemDead, transform);
                break;
            case BrickItems.ITEM_ATKUP:
                obj = Instantiate(perItemAtkUp, transform);
                break;
            case BrickItems.ITEM_FLY:
                obj = Instantiate(perItemFly, transform);
                break;
            case BrickItems.ITEM_HEAVY:
                obj = Instantiate(perItemHeavy, transform);
                break;
            case BrickItems.ITEM_FAST:
                obj = Instantiate(perItemFast, transform);
                break;
            case BrickItems.ITEM_BREAK:
                obj = Instantiate(perItemBreak, transform);
                break;
            case BrickItems.ITEM_SHIELD:
                obj = Instantiate(perItemShield, transform);
                break;
        }

        if (obj != null)
        {
            obj.transform.position = location;
            obj.transform.localScale = Vector2.one * size;
        }


    }

    /// <summary>
    /// Rebuilds every BrickSimple in place, keeping position, x scale and durability: true picks a
    /// random strong prefab, false the simple one.
    /// </summary>
    public void shieldAll(bool v)
    {
        // The array is captured before any replacement is spawned, so the new bricks are not
        // handled again in this loop.
        BrickSimple[] brickArr = FindObjectsOfType<BrickSimple>();

        for (int i = 0; i < brickArr.Length; i++)
        {

            Vector2 location = brickArr[i].transform.position;
            // Only the x scale is read, and the replacement gets a uniform scale from it.
            float size = brickArr[i].transform.localScale.x;
            int durability = brickArr[i].Durability;

            GameObject obj;
            BrickSimple brick;
            if (v)
            {
                var dirRd = Random.Range(0, 3);

                switch (dirRd)
                {
                    case 0:
                        obj = Instantiate(perBrickStrongL, transform);
                        break;
                    case 1:
                        obj = Instantiate(perBrickStrongR, transform);
                        break;
                    case 2:
                        obj = Instantiate(perBrickStrongD, transform);
                        break;
                    default:
                        obj = Instantiate(perBrickSimple, transform);
                        break;
                }
            }
            else
            {
                obj = Instantiate(perBrickSimple, transform);

            }
            obj.transform.position = location;
            obj.transform.localScale = Vector2.one * size;

            brick = obj.GetComponent<BrickSimple>();

            brick.Durability = durability;
            brick.setText();
            // The old brick is destroyed only after its values were copied into the replacement.
            Destroy(brickArr[i].gameObject);
        }
    }
}
