/*
 * Shows one shop prop at a time from the shop's prop list and lets the player buy it or put it
 * into one of two battle slots. SetView is the hub: it fills the labels and tab sprites for an
 * index and records both sinfo and currentId, which Buy, HandleBuy, WearEquip and HandleWear then
 * act on. Buying checks the balance locally and sends a buyProp request. When the server returns
 * ret 0, it deducts the price, adds one owned copy and redraws. Wearing opens the slot chooser,
 * whose two buttons send putonProp for slot 0 or 1.
 */
using UnityEngine;
using System.Collections.Generic;
using Fentedor.GameNetwork;
using static WeaponConfig;
using LitJson;

public class EquipManager : BaseWear {
    public UILabel title;
    public UILabel price;
    public GameObject wearbtn;
    public UISprite icon;
    public UILabel desc;
    List<Shop.ItemInfo> allequip;
    Shop.ItemInfo sinfo;
    public GameObject wearedflag;
    public UISprite[] bottoms;
    public UISprite Display;
    int currentId = 0;
    /// <summary>
    /// Index into allequip set by other code before this panel is enabled. OnEnable consumes it and
    /// resets it to 0, so a later plain opening starts at the first item.
    /// </summary>
    public static int gotoid;
    public GameObject choosepospanel;
    public Transform girl_pos;
    int wearnPos;

    void Awake() {
        allequip = InitData.instance.shopinfo.typelist.prop;
    }

    void OnEnable() {
        SetView(gotoid);
        gotoid = 0;
    }

	// Update is called once per frame
	void Update () {
	
	}

    void SetButtons(int id) {
        for (int a = 0; a < bottoms.Length; a++) {
            // Highlights only the tab whose index equals the shown item index. The OnXPressed
            // handlers below pass those same indexes.
            bottoms[a].spriteName = a == id ? "anniu_2" : "anniu_1";
        }
    }

    // 购买道具
    public void BuyEquip2Net () {
        JsonData jsonData = new JsonData();
        jsonData["cmd"] = "weapon";
        jsonData["method"] = "buyProp";
        jsonData["id"] = sinfo.id;
        WaitingTips.Show(string.Empty);
        HttpHelper.GetInstance().HttpReq(jsonData, BuyEquipResult);
    }

	// 购买后的逻辑。
	public void BuyEquipResult (string text) {
		// A null body means the request failed. The waiting tip is hidden on every path below.
		if(text == null){
            CommonUtils.ShowTips(ErrorState.NETWORK_FAILED); // 网络超时（包打印）
		}else{
			JsonData jsonNode = JsonMapper.ToObject(text);
			int ret = (int)jsonNode["ret"];
			if(ret == 0){
				HandleBuy();
			}else{
				CommonUtils.ShowTips(ret);
				// 报错显示
			}
		}
		WaitingTips.Hide();
	}

	public void HandleBuy() {
        switch (sinfo.costitem) {
            case "coins":
                InitData.instance.playerDatas.coins -= sinfo.price;
                break;
            case "cash":
                InitData.instance.playerDatas.cash -= sinfo.price;
                break;
        }
        // Same item as sinfo, because SetView sets sinfo from allequip[currentId]. The redraw then
        // shows the new count in the title.
        WeaponUtils.AddEuqip(allequip[currentId].id, 1);
        SetView(currentId);
        EventManager.SendEvent("Value_Update", false);
        Tips.instance.ShowTips(MyText.buysuccessful);
	}

    public void Buy() {
        // The balance is checked before any request. For example, price 500 with 300 coins opens
        // the gold prompt and returns without calling the server. Cost items other than coins or
        // cash go straight to BuyEquip2Net.
        switch (sinfo.costitem) {
            case "coins":
                if (InitData.instance.playerDatas.coins < sinfo.price) {
                    ShowAskGoldDialog();
                    return;
                }
                break;
            case "cash":
                if (InitData.instance.playerDatas.cash < sinfo.price) {
                    ShowDialog();
                    return;
                }
                break;
        }
        BuyEquip2Net();
    }

    public void Wear() {
        MeltdownExtensions.ActivateMenu(choosepospanel, null, iTween.EaseType.punch);
        EventManager.SendEvent("Shadow_On", false);
    }

    public void WearEquip(int id) {
        List<int> battleProps = InitData.instance.playerDatas.battleProps;
        // Reads slots 0 and 1 directly, so battleProps must hold at least two entries. An item
        // already in either slot is refused before any request.
        if (battleProps[0] == sinfo.id || battleProps[1] == sinfo.id) {
            Tips.instance.ShowTips(MyText.AlreadyEquiped);
            return;
        }
        // Kept so HandleWear knows which slot to fill once the request succeeds.
        wearnPos = id;
        WearEquip2Net(id, sinfo.id, "putonProp");
    }

    public override void HandleWear() {
        InitData.instance.playerDatas.battleProps[wearnPos] = sinfo.id;
        InitData.instance.UpdatePlayerData();
        choosepospanel.GetComponent<PosPanel>().SetView();
        wearedflag.SetActive(true);
        wearbtn.SetActive(false);
        TestClick.instance.HideUserguider();
        Tips.instance.ShowTips(MyText.equipSuccess);
    }

    public void Wear1() {
        WearEquip(0);
    }

    public void Wear2() {
        WearEquip(1);
    }

    public void ClosePanel() {
        EventManager.SendEvent("Shadow_Off", false);
        choosepospanel.SetActive(false);
    }

    public void SetView(int id) {
        PlayerData.Prop pd = getEquipInfo(allequip[id].id);
        bool weared = alreadyWeared(allequip[id].id);
        // Wearing is offered only for an owned prop that is not already in a slot. The guide
        // follows the button's visibility.
        wearbtn.SetActive(pd != null && !weared);
        if (wearbtn.activeSelf) {
            TestClick.instance.SetUserGuider(girl_pos, 0, MyText.EquipItems);
        }else {
            TestClick.instance.HideUserguider();
        }
        wearedflag.SetActive(weared);
        sinfo = allequip[id];
        // The count comes from the player's prop entry, so 3 owned shows the name followed by X3,
        // and no entry shows X0.
        title.text = Language.getString(sinfo.name) + "X" + (pd == null ? 0 : pd.count);
        price.text = sinfo.price.ToString();
        icon.spriteName = sinfo.costitem;
        Display.spriteName = sinfo.sourceid;
        desc.text = Language.getString(sinfo.desc);
        currentId = id;
        SetButtons(id);
    }

    public PlayerData.Prop getEquipInfo(int id) {
        // Linear search of owned props. Returns the first match, or null when the player has none
        // of this id.
        foreach (PlayerData.Prop var in InitData.instance.playerDatas.props) {
            if (var.id == id) {
                return var;
            }
        }
        return null;
    }

    public bool alreadyWeared(int id) {
        foreach (int var in InitData.instance.playerDatas.battleProps) {
            if (var == id) {
                return true;
            }
        }
        return false;
    }

    public void OnGrenadePressed() {
        SetView(1);
    }

    public void OnBulletPressed() {
        SetView(3);
    }

    public void OnGBottlePressed() {
        SetView(0);
    }

    public void OnEnergyPressed() {
        SetView(2);
    }
}
