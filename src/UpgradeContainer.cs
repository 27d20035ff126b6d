/*
 * Runs the gun upgrade screen. Owned guns become WeaponClick rows, ShowWeapon makes one gun
 * current with its stats and model, and a part button calls OnPress to load the next level's gains
 * into increasedData and record the part. Upgrades go to the server paid by coins or cash, with
 * the part sent one-based. On success the gun's level rises locally, and either coins are
 * subtracted or the cash count is reread from the server. Waits on a part live in the player's
 * waitingTasks, which Update polls each frame to drive the timer and the pay-to-finish button.
 */
using Fentedor.GameNetwork;
using LitJson;
using System.Collections;
using System.Collections.Generic;
using Fentedor.Charater;
using UnityEngine;

public class UpgradeContainer : BaseEquip
{

    /// <summary>
    /// These are flags for DetectMoney; any value other than BYGOLD takes the cash path.
    /// </summary>
    public const int BYGOLD = 0;
    public const int BYDIAMOND = 1;

    /// <summary>
    /// Holds nine stat gains for the chosen part. Slots 1 and 3 to 7 feed the atk, spd, sta, aim,
    /// clip and load labels, and all nine are weighted into the fire-power total.
    /// </summary>
    float[] increasedData = new float[9];

    public PlayerData data;

    public UISlider[] progress;
    public UILabel[] labels;
    public GameObject buyContainer;
    public GameObject Max;



    PlayerData.Gun currentGun;

    public UILabel[] levels;

    int numInWeapons;

    WeaponConfig.Max max;

    /// <summary>
    /// The zero-based part index, -1 until a part is chosen; every server message sends it plus
    /// one.
    /// </summary>
    int currentUpgradeIndex = -1;

    /// <summary>
    /// Set in Awake. WeaponBagPanel reaches this screen through it to update row flags.
    /// </summary>
    public static UpgradeContainer instance;


    private BuyContainer bcontainer;

    public UISprite[] bottoms;

    public UILabel gunName;

    public GameObject mycontainer;
    public GameObject single_weapon;

    /// <summary>
    /// Written by isOnUpgrading as a side effect and read by Update right after.
    /// </summary>
    int leftcdTime;

    /// <summary>
    /// Holds one WeaponClick per row added here, searched by gun id in UpdateMyWeapon.
    /// </summary>
    List<WeaponClick> lists = new List<WeaponClick>();

    public static bool newusermode;
    public GameObject gunPhoto;

    /// <summary>
    /// Awake has already cached data, max and bcontainer by now, which the rows and stat bars
    /// depend on.
    /// </summary>
    void Start()
    {
        ShowAllMyWeapons();
    }
    void Awake()
    {
        instance = this;
        data = InitData.instance.playerDatas;
        max = InitData.instance.wconfigs.gunmax;
        bcontainer = buyContainer.GetComponent<BuyContainer>();

    }

    void OnEnable() {
        TestClick.instance.AddSpecialObj(mycontainer);
    }

    /// <summary>
    /// The chosen part's wait counts down on the buy container, with the button that ends it for cash.
    /// </summary>
    void Update()
    {
        bool waiting = currentGun != null && isOnUpgrading(currentGun, currentUpgradeIndex);
        bcontainer.waintingBtn.SetActive(waiting);
        // The formatted timer relies on isOnUpgrading having just refreshed leftcdTime. When
        // currentGun is null, the short-circuit skips that call, so waiting is false and no stale
        // value is shown.
        bcontainer.WaitingTimer.text = waiting ? bcontainer.GetFormatTimer(leftcdTime) : string.Empty;
    }



    /// <summary>
    /// Marks bottoms[id] with "upgrade_2" and the others with "upgrade_1". The id is the same part
    /// index passed to OnPress, so the highlighted button and currentUpgradeIndex match.
    /// </summary>
    void SetBtnColor(int id) {
        for (int i = 0; i < bottoms.Length; i++) {
            bottoms[i].spriteName = (i == id ? "upgrade_2" : "upgrade_1");
        }
    }

    public void OnStockPressed()
    {
        long during = CommonUtils.getCurrentTimeStamp();

        SetBtnColor(1);
        // The part buttons assume ShowWeapon has already set currentGun. Here 0 is muzzle, 1
        // stock, 2 body, 3 scope, 4 clip and 5 bullet.
        OnPress(currentGun.lv, 1);
    }

