/*
 * Offers a weapon or prop trial during a battle level when UI is false, and a discounted purchase
 * of that same item in a menu when UI is true. The static id and currTry hold the battle's choice
 * so the UI instance can read it later. In battle, Start reads the level's try config and waits
 * trytime seconds. It then pauses time and fills the panel. After 5 real seconds, TryGunFinish
 * resumes time and equips the gun or adds one prop. In UI mode, TryGunFinish starts a purchase
 * instead, and the AskBuyParent overrides close or reopen the panel around the buy dialogs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GunTrialManager : AskBuyParent{
    /// <summary>
    /// Reset on each Start and set true once a gun trial panel is filled. Read through OnTrial.
    /// </summary>
    private static bool _ontrial=false;
    private const int TRY_GUN = 0;
    private const int TRY_PROP = 1;

    /// <summary>
    /// -1 means nothing to try. Because it is static, it keeps the battle's choice for the UI-mode
    /// instance.
    /// </summary>
    private static int currTry=-1;
    public Camera _weaponCam;
    public Camera _uiCam;
    public UILabel[] _features;              //0:火力    1:伤害   2:射速    3:弹夹 4:换弹
    public UILabel _title;
    public Transform uipos;
    public UILabel level;
    public GameObject _mainPart;
    public static int id;
    public bool UI;

    private GameObject gun;

    /// <summary>
    /// Stores realtimeSinceStartup, because scaled time stops while timeScale is 0.
    /// </summary>
    private float timer;//围观5s使用。
    private bool StartCountTime;
    public GameObject _tryPropPart;
    public UISprite _propPic;
    public UILabel _propDesc;

    public GameObject _gunPart;

    Shop.ItemInfo sii;
    public static bool PropInUse = false;
    private int price;

    void Start()
    {
        // Static flags survive scene loads, so they are reset here.
        _ontrial = false;
        PropInUse = false;
        if (_weaponCam == null)
        {
            _weaponCam = GameObject.Find("WeaponCamera").GetComponent<Camera>();
        }
        bool show;
        int time;
        GetGunTrialInfo(out show, out time);
        if (show)
        {
            StartCoroutine(ShowTrialGun(time));
        }

        if (UI)
        {
            UIEventListener.Get(transform.Find("controls/Mask").gameObject).onClick = HideThePanel;
        }
    }

    public static bool OnTrial()
    {
        return _ontrial;
    }

    public IEnumerator ShowTrialGun(int time)
    {
        // WaitForSeconds uses scaled time, and it runs before timeScale is set to 0 below.
        yield return new WaitForSeconds(time);
        if (!UI)
        {
            Time.timeScale = 0;
        }
        InitTheGun();
        EnableThePanel();
    }

    /// <summary>
    /// Returns the weapon in hand if the player has switched guns, otherwise the first configured
    /// gun. Returns -1 for other battle types.
    /// </summary>
    private int GetPlayerCurrGun()
    {
        Guider.BattleType t = Guider.Type;
        bool SwitchFlag = SmallLevelControl.Instance.playerHaveSwitchGun;
        if (t == Guider.BattleType.NORMAL)
        {
            int defGunId = InitData.instance.playerDatas.battleGuns[0];
            return SwitchFlag ? SmallLevelControl.Instance.getPlayerManager().GetWeaponHandler().CurrentWeaponID : defGunId;
        }
        else if (t == Guider.BattleType.SNIPER)
        {
            int defGunId = InitData.instance.playerDatas.battleSnipeGun[0];
            return SwitchFlag ? SmallLevelControl.Instance.getPlayerManager().GetGunHanddle().GetCurGunID() : defGunId;
        }
        return -1;
    }

    public void InitTheGun()
    {
        sii = WeaponUtils.getItemInfo(id);
        price = sii.disprice;
        //show gun
        if(currTry==TRY_GUN) {
            // Maps the UI anchor's position into the weapon camera's world space, so the 3D model
            // sits over the panel.
            Vector3 gunPos = WeaponUtils.UI2World(_uiCam, _weaponCam, uipos.position);
            if (sii != null)
            {
                Quaternion g = Quaternion.Euler(new Vector3(0, -90, 0));
                gun = Instantiate(Resources.Load("GunPic/" + sii.sourceid), gunPos, g) as GameObject;
                AutoRotate autor = gun.AddComponent<AutoRotate>();
                autor._world = true;
                _title.text = sii.name;
            }
            //set features
            SetTheFeatures(id);
            //set level
            level.text = qua2Name(sii.quality) + Language.getString("级");
            _ontrial = true;
        }
        else if (currTry == TRY_PROP)
        {
            if (sii != null) {
                _title.text = sii.name;
                _tryPropPart.SetActive(true);
                _gunPart.SetActive(false);
                _propPic.spriteName = sii.sourceid;
                // In battle, a localized note is added under the prop description. UI mode adds
                // nothing.
                string tips=UI?string.Empty:Language.getString("道具不用的话会被回收哦");
                _propDesc.text = sii.desc + System.Environment.NewLine +tips;
            }
        }

        // Starts the 5-second countdown checked in Update.
        timer = Time.realtimeSinceStartup;
        StartCountTime = true;

        if (UI)
        {
            UILabel oldDis = transform.Find("controls/Price/old/priceLabel").GetComponent<UILabel>();
            UILabel newDis = transform.Find("controls/Price/new/priceLabel").GetComponent<UILabel>();
            // The old label shows the full price and the new label shows disprice.
            oldDis.text = sii.price.ToString();
            newDis.text = price.ToString();
        }
    }

    /// <summary>
    /// Maps "1" to C, "2" to B and "3" to A. Any other value, null included, gives S.
    /// </summary>
    private string qua2Name(string quality)
    {
        switch (quality)
        { 
            case "1":
                return "C";
            case "2":
                return "B";
            case "3":
                return "A";
            default:
                return "S";
        }
    }

    private void SetTheFeatures(int id)
    {
        // A level-1 gun with jie 0 is built, so the panel shows the gun's base stats.
        PlayerData.Gun pGun = new PlayerData.Gun();
        pGun.id = id;
        pGun.lv = 1;
        pGun.jie = 0;
        WeaponConfig.Weapon w = new WeaponConfig.Weapon();
        WeaponUtils.GunToWeapon(pGun,w);
        float fire = (float)w.getTotalFire(InitData.instance.wconfigs.gunmax);
        _features[0].text = Language.getString("火力") + ": " + fire;
        _features[1].text = Language.getString("伤害") + ": " + w.atk;
        _features[2].text = Language.getString("射速") + ": " + w.spd;
        _features[3].text = Language.getString("弹夹") + ": " + w.clip;
        _features[4].text = Language.getString("换弹") + ": " + w.load;
    }

    private void EnableThePanel()
    {
        _mainPart.SetActive(true);
    }

    void Update()
    {
        // With no trial chosen, the panel never auto-closes.
        if (currTry == -1) return;
        if (!UI)//围观会自动5s后消失。
        {
            // Example: with timer at 100.0, the trial ends on the first frame where real time
            // passes 105.0.
            if (StartCountTime && Time.realtimeSinceStartup > (timer + 5))
            {
                TryGunFinish();
            }
        }
    }

    private void GetGunTrialInfo(out bool show,out int time) {
        if (!UI)
        {
            show = false;
            time = 0;
            id = 0;
            currTry = -1;

            Guider.BattleType t = Guider.Type;
            int p = Guider.point;
            TryGunInfo trygun = null;
            if (t == Guider.BattleType.NORMAL)
            {
                // Stage and point are zero-based, but the config dictionaries are keyed from 1.
                trygun = InitData.chapterPlayConfigDic[Guider.chooseStage + 1].mainPlayConfigDic[p + 1].tryInfo;
            }
            else if (t == Guider.BattleType.SNIPER)
            {
                trygun = InitData.chapterPlayConfigDic[Guider.chooseStage + 1].sniperPlayConfigDic[p + 1].tryInfo;
            }

            if (trygun != null)
            {
                int currGun = GetPlayerCurrGun();
                // The gun wins when it is set and ComparePower accepts it against the current gun.
                // Otherwise a nonzero prop is offered.
                if (trygun.trygunid != 0 && WeaponUtils.ComparePower(trygun.trygunid, currGun))
                {
                    show = true;
                    id = trygun.trygunid;
                    currTry = TRY_GUN;
                }
                else if (trygun.tryprop_id !=0)
                { 
                    show =true;
                    id= trygun.tryprop_id;
                    currTry=TRY_PROP;
                }

                // time is taken from the config even when nothing is shown.
                time = trygun.trytime;
            }
        }
        else
        {
            time = 0;
            // The UI panel shows only if the battle chose an item, the player does not own id, and
            // the battle type is normal or sniper.
            show =(currTry!=-1) && !WeaponUtils.hasTheGun(id) && ((Guider.Type == Guider.BattleType.NORMAL) || (Guider.Type == Guider.BattleType.SNIPER));
            //首充礼包步枪特殊处理
            if (show && id == FirstCharge.GetFirstChargeId())
            {
                show = false;
                PageController.instance.EnterPage(PageController.FIRST_CHARGE, true);
            }
        }
    }

    public void TryGunFinish()
    {
        // timeScale is restored only if the trial panel was actually showing.
        if (!UI && _mainPart.activeInHierarchy)
        {
            DisableThePanel();
            Time.timeScale = 1;
        }
        ChangeGunInScene();
        StartCountTime = false;
    }

    private void ChangeGunInScene()
    {
        if (!UI)
        {
            if (currTry == TRY_GUN)
            {
                JoyStickController.instance.SwitchGunFromTrial(id);
            }
            else { 
                // Starts from the stored count when the key exists, else 0, then adds one.
                // Example: 2 props become 3.
                int currNum = SmallLevelControl.Instance.GetCurLevelConfig().havePropDic.ContainsKey(id)? SmallLevelControl.Instance.GetPropNumber()[id]:0;
                SmallLevelControl.Instance.GetCurLevelConfig().havePropDic[id]=++currNum;
                // The on-screen counter is updated only for ids 101 to 104. Other ids are only
                // stored.
                switch (id)
                { 
                    case 101:
                        UIControl.Instance.SetBloodNumber(currNum);
                        break;
                    case 102:
                        UIControl.Instance.SetGrenadeNumber(currNum);
                        break;
                    case 103:
                        UIControl.Instance.SetTimeSlowNumber(currNum);
                        break;
                    case 104:
                        UIControl.Instance.SetAddAmmoNumber(currNum);
                        break;
                }

                PropInUse = true;
            }
        }
        else
        {
            if (currTry == TRY_GUN)
            {
                // Callbacks: DoWearEquip on success, ShowAskGoldDialog and ShowDialog for the two
                // shortfall cases.
                WeaponUtils.BuyWeapon(sii, true, DoWearEquip, ShowAskGoldDialog, ShowDialog);
            }
            else if (currTry == TRY_PROP)
            {
                int myCurrency = 0;
                switch (sii.costitem)
                {
                    case "coins":
                        myCurrency = InitData.instance.playerDatas.coins;
                        // Uses <=, so a balance exactly equal to disprice also opens the dialog.
                        // Example: 100 coins against a price of 100.
                        if (myCurrency <= sii.disprice)
                        {
                            ShowAskGoldDialog();
                            return;
                        }
                        break;
                    case "cash":
                        myCurrency = InitData.instance.playerDatas.cash;
                        if (myCurrency <= sii.disprice)
                        {
                            ShowDialog();
                            return;
                        }
                        break;
                    default:
                        break;
                }
                // Registered before the request, so the BuyEquip event closes the panel when the
                // purchase completes.
                EventManager.RegisterEvent("BuyEquip", DisableThePanel);
                PropManager.BuyEquip2Net(id, true);
            }
        }
    }

    protected override void FinishBuyCallBack()
    {
        // After the base buy flow finishes, the trial panel is shown again.
        base.FinishBuyCallBack();
        EnableThePanel();
    }

    private void DisableThePanel()
    {
        _mainPart.SetActive(false);
        // Removes the rotating 3D model created in InitTheGun.
        if (gun != null)
        {
            GameObject.Destroy(gun);
            gun = null;
        }
    }

    public void DoWearEquip()
    {
        DisableThePanel();
        // Wears the bought gun in slot 0 after the panel closes.
        new WeaponWearCommand().execute(0, id);
    }

    public override void DontGo()
    {
        // When the player backs out of a buy dialog, the trial panel reopens.
        base.DontGo();
        EnableThePanel();
    }

    protected override void ShowDialog()
    {
        base.ShowDialog();
        DisableThePanel();
    }

    protected override void ShowAskGoldDialog()
    {
        base.ShowAskGoldDialog();
        DisableThePanel();
    }

    void HideThePanel(GameObject mask)
    {
        DisableThePanel();
    }
}
