/*
 * Runs the player's launcher ball and the volley it fires each turn. setVelocity aims and draws a
 * guide line, but only while no volley runs and no BallSimple is left. shoot starts a volley, and
 * FixedUpdate then runs shootBalls, checkBall and checkClear on every physics step. shootBalls
 * spawns a BallSimple every ShootSpeedTime while LeftBall is above 1, then launches the hero
 * itself as the last ball. checkBall closes the turn once death() has marked the hero landed and
 * no BallSimple remains. The turn state lives in the isShot, onLand and isClear flags and in the
 * GameData counters.
 */
using UnityEngine;

public class BallHero : BallBase
{
    private GameSystem system;
    private GameData data;
    private BrickScroll brickScroll;
    private LineRenderer shootLine;

    /// <summary>
    /// Aim vector. Its x comes from the caller and its y from ShootAngle; firing uses only its
    /// normalized direction.
    /// </summary>
    private Vector2 velocity;
    /// <summary>
    /// isShot marks a running volley, onLand marks the hero at rest and ready to fire, and isClear
    /// records that the clear bonus was already paid in this volley.
    /// </summary>
    private bool isShot;
    private bool isClear;
    private bool onLand;
    private float shootTimer;
    private int shootAngle;
    private float shootSpeedTime;
    private float force;

    private int defaultAngle = 110;
    private float defaultSpeedTime = 0.08f;
    private float defaultForce = 1.2f;

    /// <summary>
    /// Both reset and stopShooting put the hero back at x 0 at this height.
    /// </summary>
    private float resetPointY = -3.89f;
    private float gravity = 0.1f;
    private Color color = Color.white;

    [SerializeField]
    private bool test;
    [SerializeField]
    private GameObject ballSimple;
    [SerializeField]
    private GameObject shootAudio;
    [SerializeField]
    private GameObject clearEffect;

    private SkillManager skill;

    private void Awake()
    {
        system = FindObjectOfType<GameSystem>();
        data = GameData.Instance;
        brickScroll = FindObjectOfType<BrickScroll>();
        shootLine = GetComponentInChildren<LineRenderer>();
        skill = FindObjectOfType<SkillManager>();
        // This Awake hides BallBase's, so the hero takes the "ball" tag here.
        gameObject.tag = "ball";

        reset();
    }

    private void FixedUpdate()
    {
        shootBalls();
        checkBall();
        checkClear();
    }

    /// <summary>
    /// Clamped to 0.6..2, so item bricks that add to it cannot push the launch force past either
    /// bound.
    /// </summary>
    public float Force
    {
        get { return force; }
        set {
            if (value < 0.6f)
            {
                value = 0.6f;
            }else if (value > 2f)
            {
                value = 2;
            }
            force = value;
        }
    }
    /// <summary>
    /// Clamped to 30..160. reset writes the field directly, which bypasses the clamp, but the
    /// default of 110 lies inside the range anyway.
    /// </summary>
    public int ShootAngle
    {
        get { return shootAngle; }
        set
        {
            if (value < 30)
            {
                value = 30;
            }else if (value > 160)
            {
                value = 160;
            }
            shootAngle = value;
        }
    }
    /// <summary>
    /// Has a floor of 0.03 seconds between spawned balls and no ceiling.
    /// </summary>
    public float ShootSpeedTime
    {
        get { return shootSpeedTime; }
        set
        {
            if (value < 0.03f)
            {
                value = 0.03f;
            }
            shootSpeedTime = value;
        }
    }

    public void setVelocity(Vector2 v)
    {
        if (!isShot && FindObjectsOfType<BallSimple>().Length == 0)
        {
            // y is 1/tan(ShootAngle/2). At 110 this is about 1/1.428, or 0.70. At 30 it is about
            // 3.73, and at 160 about 0.18. A larger angle therefore gives a flatter direction for
            // the same x.
            velocity = new Vector2(v.x, 1/Mathf.Tan(Mathf.PI * ShootAngle / 360f));
            showLine(velocity);
        }
    }

    private void showLine(Vector3 v)
    {
        shootLine.gameObject.SetActive(true);
        shootLine.positionCount = 2;
        shootLine.SetPosition(0, transform.position);
        // The line is always 5 units long, whatever the magnitude of v.
        shootLine.SetPosition(1, transform.position + v.normalized * 5);
    }

    private void dismissLine()
    {
        shootLine.gameObject.SetActive(false);
    }

    public void shoot()
    {
        if (!isShot && FindObjectsOfType<BallSimple>().Length == 0 && onLand && velocity.magnitude > 0)
        {
            system.playSound(shootAudio);            
            onLand = false;
            isShot = true;
            system.refreshUI();
            dismissLine();
            skill.freezeSkill(SkillManager.SKILL_STOPSHOOTING, false);
            skill.freezeSkill(SkillManager.SKILL_CONCENTRATE, true);
        }
    }
    public void reset()
    {
        isShot = false;
        onLand = true;
        isClear = false;

        data.Ball = 1;
        data.LeftBall = data.Ball;
        shootAngle = defaultAngle;
        shootSpeedTime = defaultSpeedTime;
        // Goes through the property, so the clamp applies.
        Force = defaultForce;
        transform.position = new Vector2(0, resetPointY);
        deleteBalls();
        skill.freezeSkill(SkillManager.SKILL_STOPSHOOTING, true);
        if (data.StoryProgress > 1)
        {
            skill.unlockSkill(SkillManager.SKILL_CONCENTRATE);
        }
        // Runs after the defaults, so the test values replace them.
        if (test)
        {
            data.Ball = 100;
            data.LeftBall = data.Ball;
            data.StoryProgress = 1;
            data.Level = 98;
            data.Damage = 1;
        }

        system.refreshUI();
        system.playBgm("common");
    }