    public void OnMuzzlePressed()
    {
        long during = CommonUtils.getCurrentTimeStamp();

        SetBtnColor(0);
        OnPress(currentGun.lv, 0);

    }

    public void OnBulletPressed()
    {
        long during = CommonUtils.getCurrentTimeStamp();
        SetBtnColor(5);
        OnPress(currentGun.lv, 5);
    }

    public void OnBodyPressed()
    {
        long during = CommonUtils.getCurrentTimeStamp();
        SetBtnColor(2);
        OnPress(currentGun.lv, 2);
    }
    public void OnScopePressed()
    {
        long during = CommonUtils.getCurrentTimeStamp();
        SetBtnColor(3);
        OnPress(currentGun.lv, 3);
    }
    public void OnClipPressed()
    {

        long during = CommonUtils.getCurrentTimeStamp();

        SetBtnColor(4);
        OnPress(currentGun.lv, 4);
    }

    public void BuyAndNoWait()
    {
        WaitingTips.Show(string.Empty);
        // Server parts are one-based, so part 0 (muzzle) is sent as 1.
        ClearCdTime(currentGun.id, (currentUpgradeIndex + 1));
    }



    /// <summary>
    /// Chooses the part: its next level's stat gains are shown (none at the top level).
    /// </summary>
    public void OnPress(int currentLevel, int partNum) {
        int[] up = WeaponUtils.GetUpData(currentGun);
        // The array is reused, and every slot is overwritten each time. A non-null up must
        // therefore hold at least nine values.
        for (int i = 0; i < increasedData.Length; i++) increasedData[i] = up == null ? 0 : up[i];
        UpdateBuyInfo(increasedData, partNum);
    }

    /// <summary>
    /// Whether the part's wait (waitingTasks: one-based part, timer the end in Unix seconds) still
    /// runs; its seconds left go to leftcdTime.
    /// </summary>
    bool isOnUpgrading(PlayerData.Gun pg, int partNum) { 
        PlayerData.WaitingTask w = data.waitingTasks.Find(t => t.id == pg.id && t.part == partNum + 1);
        leftcdTime = w == null ? 0 : (int)(w.timer - CommonUtils.getCurrentTimeStamp());
        return leftcdTime > 0;
    }

    /// <summary>
    /// Each label shows the current value plus a signed gain. For example, atk 120 with gain 15
    /// shows "120+15", a gain of -0.2 shows "120-0.2" because the minus comes from the number, and
    /// a gain of 0 shows just "120". The method also records index as the chosen part, which the
    /// upgrade and clear-wait paths then use.
    /// </summary>
    public void UpdateBuyInfo(float[] increasedData, int index) {

        string p = (increasedData[1] < 0 ? string.Empty : "+");
        labels[0].text = (float)currentWeapon.atk + (increasedData[1] == 0 ? string.Empty : p + increasedData[1]);

        string s = (increasedData[3] < 0 ? string.Empty : "+");
        labels[1].text = (float)currentWeapon.spd + (increasedData[3] == 0 ? string.Empty : s + increasedData[3]);

        string h = (increasedData[4] < 0 ? string.Empty : "+");
        labels[2].text = (float)currentWeapon.sta + (increasedData[4] == 0 ? string.Empty : h + increasedData[4]);

        string a = (increasedData[5] < 0 ? string.Empty : "+");
        labels[3].text = (float)currentWeapon.aim + (increasedData[5] == 0 ? string.Empty : a + increasedData[5]);

        string c = (increasedData[6] < 0 ? string.Empty : "+");
        labels[4].text = (float)currentWeapon.clip + (increasedData[6] == 0 ? string.Empty : c + increasedData[6]);

        string l = (increasedData[7] < 0 ? string.Empty : "+");
        labels[5].text = (float)currentWeapon.load + (increasedData[7] == 0 ? string.Empty : l + increasedData[7]);


        // Slots 0, 2 and 8 have no label but still count here. The gains are summed as |gain| ×
        // weight, so a gain of 10 with a weight of 0.5 adds 5. max.getPros() must return at least
        // nine weights.
        double acc = 0;
        double[] temp_p = max.getPros();
        for (int i = 0; i < 9; i++)
        {
            acc += Mathf.Abs(increasedData[i]) * temp_p[i];
        }

        // The "+" is always present, so a part with no gains shows "total+0".
        labels[6].text = (int)currentWeapon.getTotalFire(max) + "+" + (int)acc;
        currentUpgradeIndex = index;
    }

