/*
 * Lets the player pick how many energy units to buy with cash, from one up to the room left below
 * the energy cap, and runs the purchase. BuyEgy checks cash, BuyEgy2Net sends the count and cost,
 * and BuyEgyResult applies a successful reply through HandBuySucc.
 */
using UnityEngine;
using Fentedor.GameNetwork;
using LitJson;

public class BuyEnergy : AskBuyParent
{

    public UILabel buynum;
    public UILabel cashcost;
    private int value = 1;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void Awake()
    {
    }

    void OnEnable()
    {
        // Each opening starts from one unit.
        value = 1;
        SetView();      
    }

    public void BuyEgy()
    {
        // value is 0 only after HandBuySucc has clamped it because energy reached the cap.
        if(value == 0)
        {
            Tips.instance.ShowTips(MyText.energyfull);
            return;
        }
        if (InitData.instance.playerDatas.cash >= value * InitData.instance.energy_config.price)
        {
            BuyEgy2Net();
        }
        else
        {
            // Without enough cash, the panel closes and the inherited ShowDialog runs instead.
            TestClick.instance.CloseBuyEgyPanel();
            ShowDialog();
        }

    }

    public void HandBuySucc()
    {
        InitData.instance.playerDatas.cash -= value * InitData.instance.energy_config.price;
        InitData.instance.playerDatas.egy += value;
        EventManager.SendEvent("Value_Update", false);
        Tips.instance.ShowTips(MyText.egy + "+" + value);
        InitData.instance.UpdatePlayerData();
        int energyLeave = InitData.instance.energy_config.top - InitData.instance.playerDatas.egy; //剩余购买数
        // Clamps value to the new room. For example, cap 10, energy now 7 and value 5 leave value
        // at 3; at the cap it becomes 0.
        value = value > energyLeave ? energyLeave : value;
        SetView();
        TestClick.instance.CloseBuyEgyPanel();
    }

    public void BuyEgy2Net()
    {
        JsonData json = new JsonData();
        json["cmd"] = "buy";
        json["method"] = "buyEgy";
        json["count"] = value;
        json["cost"] = value * InitData.instance.energy_config.price;
        WaitingTips.Show(string.Empty);
        HttpHelper.GetInstance().HttpReq(json, BuyEgyResult);
    }

    private void BuyEgyResult(string text)
    {
        if (text == null)
        {
            CommonUtils.ShowTips(ErrorState.NETWORK_FAILED);
            WaitingTips.Hide();
            return;
        }
        JsonData data = JsonMapper.ToObject(text);
        int ret = (int)data["ret"];
        if (ret == 0)
        {
            HandBuySucc();
        }
        else
        {
            CommonUtils.ShowTips(ret);
        }
        WaitingTips.Hide();
    }

    public void Add()
    {
        // The strict < lets value reach the room exactly: with room 3 it goes 1, 2, 3, and then
        // the warning shows.
        if (value < InitData.instance.energy_config.top - InitData.instance.playerDatas.egy)
        {
            value++;
            SetView();
        }
        else
        {
            Tips.instance.ShowTips(MyText.energywarning);
        }
    }

    public void Reduce()
    {
        // value never drops below one.
        if (value > 1)
        {
            value--;
            SetView();
        }
    }

    public void SetView()
    {
        buynum.text = value.ToString();
        cashcost.text = (value * InitData.instance.energy_config.price).ToString();
    }
}
