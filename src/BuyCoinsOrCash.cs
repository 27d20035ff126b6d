/*
 * Handles shop purchases from two config lists cached from InitData in Start. Type 0 trades the
 * player's cash for coins through a server request, and any other type adds cash locally. The
 * chosen index is kept in buyid so the asynchronous BuyCoinsResult callback can apply the matching
 * entry when the server answers. Both paths broadcast Value_Update so other views refresh.
 */
using Fentedor.GameNetwork;
using LitJson;
using UnityEngine;
using System.Collections.Generic;

public  class BuyCoinsOrCash : AskBuyParent
{
    public static BuyCoinsOrCash instance;



    private List<Coins> allcoins;
    private List<Cash> allcash;

    /// <summary>
    /// Index of the pending purchase. BuyCoinsResult reads it, so a second Buy before the reply
    /// arrives changes which entry the reply applies.
    /// </summary>
    private int buyid;
	// Use this for initialization

    void Awake()
    {
        instance = this;

    }
	void Start()
	{
        InitView();
	}
	
	// Update is called once per frame
	void Update () {

    
	
	}

    void InitView()
    {
        allcash = InitData.instance.buycash_config;
        allcoins = InitData.instance.buyCoins_config;


    }

    public void Buy(int type,int id)
    {
        buyid = id;
        // Type 0 only checks the balance here; cash and coins change in BuyCoinsResult after the
        // server returns ret 0.
        if (type == 0)
        {
            //goumi香蕉
            if (InitData.instance.playerDatas.cash < allcoins[buyid].cash)
            {
                //钱不够，要钱
                ShowDialog();
                return;
            }
            else
            {
                JsonData jd = new JsonData();
                jd["cmd"] = "buy";
                jd["method"] = "buyCoins";
                jd["id"] = allcoins[id].id;
                HttpHelper.GetInstance().HttpReq(jd, BuyCoinsResult);
                WaitingTips.Show("");
            }
        }
        else
        {
            //goumi 钻石
            InitData.instance.playerDatas.cash += allcash[buyid].cash;
            Tips.instance.ShowTips(MyText.cash + "+" + allcash[buyid].cash);
            EventManager.SendEvent("Value_Update",false);
            EventManager.SendEvent("BuyCash", false);
        }


    }

    void BuyCoinsResult(string text)
    {
        // A null text counts as a network failure, so the waiting tip has to be hidden on this
        // path too.
        if (text == null)
        {
            WaitingTips.Hide();
            CommonUtils.ShowTips(ErrorState.NETWORK_FAILED);
            return;
        }
        JsonData req = JsonMapper.ToObject(text);
        int ret = (int)req["ret"];
        // Only ret 0 deducts the entry's cash and adds its coins; any other ret is shown as an
        // error code and no balance changes.
        if (ret == 0)
        {
            InitData.instance.playerDatas.cash -= allcoins[buyid].cash;
            InitData.instance.playerDatas.coins += allcoins[buyid].coins;
            EventManager.SendEvent("Value_Update", false);
            WaitingTips.Hide();
            EffectManager.instance.ShowGetCoins();

            Tips.instance.ShowTips(MyText.gold + "+" + allcoins[buyid].coins);

            EventManager.SendEvent("BuyGold", false);

        }
        else
        {
            WaitingTips.Hide();
            CommonUtils.ShowTips(ret);
        }
    }
}