    /// <summary>
    /// Pays for an upgrade on the game's side: the coin price, or for cash the server's count, read
    /// back with getAttr (the game holds no cash price).
    /// </summary>
    public void DetectMoney(int flag) { 
        if (flag == BYGOLD)
            InitData.instance.CosumeCoins(WeaponUtils.GetUpPrice(currentGun));
        else
            InitData.instance.UpdateUserAttr();
    }

    public float[] getPreLevelData(PlayerData.Gun gun, int partnum) {
        return null;
    }

    /// <summary>
    /// The panel refreshes only when the finished gun is the same object as currentGun and the
    /// panel is active. The finish tip is shown in every case.
    /// </summary>
    public void HandleCdreached(PlayerData.Gun gun, int partnum) {

        if (currentGun == gun && partnum == currentUpgradeIndex && gameObject.activeSelf)
        {
            Upgrade(partnum, increasedData, false);
        }
        else if (currentGun == gun && partnum != currentUpgradeIndex && gameObject.activeSelf)
        {
            Upgrade(partnum, getPreLevelData(gun, partnum), false);
        }
        else { } 
        CommonUtils.ShowTips(WeaponUtils.getName(gun) + MyText.FinishUpgrade);

    }

    /// <summary>
    /// With addLevel set, the method raises the level on the shared Gun record, announces
    /// Value_Update, rebuilds a Weapon from the gun and re-shows it, which also respawns the model.
    /// The level labels and the buy effect are refreshed either way.
    /// </summary>
    public void Upgrade(int upgradeIndex, float[] iData, bool addLevel)
    {
        if (addLevel)
        {
            currentGun.lv++;
            EventManager.SendEvent("Value_Update", false);
            WeaponConfig.Weapon weapon = new WeaponConfig.Weapon();
            WeaponUtils.GunToWeapon(currentGun, weapon);
            ShowWeapon(weapon, currentGun);
        }
        InitLevelIndicator(currentGun);

        EffectManager.instance.ShowBuyEffect();
    }

    /// <summary>
    /// Here part is already one-based. On success the matching waits are removed locally so Update
    /// hides the timer at once, and ClearCdResult receives the reply whether it succeeded, failed
    /// or is null.
    /// </summary>
    public void ClearCdTime(int gunid, int part) {

        JsonData resp = new JsonData();
        resp["cmd"] = "weapon";
        resp["method"] = "clearUpgradeCD";
        resp["id"] = gunid;
        resp["part"] = part;
        WaitingTips.Show(string.Empty);
        HttpHelper.GetInstance().HttpReq(resp, text =>
        {
            // Paid: the wait ends now and the cash is the server's count.
            if (text != null && (int)JsonMapper.ToObject(text)["ret"] == 0)
            {
                data.waitingTasks.RemoveAll(w => w.id == gunid && w.part == part);
                DetectMoney(BYDIAMOND);
            }
            InitData.instance.ClearCdResult(text);
        });
    }
    /// <summary>
    /// Asks the server to end a part's upgrade time. The reply handler only reports errors and
    /// changes nothing locally.
    /// </summary>
    public void ClearCdReachTime(PlayerData.Gun gun,int part) {

        JsonData resp = new JsonData();
        resp["cmd"] = "weapon";
        resp["method"] = "clearUpgradeTime";
        resp["id"] = gun.id;
        resp["part"] = part;

        HttpHelper.GetInstance().HttpReq(resp, ClearCdReachTimeResult);
    }

    public void ClearCdReachTimeResult(string text) {
        // A null reply means the request itself failed.
        if (text == null)
        {
            CommonUtils.ShowTips(ErrorState.NETWORK_FAILED);
            return;
        }

        JsonData json = JsonMapper.ToObject(text);
        int ret = (int)json["ret"];

        if(ret!=0)
            CommonUtils.ShowTips(ret);
    }

    

    /// <summary>
    /// The server has already accepted the upgrade when this runs. It subtracts the same price that
    /// UpByGoldToNet checked and then raises the level.
    /// </summary>
    public void UpgradeByGold()
    {
        DetectMoney(BYGOLD);
        Upgrade(currentUpgradeIndex, increasedData, true);
    }

