/*
 * Drives the main menu panel: it shows or hides menu buttons and red dots from the player's
 * progress, daily awards and VIP state. It also applies the saved music and sound settings and
 * starts the new-user or story guide. Awake hides the activity and task buttons behind
 * funOpen_config thresholds, asks for guild box info when the player has a guild, and subscribes
 * to update_player for the name and power labels. Start locks each battle-mode button whose
 * chapter and level requirement is not yet met. Static flags isNewUser, ToStory and RedPointShow
 * are set from outside; OnDisable clears isNewUser.
 */
using UnityEngine;
using Fentedor.GameNetwork;
using LitJson;
using static Guider;
using System.Collections.Generic;
using Fentedor.Guild;

public class BaseGameBg : MonoBehaviour {

    /// <summary>
    /// Read only in OnEnable, where it switches the achievement red dot on the task button; the
    /// panel never sets it itself.
    /// </summary>
    public static bool RedPointShow = false;
	public bool ShowUserGuider = false;

    public UILabel[] PlayerInfos;
    public static BaseGameBg instance;
    public static bool isNewUser = false;
    public Transform storyPoint;
    public static bool ToStory = false;
    private bool storyShowing = false;
    public GameObject dot;
    private GameObject activityBtn;
    private GameObject taskBtn;

    void OnEnable()
    {
        // The daily marker is shown only while today's daily award has not been claimed.
        if (AwardDaily.check_alreadyAward())
        {         
            PageController.instance.pages[0].transform.FindChild("activity/Daily_Have").GetComponent<UISprite>().enabled = false;
        }
        else
        {
            PageController.instance.pages[0].transform.FindChild("activity/Daily_Have").GetComponent<UISprite>().enabled = true;
        }
        if (RedPointShow == true)
        {
            PageController.instance.pages[0].transform.FindChild("Bottom/Taskbtn/Achieve_Have").GetComponent<UISprite>().enabled = true;
        }
        else
        {
            PageController.instance.pages[0].transform.FindChild("Bottom/Taskbtn/Achieve_Have").GetComponent<UISprite>().enabled = false;
        }



        // Compared as a string with the stored lasttime values, so both must use this exact
        // yyyy/MM/dd form for a same-day claim to match.
        string nowTime = System.DateTime.Now.ToString ("yyyy/MM/dd");
		
		// An award can be claimed when it has not been taken today and leftdays is above zero;
		// either flag being true turns on the dot below.
		InitData.instance.CanGetMonthVipAward = (nowTime != InitData.instance.monthvip.lasttime) && InitData.instance.monthvip.leftdays > 0;
		InitData.instance.CanGetMonthVipAward2 = (nowTime != InitData.instance.forevervip.lasttime) && InitData.instance.forevervip.leftdays > 0;
        
		dot.SetActive (InitData.instance.CanGetMonthVipAward || InitData.instance.CanGetMonthVipAward2);

        if (GameObject.Find("Splash(Clone)").transform.GetComponent<AudioSource>() != null)
        {
            // A missing Music_Choosed key defaults to 1, so music stays on until the player stores
            // 0.
            GameObject.Find("Splash(Clone)").transform.GetComponent<AudioSource>().enabled = !(PlayerPrefs.GetInt("Music_Choosed", 1) == 0);
        }
        // Passing true also collects inactive children, so hidden buttons get the sound-effect
        // setting too.
        UIPlaySound[] sounds = GameObject.Find("Splash(Clone)").transform.GetComponentsInChildren<UIPlaySound>(true);
        foreach (UIPlaySound it in sounds)
        {
            it.enabled = !(PlayerPrefs.GetInt("Music_Effect_Choosed", 1) == 0);
        }
    }
	
    void Awake () 
    {
        // Set in Awake so other scripts can reach this panel, for example to call UpdateChestDot.
        instance = this;
        activityBtn = transform.Find("activity").gameObject;
        taskBtn = transform.Find("Bottom/Taskbtn").gameObject;
        SetHiddenBtn();
        DoGetGuildBoxInfo();
        // Matched by the unregister in OnDestroy, so a destroyed panel gets no more update_player
        // calls.
        EventManager.RegisterEvent("update_player",SetPlayerInfo);
    }

    void OnDestroy(){
        EventManager.UnRegisterEvent("update_player", SetPlayerInfo);
    }

    private void SetHiddenBtn()
    {
        // Entries 5 and 4 of funOpen_config gate the activity and task buttons.
        activityBtn.SetActive(ifOpen(5));
        taskBtn.SetActive(ifOpen(4));
        // activeInHierarchy also needs every parent to be active. The DisOpenObj placeholder
        // stands in while the task button is hidden, and the guild and character buttons follow
        // the task button.
        transform.Find("Bottom/DisOpenObj").gameObject.SetActive(!taskBtn.activeInHierarchy);
        transform.Find("Bottom/GuildBtn").gameObject.SetActive(taskBtn.activeInHierarchy);
        transform.Find("Bottom/CharacterBtn").gameObject.SetActive(taskBtn.activeInHierarchy);
    }

    private void DoGetGuildBoxInfo(){
        // A guild id of 0 means no guild, so no box request is sent.
        if(InitData.instance.playerDatas.m_Gid != 0)
            GuildManager.GetInstance().GetGuildBoxInfo();
    }

    public void UpdateChestDot(int got)
    {
        // A got value of 0 shows the chest dot; any other value hides it.
        bool active = got == 0;
        Transform dot = transform.FindChild("Bottom/GuildBtn/dot");
        if(dot)
            dot.gameObject.SetActive(active);
    }
    
