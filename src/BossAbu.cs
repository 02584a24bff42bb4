/*
 * Drives a boss NPC through a fixed cycle of states: hidden, entrance, opening dialogue, fight,
 * closing dialogue, and hidden again. showOut starts the entrance. checkState runs every physics
 * step and does three things: it starts the opening lines once the idle clip plays, it shows the
 * continue button whenever a line has finished typing, and it switches to the closing lines when
 * Hp reaches zero during the fight. Each call to nextKotoba shows one line; past the last opening
 * line it starts the fight, and past the last closing line it leaves and grants the reward. Story
 * progress picks which pair of dialogue lists is used.
 */
using UnityEngine;
using UnityEngine.UI;

public class BossAbu : NPCbase
{
    //事件显示面板
    [SerializeField]
    RectTransform continueButton;
    [SerializeField]
    RectTransform bgPanel;
    [SerializeField]
    RectTransform HUDPanel;
    [SerializeField]
    TextAsset kotobaText;

    [SerializeField]
    GameObject sprites;
    [SerializeField]
    GameObject shield;

    
    [SerializeField]
    GameObject goAwayEffect;

    NPCDialogUtil dialogUtil;
    BallHero hero;
    BrickScroll scroll;
    /// <summary>
    /// Position in the current dialogue list. nextKotoba increments it on every call, so it counts
    /// calls rather than lines shown.
    /// </summary>
    int kotobaIndex = 0;
    //当前动画
    string animString;

    /// <summary>
    /// Ten slots per list, indexed by story progress minus one. A slot stays null when the text
    /// asset has fewer blocks.
    /// </summary>
    string[][] opKotoba = new string[10][];
    string[][] edKotoba = new string[10][];

    /// <summary>
    /// These defaults match story progress 1. setBossAttr overwrites both before the heal timer
    /// starts.
    /// </summary>
    float skillHealTime = 3.9f;
    int skillHealHp = 28;

    private void Start()
    {
        State = NPC_STATE_UNACT;
        NpcAnimator = GetComponent<Animator>();
        Gamesystem = FindObjectOfType<GameSystem>();
        dialogUtil = GetComponent<NPCDialogUtil>();
        hero = FindObjectOfType<BallHero>();
        scroll = FindObjectOfType<BrickScroll>();
        // Blocks separated by '@' alternate between opening and closing dialogue: blocks 0 and 1
        // fill slot 0, blocks 2 and 3 fill slot 1, and so on. The ten-slot arrays therefore take
        // at most 20 blocks. Lines within a block are split on '|'.
        string[] kotobas = kotobaText.text.Split('@');
        for (int i = 0; i < kotobas.Length; i++)
        {
            if(i%2==0)
                opKotoba[i/2]=kotobas[i].Split('|');
            else
                edKotoba[i/2]=kotobas[i].Split('|');
        }
    }

    private void FixedUpdate()
    {
        checkState();
    }

    private void heal()
    {
        Hp += skillHealHp;
    }

    //开幕
    public void showOut()
    {
        Gamesystem.playBgm("bossIdle");
        NpcAnimator.Play("Abu-enter");
        State = NPC_STATE_OP_WAIT;
        bgPanel.gameObject.SetActive(true);
        NpcAnimator.SetBool("active", true);
        sprites.SetActive(true);
        // The shield is shown only at story progress 2, and while it is shown, hit plays the
        // shield clip instead of the hurt clip.
        if (GameData.Instance.StoryProgress == 2)
        {
            shield.SetActive(true);
        }
    }
    //退场 
    public void goAway()
    {
        // Unlike dismiss, this plays the leaving effect and switches back to the common music.
        Instantiate(goAwayEffect);
        dialogUtil.dismissPopWindow();
        State = NPC_STATE_UNACT;
        bgPanel.gameObject.SetActive(false);
        HUDPanel.gameObject.SetActive(false);
        sprites.SetActive(false);
        shield.SetActive(false);
        Gamesystem.playBgm("common");
    }