    public void UpByGoldToNet()
    {
        // The coin check happens before any request, so a player who is short gets the gold dialog
        // instead of a server round trip.
        if (InitData.instance.playerDatas.coins < WeaponUtils.GetUpPrice(currentGun))
        {
            ShowAskGoldDialog();
            return;
        }

        JsonData json = new JsonData();
        json["cmd"] = "weapon";
        json["method"] = "upgradeGun";
        json["id"] = currentGun.id;
        json["part"] = (currentUpgradeIndex + 1);
        json["paytype"] = "coins";

        HttpHelper.GetInstance().HttpReq(json, UpByGoldToNetResult);
    }

    public void UpByGoldToNetResult(string text)
    {
        if (text == null)
        {
            CommonUtils.ShowTips(ErrorState.NETWORK_FAILED);
            return;
        }

        JsonData json = JsonMapper.ToObject(text);
        int ret = (int)json["ret"];

        if (ret == 0)
        {
            // The level rises first, and then the wait list from the reply replaces the local one.
            UpgradeByGold();
            // The waits as the server keeps them, with the one this upgrade started (as at login).
            data.waitingTasks = JsonMapper.ToObject<List<PlayerData.WaitingTask>>(json["body"]["waitingTasks"].ToJson());
        }
        else
        {
            CommonUtils.ShowTips(ret);
        }
    }

    /// <summary>
    /// No local balance check happens here; the server's ret alone decides whether the cash upgrade
    /// goes through.
    /// </summary>
    public void UpByCashToNet()
    {
        JsonData json = new JsonData();
        json["cmd"] = "weapon";
        json["method"] = "upgradeGun";
        json["id"] = currentGun.id;
        json["part"] = (currentUpgradeIndex + 1);
        json["paytype"] = "cash";

        HttpHelper.GetInstance().HttpReq(json, UpByCashToNetResult);
    }

    public void UpByCashToNetResult(string text)
    {
        if (text == null)
        {
            CommonUtils.ShowTips(ErrorState.NETWORK_FAILED);
            return;
        }

        JsonData json = JsonMapper.ToObject(text);
        int ret = (int)json["ret"];

        if (ret == 0)
        {
            UpgradeByDiamond();
        }
        else
        {
            CommonUtils.ShowTips(ret);
        }
    }

    public void UpgradeByDiamond()
    {
        // 1 is BYDIAMOND, so the cash count is refreshed from the server instead of being computed
        // here.
        DetectMoney(1);

        Upgrade(currentUpgradeIndex, increasedData, true);
    }

    /// <summary>
    /// The atk, spd and clip bars fill as value over max. The sta, aim and load bars are inverted
    /// as (max − value) / (max − min), so a value at its minimum shows a full bar and a value at
    /// max shows an empty one.
    /// </summary>
    public void ShowWeaponInfo(WeaponConfig.Weapon weapon)
    {
        progress[0].value = (float)(weapon.atk / max.atk);
        progress[1].value = (float)(weapon.spd / max.spd);
        progress[2].value = (float)((max.sta - weapon.sta) / (max.sta - max.stamin));
        progress[3].value = (float)((max.aim - weapon.aim) / (max.aim - max.aimmin));
        progress[4].value = (float)(weapon.clip / max.clip);
        progress[5].value = (float)((max.load - weapon.load) / (max.load - max.loadmin));
        labels[0].text = (float)weapon.atk + string.Empty;
        labels[1].text = (float)weapon.spd + string.Empty;
        labels[2].text = (float)weapon.sta + string.Empty;
        labels[3].text = (float)weapon.aim + string.Empty;
        labels[4].text = (float)weapon.clip + string.Empty;
        labels[5].text = (float)weapon.load + string.Empty;
        labels[6].text = (int)weapon.getTotalFire(max) + string.Empty;
    }

    /// <summary>
    /// Unregisters the container, ends new-user mode by hiding gunPhoto, and destroys the shown
    /// model so the next ShowWeapon spawns a fresh one.
    /// </summary>
    void OnDisable() {
        TestClick.instance.RemoveSpecialobj(mycontainer);
        if (newusermode) {
            newusermode = false;

            gunPhoto.SetActive(false);
        
        }
        if (obj)
        {
            TestClick.instance.RemoveSpecialobj(obj);
            Destroy(obj);

        }
    }

