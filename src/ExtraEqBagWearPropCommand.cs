/*
 * Puts one prop into a battle slot for the extra equipment bag. execute passes the row's selectPos
 * to WearEquip, which refuses an item already in slot 0 or 1 and otherwise sends putonProp with
 * the item id and slot. On ret 0, HandleWear writes the slot locally, refreshes player data and
 * invokes the caller's callback once.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections.Generic;
using static WeaponConfig;
using LitJson;
using Fentedor.GameNetwork;

public class ExtraEqBagWearPropCommand : BaseCommand {

    private Shop.ItemInfo sinfo;
    private ExtraEqBagPanel.ExtraEqBagItemData itemData;
    private UnityAction<ExtraEqBagPanel.ExtraEqBagItemData> callBackFunction;

    public void execute( ExtraEqBagPanel.ExtraEqBagItemData valItemData , UnityAction<ExtraEqBagPanel.ExtraEqBagItemData> handlerCompleteUnityAction){
        itemData = valItemData;
        sinfo = valItemData.shopInfo;
        callBackFunction = handlerCompleteUnityAction;
        WearEquip(valItemData.selectPos);
    }

    public void WearEquip(int id) {
        List<int> battleProps = InitData.instance.playerDatas.battleProps;
        // Only the first two slots are checked, so battleProps must have at least two entries.
        if (battleProps[0] == sinfo.id || battleProps[1] == sinfo.id) {
            Tips.instance.ShowTips(MyText.AlreadyEquiped);
            return;
        }
        WearEquip2Net(id, sinfo.id, "putonProp");
    }

    public void WearEquip2Net (int id, int thingsid, string method) {
        JsonData jsonData = new JsonData();
        jsonData["cmd"] = "weapon";
        jsonData["method"] = method;
        jsonData["id"] = thingsid;
        // The slot travels with the request. HandleWear later writes to itemData.selectPos, the
        // same value execute passed in.
        jsonData["pos"] = id;
        WaitingTips.Show(string.Empty);
        HttpHelper.GetInstance().HttpReq(jsonData, ParseWearResult);
    }

    //响应装备
    public void ParseWearResult (string result) {
        if(result == null){
            CommonUtils.ShowTips(ErrorState.NETWORK_FAILED); // 网络超时（包打印）
        }else{
            JsonData jsonNode = JsonMapper.ToObject(result);
            int ret = (int)jsonNode["ret"];
            if(ret == 0){
                HandleWear();
            }else{
                CommonUtils.ShowTips(ret);
                // 报错显示
            }
        }
        WaitingTips.Hide();
    }

    public void HandleWear() {
        InitData.instance.playerDatas.battleProps[itemData.selectPos] = sinfo.id;
        InitData.instance.UpdatePlayerData();
        TestClick.instance.HideUserguider();
        CommonUtils.ShowTips(MyText.equipSuccess);
		UpdateCallBackFunction();
    }

	private void UpdateCallBackFunction() {
		if (callBackFunction != null) {
			callBackFunction(itemData);
			// Cleared after use, so the caller is notified at most once.
			callBackFunction = null;
		}
	}


}
