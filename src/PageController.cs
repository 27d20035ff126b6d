/*
 * Switches the main menu between full-screen pages and keeps a back stack of the pages visited.
 * The page constants are indices into the pages array: EnterPage activates only the element at
 * that index, adjusts the two lights, records the page in the static currentPage, and sets the top
 * button and the chat panel. Button handlers call EnterPage with a constant, and some also record
 * a battle type in the static stageType. ClosePage pops the stack to return to the previous page.
 * Awake sets the static instance, finds the lights and enters the first page.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using Fentedor.GameNetwork;



public class PageController : MonoBehaviour {
    /// <summary>
    /// Indexed by the page constants; index 6 (CHAT) also holds the ChatLogic panel that EnterPage
    /// shows over the main page.
    /// </summary>
    public GameObject[] pages;
    public GameObject[] prefabs;

    [HideInInspector]
	public Light uilight;
	[HideInInspector]
	public Light wealight;

	public static int Cpage{
		get{ return currentPage;}
	}
	/// <summary>
	/// Shared by all instances; Awake overwrites it with -1 before entering the first page.
	/// </summary>
	private static int currentPage = PageController.MAIN;
	
	public static Guider.BattleType StageBattleType{
		get {return stageType;}
	}
	/// <summary>
	/// Set by the stage and challenge handlers after their page switch; other page handlers leave
	/// it unchanged.
	/// </summary>
	private static Guider.BattleType stageType;
	
	public GameObject up_Active_Page;

    public const int MAIN = 0;
    public const int CHALLENGE_GOLD = 18;
    public const int CHALLENGE_SURVIVAL = 19;
    public const int CHALLENGE_BOSS = 20;

    public const int WEAPON = 1;
    public const int ROUND = 2;

    public const int CHAACTER = 3;
    public const int PVP = 4;
    public const int GUILD = 5;
    public const int CHAT = 6;
    public const int STORE = 7;
    public const int ACHIEVE = 8;
    public const int RANK = 9;
    public const int VIP = 10;
    public const int SETTINGS = 11;

    public const int REWARD = 12;

    public const int SNIPER_STAGE = 13;
    public const int LOTTERY = 14;
    public const int SUB_WEAPON = 15;
    public const int FIRST_CHARGE = 16;
    public const int CHALLENGE = 17;
    /// <summary>
    /// Pages by what they are opened for, with the page constants' values.
    /// </summary>
    public enum Page
    {
        Shop = WEAPON,
        Backpack = CHAACTER,
        SHOP_WEAPON = WEAPON,
        UPGRADE_EQUIP = CHAACTER
    }


	public static PageController instance;
	private WeaponConfig.Weapon ShowingWeapon = new WeaponConfig.Weapon();
	
	void Awake () {
		instance = this;
        // Reset to no page so the EnterPage call below is not skipped by the same-page check.
        currentPage = -1;
        var game = Guider.game;

		// Both lights must be found before the EnterPage call below, which writes to them on every
		// call.
		uilight = GameObject.Find("uilight").GetComponent<Light>();
		wealight = GameObject.Find("wealight").GetComponent<Light>();
        // Guider.game gives the starting page index, and because currentPage is -1 it becomes the
        // first stack entry.
        EnterPage(game, true);
	}



    private void InitPrefabs()
    { 
    }


	


    private bool finishSetPlayer = false;

    /// <summary>
    /// Back stack of entered page indices, with the page on screen on top; EnterPage pushes only on
    /// a real page change with addtostack set, and ClosePage pops.
    /// </summary>
    private Stack<int> pageStacks = new Stack<int>();
	
	/// <summary>
	/// Copies the before and after values and labels into EvolUpUI's static fields first, then
	/// opens up_Active_Page with a punch ease.
	/// </summary>
	public void ShowEvolUpUI( float[] previousData, float[] nowData, string spriteName, bool needTitle, string name)
	{
		EvolUpUI.previousProps = previousData;
        EvolUpUI.nowProps = nowData;
        EvolUpUI.spriteName = spriteName;
        EvolUpUI.NeedTitle = needTitle;
        EvolUpUI.gunName = name;
			

        MeltdownExtensions.ActivateMenu(up_Active_Page, null, iTween.EaseType.punch);
	}


	void Start () {
        

	}


	
	/// <summary>
	/// Opens the daily favor popup on today's offer (Favor.Show); a message does not reach it while it is hidden.
	/// </summary>
	public void ShowDailyFavor()
	{
		GameObject favor = TestClick.instance.GetComponentInChildren<Favor>(true).gameObject;
		favor.SetActive(true);
		favor.SendMessage("Show");
	}
	
    // Update is called once per frame
    void Update()
    {
        
    }

	public void EnterPage( int page, bool addtostack = true){
		// Lighting runs before the same-page check, so it is reapplied even when page is already
		// current: WEAPON brightens uilight to 1.05 and shows wealight, and every other page dims
		// it to 0.58 and hides wealight.
		if (page == PageController.WEAPON) {
			this.uilight.intensity = 1.05f;
			this.wealight.gameObject.SetActive(true);
		} else {
			this.uilight.intensity = 0.58f;
			this.wealight.gameObject.SetActive(false);
		}
      
		// Returning here also skips the stack push, so entering the page already shown adds no
		// duplicate entry.
		if(currentPage == page){ return;}
		currentPage = page;

       

        // Guides run after currentPage changes but before the page objects are switched.
        if (page == PageController.MAIN)
        {
            CheckEquipmentGuide();
        }


		// A page value outside 0..pages.Length-1, such as -1, leaves every page inactive.
		for(int i =0; i < pages.Length; i++){
			
					if(i == page ){
                        DebugCustom.Log("EnterPage." + pages[i].name);
                        pages[i].SetActive(true);
					}
					else{
					   pages[i].SetActive(false);
					}
					

		}
				if(addtostack) {
					pageStacks.Push(page);
				}


		// The loop above has already hidden pages[6] unless page is CHAT. MAIN turns it back on
		// with the panel collapsed, CHAT shows it open, and other pages leave it hidden and show a
		// Close button.
		if (page == PageController.MAIN){
			TestClick.instance.SetTopBtnType (TestClick.TopBtnType.Settings);
			pages[6].SetActive(true);
			pages[6].GetComponent<ChatLogic>().ShowChatPanel (false);
		}else if(page == PageController.CHAT){
			TestClick.instance.SetTopBtnType (TestClick.TopBtnType.Close);
			pages[6].SetActive(true);
			
			pages[6].GetComponent<ChatLogic>().ShowChatPanel (true);
		}else{
			TestClick.instance.SetTopBtnType (TestClick.TopBtnType.Close);
			pages[6].SetActive(false);
		
		}

    }

    /// <summary>
    /// Runs each cached tutorial guide in a fixed order; six advance with RunAllNext, while lottery
    /// and CharacterPanel use RunAll.
    /// </summary>
    private void CheckEquipmentGuide()
    {
        if (GuiderManager.instance.HasCacheGuide(SnipChoose.CNAME))
        {
            GuiderManager.instance.RunAllNext(SnipChoose.CNAME);
        }

        if (GuiderManager.instance.HasCacheGuide(StageChoose.CNAME)) { GuiderManager.instance.RunAllNext(StageChoose.CNAME); }

        if (GuiderManager.instance.HasCacheGuide("Award")){ GuiderManager.instance.RunAllNext("Award"); }

        if (GuiderManager.instance.HasCacheGuide("Achieve"))
        {
            GuiderManager.instance.RunAllNext("Achieve");
        }

        RunNextPvpModeGuide();
        RunNextChallengeModeGuide();
  
        if (GuiderManager.instance.HasCacheGuide("lottery"))
        {
            GuiderManager.instance.RunAll("lottery");
        }

        if (GuiderManager.instance.HasCacheGuide(CharacterPanel.CNAME))
        {
            GuiderManager.instance.RunAll(CharacterPanel.CNAME);
        }
    }

    private void RunNextPvpModeGuide()
    {
        if (GuiderManager.instance.HasCacheGuide("PVPController"))
        {
            GuiderManager.instance.RunAllNext("PVPController");
        }
    }

    private void RunNextChallengeModeGuide()
    {
        if (GuiderManager.instance.HasCacheGuide("ChallengeMode"))
        {
            GuiderManager.instance.RunAllNext("ChallengeMode");
        }
    }

	public void OnWeaponPressed(){
		this.EnterPage(PageController.WEAPON);
	}
	
	public void OnUpgradePressed(){
		List<int> battleguns = InitData.instance.playerDatas.battleGuns;
		
	}
	
	/// <summary>
	/// Returns the owned gun in battle slot i by matching its id in the guns list; -1 in the slot,
	/// or an id that is not owned, gives null. Example: with battleGuns 12,-1 and i=0, the gun with
	/// id 12 is returned.
	/// </summary>
	public PlayerData.Gun getGun(int i){
		int id = InitData.instance.playerDatas.battleGuns[i];
		if(id == -1){
			return null;
		}
		List<PlayerData.Gun> guns = InitData.instance.playerDatas.guns;

		foreach(PlayerData.Gun gun in guns){
			if( gun.id == id ){
				return gun;
			}
		}	

		return null;
	}
	
	public void OnRoundPressed(){
		this.EnterPage(PageController.ROUND);
	}
	
	public void OnCharacterPressed(){
		this.EnterPage(PageController.CHAACTER);
	}


    public void OnGuildPressed()
    {
        this.EnterPage(PageController.GUILD);
    }

	
	/// <summary>
	/// Unlike OnRoundPressed, this also records MAIN as the battle type.
	/// </summary>
	public void OnStageSelectPressed(){
		this.EnterPage(PageController.ROUND);
		stageType = Guider.BattleType.MAIN;
	}

    public void OnChallengeBossPressed()
    {
        this.EnterPage(PageController.CHALLENGE_BOSS);
        stageType = Guider.BattleType.CHALLENGE_BOSS;
    }

    public void OnChallengeSurvivalPressed()
    {
        this.EnterPage(PageController.CHALLENGE_SURVIVAL);
        stageType = Guider.BattleType.CHALLENGE_SURVIAL;
    }

    public void OnChallengeGoldPressed()
    {
        this.EnterPage(PageController.CHALLENGE_GOLD);
        stageType = Guider.BattleType.CHALLENGE_GOLD;
    }

  


	public void OnSnipPressed()
	{
		EnterPage ( PageController.SNIPER_STAGE );
		stageType = Guider.BattleType.SNIPER;
	}

	/// <summary>
	/// Expects the shown page on top of the stack. It is popped, and the next entry is shown
	/// without being pushed again, or MAIN when none is left. Example: stack 0,1,7 pops 7 and
	/// enters 1, leaving 0,1.
	/// </summary>
	public void ClosePage(){
		int curpage = 0;
		pageStacks.Pop();
		int n = pageStacks.Count;

		if (n != 0) {
			curpage = pageStacks.Peek ();
		} else {
			curpage = 0;
		}


        TestClick.instance.HideNewUser();
		this.EnterPage (curpage, false);
	}

	public void OnAchievePressed()
	{
		this.EnterPage(PageController.ACHIEVE);
        GameEventReport.ReportEvent("enter_quest");
    }

   
    
    public void CloseDailyFavor()
    {
        TestClick.instance.GetComponentInChildren<Favor>(true).gameObject.SetActive(false);
        // Sends Shadow_Off with false after hiding the popup.
        EventManager.SendEvent("Shadow_Off", false);
    }

	public void OnEqPressed(){
		int gotoid = GetIdInEquips(0);
		EquipManager.gotoid = gotoid;
	}
	
	public void OnEq1Pressed(){
		int gotoid = GetIdInEquips(1);
		EquipManager.gotoid = gotoid;
	}
	
	/// <summary>
	/// Maps battle prop slot num to a position in the shop prop list. An empty slot falls back to
	/// GetSpecialEquip, and 0 is returned when there is no prop or its id is not in the shop list.
	/// Example: battleProps -1,5 with owned ids 5 and 9 looks up 9.
	/// </summary>
	public int GetIdInEquips(int num){
		int equipid = InitData.instance.playerDatas.battleProps[num];
		if( equipid == -1 ){
			equipid = GetSpecialEquip();
		}
		
		if( equipid == -1 ){
			return 0;
		}
		
		
		List<Shop.ItemInfo> list = InitData.instance.shopinfo.typelist.prop;
		for(int i =0;i<list.Count;i++){
			if(list[i].id == equipid){
				return i;
			}
		}
		return 0;
	}
	
	/// <summary>
	/// Returns the id of the first owned prop that is in neither of the first two battle slots, or
	/// -1 if every one is equipped. It reads slots 0 and 1, so battleProps needs at least two
	/// entries.
	/// </summary>
	public int GetSpecialEquip(){
		List<PlayerData.Prop> props = InitData.instance.playerDatas.props;
		List<int> equips = InitData.instance.playerDatas.battleProps;
		
		foreach(PlayerData.Prop prop in props){
			if(equips[0] != prop.id && equips[1] != prop.id){
				return prop.id;
			}
		}
		
		return -1;
	}

	/// <summary>
	/// ROUND is entered first, then the round chooser is switched into quick mode; stageType is not
	/// changed.
	/// </summary>
	public void QuickStartGame(){
		OnRoundPressed ();
		ChooseRound.SetQuickMode ();
	}

	public void OnPVPPressed(){
        // The PVP guide advances before the page opens, while EnterChallenge advances its guide
        // after.
        RunNextPvpModeGuide();
		this.EnterPage(PageController.PVP);
	}

	public void OnRankPressed()
	{
		this.EnterPage(PageController.RANK);
	}

	public void OnVIPPressed()
	{
		this.EnterPage(PageController.VIP);
	}

	public void OnStorePressed()
	{
		this.EnterPage(PageController.STORE);
	}

    public void OnSettingsPressed()
    {
        this.EnterPage(PageController.SETTINGS);
    }

    public void OnDailyRewardPressed()
    {
        this.EnterPage(PageController.REWARD);
    }

	public void PurchaseGold(){
		GotoStore (ShowStore.StoreItemType.coin);
        GameEventReport.ReportEvent("click_buy_coins");
    }

	public void PurchaseDia(){
		GotoStore(ShowStore.StoreItemType.diamonds);
        GameEventReport.ReportEvent("click_buy_cash");
    }

	public void PurchaseEgy(){
		GotoStore(ShowStore.StoreItemType.pro);
        GameEventReport.ReportEvent("click_buy_HP");
    }
	
	/// <summary>
	/// The store tab is chosen before the STORE page is entered, then special offers are hidden
	/// through TestClick.
	/// </summary>
	public void GotoStore(ShowStore.StoreItemType type){
		ShowStore.EnterTab (type);
		EnterPage (PageController.STORE);
		TestClick.instance.SetAllSpecial (false);
	}

	public void PurchaseSpecial(){
		GotoStore (ShowStore.StoreItemType.promotion);
	}

	public void GoToLottery()
	{
		EnterPage( PageController.LOTTERY );
        GameEventReport.ReportEvent("click_treasure_button");
    }

	public void GoToSubWeapon()
    {
        EnterPage(PageController.SUB_WEAPON);
    }

    public void EnterFirstCharge()
    {
        GameEventReport.ReportEvent("click_first_charge");
        EnterPage(PageController.FIRST_CHARGE);
    }

    public void EnterChallenge()
    {
        this.EnterPage(PageController.CHALLENGE);
        stageType = Guider.BattleType.CHALLENGE;

        RunNextChallengeModeGuide();
    }
}
