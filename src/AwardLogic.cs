/*
 * Runs a reward window with two tabs, daily gift and energy, plus a button for claiming energy.
 * The button is active when the player data flag can_get_egy is 1 or when the saved claim date
 * differs from today's short date string. A claim sends a dayreward/getEgy request through
 * HttpHelper. A ret of 0 routes the reply to HandleGetEgy, which adds the drops, greys the button,
 * clears the flag and saves today's date. Any other ret is shown as an error tip. Switching tabs
 * hides every panel, then shows the selected one and swaps both tab icons.
 */
using UnityEngine;
using LitJson;
using System;
using Fentedor.GameNetwork;

public class AwardLogic : MonoBehaviour {
    /// <summary>
    /// DAILY and ENERGY index Panels, so the daily panel must sit at 0 and the energy panel at 1.
    /// </summary>
    public const int DAILY = 0;
    public const int ENERGY = 1;
    public GameObject EgyBtn;
    public GameObject[] Panels;
    /// <summary>
    /// Dates are kept as culture-dependent short date strings and compared as plain text.
    /// </summary>
    public string lastTime;
    public string currentTime;

    public Transform leftContainer;
    private Transform giftIcon;
    private Transform egyIcon;

    void Awake()
    {
        giftIcon = leftContainer.Find("Gift_Button");
        egyIcon = leftContainer.Find("Energy_Button");
        // With nothing saved, the default is today, so the button starts enabled only if the
        // server flag is 1.
        lastTime = PlayerPrefs.GetString("lastTimeGetEgy",DateTime.Now.ToShortDateString().ToString());
    }

    /// <summary>
    /// The button state is worked out again on every enable, so a day change is picked up the next
    /// time the window opens.
    /// </summary>
    void OnEnable()
    {
        currentTime = DateTime.Now.ToShortDateString().ToString();
        // Either condition is enough: a date saved on an earlier day re-enables the button even
        // when can_get_egy is 0.
        if (InitData.instance.playerDatas.can_get_egy == 1 || lastTime != currentTime)
        {
            EgyBtn.transform.FindChild("Get_btn_label").GetComponent<UILabel>().text = Language.getString("领取");
            EgyBtn.transform.GetComponent<UIButton>().enabled = true;
            EgyBtn.transform.FindChild("Background").GetComponent<UISprite>().color = new Color(1,1,1,1);
        }
        else
        {
            EgyBtn.transform.FindChild("Get_btn_label").GetComponent<UILabel>().text = Language.getString("已领取");
            EgyBtn.transform.GetComponent<UIButton>().enabled = false;
            EgyBtn.transform.FindChild("Background").GetComponent<UISprite>().color = new Color(0.5f, 0.5f, 0.5f, 1);
        }
    }

    public void OnDailyPressed()
    {
        BtnPressed(btns.daily);
    }

    public void OnEnergyPressed()
    {
        BtnPressed(btns.energy);
    }

    /// <summary>
    /// Every panel is hidden first, so only the chosen tab's panel stays visible.
    /// </summary>
    private void BtnPressed(btns btn)
    {
        foreach (GameObject item in Panels)
        {
            item.SetActive(false);
        }

        // Each icon gets one sprite when its tab is selected and the other sprite when it is not.
        giftIcon.GetComponent<UISprite>().spriteName = btn == btns.daily ? "LB_mrlbl" : "LB_mrlbd";
        egyIcon.GetComponent<UISprite>().spriteName = (btn == btns.energy) ? "egyIcon2" : "egyIcon3";
        switch (btn)
        {
            case btns.daily:
                Panels[DAILY].SetActive(true);
                break;
            case btns.energy:
                Panels[ENERGY].SetActive(true);
                break;
            default:
                break;
        }
    }

    public void GetEnergy2Net()
    {
        JsonData jdata = new JsonData();
        jdata["cmd"] = "dayreward";
        jdata["method"] = "getEgy";
        // The waiting tip shown here is hidden at the end of GetEnergyResult.
        WaitingTips.Show(string.Empty);
        HttpHelper.GetInstance().HttpReq(jdata, GetEnergyResult);
    }

    private void GetEnergyResult(string text)
    {
        Debug.LogError(text);
        // A null reply is reported as a network failure.
        if (text == null)
        {
            CommonUtils.ShowTips(ErrorState.NETWORK_FAILED);
        }
        else
        {
            JsonData jsonData = JsonMapper.ToObject(text);
            int ret = (int)jsonData["ret"];
            if (ret == 0)
            {
                HandleGetEgy(jsonData);
            }
            else
            {
                // A nonzero ret is passed to ShowTips as the error code.
                CommonUtils.ShowTips(ret);
            }
        }
        WaitingTips.Hide();
    }

    private void HandleGetEgy(JsonData data)
    {
        GoodsItemUtils.AddSvrDrop(data, true);
        // The energy gained is read from consum.egy and shown next to the energy text.
        int getEgy = (int)data["consum"]["egy"];
        Tips.instance.ShowTips(MyText.egy + "+" + getEgy);
        EgyBtn.transform.GetComponent<UIButton>().enabled = false;
        EgyBtn.transform.FindChild("Get_btn_label").GetComponent<UILabel>().text = Language.getString("已领取");
        EgyBtn.transform.FindChild("Background").GetComponent<UISprite>().color = new Color(0.5f, 0.5f, 0.5f, 1);
        // Clearing the flag and saving today's date keep the button greyed on later opens until
        // the date string changes.
        InitData.instance.playerDatas.can_get_egy = 0;
        lastTime = DateTime.Now.ToShortDateString().ToString();
        PlayerPrefs.SetString("lastTimeGetEgy", lastTime);
        // Broadcasts Value_Update so other listeners can refresh the values shown.
        EventManager.SendEvent("Value_Update", false);
    }

    public enum btns
    {
        daily,
        energy,
    }
}
