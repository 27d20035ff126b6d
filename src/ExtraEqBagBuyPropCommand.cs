/*
 * Runs one prop purchase for the extra equipment bag and reports success back to its caller.
 * execute stores the item and callback, then Buy checks the balance and sends a buyProp request.
 * When the server returns ret 0, the price is deducted locally, one owned copy is added and the
 * callback is invoked. On a failed or rejected request the callback is not invoked.
 */
using UnityEngine;
using UnityEngine.Events;
using Fentedor.GameNetwork;
using LitJson;
using static WeaponConfig;

public class ExtraEqBagBuyPropCommand : BaseCommand {

    private Shop.ItemInfo sinfo;
    private ExtraEqBagPanel.ExtraEqBagItemData itemData;
    private UnityAction<ExtraEqBagPanel.ExtraEqBagItemData> callBackFunction;

    public void execute( ExtraEqBagPanel.ExtraEqBagItemData valItemData , UnityAction<ExtraEqBagPanel.ExtraEqBagItemData> handlerCompleteUnityAction){
        itemData = valItemData;
        sinfo = valItemData.shopInfo;
        callBackFunction = handlerCompleteUnityAction;
        Buy();
    }

    public void Buy() {
        switch (sinfo.costitem) {
            case "coins":
                // An insufficient balance opens the matching prompt and ends the command with no
                // request. Cost items other than coins or cash skip the check.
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

    // 购买
    private void BuyEquip2Net () {
        JsonData jsonData = new JsonData();
        jsonData["cmd"] = "weapon";
        jsonData["method"] = "buyProp";
        jsonData["id"] = sinfo.id;
        WaitingTips.Show(string.Empty);
        HttpHelper.GetInstance().HttpReq(jsonData, BuyEquipResult);
    }

    public void BuyEquipResult (string text) {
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
        // Uses the shop id from the row data rather than an index into a list.
        WeaponUtils.AddEuqip(sinfo.id, 1);
        EventManager.SendEvent("Value_Update", false);

        CommonUtils.ShowTips(MyText.buysuccessful);

        UpdateCallBackFunction();
    }

	private void UpdateCallBackFunction() {
		if (callBackFunction != null) {
			
			Debug.LogError("购买成功回调");
			callBackFunction(itemData);
			// Cleared after the first call, so the caller is notified at most once per command.
			callBackFunction = null;
		}
	}





}