    public void SetModel(string name, double scale)
    {
        // The "startpos" and "endpos" markers are searched for by name only until startPos is
        // found, and then reused.
        if (!startPos)
        {
            startPos = GameObject.Find("startpos");
            endPos = GameObject.Find("endpos");
        }


        // Any earlier model is unregistered from TestClick and destroyed before the new one loads,
        // so only one model is shown.
        if (obj)
        {
            TestClick.instance.RemoveSpecialobj(obj);
            Destroy(obj);
        }

        // Loads the prefab from Resources at "GunPic/" plus the weapon's sourceid, places it at
        // the start marker and multiplies its scale.
        obj = Instantiate(Resources.Load("GunPic/" + name)) as GameObject;
        TestClick.instance.AddSpecialObj(obj);
        swm.target = obj.transform;
        obj.transform.position = startPos.transform.position;
        obj.transform.eulerAngles = startPos.transform.eulerAngles;
        obj.transform.localScale *= (float)scale;


        StartCoroutine(Move(obj.transform, endPos.transform.position));

    }

    /// <summary>
    /// Every 0.05 s the model moves 30% of the remaining distance, stopping within 0.1 units. A
    /// start 1 unit away takes seven steps, since 0.7^7 ≈ 0.082, which is about 0.35 s. The loop
    /// also ends once the object is destroyed, for example when SetModel replaces it.
    /// </summary>
    IEnumerator Move(Transform obj, Vector3 pos)
    {
        while (Vector3.Distance(obj.position, pos) >= 0.1f)
        {
            yield return new WaitForSeconds(0.05f);
            if (obj)
            {
                obj.transform.position = Vector3.Lerp(obj.position, pos, 0.3f);
            }
            else {
                break;
            }
        }
    }

    /// <summary>
    /// Sets currentWeapon and currentGun, which the part buttons, UpdateBuyInfo and the upgrade
    /// paths all read. It also toggles the equipped icon against the equip button.
    /// </summary>
    public void ShowWeapon(WeaponConfig.Weapon weapon, PlayerData.Gun gun)
    {
        currentWeapon = weapon;
        currentGun = gun;
        gunName.text = weapon.name;
        ShowWeaponInfo(weapon);
        SetModel(weapon.sourceid, weapon.scale);
        hasIcon.SetActive(alreadEquiped(gun.id));
        equipBtn.SetActive(!alreadEquiped(gun.id));
        InitLevelIndicator(gun);
    }



    public UpgradeConfig getupconfig(int id)
    {
        return null;
    }

    /// <summary>
    /// Called once from Start and adds one row per gun in the player's list. Each row is flagged
    /// with whether that gun is equipped.
    /// </summary>
    public void ShowAllMyWeapons()
    {
        List<PlayerData.Gun> guns = InitData.instance.playerDatas.guns;
        foreach (PlayerData.Gun gun in guns) { 
        
            GameObject obj = NGUITools.AddChild(mycontainer, single_weapon);
            WeaponConfig.Weapon ww = WeaponUtils.getWeapon(gun);
            WeaponClick sw = obj.GetComponent<WeaponClick>();
            lists.Add(sw);
            sw.SetClickParams(ww, gun);
            sw.SetFlag(WeaponUtils.WeaponEquiped(gun.id));
            
            
        
        }
    }

    /// <summary>
    /// Changes only the first row with that id; an unknown id does nothing.
    /// </summary>
    public void UpdateMyWeapon(int id, bool equiped) {

        foreach (WeaponClick s in lists)
        {
            if (s.getId() == id)
            {
                s.SetFlag(equiped);
                break;
            }
        }
    
    }

    /// <summary>
    /// Adds a row for a newly gained weapon, looking its gun record up by id, and asks the grid to
    /// reposition on its next update.
    /// </summary>
    public void AddToMyWeapon(WeaponConfig.Weapon ww) {

        GameObject obj = NGUITools.AddChild(mycontainer, single_weapon);
        WeaponClick sw = obj.GetComponent<WeaponClick>();
        sw.SetClickParams(ww, WeaponUtils.getGun(ww.id));
        lists.Add(sw);
        UIGrid temp = mycontainer.GetComponent<UIGrid>();
        temp.repositionNow = true;
    }


    public void InitBuy()
    {
        buyContainer.SetActive(false);
        Max.SetActive(false);
    }
    #region TOOL

    bool alreadEquiped(int id)
    {
        return WeaponUtils.WeaponEquiped(id);

    }

    /// <summary>
    /// Each part's label shows its level; the record keeps one level a gun, so all show the gun's.
    /// </summary>
    void InitLevelIndicator(PlayerData.Gun gun)
    {
        // Each label gets the localized "LV:" text followed by the gun's level.
        foreach (UILabel level in levels) level.text = Language.getString("LV:") + gun.lv;
    }
    #endregion
}