    //直接离开
    public void dismiss()
    {
        // The button and popup steps are skipped while dialogUtil is still null, for example
        // before Start has run.
        if (dialogUtil != null)
        {
            showButton(false);
            dialogUtil.dismissPopWindow();
        }
        State = NPC_STATE_UNACT;
        bgPanel.gameObject.SetActive(false);
        HUDPanel.gameObject.SetActive(false);
        sprites.SetActive(false);
        shield.SetActive(false);
    }
    void checkState()
    {
       // The clip name is refreshed only when layer 0 has a clip; otherwise the previous name is
       // kept.
       if( NpcAnimator.GetCurrentAnimatorClipInfoCount(0) > 0)
        animString = NpcAnimator.GetCurrentAnimatorClipInfo(0)[0].clip.name;
        // State++ moves OP_WAIT (0) to OP (1). Because the state changes, this block runs once per
        // entrance.
        if (animString== "Abu-idle" && State == NPC_STATE_OP_WAIT)//开场
        {
            State++;
            kotobaIndex = 0;
            nextKotoba();
        }
        if (State == NPC_STATE_OP && dialogUtil.PopFinished)
        {
            showButton(true);
        }
        // On defeat, the bricks are cleared and shooting stops. The dialogue background returns,
        // and CancelInvoke removes every pending invoke on this component, including the heal
        // timer.
        if (State == NPC_STATE_FIGHT && Hp <= 0)
        {
            scroll.clear();
            hero.stopShooting();
            bgPanel.gameObject.SetActive(true);
            HUDPanel.gameObject.SetActive(false);
            Gamesystem.playBgm("bossIdle");
            State = NPC_STATE_ED;
            kotobaIndex =0;
            CancelInvoke();
            nextKotoba();
        }
        if (State == NPC_STATE_ED && dialogUtil.PopFinished)
        {
            showButton(true);
        }
    }
   
    void fight()
    {
        // Reached from nextKotoba after the last opening line. State++ moves OP (1) to FIGHT (2).
        State++;
        bgPanel.gameObject.SetActive(false);
        HUDPanel.gameObject.SetActive(true);
        Gamesystem.playBgm("bossFight");
        dialogUtil.dismissPopWindow();
        setBossAttr();
    }
    private void setBossAttr()
    {
        // Progress values other than 1 and 2 keep the previous stats. MaxHp is set before Hp so
        // that the Hp setter caps against the new maximum.
        switch (GameData.Instance.StoryProgress)
        {
            case 1:
                skillHealTime = 3.9f;
                skillHealHp =28;
                MaxHp = 2048;
                Hp = MaxHp;
                break;
            case 2:
                skillHealTime = 4.3f;
                skillHealHp = 52;
                MaxHp = 8848;
                Hp = MaxHp;
                break;
        }
        // Removes any earlier heal timer so that repeated fights do not stack heals.
        CancelInvoke("heal");
        // Heals skillHealHp every skillHealTime seconds, e.g. 28 HP every 3.9 s, capped at MaxHp.
        InvokeRepeating("heal", skillHealTime, skillHealTime);
    }
    public void nextKotoba()
    {

        // Story progress 0 falls back to the first dialogue slot; progress 2 uses slot 1.
        int key = GameData.Instance.StoryProgress-1;
        if (key < 0)
        {
            key = 0;
        }
        if (State == NPC_STATE_OP)
        {
            showButton(false);
            print(key+":index "+kotobaIndex+" - "+ opKotoba[key].Length);
            // Example with 3 opening lines: calls at index 0, 1 and 2 show lines, the call at
            // index 3 starts the fight, and any later call matches neither branch.
            if (kotobaIndex < opKotoba[key].Length)
            {
                dialogUtil.popText(opKotoba[key][kotobaIndex]);
            }
            else if(kotobaIndex==opKotoba[key].Length)
            {
                fight();
            }
            kotobaIndex++;
        }
        // There is no else here, but both branches cannot run in one call, because fight() only
        // moves State to FIGHT.
        if (State == NPC_STATE_ED)
        {
            showButton(false);
            print("index " + kotobaIndex);
            if (kotobaIndex < edKotoba[key].Length)
            {
                dialogUtil.popText(edKotoba[key][kotobaIndex]);
            }
            else if (kotobaIndex == edKotoba[key].Length)
            {                       
                goAway();
                // goAway has already set State to UNACT, so later calls skip this branch and the
                // reward is given once per closing sequence.
                Gamesystem.reward(GameData.Instance.StoryProgress);
            }
            kotobaIndex++;
        }

    }

    public void showButton(bool active)
    {
        continueButton.gameObject.SetActive(active);
    }

    public override void hit(int damage)
    {
        // Hp has no lower bound; checkState treats any value at or below zero as defeat.
        Hp-=damage ;
        // The shield only changes the animation. Damage is applied either way.
        if (shield.activeInHierarchy)
        {
            NpcAnimator.Play("Abu-shield");
        }
        else
        {
            NpcAnimator.Play("Abu-hert");
        }
    }
}
