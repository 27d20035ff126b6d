/*
 * Sends a weapon request and handles the reply. WearEquip2Net shows a waiting tip, sends cmd
 * weapon with the given method, id and slot, and remembers the id. ParseWearResult then calls
 * HandleWear and raises Equip_Gun on success, or shows the error code, and then hides the waiting
 * tip.
 */
using LitJson;
using Fentedor.GameNetwork;

public class BaseWear : AskBuyParent {

	protected int upgradingID;

	public void WearEquip2Net(int id,int thingsid,string method){
		JsonData js = new JsonData();
		js["cmd"] = "weapon";
		js["method"] = method;
		js["id"] = thingsid;
		js["pos"] = id;
		upgradingID = thingsid;
		WaitingTips.Show(string.Empty);
		Fentedor.GameNetwork.HttpHelper.GetInstance().HttpReq(js, ParseWearResult);
	}
	public void ParseWearResult(string result){
		if (result == null) {
			CommonUtils.ShowTips(ErrorState.NETWORK_FAILED);
		} else {
			JsonData jsonData = LitJson.JsonMapper.ToObject (result);
			int ret = (int)jsonData ["ret"];
			if (ret == 0) {
				HandleWear();
				EventManager.SendEvent("Equip_Gun",upgradingID);

			} else {
				CommonUtils.ShowTips(ret);
			}
		}
		WaitingTips.Hide();
	}

	public virtual void HandleWear(){}

}
