/*
 * Runs the stage-selection screen. The player swipes between chapters (pages), picks a main,
 * sniper or daily-challenge battle and a round, asks the server to start it, and on success loads
 * the battle scene. OnEnable reads progress and builds the weapon lists, then SetBattleField and
 * SetView redraw the page from per-page choices kept in kindsInEachPage, chooseRoundineachPage and
 * snipRoundineachPage, where -1 means not chosen yet. Starting goes SetBattleGuide, GoRound2Net,
 * ParseGoRoundResult, then Proceed2MainAndSnip or Proceed2Chall, then loadRound. Rounds are
 * chapter-local indices that idTransfer turns into global ones by adding the round counts of
 * earlier chapters.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using Fentedor.Charater;
using Fentedor.GameNetwork;
using System;
using System.Linq;
using weapon = WeaponConfig.Weapon;
using max = WeaponConfig.Max;
public class ChooseRound : MonoBehaviour
{
    /// <summary>
    /// Battle kind numbers compared against casts of Guider.BattleType; config lookups
    /// (GetPlayConfig, GetStageLength, idTransfer) take MAIN (0) and the literal 1 for sniper
    /// tables, not SNIPER.
    /// </summary>
    public const int MAIN = 0;
    public const int SUPPORT = 1;
    public const int BOSS = 2;
    public const int CHALLENGE = 3;
    public const int SNIPER = 4;
    /// <summary>
    /// Index 0 colours the indicator of the page on screen, index 1 colours every other indicator
    /// (see AdjustBottomColors).
    /// </summary>
    public UnityEngine.Color[] bgColors;
    /// <summary>
    /// One sprite per chapter, created in InitIndicators in chapter order, so index equals page
    /// number.
    /// </summary>
    List<UISprite> indicators = new List<UISprite>();
    /// <summary>
    /// Set by the NGUI press callback OnPress and read each frame by Update to drive the swipe.
    /// </summary>
    bool isPressed;
    /// <summary>
    /// Touch x at drag start; 0 means no drag started yet, and Update resets it to 0 after each
    /// release.
    /// </summary>
    float startX;
    float currentX;
    /// <summary>
    /// Page on screen; it can go past currentStage, in which case the page is drawn as locked.
    /// </summary>
    int currentPage;
    public UISprite stars;
    /// <summary>
    /// Highest unlocked chapter index, taken from playerDatas.mainStage.
    /// </summary>
    int currentStage;
    /// <summary>
    /// Rest position of mainContainer captured at drag start; the container snaps back to it when
    /// released.
    /// </summary>
    public Vector3 mainPos;
    public GameObject mainContainer;
    public GameObject battleContainer;
    public GameObject lockContainer;
    public UILabel lockInfo;
    public UILabel[] labels;

    public GameObject nextButton;
    public GameObject lastButton;

    public GameObject startFighting;
    string content;
    public static bool isNewUser;
    /// <summary>
    /// Per chapter, the player's main-line progress round; a value equal to the chapter length is
    /// treated as fully cleared and shown as the last round.
    /// </summary>
    List<int> roundList;
    List<int> snipList;
    public GameObject challengePanel;
    public GameObject sniperPanel;
    bool challengeOpen;
    bool snipeOpen;
    /// <summary>
    /// Unlock rules loaded from functionopen_config; entry 0 gates sniper, entry 1 gates challenge,
    /// both with 1-based chapter and level.
    /// </summary>
    List<OpenInfo> opens;
    public static ChooseRound instance;
    public Vector3 tempPos = Vector3.zero;
    public UILabel chalflag;
    /// <summary>
    /// Consumed once by the next Update, which starts a fight as if the start button had been
    /// pressed.
    /// </summary>
    static bool QuickMode = false;
    /// <summary>
    /// Number of chapters in chapterPlayConfigDic; bounds swiping and the indicator count.
    /// </summary>
    int totalStages;
    /// <summary>
    /// Static so another screen can request an automatic start before this one updates.
    /// </summary>
    public static void SetQuickMode()
    {
        QuickMode = true;
    }
    /// <summary>
    /// Runs on every show, so progress, weapons and the daily-challenge flag are re-read each time;
    /// hasPlayChal is true when the stored daily fight timestamp falls on today.
    /// </summary>
    void OnEnable()
    {
        hasPlayChal = TimeUtils.IsToday(InitData.instance.playerDatas.dailyfight.t);
        roundList = getRoundList();
        snipList = getSnipList();
        currentStage = getStage();
        currentPage = currentStage;
        challengeOpen = CheckChallengeOpen();
        snipeOpen = CheckSnipeOpen();

        // The page opens on the battle type Guider last used: sniper if it was sniper, otherwise
        // main.
        if (Guider.Type != Guider.BattleType.SNIPER)
        {
            // Example: a 10-round chapter with roundList value 10 (all cleared) preselects index
            // 9, the last round.
            int round = roundList[currentPage];
            if (round == GetStageLength(MAIN, currentPage))
            {
                round--;
            }
            chooseRoundineachPage[currentPage] = round;
            kindsInEachPage[currentPage] = Guider.BattleType.MAIN;
        }
        else
        {
            kindsInEachPage[currentPage] = Guider.BattleType.SNIPER;
            int round = snipList[currentPage];
            if (round == GetStageLength(1, currentPage))
            {
                round--;
            }
            snipRoundineachPage[currentPage] = round;
        }
        // Weapon lists must exist before SetBattleField, because SetView calls SetGunInfo, which
        // reads them.
        SetCanUseGunsInMain();
        SetCanUseGunsInChal();
        SetCanUseGunsInSnip();
        SetBattleField(currentStage);
        AdjustBottomColors(currentStage);

        // Shows guide step 5 (click to battle) for first-time players or the weaker-fire guide
        // flow.
        if (isNewUser||newUserMode)
        {
            TestClick.instance.ShowNewUserStep(5, MyText.Click2Battle, 0);

        }
    }
    /// <summary>
    /// Per-page choices, sized for six chapters; a page index of 6 or more is out of range for
    /// these arrays.
    /// </summary>
    Guider.BattleType[] kindsInEachPage = new Guider.BattleType[6];
    int[] chooseRoundineachPage = new int[] { -1, -1, -1, -1, -1, -1 };
    int[] snipRoundineachPage = new int[] { -1, -1, -1, -1, -1, -1 };

    /// <summary>
    /// Awake runs before OnEnable, so opens and totalStages are ready when OnEnable checks unlocks
    /// and the indicators exist when AdjustBottomColors colours them.
    /// </summary>
    private void Awake()
    {
        instance = this;
        InitOpenSettings();
        totalStages = InitData.chapterPlayConfigDic.Count;
        InitIndicators();
        audio = GetComponent<AudioSource>();
    }
    /// <summary>
    /// After the first mission has been finished, a player who has exactly two main guns and is not
    /// new enters newUserMode with guide step 6 (not enough fire).
    /// </summary>
    private void Start()
    {
        bool before = PlayerPrefs.GetInt("FinishFirstMission", 0)==1;
        if(before && MainGuns.Count==2&& (!isNewUser) )
        {
            newUserMode = true;
            TestClick.instance.ShowNewUserStep(6, MyText.FirenotEnough, 0);
        }
        // A failed last mission shows the failure menu with a shadow, unless a guide flow is
        // running.
        if (Guider.missionResult == Guider.Result.FAILED && !newUserMode && !isNewUser)
        {
            missionFailed.ActivateMenu();
            EventManager.SendEvent("Shadow_On");

        }
        // The daily favour page is shown once after a challenge; the flag set in Proceed2Chall is
        // cleared here.
        if (Guider.ShowDailyFavor)
        {
            PageController.instance.ShowDailyFavor();
            Guider.ShowDailyFavor = false;
        }
        
    }
    /// <summary>
    /// Adds one indicator child under indisfather per chapter.
    /// </summary>
    void InitIndicators()
    {
        for (int i = 0; i < totalStages; i++)
        {
            GameObject temp = NGUITools.AddChild(indisfather, single_indicator);
            indicators.Add(temp.GetComponent<UISprite>());
        }
        
    }
    public GameObject single_indicator;
    public GameObject indisfather;
    /// <summary>
    /// Clearing isNewUser here means the step-5 guide only appears on the first show after the flag
    /// is set.
    /// </summary>
    void OnDisable()
    {
        if (isNewUser)
            isNewUser = false;
        effectMove.Pause();
    }
    /// <summary>
    /// Fills the info labels, star bar, gun rows and buttons for the page's kind and chapter-local
    /// round. A page beyond currentStage shows "???" placeholders, disables start and hides the
    /// guns before any config is read.
    /// </summary>
    void SetView(Guider.BattleType kind, int round)
    {
        if (currentPage > currentStage)
        {
            lastButton.SetActive(false);
            nextButton.SetActive(false);
            startFighting.GetComponent<UIButton>().isEnabled = false;
            effectMove.Move(false);
            labels[0].text = "???";
            labels[1].text = MyText.FireNeed + ": " + "???";
            labels[2].text = MyText.commingsoon;
            labels[3].text = " ???";
            guns[0].SetActive(false);
            guns[1].SetActive(false);
            return;
        }
        if (((int)kind) == ChooseRound.MAIN)
        {
            // Main round config; GetPlayConfig converts the local round to the global key itself.
            PlayTypeCofig tmp = GetPlayConfig(currentPage, 0, round);
            int len = GetStageLength(MAIN, currentPage);
            // Example: len 10, round 9 shows "10/10"; round 10 is also clamped to "10/10".
            int showRound = round + 1 > len ? len : round + 1;
            labels[0].text = showRound + "/" + len;
            labels[1].text = MyText.FireNeed + ":" + tmp.fireValue;
            labels[2].text = Language.getString(tmp.levelDescripe);
            labels[3].text = string.Empty + tmp.rewards[0].count;
            // Kept for SetBattleGuide's fire check.
            CurrentFireNeed = tmp.fireValue;
            // Difficulty out of five mapped to a fill amount, e.g. hard 3 gives 0.6.
            stars.fillAmount = tmp.hard * 1f / 5f;
            startFighting.GetComponent<UIButton>().isEnabled = true;
            effectMove.Move(true);
            lastButton.SetActive(round != 0);
            // Next is hidden at the player's progress round or at the chapter's last round. With
            // roundList 4 in a 10-round chapter, rounds 0 to 4 can be browsed.
            if (round >= roundList[currentPage] || round >= GetStageLength(MAIN, currentPage) - 1)
            {
                nextButton.SetActive(false);
            }
            else
            {
                nextButton.SetActive(true);
            }
            SetGunInfo(kind, tmp.fireValue);
            return;
        }
        // Support pages leave the view as it was.
        if (kind == Guider.BattleType.SUPPORT)
        {
            return;
        }
        // Challenge uses fixed text and a shown need of 100, but CurrentFireNeed 0; start is
        // disabled once today's challenge is played.
        if (kind == Guider.BattleType.CHALLENGE)
        {
            labels[0].text = "1/1";
            labels[1].text = MyText.FireNeed + ":" + 100;
            labels[2].text = MyText.dailyChal;
            labels[3].text = string.Empty;
            CurrentFireNeed = 0;
            stars.fillAmount = 0.2f;
            startFighting.GetComponent<UIButton>().isEnabled = !hasPlayChal;
            effectMove.Move(!hasPlayChal);
            lastButton.SetActive(false);
            nextButton.SetActive(false);
            SetGunInfo(kind, 100);
            return;
        }
        //snip

        if (kind == Guider.BattleType.SNIPER)
        {
            // -1 means no round chosen yet, so the player's sniper progress is used.
            if (round == -1)
                round = snipList[currentPage];
            PlayTypeCofig tmp = GetPlayConfig(currentPage, 1, round);
            int len = GetStageLength(1, currentPage);
            int showRound = round + 1 > len ? len : round + 1;
            labels[0].text = showRound + "/" + len;
            labels[1].text = MyText.FireNeed + ":" + tmp.fireValue;
            labels[2].text = Language.getString(tmp.levelDescripe);
            labels[3].text = string.Empty + tmp.rewards[0].count;
            CurrentFireNeed = tmp.fireValue;
            stars.fillAmount = tmp.hard * 1f / 5f;
            startFighting.GetComponent<UIButton>().isEnabled = true;
            effectMove.Move(true);
            lastButton.SetActive(round != 0);
            // Same browsing limit as main, using sniper progress.
            if (round >= snipList[currentPage] || round >= GetStageLength(1, currentPage) - 1)
            {
                nextButton.SetActive(false);
            }
            else
            {
                nextButton.SetActive(true);
            }
            SetGunInfo(kind, tmp.fireValue);
        }
    }

    /// <summary>
    /// Shows up to two guns from the list for the battle kind with total fire; white when fire is
    /// strictly above the need, red otherwise, so fire 100 against need 100 shows red. Upgrade
    /// buttons are hidden for the challenge.
    /// </summary>
    void SetGunInfo(Guider.BattleType type, int fireneed)
    {
        List<WeaponConfig.Weapon> guns = null;//正在使用的 枪 battleGuns

        switch (type)
        {
            case Guider.BattleType.MAIN: guns = MainGuns; break;
            case Guider.BattleType.SNIPER: guns = SnipGuns; break;
            case Guider.BattleType.CHALLENGE: guns = ChalGuns; break;
            default: break;
        }
        for (int i = 0; i < 2; i++)
        {
            if (i >= guns.Count)
            {
                this.guns[i].SetActive(false);
                continue;
            }
            this.guns[i].SetActive(true);

            // Total fire is computed against the global gun maximum config.
            int fire = (int)guns[i].getTotalFire(InitData.instance.wconfigs.gunmax);
            string iscom = fire > fireneed ? "[ffffff]" : "[ff0000]";
            gunsname[i].text = guns[i].name + ": " + iscom + fire;
            upbtns[i].SetActive(type != Guider.BattleType.CHALLENGE);
        }
    }



    /// <summary>
    /// Closes both popups, clearing their shadow, before going to the weapon page.
    /// </summary>
    public void BuyGun()
    {
        CloseFireNotEnough();
        CloseMissionFail();
        PageController.instance.EnterPage(PageController.WEAPON, true);
    }
    /// <summary>
    /// Same as BuyGun but opens the character page.
    /// </summary>
    public void GetEquip()
    {
        CloseFireNotEnough();
        CloseMissionFail();
        PageController.instance.EnterPage(PageController.CHAACTER, true);
    }
    /// <summary>
    /// Only this entry point closes open popups and passes newUserMode on to the upgrade screen.
    /// </summary>
    public void Upgrade1()
    {
        if (fireNotEnough.activeSelf) CloseFireNotEnough();
        if (missionFailed.activeSelf) CloseMissionFail();
        if (newUserMode)
            UpgradeContainer.newusermode = true;
        Upgrade(0);
    }
    public void CloseFireNotEnough()
    {
        fireNotEnough.SetActive(false);
        EventManager.SendEvent("Shadow_Off");
    }
    public void Upgrade2()
    {
        Upgrade(1);
    }

    void Upgrade(int id)
    {
        Guider.BattleType type = kindsInEachPage[currentPage];
        int weaponId = 0;
        if (type == Guider.BattleType.MAIN)
            weaponId = MainGuns[id].id;
        else if (type == Guider.BattleType.SNIPER)
        {
            weaponId = SnipGuns[id].id;
        }
       
    }

    /// <summary>
    /// Highest unlocked chapter, used as currentStage.
    /// </summary>
    int getStage()
    {
        return InitData.instance.playerDatas.mainStage;
    }
    Vector3 mainPos_tmp;


    /// <summary>
    /// Handles the horizontal swipe and the one-shot QuickMode start. While pressed, the container
    /// follows the finger at one sixth of the distance. On release, a swipe over 240 px right goes
    /// to the previous page and one beyond 200 px left goes to the next, within 0 and totalStages -
    /// 1.
    /// </summary>
    void Update()
    {
        if(QuickMode)
        {
            OnStartFightingPressed();
            QuickMode = false;
        }
        if (isPressed)
        {
            // First pressed frame: record the start x and the container rest position.
            if (startX == 0)
            {
                startX = UICamera.lastTouchPosition.x;
                mainPos = mainContainer.transform.localPosition;
            }
            else
            {
                currentX = UICamera.lastTouchPosition.x;
                //Set your axis blabla
                tempPos.x = (currentX - startX)/6;
                mainContainer.transform.localPosition =mainPos+tempPos;
            }
        }
        else
        {
            // Applied every frame while not pressed, so the container snaps back after a drag.
            mainContainer.transform.localPosition = mainPos;
         
            //Change current stage
            if (currentX - startX > 240f && currentPage != 0)
            {
               
                // Pre-decrement: the indicator and battlefield are drawn for the new page.
                AdjustBottomColors(--currentPage);
              
                SetBattleField(currentPage);

            }
            else if (currentX - startX < -200f && currentPage != (totalStages - 1))
            {
                AdjustBottomColors(++currentPage);
              
                SetBattleField(currentPage);

            }
            //if we reaechd here
            startX = 0;
            currentX = 0;
        }
    }
    public UILabel mainProgess;
    public UILabel snipProgress;
    bool hasPlayChal = false;
    /// <summary>
    /// Example: progress 3 of 10 shows "4/10"; progress 10 clamps to "10/10".
    /// </summary>
    public void SetMainProgess(int stage)
    {
        int progess = roundList[stage];
        int total = GetStageLength(MAIN, stage);
        mainProgess.text = ((progess + 1 <= total ? progess + 1 : total) + "/" + total);
    }
    public void SetSnipProgress(int stage)
    {
        int progess = snipList[stage];
        int total = GetStageLength(1, stage);
        snipProgress.text = ((progess + 1 <= total ? progess + 1 : total) + "/" + total);
    }
    /// <summary>
    /// Redraws a whole page. Locked chapters show the lock panel. Unlocked ones show the challenge
    /// and sniper entries per the unlock checks and progress labels, then restore or lazily set the
    /// page's round choice and highlight its kind.
    /// </summary>
    public void SetBattleField(int stage)
    {
        // Battlefield sprites are numbered from 1, so page 0 uses battle_field1.
        mainContainer.GetComponent<UISprite>().spriteName = "battle_field" + (stage + 1);
        if (stage > currentStage)
        {
            lockContainer.SetActive(true);
            battleContainer.SetActive(false);
            lockInfo.text = MyText.StageLocked;
            // SetView draws the locked placeholders here because the page is past currentStage.
            SetView(kindsInEachPage[stage], GetStageLength(MAIN, stage));
            return;
        }
        else
        {
            lockContainer.SetActive(false);
            battleContainer.SetActive(true);

            challengePanel.SetActive(challengeOpen);
            challengePanel.GetComponent<UIButton>().isEnabled = !hasPlayChal;
            chalflag.text = hasPlayChal ? "1/1" : "0/1";
            sniperPanel.SetActive(snipeOpen);

            SetMainProgess(stage);
            SetSnipProgress(stage);

            // The round is set only on the first visit, so later swipes back keep the player's
            // browsed round.
            if ((int)kindsInEachPage[stage] == ChooseRound.MAIN)
            {
                if (chooseRoundineachPage[stage] == -1)
                {
                    int round = roundList[stage];
                    if (round == GetStageLength(MAIN, stage))
                    {
                        round--;
                    }
                    chooseRoundineachPage[stage] = round;
                }
                SetView(kindsInEachPage[stage], chooseRoundineachPage[stage]);
                if(LightManager.instance!=null)
                LightManager.instance.ShowLight(LightManager.MAINLINE);
               
            }
            else if (kindsInEachPage[stage] == Guider.BattleType.SNIPER)
            {
                if (snipRoundineachPage[stage] == -1)
                {
                    int round = snipList[stage];
                    if (round == GetStageLength(1, stage))
                    {
                        round--;
                    }
                    snipRoundineachPage[stage] = round;
                }
                SetView(kindsInEachPage[stage], snipRoundineachPage[stage]);
                if(LightManager.instance!=null)
                LightManager.instance.ShowLight(LightManager.SNIPINGLINE);
            }
            else if (kindsInEachPage[stage] == Guider.BattleType.CHALLENGE)
            { 
                SetView(kindsInEachPage[stage],0);
                if(LightManager.instance !=null)
                LightManager.instance.ShowLight(LightManager.CHALLENGELINE);
            }

        }
    }
    /// <summary>
    /// NGUI press callback; Update does the actual dragging.
    /// </summary>
    public void OnPress(bool isPress)
    {
        isPressed = isPress;
    }
    /// <summary>
    /// Highlights indicator i; an i outside the list leaves every indicator unhighlighted.
    /// </summary>
    public void AdjustBottomColors(int i)
    {
        for (int j = 0; j < indicators.Count; j++)
        {
            if (j == i)
            {
                indicators[j].color = bgColors[0];
            }
            else
            {
                indicators[j].color = bgColors[1];
            }
        }
    }
    /// <summary>
    /// Uses WeaponUtils' random gun; if it returns -1, falls back to a random machine gun from the
    /// shop list. Random.Range with ints excludes the upper bound, so any list index can be chosen.
    /// </summary>
    public int PickAMachineGun()
    {
        int weaponId = WeaponUtils.ChooseARandomGun();
        if (weaponId == -1)
        {
            List<Shop.ItemInfo> musts = InitData.instance.shopinfo.typelist.machinegun;
            int result = UnityEngine.Random.Range(0, musts.Count);
            return musts[result].id;
        }
        return weaponId;
    }
    /// <summary>
    /// Switches the page to main, restoring the saved round or defaulting to progress as in
    /// SetBattleField.
    /// </summary>
    public void OnMainPressed()
    {
        kindsInEachPage[currentPage] = Guider.BattleType.MAIN;
        if (chooseRoundineachPage[currentPage] == -1)
        {
            int round = roundList[currentPage];
            // Type 0 is the MAIN config type.
            if (round == GetStageLength(0, currentPage))
            {
                round--;
            }
            chooseRoundineachPage[currentPage] = round;
        }
        SetView(kindsInEachPage[currentPage], chooseRoundineachPage[currentPage]);
        LightManager.instance.ShowLight(LightManager.MAINLINE);
    }
    /// <summary>
    /// Challenge has one round, so 0 is passed.
    /// </summary>
    public void OnChallengePressed()
    {
        LightManager.instance.ShowLight(LightManager.CHALLENGELINE);
        kindsInEachPage[currentPage] = Guider.BattleType.CHALLENGE;
        SetView(kindsInEachPage[currentPage], 0);
    }

    public void OnSnipePressed()
    {
        LightManager.instance.ShowLight(LightManager.SNIPINGLINE);
        kindsInEachPage[currentPage] = Guider.BattleType.SNIPER;
        if (snipRoundineachPage[currentPage] == -1)
        {
            int round = snipList[currentPage];
            if (round == GetStageLength(1, currentPage))
            {
                round--;
            }
            snipRoundineachPage[currentPage] = round;
        }
        SetView(kindsInEachPage[currentPage], snipRoundineachPage[currentPage]);
    }
    /// <summary>
    /// Fills the static Guider with character stats and the selection, then checks guns, energy and
    /// fire before sending the start request. The fire check passes if either gun reaches the need
    /// (&gt;=), unlike the strict &gt; used for label colour. Any failed check shows a panel and
    /// returns without a request.
    /// </summary>
    public void SetBattleGuide()
    {
        YYCharacter yychar = YYCharacterModel.GetInstance().getCurCharacter();//角色属性加成
        Guider.atk = yychar.m_curCharacterInfo.m_atk;
        Guider.def = yychar.m_curCharacterInfo.m_def;
        Guider.hp = yychar.m_curCharacterInfo.m_hp;


        Guider.chooseStage = currentPage;
        Guider.Type = kindsInEachPage[currentPage];
        Guider.playerdata = InitData.instance.playerDatas;
        if (!SetGunListAndWeaponId(Guider.Type))
            return;
        PlayTypeCofig tmp = null;
        bool flag = true;
        max tmpmax = InitData.instance.wconfigs.gunmax;
        switch (Guider.Type)
        {
            case Guider.BattleType.MAIN:
                Guider.round = chooseRoundineachPage[currentPage];
                tmp = GetPlayConfig(currentPage, 0, Guider.round);
                if (InitData.instance.playerDatas.egy < tmp.consumeEnergyValue)
                {
                    TestClick.instance.ShowBuyEgyPanel(false);
                    return;
                }
                Guider.goldRewarded = tmp.rewards[0].count;
                int len = GetStageLength(MAIN, currentPage);
                // True only when playing the frontier round of the player's current chapter, so a
                // win advances progress.
                Guider.AddRound = (Guider.round == roundList[currentPage] && Guider.round < len && currentPage == currentStage);
                // True for the last round of the current chapter when a later chapter exists.
                Guider.AddStage = (Guider.round == len - 1 && currentPage < InitData.chapterPlayConfigDic.Count - 1 && currentPage == currentStage);

                Guider.props = GetBattleProps();
                if (MainGuns.Count == 1)
                {
                    flag = MainGuns[0].getTotalFire(tmpmax) >= CurrentFireNeed;
                }
                else if (MainGuns.Count == 2)
                {
                    flag = (MainGuns[0].getTotalFire(tmpmax) >= CurrentFireNeed || MainGuns[1].getTotalFire(tmpmax) >= CurrentFireNeed);
                }
                // Stored here but deducted only once the server accepts, in Proceed2MainAndSnip.
                egyneed = tmp.consumeEnergyValue;
                if (!flag)
                {
                    EventManager.SendEvent("Shadow_On");
                    fireNotEnough.ActivateMenu();
                    return;
                }
                GoRound2Net(Guider.BattleType.MAIN, Guider.chooseStage, Guider.round);
                break;
            case Guider.BattleType.SNIPER:
                Guider.round = snipRoundineachPage[currentPage];
                tmp = GetPlayConfig(currentPage, 1, Guider.round);
                if (InitData.instance.playerDatas.egy < tmp.consumeEnergyValue)
                {
                    TestClick.instance.ShowBuyEgyPanel(false);
                    return;
                }
                // Unlike main, no current-chapter condition and no AddStage for sniper.
                Guider.AddRound = Guider.round == snipList[currentPage] && Guider.round < GetStageLength(1, currentPage);
                Guider.goldRewarded = tmp.rewards[0].count;
                if (SnipGuns.Count == 1)
                {
                    flag = SnipGuns[0].getTotalFire(tmpmax) >= CurrentFireNeed;
                }
                else if (SnipGuns.Count == 2)
                {
                    flag = (SnipGuns[0].getTotalFire(tmpmax) >= CurrentFireNeed || SnipGuns[1].getTotalFire(tmpmax) >= CurrentFireNeed);
                }
                 egyneed = tmp.consumeEnergyValue;
                if (!flag )
                {
                    EventManager.SendEvent("Shadow_On");
                    fireNotEnough.ActivateMenu();
                    return;
                }
                GoRound2Net(Guider.BattleType.SNIPER, Guider.chooseStage, Guider.round);
                break;
            // Challenge skips the energy and fire checks; Guider.round is not set here.
            case Guider.BattleType.CHALLENGE:

                GoRound2Net(Guider.BattleType.CHALLENGE, 0, 0);
                break;
            default:
                break;
        }

    }
    /// <summary>
    /// Records guide progress, saves player data and starts the scene-loading coroutine. The first
    /// real mission marks FinishFirstMission; finishing in newUserMode resets it to 0 and leaves
    /// that mode.
    /// </summary>
    public void FinalHandle()
    {
        if (fireNotEnough.activeInHierarchy)
        {
            CloseFireNotEnough();
        }
        if (isNewUser)
            PlayerPrefs.SetInt("FinishFirstMission", 1);
        if (newUserMode)
        {
            PlayerPrefs.SetInt("FinishFirstMission", 0);
            newUserMode = false;
        }
        InitData.instance.UpdatePlayerData();
        StartCoroutine(loadRound());
    }
    public void Proceed2MainAndSnip()
    {
		// Energy is spent only after the server accepted the start.
		InitData.instance.playerDatas.egy -= egyneed;
        FinalHandle();
    }
    /// <summary>
    /// Stamps the daily fight time with now, so the next OnEnable sees hasPlayChal true; no gold is
    /// given.
    /// </summary>
    public void Proceed2Chall(int mapid)
    {
        Guider.ShowDailyFavor = true;
        Guider.goldRewarded = 0;
        InitData.instance.playerDatas.dailyfight.t = (int)CommonUtils.getCurrentTimeStamp();
        InitData.instance.UpdatePlayerData();
        StartCoroutine(loadRound());
    }
    /// <summary>
    /// Builds the pve or dailyfight start request. The round comes from the per-page arrays for
    /// currentPage and is sent as a 1-based global level with a 1-based chapter. Example: earlier
    /// chapters of 10 and 8 main rounds, page 2, round 3: idTransfer gives 21, sent as chapter 3,
    /// level 22.
    /// </summary>
    public void GoRound2Net(Guider.BattleType type, int chapter, int level)
    {
        string cmd = null, method = null;
        JsonData data = new JsonData();
        int realLevel = 0;
        int t = 0;
        switch (type)
        {
            case Guider.BattleType.SNIPER:
                method = "startSnipe";
                cmd = "pve";
                data["chapter"] = currentPage + 1;
                realLevel = snipRoundineachPage[currentPage];
                realLevel = idTransfer(realLevel, currentPage, 1);
                data["level"] = realLevel+1;
                t = 0;
                break;
            case Guider.BattleType.CHALLENGE:
                cmd = "dailyfight";
                method = "startGame";
                break;
            default:
                method = "startMain";
                cmd = "pve";
                data["chapter"] = currentPage + 1;
                realLevel =chooseRoundineachPage[currentPage];
                realLevel = idTransfer(realLevel, currentPage, MAIN);
                data["level"] = realLevel+1;
                Debug.LogError(realLevel+1);
                break;
        }
        data["cmd"] = cmd;
        data["method"] = method;
        // The waiting tip stays until ParseGoRoundResult hides it, on every path.
        WaitingTips.Show(string.Empty);
        HttpHelper.GetInstance().HttpReq(data, ParseGoRoundResult);
    }
    /// <summary>
    /// 游戏开始失败就要提示错误码（每种玩法定义不一样，以获取钥匙为准）
    /// </summary>
    public void ParseGoRoundResult(string result)
    {
        if (result == null)
        {
            CommonUtils.ShowTips(ErrorState.NETWORK_FAILED);
        }
        else
        {
            JsonData data = JsonMapper.ToObject(result);
            int ret = (int)data["ret"];
            if (ret == 0)
            {
                string cmd = (string)data["cmd"];
                if (cmd == "dailyfight")
                {
                    int mapId = (int)data["body"]["mapID"];
                    Proceed2Chall(mapId);
                }
                else
                {
                     Proceed2MainAndSnip();
                }
                // Set after the proceed call, but loadRound waits one second first, so the key is
                // in place before the scene loads.
                Guider.BattleKey = (string)data["body"]["key"];
            }
            else
            {
                CommonUtils.ShowTips(ret);
            }
        }
        WaitingTips.Hide();
    }
    /// <summary>
    /// Sends the start request again for the current selection, bypassing SetBattleGuide's energy
    /// and fire checks; any kind other than main passes the sniper round, which the challenge
    /// request ignores.
    /// </summary>
    public void StillGo()
    {
        int round_tmp =(int)kindsInEachPage[currentPage] ==
           ChooseRound.MAIN ?  chooseRoundineachPage[currentPage] : snipRoundineachPage[currentPage];
        GoRound2Net(kindsInEachPage[currentPage],currentPage,round_tmp);
       
    }
    /// <summary>
    /// Plays the selection effect on the highlighted light and the sound, waits one second, then
    /// converts Guider.round to the global level before loading the battle. For the challenge the
    /// type is -1, so the round stays unchanged.
    /// </summary>
    IEnumerator loadRound()
    {
        Transform t= LightManager.instance.getCurrentLight();

        EffectManager.instance.ShowChooseRoundEffect(t);
        audio.Play();
        yield return new WaitForSeconds(1f);
        int type = GuiderType2Type(Guider.Type);
        int realLevel = idTransfer(Guider.round,Guider.chooseStage,type);
        Guider.round = realLevel;
        LevelManager.Instance.LoadBattleScene(Guider.chooseStage, Guider.Type, Guider.round);
    }
    /// <summary>
    /// Keeps only the props the player set for battle, mapped to owned count; a prop id listed
    /// twice among owned props would make Add throw.
    /// </summary>
    Dictionary<int, int> GetBattleProps()
    {
        Dictionary<int, int> tmp = new Dictionary<int, int>();
        List<int> ids = InitData.instance.playerDatas.battleProps;
        foreach (PlayerData.Prop prop in InitData.instance.playerDatas.props)
        {
            if (ids.Contains(prop.id))
            {
                tmp.Add(prop.id, prop.count);
            }
        }

        return tmp;
    }
    void SetCanUseGunsInMain()
    {

        List<int> ids = GetMainGuns();
        MainGuns = ids2weapons(ids);
    }
    /// <summary>
    /// Turns gun ids into weapon objects and adds the current character's attack to each one's atk,
    /// so both the fire shown and the battle configs include it.
    /// </summary>
    List<weapon> ids2weapons(List<int> origin)
    {
        List<weapon> ws = new List<weapon>();
        foreach (int item in origin)
        {

            PlayerData.Gun g = WeaponUtils.getGun(item);
            weapon w = new weapon();
            WeaponUtils.GunToWeapon(g, w);
            //ADD GUN BUU ATK
            YYCharacter yychar = YYCharacterModel.GetInstance().getCurCharacter();
            int arm_plus = yychar.m_curCharacterInfo.m_atk;
            w.atk += arm_plus;
            ws.Add(w);
        }
        return ws;
    }

    /// <summary>
    /// Copies each weapon's stats into the battle GunConfig in list order, so the first gun stays
    /// first.
    /// </summary>
    List<GunConfig> WeaponList2GunConfigs(List<weapon> weapons)
    {
        List<GunConfig> configs = new List<GunConfig>();
        double[] aim = null;
        foreach (weapon item in weapons)
        {
            GunConfig g = new GunConfig();

            g.id = item.id;
            g.attackDamage = (float)item.atk;
            g.hitProbability = item.sta;
            g.reloadTime = (float)item.load;
            g.ammoCount =(int)item.clip;
            g.speed =(float) item.spd;
            g.tapSpeed = (float)item.tapspd;
            g.icon = item.sourceid;
            g.headDamage = (float)item.cri;

            g.zoomType = item.ismirror;
            g.backup = item.backp;
            g.backmax = item.backmax;
            g.backfree = item.backfre;
            g.stacha = item.stacha;
            g.aim = (int)item.aim;
            configs.Add(g);
        }

        return configs;
    }
    void SetCanUseGunsInSnip()
    {
        List<int> ids = WeaponUtils.GetSnip();
        SnipGuns = ids2weapons(ids);
    }
    /// <summary>
    /// The challenge always gets one weapon, the machine gun picked by PickAMachineGun.
    /// </summary>
    void SetCanUseGunsInChal()
    {
        int id = PickAMachineGun();
        weapon w = WeaponUtils.Id2Weapon(id);
        ChalGuns = new List<weapon>() { w };
    }
    /// <summary>
    /// Sets Guider.WeaponId to the first gun of the kind's list and Guider.GunList to all of them.
    /// An empty main or sniper list shows a tip and returns false, which stops SetBattleGuide.
    /// </summary>
    bool SetGunListAndWeaponId(Guider.BattleType type)
    {
        switch (type)
        {
            case Guider.BattleType.MAIN:
                if (MainGuns.Count == 0)
                {
                    //noting to fight。。。。
                    Tips.instance.ShowTips(MyText.snipinmain);
                    return false;
                }
                Guider.WeaponId = MainGuns[0].id;
                Guider.GunList = WeaponList2GunConfigs(MainGuns);
                break;
            case Guider.BattleType.SNIPER:
                if (SnipGuns.Count == 0)
                {
                    //noting to fight。。。。
                    Tips.instance.ShowTips(MyText.nosnip);
                    return false;
                }
                Guider.WeaponId = SnipGuns[0].id;
                Guider.GunList = WeaponList2GunConfigs(SnipGuns);
                break;
            case Guider.BattleType.CHALLENGE:
                Guider.WeaponId = ChalGuns[0].id;
                Guider.GunList = WeaponList2GunConfigs(ChalGuns);
                break;
            default:
                break;
        }
        return true;
    }
    /// <summary>
    /// Slots holding -1 are empty and skipped; weapons of type 4 are kept out of the main list.
    /// </summary>
    public List<int> GetMainGuns()
    {
        List<int> res = new List<int>();
        List<int> gunsIn = InitData.instance.playerDatas.battleGuns;
        weapon w;
        foreach (var item in gunsIn)
        {
            if (item == -1)
                continue;
            w = WeaponUtils.Id2Weapon(item);
            if (w.type != 4)
                res.Add(w.id);
        }
        return res;
    }
    /// <summary>
    /// Linear search over owned guns; returns null when the id is not owned.
    /// </summary>
    public PlayerData.Gun getGun(int id)
    {
        foreach (var item in InitData.instance.playerDatas.guns)
        {
            if (item.id == id)
                return item;
        }
        return null;
    }
    public UILabel[] gunsname;
    public GameObject[] upbtns;
    public GameObject[] guns;
    public GameObject fireNotEnough;
    public GameObject missionFailed;
    /// <summary>
    /// Set by SetView for the round on screen; 0 for the challenge.
    /// </summary>
    float CurrentFireNeed = 0;
    /// <summary>
    /// Energy cost of the pending start, set in SetBattleGuide.
    /// </summary>
    int egyneed = 0;
    /// <summary>
    /// Called by the start button and by Update in QuickMode.
    /// </summary>
    public void OnStartFightingPressed()
    {
        SetBattleGuide();
        TestClick.instance.HideNewUser();
    }
    /// <summary>
    /// Steps back one round, never below 0; challenge pages have nothing to step.
    /// </summary>
    public void OnLastPressed()
    {
        if ((int)kindsInEachPage[currentPage] == ChooseRound.MAIN)
        {
            if (chooseRoundineachPage[currentPage] > 0)
            {
                chooseRoundineachPage[currentPage]--;
                SetView(kindsInEachPage[currentPage], chooseRoundineachPage[currentPage]);
            }
        }
        else if (kindsInEachPage[currentPage] == Guider.BattleType.SNIPER)
        {
            if (snipRoundineachPage[currentPage] > 0)
            {
                snipRoundineachPage[currentPage]--;
                SetView(kindsInEachPage[currentPage], snipRoundineachPage[currentPage]);
            }
        }
    }
    /// <summary>
    /// No bound check here; SetView hides the next button at the limit.
    /// </summary>
    public void OnNextPressed()
    {
        if ((int)kindsInEachPage[currentPage] == ChooseRound.MAIN)
        {

            chooseRoundineachPage[currentPage]++;
            SetView(kindsInEachPage[currentPage], chooseRoundineachPage[currentPage]);
        }
        else if (kindsInEachPage[currentPage] == Guider.BattleType.SNIPER)
        {
            snipRoundineachPage[currentPage]++;
            SetView(kindsInEachPage[currentPage], snipRoundineachPage[currentPage]);
        }
    }
    List<int> getRoundList()
    {
        return InitData.instance.playerDatas.mainPve;
    }

    List<int> getSnipList()
    {
        return InitData.instance.playerDatas.snipePve;
    }
    /// <summary>
    /// Must run before CheckChallengeOpen and CheckSnipeOpen read opens.
    /// </summary>
    void InitOpenSettings()
    {
        TextAsset file = Resources.Load("functionopen_config") as TextAsset;
        string tmp = file.text;
        opens = JsonTools.String2Obj<List<OpenInfo>>(tmp);
    }
    /// <summary>
    /// Config dictionaries are 1-based: chapter key is chapter + 1, level key is global index + 1.
    /// Example: with a 10-round first chapter, chapter 1 round 0 reads main key 11. Types other
    /// than 0 and 1 return null.
    /// </summary>
    PlayTypeCofig GetPlayConfig(int chapter, int type, int level)
    {
        level = idTransfer(level, chapter, type);
        if (type == MAIN)
            return InitData.chapterPlayConfigDic[chapter + 1].mainPlayConfigDic[level + 1];
        else if (type == 1)
            return InitData.chapterPlayConfigDic[chapter + 1].sniperPlayConfigDic[level + 1];
        return null;
    }
    /// <summary>
    /// Maps a battle kind to a config type: 0 main, 1 sniper, -1 otherwise.
    /// </summary>
    int GuiderType2Type(Guider.BattleType type)
    {
        if ((int)type == 0)
            return 0;
        if (type == Guider.BattleType.SNIPER)
            return 1;
        return -1;
    }
    /// <summary>
    /// Adds the round counts of all earlier chapters for the given type to the local id; other
    /// types add nothing and return id itself.
    /// </summary>
    int idTransfer(int id, int chapter, int type)
    {

        int realLevel = 0;
        for (int i = 0; i < chapter; i++)
        {
            if (type == MAIN)
                realLevel += InitData.chapterPlayConfigDic[i + 1].mainPlayConfigDic.Count;
            else if (type == 1)
                realLevel += InitData.chapterPlayConfigDic[i + 1].sniperPlayConfigDic.Count;
        }
        realLevel += id;

        return realLevel;
    }
    /// <summary>
    /// Round count of a chapter for config type 0 or 1; any other type gives 0.
    /// </summary>
    int GetStageLength(int type, int chapter)
    {
        if (type == MAIN)
            return InitData.chapterPlayConfigDic[chapter + 1].mainPlayConfigDic.Count;
        else if (type == 1)
            return InitData.chapterPlayConfigDic[chapter + 1].sniperPlayConfigDic.Count;
        return 0;
    }

    /// <summary>
    /// Example: if entry 1 is chapter 2, level 5, the challenge is closed while currentStage is 0,
    /// or while it is 1 with main progress below 4.
    /// </summary>
    bool CheckChallengeOpen()
    {
        if (currentStage < opens[1].chapter - 1 || (roundList[currentStage] < opens[1].level - 1 && currentStage == opens[1].chapter - 1))
            return false;
        return true;
    }
    /// <summary>
    /// Same rule as CheckChallengeOpen using entry 0 for the sniper mode.
    /// </summary>
    bool CheckSnipeOpen()
    {
        if (currentStage < opens[0].chapter - 1 || (roundList[currentStage] < opens[0].level - 1 && currentStage == opens[0].chapter - 1))
            return false;
        return true;
    }
    private List<weapon> MainGuns;
    private List<weapon> SnipGuns;
    private List<weapon> ChalGuns;
    public static bool newUserMode = false;
    public LightMove effectMove;
    /// <summary>
    /// Hides the failure menu and clears the shadow raised with it.
    /// </summary>
    public void CloseMissionFail()
    {
        missionFailed.SetActive(false);
        EventManager.SendEvent("Shadow_Off");
    }
    AudioSource audio;
}
