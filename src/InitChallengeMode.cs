/*
 * Locks or unlocks the boss and survival challenge buttons whenever the page is enabled. It
 * compares the player's current chapter and level with each mode's opening chapter and level from
 * funOpen_config. A locked mode is tinted black, its button component is disabled, and a hint
 * naming the required stage is shown; an unlocked mode is tinted white with the hint hidden.
 * Update lets the A, S, D and F keys force these states.
 */
using UnityEngine;



public class InitChallengeMode : MonoBehaviour
{
    private int chapter=1;
    private int level;
    private int BossMinChapter=1;
    private int BossMinLevel=1;
    private int SurviveMinChapter=1;
    private int SurviveMinLevel=1;

    public UISprite BossBackground;
    public UISprite BossSprite;
    public UISprite BossbuttonSprite;
    public UIButton BossModeButton;
    public UILabel BossHint;

    public UISprite SurviveBackground;
    public UISprite SurviveSprite;
    public UISprite SurviveButtonSprite;
    public UIButton SurviveModeButton;
    public UILabel SurviveHint;


    void OnEnable()
    {
        InitData initData = InitData.instance;
        // The current chapter is one past mainStage, and level is the progress stored for it in
        // mainPve, so mainPve must have an entry at index mainStage.
        chapter = initData.playerDatas.mainStage + 1;
        level = initData.playerDatas.mainPve[chapter - 1];
        Debug.Log("章节是：" + chapter);
        Debug.Log("关卡是：" + level);
        BossMinChapter = initData.funOpen_config[3].chapter;//Boss模式开启章节
        BossMinLevel = initData.funOpen_config[3].level;//Boss模式开启关卡
        SurviveMinChapter = initData.funOpen_config[2].chapter;//生存模式开启章节
        SurviveMinLevel = initData.funOpen_config[2].level;//生存模式开启关卡
        BossHint.text = "通过第" + BossMinChapter + "章节第" + BossMinLevel + "关开启";
        SurviveHint.text = "通过第" + SurviveMinChapter + "章节第" + SurviveMinLevel + "关开启";
        JudgeBossMode();
        JudgeSurviveMode();
        
    }


	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
        // Debug keys: A and S force boss mode on and off; D and F do the same for survival mode.
        if(Input.GetKeyDown(KeyCode.A))
        {
            SetBossCanUse();
        }
        if (Input.GetKeyDown(KeyCode.S))
        {
            SetBossNotCanUse();
        }
        if (Input.GetKeyDown(KeyCode.D))
        {
            SetSurviveCanUse();
        }
        if (Input.GetKeyDown(KeyCode.F))
        {
            SetSurviveNotCanUse();
        }
	}

    /// <summary>
    /// Unlocked when the chapter is past the required one, or equal to it with level at least the
    /// required level. For example, with required chapter 2 level 5, chapter 2 level 4 stays
    /// locked, while chapter 2 level 5 or any level in chapter 3 unlocks.
    /// </summary>
    void JudgeBossMode()
    {
        if (chapter < BossMinChapter)
        {
            Debug.Log("章节不够,无法开启boss模式");
            SetBossNotCanUse();
        }
        else if (chapter == BossMinChapter)
        {
            if (level < BossMinLevel)
            {
                Debug.Log("关卡不够，无法开启Boss模式");
                SetBossNotCanUse();
            }
            else
            {
                Debug.Log("开启boss模式");
                SetBossCanUse();
            }
        }
        else
        {
            Debug.Log("开启boss模式");
            SetBossCanUse();
        }
    }

    /// <summary>
    /// Same rule as JudgeBossMode, using the survival thresholds.
    /// </summary>
    void JudgeSurviveMode()
    {
        if (chapter < SurviveMinChapter)
        {
            Debug.Log("章节不够,无法开启生存模式");
            SetSurviveNotCanUse();
        }
        else if (chapter == SurviveMinChapter)
        {
            if (level < SurviveMinLevel)
            {
                Debug.Log("关卡不够，无法开启shengcun模式");
                SetSurviveNotCanUse();
            }
            else
            {
                Debug.Log("开启生存模式");
                SetSurviveCanUse();
            }
        }
        else
        {
            Debug.Log("开启生存模式");
            SetSurviveCanUse();
        }
    }

    /// <summary>
    /// A white tint shows the sprites as drawn; the button component is turned on and the hint is
    /// hidden.
    /// </summary>
    void SetBossCanUse()
    {
        BossBackground.color = new Color(1, 1, 1);
        BossSprite.color = new Color(1, 1, 1);
        BossbuttonSprite.color = new Color(1, 1, 1);
        BossModeButton.enabled = true;
        BossHint.gameObject.SetActive(false);
    }

    /// <summary>
    /// A black tint darkens the sprites fully; SetBossCanUse reverses every change made here.
    /// </summary>
    void SetBossNotCanUse()
    {
        BossBackground.color = new Color(0, 0, 0);
        BossSprite.color = new Color(0, 0, 0);
        BossbuttonSprite.color = new Color(0, 0, 0);
        BossModeButton.enabled = false;
        BossHint.gameObject.SetActive(true);
    }

    void SetSurviveCanUse()
    {
        SurviveBackground.color = new Color(1, 1, 1);
        SurviveSprite.color = new Color(1, 1, 1);
        SurviveButtonSprite.color = new Color(1, 1, 1);
        SurviveModeButton.enabled = true;
        SurviveHint.gameObject.SetActive(false);
    }

    void SetSurviveNotCanUse()
    {
        SurviveBackground.color = new Color(0, 0, 0);
        SurviveSprite.color = new Color(0, 0, 0);
        SurviveButtonSprite.color = new Color(0, 0, 0);
        SurviveModeButton.enabled = false;
        SurviveHint.gameObject.SetActive(true);
    }
}
