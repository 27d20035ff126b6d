/*
 * Drives the in-level HUD: ammo, health and consumable counts, pausing, a grenade throw that swaps
 * weapons, and a quick turn toward the nearest off-screen ZomIndicator. Consumable counts live in
 * SmallLevelControl.GetPropNumber(). Each button click decrements its key, bumps a propsUse slot,
 * then calls the matching Set...Number method, which hides the button at zero. The quick turn
 * spans frames: FastTurn picks a target rotation, Update eases toward it, and LateUpdate hides the
 * turn button on any frame where ShowFastTurnBtn(true) was not called.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//链接界面与具体控制器
public class UIControl : MonoBehaviour
{
    public static UIControl Instance;

	public GameObject gameFinshPanel;		//小关卡结束后显示的界面
	public GameObject operationPanel;		//返回游戏中操作界面
	public GameObject uiTipsPanel;			//血液和武器提示面板(左上角)
	public GameObject uiPausePanel;			//暂停界面

	public GameObject m_MonsterIndicator;   //怪物指示器

    //背包界面
	public UIButton grenadeButton;			//投出手雷按钮
	public UILabel grenadeNumber;			//手雷数量
	public UIButton addBloodButton;			//加血
	public UILabel bloodNumber;				//加血个数
	public UIButton addAmmoButton;			//补充子弹按钮
	public UILabel addAmmoNumber;			//补充子弹个数
	public UIButton slowTimeButton;			//时间变慢按钮
	public UILabel slowTimeNumber;			//减速个数

    //左上-血条/武器/等操作界面
	public UISlider bloodSlider;			//左上角血液
	public UISprite gunIcon;				//当前枪图标
	public UILabel currentWeaponAmmoNumber;	//可用子弹数
	public UILabel currentWeaponRemainAmmoNumber;//剩余数量
	
	public GameObject uiTips;				//尸体数量提示
	public GameObject m_ZoomCrosshair;		//armas de fuego crosshair
	public Camera     m_WeaponCamera;

	/// <summary>
	/// Set true by ThrowGrenadeControl after the attack starts with the grenade equipped; nothing
	/// in this class clears it.
	/// </summary>
	public static bool EnsureThrowGrenade = false;

    /// <summary>
    /// Weapon id equipped for the length of a throw.
    /// </summary>
    private int grenadeId = 21;		        //手雷Id
	/// <summary>
	/// False while ThrowGrenadeControl runs, which blocks another throw until the previous weapon
	/// is back and 0.3 s have passed.
	/// </summary>
	private bool throwGrenadeFinish = true;

	/// <summary>
	/// Both resume buttons restore this, so whatever scale was active when pausing comes back
	/// rather than a fixed 1.
	/// </summary>
	private float lastTimeScale = 1;		//暂停前的时间缩放比例

	public GameObject m_fastTurnBtn;

	private AS_ActionCamera asCam;

	public GameObject onReturning;
	public static bool onThrowing = false;
	public AudioClip clickClip;

    public UILabel roundLabel;              //显示关卡信息

	public GameObject m_player;
	public bool inFastTurn = false;
	/// <summary>
	/// Frame latch. ShowFastTurnBtn(true) sets it and LateUpdate clears it, so the button stays
	/// visible only while ShowFastTurnBtn(true) is called every frame.
	/// </summary>
	public static bool ShowFast = false;

	public Material[] muzz_mats;

    /*独立逻辑*/
    void Awake()
    {
        Instance = this;
        // Registration is skipped when no player event handler exists.
        if(vp_FPPlayerEventHandler.Instance != null)
        {
            vp_FPPlayerEventHandler.Instance.Register(this);
        }

        m_player = GameObject.FindGameObjectWithTag("Player");
        // The weapon camera is only looked up in the NORMAL game type; otherwise it keeps its
        // inspector value, and SetZoomCrosshair skips it if that is null.
        if(m_player != null && Guider.Type == GameType.NORMAL)
            m_WeaponCamera = m_player.transform.FindChild("FPSCamera/WeaponCamera").GetComponent<Camera>();

        SetRoundLabel();
        SetTestButtonVisible();
    }
	/* 瞬间转身 */
	public void FastTurn()
	{
		if(m_player == null)
			m_player = GameObject.FindGameObjectWithTag("Player");
		//思路，处理前面那个僵尸指示器
		ZomIndicator[] ary =  FindObjectsOfType<ZomIndicator>();
		ZomIndicator target = null;
		float minDist = float.MaxValue;
		foreach(ZomIndicator item in ary)
		{
			if(!item.inSight)
			{
				float d = Vector3.Distance(item.transform.position,m_player.transform.position);
				if(minDist > d)
				{
					minDist = d;
					target = item;
				}
			}
		}
		if(target)
		{
			Vector3 dir = target.transform.position - m_player.transform.position;
			// Zeroing y keeps the turn on the horizontal plane, so the player yaws toward the
			// target without pitching.
			dir.y = 0;
			targetQua = Quaternion.LookRotation(dir);
			inFastTurn = true;
		}
	}

	void LateUpdate()
	{
		// If ShowFastTurnBtn(true) did not run this frame, the indicator view and button are
		// hidden. Otherwise the flag is consumed, so the next frame must set it again.
		if(ShowFast == false)
		{
			YY_LevelHUD.Instance.SetMonsterIndicatorView(false);
			ShowFastTurnBtn(false);
		}
		else
			ShowFast = false;
	}

    private void Update()
	{
        Throw();
		if(inFastTurn)
		{
			Quaternion curQua = m_player.transform.rotation;
			// Each frame covers about 30% of the remaining rotation, so the turn slows near the
			// end and stops within 2 degrees. For example, a 90 degree gap becomes roughly 63,
			// then 44, and so on.
			if(Quaternion.Angle(curQua,targetQua)>=2f)
			{
				Quaternion temp = Quaternion.Lerp(curQua,targetQua,0.3f);
				m_player.transform.rotation = temp;
			}
			else
			{
				inFastTurn = false;
				m_player.GetComponentInChildren<vp_FPCamera>().ReSetInitialRotation();
			}
		}
    }
	private void SetCautionAndFastBtn()
    {
        //significa que hay al menos un zombie detectado por la camara Q_x
        bool rr = FindObjectsOfType<ZomIndicator>().Length > 0;
    }
	private Quaternion targetQua;
	//显示瞬间回头的按钮
	public void ShowFastTurnBtn(bool flag)
	{
		if(flag)ShowFast = true;
		YY_LevelHUD.Instance.SetMonsterIndicatorView(flag);
		if(m_fastTurnBtn)m_fastTurnBtn.SetActive(flag);
	}

	//限制测试按钮的显示
	private void SetTestButtonVisible()
	{
		transform.FindChild("Anchor_TopLeft/ButtonTest").gameObject.SetActive(InitData.instance.isTest);
	}
    /* 显示关卡信息 */
    private void SetRoundLabel()
    {
        // Stage and round are zero-based and shown one-based; chooseStage 0 with round 2 displays
        // as 1-3.
        roundLabel.text = Language.getString("关卡:") + (Guider.chooseStage+1) + "-" + (Guider.round + 1);
    }
    /* 小关卡结束时控制界面的显示 */
    public void SetGameFinshPanelActivity()
    {
        operationPanel.SetActive(false);
        uiTipsPanel.SetActive(false);
        gameFinshPanel.SetActive(true);
		onReturning.SetActive(false);
    }
    /* 设置当前武器icon */
    public void SetGunIcon(int gunId)
    {
        // During a gun trial the icon comes from the shop item info. Otherwise it comes from the
        // level's gun dictionary, and an unknown id leaves the current sprite unchanged.
        if (GunTrialManager.OnTrial())
        {
            Shop.ItemInfo weaponInfo = WeaponUtils.getItemInfo(gunId);
            if (weaponInfo != null)
            {
                gunIcon.spriteName = weaponInfo.sourceid;
            }
            return;
        }

        Dictionary<int, GunConfig> gunDic = SmallLevelControl.Instance.GetGunDic();
        if (gunDic.ContainsKey(gunId))
        {
            gunIcon.spriteName = gunDic[gunId].icon;
        }
    }
    /* 测试胜利 */
    public void TestWinGame()
    { 
        SmallLevelControl.Instance.TestWinGameDirect(true);
    }
    /* 测试失败 */
    public void TestLoseGame()
    {
        SmallLevelControl.Instance.TestWinGameDirect(false);
    }
    /* 设置当前枪的装载子弹数 */
    public void SetLoadAmmoNumber(int mumber)
    {
        currentWeaponAmmoNumber.text = mumber.ToString();
    }
    /* 设置当前枪剩余子弹数 */
    public void SetRemainAmmoNumber(int number)
    {
        currentWeaponRemainAmmoNumber.text = number.ToString();
    }

    public void PauseButtonOnClick()
    {
        lastTimeScale = Time.timeScale;
        Time.timeScale = 0;
        // The action camera flag is set while paused and cleared again on both resume paths.
        if(asCam != null)
            asCam.HaveAnotherTimeSytem = true;
        uiPausePanel.SetActive(true);

        //amigo pausar script de las balas zoomeada
        if(vp_FPPlayerEventHandler.Instance != null && vp_FPPlayerEventHandler.Instance.Zoom != null && vp_FPPlayerEventHandler.Instance.Zoom.Active)
        {
            vp_FPPlayerEventHandler.Instance.Zoom.TryStop(true);
            JoyStickController.instance.crosshar.CrosshairShow(true);
        }
    }

    public void Pause_OnButtonContinue()
    {
        if (asCam != null)
            asCam.HaveAnotherTimeSytem = false;
        Time.timeScale = lastTimeScale;
        uiPausePanel.SetActive(false);
    }

    public void Pause_OnButtonReturn()
    {
        if (asCam != null)
            asCam.HaveAnotherTimeSytem = false;
        Time.timeScale = lastTimeScale;
        uiPausePanel.SetActive(false);
        // Unlike continue, this also hands control to SmallLevelControl to return to the menu and
        // shows the returning view.
        SmallLevelControl.Instance.PauseReturnMenu();
		onReturning.SetActive(true);
    }
    /* 设置手雷按钮隐藏 */
    public void SetGrenadeButtonHide()
    {
        if (null != grenadeButton)
        {
            grenadeButton.gameObject.SetActive(false);
        }
    }
    /* 相反设置 */
    public void SetGrenadeButtonView()
    {
        if (null != grenadeButton)
        {
            grenadeButton.gameObject.SetActive(true);
        }
    }

    public void SetGrenadeNumber(int number)
    {
        // A count of zero or less hides the button and leaves the old label text. A positive count
        // reactivates the button if hidden and updates the label.
        if (number <= 0)
        {
            grenadeButton.gameObject.SetActive(false);
        }
        else
        {
            if (!grenadeButton.gameObject.activeSelf)
            {
                grenadeButton.gameObject.SetActive(true);
            }          
            grenadeNumber.text = number.ToString();
        }       
    }

    void Throw()
    {
        // Polled every frame from Update; the A key triggers the same throw as the button.
        if(Input.GetKeyDown(KeyCode.A))
            ThrowGrenadeButtonOnClick();
    }


    /* 投出手雷 */
	public void ThrowGrenadeButtonOnClick()
    {

        // Both checks are needed: indexing a missing key would throw, and a count of zero or less
        // leaves nothing to use.
        if (!SmallLevelControl.Instance.GetPropNumber().ContainsKey(102))
            return;
        if (SmallLevelControl.Instance.GetPropNumber()[102] <= 0)
            return;

        // A throw starts only when no attack is active, no earlier throw is still running, and a
        // weapon handler exists.
        if (!vp_FPPlayerEventHandler.Instance.Attack.Active && throwGrenadeFinish && null != vp_FPWeaponHandler.Instance)
        {
            throwGrenadeFinish = false;

			StartCoroutine(ThrowGrenadeControl());

            // The count is spent when the throw starts, not when the grenade leaves the hand.
            SmallLevelControl.Instance.propsUse[1]++;
            SmallLevelControl.Instance.GetPropNumber()[102]--;
            SmallLevelControl.Instance.m_UseGrenade = true;

            SetGrenadeNumber(SmallLevelControl.Instance.GetPropNumber()[102]);
        }
    }
    private void Start()
    {
		asCam = FindObjectOfType<AS_ActionCamera>();
    }

	/* 投手雷控制器 */
	private IEnumerator ThrowGrenadeControl()
	{
		onThrowing = true;
		// The current weapon id is remembered so it can be re-equipped once the throw completes.
		int preWeaponid = vp_FPWeaponHandler.Instance.CurrentWeaponID;
		//切换武器到手雷
		vp_FPWeaponHandler.Instance.SetStartWeapon(grenadeId);
		// Waits 0.4 s after switching to the grenade before starting the attack.
		yield return new WaitForSeconds(0.4f);
		if(!vp_FPPlayerEventHandler.Instance.Attack.Active)
			vp_FPPlayerEventHandler.Instance.Attack.TryStart(true);
		EnsureThrowGrenade = true;
		// Polls once per frame until weaponRejectIsCreate becomes true; until then
		// throwGrenadeFinish stays false and further throws are refused.
		while(!vp_FPWeaponHandler.Instance.weaponRejectIsCreate)
			yield return null;
		if(vp_FPPlayerEventHandler.Instance.Attack.Active)
			vp_FPPlayerEventHandler.Instance.Attack.TryStop(true);
		JoyStickController.instance.crosshar.FastResume();
		vp_FPWeaponHandler.Instance.SetStartWeapon(preWeaponid);
		// throwGrenadeFinish turns true only 0.3 s after switching back, which spaces out
		// consecutive throws.
		yield return new WaitForSeconds(0.3f);
		throwGrenadeFinish = true;
        onThrowing = false;
	}
		
    /* 加血点击 */
    public void AddBloodButtonClick()
    {
        if (!SmallLevelControl.Instance.GetPropNumber().ContainsKey(101))
            return;
        if (SmallLevelControl.Instance.GetPropNumber()[101] <= 0)
            return;

        // Health rises by the configured addHp for key 101 and is clamped to Guider.hp; 80 plus 50
        // with a cap of 100 gives 100. The item is spent even when health is already at the cap.
        float hp = SmallLevelControl.Instance.getPlayerManager().GetPlayerDamageHandler().m_CurrentHealth;
        hp += SmallLevelControl.Instance.GetPropConfig()[101].addHp;
        if (hp > Guider.hp)
            hp = Guider.hp;
        SmallLevelControl.Instance.getPlayerManager().GetPlayerDamageHandler().m_CurrentHealth = hp;

        SmallLevelControl.Instance.GetPropNumber()[101]--;
        SmallLevelControl.Instance.propsUse[0]++;
        SmallLevelControl.Instance.m_UseBlood = true;
        SetBloodNumber(SmallLevelControl.Instance.GetPropNumber()[101]);
    }


    public void SetBloodNumber(int mumber)
    {
        if (mumber <= 0)
        {
            addBloodButton.gameObject.SetActive(false);
        }
        else
        {
            if (!addBloodButton.gameObject.activeSelf)
            {
                addBloodButton.gameObject.SetActive(true);
            }  
            bloodNumber.text = mumber.ToString();
        }
    }

    /* 补充子弹点击 */
    public void AddAmmoButtonClick()
    {
		Debug.Log("加子弹");
        if (!SmallLevelControl.Instance.GetPropNumber().ContainsKey(104))
            return;
        if (SmallLevelControl.Instance.GetPropNumber()[104] <= 0)
            return;

        int ammoNum = SmallLevelControl.Instance.getPlayerManager().GetSimpleInventory().CurrentWeaponTotalAmmo;
        int burstAmmoNum = SmallLevelControl.Instance.getPlayerManager().GetSimpleInventory().CurrentWeaponRemainAmmo;

        // The refill is the prop's ammoNumber times the current weapon's max ammo, added to both
        // totals. With ammoNumber 2 and a max of 30, each total gains 60.
        int magazineAddNumber = SmallLevelControl.Instance.GetPropConfig()[104].ammoNumber * SmallLevelControl.Instance.getPlayerManager().GetSimpleInventory().GetCurrentWeaponMaxAmmo();

        ammoNum += magazineAddNumber;
        burstAmmoNum += magazineAddNumber;

		SmallLevelControl.Instance.getPlayerManager().GetSimpleInventory().CurrentWeaponTotalAmmo = ammoNum;
		SmallLevelControl.Instance.getPlayerManager().GetSimpleInventory().CurrentWeaponRemainAmmo = burstAmmoNum;

        SmallLevelControl.Instance.GetPropNumber()[104]--;
        SmallLevelControl.Instance.propsUse[3]++;
        SmallLevelControl.Instance.m_UseClip = true;
        SetAddAmmoNumber(SmallLevelControl.Instance.GetPropNumber()[104]);
    }

    /* 设置增加子弹按钮面板中的子弹点击数量 */
    public void SetAddAmmoNumber(int number)
    {
        if (number <= 0)
        {
            addAmmoButton.gameObject.SetActive(false);
        }
        else
        {
            if (!addAmmoButton.gameObject.activeSelf)
            {
                addAmmoButton.gameObject.SetActive(true);
            }
            addAmmoNumber.text = number.ToString();
        }    
    }
    /* 时间减慢 */
    public void TimeSlowButtonClick()
    {
        //允许使用减慢时间，与不允许使用的区别
        if (!SmallLevelControl.Instance.GetPropNumber().ContainsKey(103))
            return;
        if (SmallLevelControl.Instance.GetPropNumber()[103] <= 0)
            return;

        // While Adrenalin is already in use, the click does nothing and no count is spent.
        if (!Adrenalin.GetInstance().IsUse())
        {
            Adrenalin.GetInstance().Use();

            SmallLevelControl.Instance.GetPropNumber()[103]--;
            SmallLevelControl.Instance.propsUse[2]++;
            SetTimeSlowNumber(SmallLevelControl.Instance.GetPropNumber()[103]);
        }
    }

    /* 设置增加子弹按钮面板中子弹减慢点击数量 */
    public void SetTimeSlowNumber(int number)
    {
        if (number <= 0)
        {
            slowTimeButton.gameObject.SetActive(false);
        }
        else
        {
            if (!slowTimeButton.gameObject.activeSelf)
            {
                slowTimeButton.gameObject.SetActive(true);
            }
            slowTimeNumber.text = number.ToString();
        }    
    }

    /* 设置左上角血条面板的血条 */
    public void SetBloodSliderStatus(float progress)
    {
        if (null != bloodSlider)
        {      
            bloodSlider.value = progress;
        }
    }

    public void ShowUITips()
    {
        // Spawns a copy of the uiTips prefab; the instance is not parented or stored here.
        GameObject ob = (GameObject)GameObject.Instantiate(uiTips);
    }
	
	public void SetZoomCrosshair(bool v)
	{
		if(m_ZoomCrosshair != null) {
			m_ZoomCrosshair.SetActive(v);
		}
		
		if(m_WeaponCamera != null) {
			// The weapon camera is off while the zoom crosshair shows and back on when it hides.
			m_WeaponCamera.enabled = !v;
		}
			
	}
}