    /// <summary>
    /// Open when the best chapter passes the required one, or equals it with the best point at
    /// least the required level. Example: with a requirement of 2-5, progress 2-5 or 3-1 is open
    /// and 2-4 is not.
    /// </summary>
    private bool ifOpen(int point)
    {
        int chapter = InitData.instance.playerDatas.maxChapter;
        int level = InitData.instance.playerDatas.maxPoint;
        List<OpenInfo> open_info = InitData.instance.funOpen_config;
        return chapter > open_info[point].chapter || ((chapter == open_info[point].chapter) &&
            !(level < open_info[point].level));
    }
    
    // Use this for initialization
    void Start () 
    {
        // The new-user guide comes first; the story guide runs only for existing users, and
        // ToStory is cleared so it shows once.
        if (isNewUser)
        {
            TestClick.instance.ShowNewUserStep(0,MyText.Need2BuyGun, 1);
        }
        if (!isNewUser && ToStory)
        {
            TestClick.instance.SetUserGuider(storyPoint, 0,MyText.toStory);
            storyShowing = true;
            ToStory = false;
        }
        SetPlayerInfo();

        UpdateBattleStatus();
	}

    void UpdateBattleStatus()
    {
        List<OpenInfo> open_info = InitData.instance.funOpen_config;
        int num = open_info.Count;
        bool isUnlock = false;
        int maxChapter = 0;
        int maxPoint = 0;
        // Refreshes maxChapter and maxPoint before they are read, so the lock states match current
        // progress.
        InitData.instance.playerDatas.UpdateFbMaxInfo();
        
        maxChapter = InitData.instance.playerDatas.maxChapter;
        maxPoint = InitData.instance.playerDatas.maxPoint;

        // Each config entry maps to the child battlemode/<button>; entries with no such child are
        // skipped.
        for(int i = 0; i < num; i++)
        {
            string path = "battlemode/";
            string lockpath = string.Empty;
            path += open_info[i].button;
            lockpath = path + "/lock";
            // Locked when the required chapter is beyond the best one, or is the same chapter with
            // a higher level; this mirrors ifOpen.
            if (open_info[i].chapter > maxChapter || ((open_info[i].chapter == maxChapter) && open_info [i].level > maxPoint))
            {
                isUnlock = false;
            }
            else
            {
                isUnlock = true;
            }

            if(transform.FindChild(path))
            {
                transform.FindChild(path).GetComponent<UIButton>().isEnabled = isUnlock;

                Color enableColor = new Color(255,255,255);
                Color disableColor = new Color(0,0,0);

                transform.FindChild(path + "/pic1").GetComponent<UISprite>().color = isUnlock ? enableColor : disableColor;
                transform.FindChild(path + "/pic1/pic2").GetComponent<UISprite>().color = isUnlock ? enableColor : disableColor;
                transform.FindChild(path + "/pic1/pic3").GetComponent<UISprite>().color = isUnlock ? enableColor : disableColor;

                // Only entries 0, 1 and 7 carry highlight effects, and OnLockClicked maps its
                // button names to the same indices.
                if(i == 1){  //黑武器绿光
                    transform.FindChild(path+"/Effect_MX_green").gameObject.SetActive(isUnlock);
                }
                else if(i == 0){ //白武器荣光
                    transform.FindChild(path+"/Effect_MX_red").gameObject.SetActive(isUnlock);
                }
                else if (i == 7)
                {
                    transform.FindChild(path + "/Effect_MX_blue").gameObject.SetActive(isUnlock);
                }

                GameObject go = transform.FindChild(lockpath).gameObject;
                go.SetActive(!isUnlock);

                if(!isUnlock)
                {
                    // The handler is assigned rather than added, so repeated calls do not stack
                    // click handlers.
                    UIEventListener.Get(go).onClick = this.OnLockClicked;                    
                }
            }
        }
    }

    // Update is called once per frame
	void Update () 
    {
        // The story guide closes on the first mouse press after it appears.
        if (storyShowing)
        {
            if (Input.GetMouseButtonDown(0))
            {
                TestClick.instance.HideUserguider();
                storyShowing = false;
            }
        }
        
	}

    void SetPlayerInfo()
    {
        // PlayerInfos needs at least two labels: the name and then the power.
        PlayerInfos[0].text = Language.getString("名字:") + InitData.instance.playerDatas.m_Name;
        PlayerInfos[1].text = Language.getString("火力:") + InitData.instance.playerDatas.power;
    }

    void OnDisable()
    {
        if (isNewUser)
        {
            // Clearing the flag stops later panels from restarting the new-user step in Start.
            isNewUser = false;
        }
        TestClick.instance.HideUserguider();
    }
	
	public void OnSalesLimitPressed(){
		EventManager.SendEvent("Favor_On",false);
	}

    public void OnLockClicked(GameObject lockBtn)
    {
        // The lock's parent name picks the config entry; any name other than the three listed
        // falls back to entry 0.
        string name = lockBtn.transform.parent.name;
        List<OpenInfo> open_info = InitData.instance.funOpen_config;
        int indx = 0;
        if(name == "snipmode"){
            indx = 0;
        }else if(name == "challangemode"){
            indx = 1;
        }else if(name == "pvp"){
            indx = 7;
        }

        
        int chapter = open_info[indx].chapter;
        int level = open_info[indx].level;
        
        // For example, chapter 3 and level 2 give "3-2", which replaces the '?' in the localized
        // tip.
        string levelNumber = chapter + "-" + level;
        
        CommonUtils.ShowTips(Language.getString("通关?开启").Replace("?",levelNumber));
        
    }
}