    public void deleteBalls()
    {
        BallSimple[] ballArray = FindObjectsOfType<BallSimple>();
        for (int i = 0; i < ballArray.Length; i++)
        {
            Destroy(ballArray[i].gameObject);
        }
    }

    /// <summary>
    /// Ends the turn at once, the way checkBall does, but also deletes the balls in flight and
    /// returns and stops the hero. Without a running volley the call does nothing.
    /// </summary>
    public void stopShooting()
    {
        if (isShot)
        {
            deleteBalls();
            data.Ball += data.AddBall;
            data.AddBall = 0;
            data.LeftBall = data.Ball;
            brickScroll.create();
            transform.position = new Vector2(0, resetPointY);
            GetComponent<Rigidbody2D>().velocity = Vector2.zero;
            system.refreshUI();
            isShot = false;
            onLand = true;
            isClear = false;
            skill.freezeSkill(SkillManager.SKILL_STOPSHOOTING, true);
        }
    }

    /// <summary>
    /// Trades balls for damage; the cast truncates, so 1 ball becomes 0 and 3 becomes 1. Between
    /// volleys the balls left follow; a running volley keeps its count.
    /// </summary>
    public void concentrate()
    {
        data.Damage++;
        data.Ball = (int)(data.Ball * 0.6f);
        if (!isShot)
        {
            data.LeftBall = data.Ball;
        }
        system.refreshUI();
    }

    private void shootBalls()
    {
        if (isShot)
        {
            // Runs inside FixedUpdate, so each step subtracts the fixed timestep. A timer left at
            // or below zero fires the first ball of the next volley on the first step.
            shootTimer -= Time.deltaTime;
            if (shootTimer <= 0)
            {
                // With LeftBall 3, two BallSimple objects go out ShootSpeedTime apart, and the
                // hero launches as the third ball. With LeftBall 1, only the hero launches.
                if (data.LeftBall > 1)
                {
                    shootBallSimple(velocity.normalized);
                    shootTimer = ShootSpeedTime;
                    data.LeftBall--;
                    system.refreshUI();
                }else if (data.LeftBall == 1)
                {
                    Rigidbody2D rig = gameObject.GetComponent<Rigidbody2D>();
                    // The impulse is Force × 500 along a unit vector, so the default 1.2 gives a
                    // push of 600.
                    rig.AddForce(Force * velocity.normalized * 500);
                    velocity = Vector2.zero;
                    data.LeftBall--;
                    system.refreshUI();
                }
            }
        }
    }

    private void checkBall()
    {
        // onLand goes true again only in death(), so the turn ends after the hero has come down
        // and every spawned ball is gone. AddBall is then added to the count for the next volley.
        if (isShot && FindObjectsOfType<BallSimple>().Length == 0 && onLand)
        {
            data.Ball += data.AddBall;
            data.AddBall = 0;
            data.LeftBall = data.Ball;
            system.refreshUI();
            brickScroll.create();
            isShot = false;
            isClear = false;
            skill.freezeSkill(SkillManager.SKILL_STOPSHOOTING, true);
        }
    }

    private void shootBallSimple(Vector2 direct)
    {
        // Spawns the ball 0.01 above the hero, under the child named "ballSpanner".
        GameObject ball = Instantiate(ballSimple, transform.position + Vector3.up * 0.01f, Quaternion.Euler(Vector3.zero), transform.Find("ballSpanner"));
        ball.GetComponent<Rigidbody2D>().AddForce(Force * direct * 500);
        // Copies the current gravity and color, so new balls match what changeGravity and
        // changeColor set for the balls already flying.
        ball.GetComponent<Rigidbody2D>().gravityScale = gravity;
        ball.GetComponent<SpriteRenderer>().color = color;
    }

    public void changeGravity(float gravity)
    {
        this.gravity = gravity;
        BallSimple[] ballArray = FindObjectsOfType<BallSimple>();
        for (int i = 0; i < ballArray.Length; i++)
        {
            ballArray[i].GetComponent<Rigidbody2D>().gravityScale = gravity;
        }
    }
    public void changeColor(Color color)
    {
        this.color = color;
        BallSimple[] ballArray = FindObjectsOfType<BallSimple>();
        for (int i = 0; i < ballArray.Length; i++)
        {
            ballArray[i].GetComponent<SpriteRenderer>().color = color;
        }
    }

    /// <summary>
    /// Unlike BallSimple, the hero is not destroyed. It stops and counts as landed, and checkBall
    /// can then close the turn.
    /// </summary>
    public override void death()
    {
        onLand = true;
        gameObject.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
    }

    public override void hit()
    {
        
    }

    private void checkClear()
    {
        // The isClear flag makes the bonus pay once per volley. checkBall, stopShooting and reset
        // set it back to false.
        if (!isClear)
        {
            int num = FindObjectsOfType<BrickSimple>().Length;
            if (num == 0 && isShot)
            {
                isClear = true;
                Instantiate(clearEffect);
                // The bonus grows with the level: Level 5 adds 150 points.
                data.Point += data.Level * 30;
                system.refreshUI();
            }
        }
    }
}
