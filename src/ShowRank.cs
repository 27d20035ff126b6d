/*
 * Fetches the ranking lists on Awake and shows a waiting tip until the request completes.
 * ParseData reads the PK and power lists and the player's own ranks. On success SetView fills both
 * grids, sets up the player's battle weapon slots and opens the PK tab. SetType switches tabs by
 * toggling the pk and power objects and the tab sprites, then refreshes the player's rank labels.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

using Fentedor.GameNetwork;

public class ShowRank : BaseRankClick {
    public UISprite[] Tabs;
    public GameObject single_item;
    public UIGrid pkcontainer;
    public UIGrid powercontainer;
    private Opponent[] pklists;
    private Opponent[] powerlists;
    public UISprite[] weaponBgs;
    public UISprite[] myweapons;
    public UILabel[] infoLabels;

    private int myPkRank;
    private int myPowerRank;
    private int myFire;

    enum RankType { PK, POWER };
	
	public GameObject pk;
	public GameObject power;

    void Awake()
    {
        LoadData();
    }

    public void LoadData()
    {
        JsonData jd = new JsonData();
        jd["cmd"] = "singlePvp";
        jd["method"] = "getRanklist";

		// The waiting tip is hidden in SetView, which runs only on a successful reply; the error
		// paths in ParseData hide it themselves.
		WaitingTips.Show (string.Empty);
        HttpHelper.GetInstance().HttpReq(jd, ParseData);
    }

    public void SetView()
    {
        SetPowerList();
        SetPKList();
        InitMyWeapons();
		SetType (RankType.PK);
		WaitingTips.Hide ();
    }

    

    public void SetPowerList()
    {
        DisplayView(powerlists, powercontainer);
    }

    public void SetPKList()
    {
        DisplayView(pklists, pkcontainer);
    }

    public void DisplayView(Opponent[] datas, UIGrid parent)
    {
		if (datas == null) {
			return;
		}

        // i is the display position starting at 1 and is passed to SetRankBg, separate from the
        // rank the server sends; each call adds one child per opponent.
        int i = 1;
        foreach (Opponent o in datas)
        {
 
            GameObject item = NGUITools.AddChild(parent.gameObject, single_item);
            item.GetComponent<PhbInfo>().SetInfo(o.rank, o.name, o.power);
            item.GetComponent<PhbInfo>().SetGuns(o.battleGuns);
            item.GetComponent<PhbInfo>().SetRankBg(i);
            i++;
        }
        
        parent.repositionNow = true;
    }

    
    public void ParseData(string text)
    {
		// A null reply is treated as a network failure.
		if (text == null) {
			WaitingTips.Hide ();
			CommonUtils.ShowTips(ErrorState.NETWORK_FAILED);
			return;
		}

        JsonData retData = JsonMapper.ToObject(text);

        // 0 means success; any other value is passed to ShowTips as the error code.
        int ret = (int)retData["ret"];

        if (ret == 0)
        {
            JsonData body = retData["body"];

            // Round-trips through JSON to turn the nested JsonData into typed Opponent arrays.
            pklists = JsonMapper.ToObject<Opponent[]>(JsonMapper.ToJson(body["pk"]));
            powerlists = JsonMapper.ToObject<Opponent[]>(JsonMapper.ToJson(body["power"]));
            myPkRank = (int)body["pk_self"]["rank"];
            myPowerRank = (int)body["power_self"]["rank"];
            // The power value from power_self is shown on both tabs by SetMyInfo.
            myFire = (int)body["power_self"]["power"];

            SetView();
        }
        else
        {
            WaitingTips.Hide ();
            CommonUtils.ShowTips(ret);
        }
    }

    public void OnPKClicked()
    {
		SetType(RankType.PK);
    }

    public void OnPowerClicked()
    {
		SetType(RankType.POWER);
    }

	private void SetType(RankType type){
		pk.SetActive(type == RankType.PK);
		// Tab 0 takes its first sprite name when PK is selected and the other name otherwise; tab
		// 1 mirrors this for POWER.
		Tabs [0].spriteName = (int)type == (int)RankType.PK ? "PHB_jjb" : "PHB_jjb1";

		power.SetActive(type == RankType.POWER);
		Tabs [1].spriteName = type == RankType.POWER ? "PHB_hlb" : "PHB_hlb1";

	
		SetMyInfo(type);



	}


    public void InitMyWeapons()
    {
		List<int> battleguns = InitData.instance.playerDatas.battleGuns;
		// An empty slot hides its background. A filled slot gets its quality background and icon,
		// and when the gun is owned it fills RankGunInfo and hooks ClickWeapon; otherwise no click
		// handler is set.
		for(int i=0;i<battleguns.Count;i++){
			if(battleguns[i] == -1){
				this.weaponBgs[i].gameObject.SetActive(false);
				continue;
			}


            Shop.ItemInfo item = WeaponUtils.getItemInfo(battleguns[i]);
			string spriteName = PhbInfo.Qua2SpriteName(item.quality);
            weaponBgs[i].spriteName = spriteName;
           
            myweapons[i].spriteName = item.sourceid;

            var info = weaponBgs[i].GetComponent<RankGunInfo>();

            PlayerData.Gun gun = WeaponUtils.getGun(item.id);
            if (gun != null)
            {
                info.id = gun.id;
                info.level = gun.lv;
                info.jie = gun.jie;
                UIEventListener.Get(weaponBgs[i].gameObject).onClick = ClickWeapon;
            }

          

		}
    }

    void SetMyInfo(RankType type)
    {
        int rank = (int)type == (int)RankType.PK ? myPkRank : myPowerRank;

        // Ranks below 0 or above 50 show the localized unranked text. Example: rank 51 shows that
        // text, and rank 0 shows "0".
        infoLabels[0].text = rank < 0 || rank > 50 ? Language.getString("未上榜") : rank.ToString();
        infoLabels[1].text = myFire.ToString();
    }
}
