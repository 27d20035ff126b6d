/*
 * Shows the daily-reward calendar as a horizontally draggable strip and lets the player claim
 * today's reward. SetView creates the widgets that fit on screen plus two spares and labels them
 * starting at leftIndex. Update then drags the strip, and each time it travels one widget width,
 * change moves the widget that scrolled off one end to the other end and relabels it.
 * getLeftConvertIndex and getRightConvertIndex track which child sits at each end.
 * SetButtonTextAndClick marks each day as claimed, claimable or closed, and a successful claim
 * reply runs HandleGetAward to update player data.
 */
using UnityEngine;
using Fentedor.GameNetwork;
using System;
using LitJson;
using System.Collections.Generic;

public class Award : MonoBehaviour
{
    public const int LEFT = 0;
    public const int RIGHT = 1;
    public const int ORIGINAL = 2;
    /// <summary>
    /// Child index of the widget that change moved last, and the direction it went. ORIGINAL means
    /// nothing has moved since layout, so the ends are still child 0 and child itemNum-1.
    /// </summary>
    private int ConvertIndex = -1;
    private int convertDirection = ORIGINAL;

    private List<AwardBean> awards = new List<AwardBean>();
    public List<GameObject> awards_GO;
    public GameObject singleAward;

    private float parentWidth;
    private float sonWidth;
    private float screenWidth;
    private bool AlreadyGetThisOne = false;
    private bool ispress = false;
    private float startX;
    private bool startMoving = false;
    /// <summary>
    /// Strip displacement since the last recycle. A recycle fires when it drops below -sonWidth or
    /// rises above zero, and each recycle shifts it back by one sonWidth.
    /// </summary>
    private float TotalMoving = 0f;
    /// <summary>
    /// Day index shown by the leftmost widget, kept between 0 and maxLeftIndex by the drag clamps
    /// in Update.
    /// </summary>
    private int leftIndex = 0;
    private float tmp = 0f;//记录执行到一半时的值
    private int totalNum;
    private float originalX;
    private float RightLimitX;
    private Vector3 self;
    /// <summary>
    /// Widget count: the number that fits in screenWidth plus two spares, set in SetView.
    /// </summary>
    private int itemNum;
    private int maxLeftIndex;
    /// <summary>
    /// Claim count read from dailyreward.nowadays; it includes today's claim once that has been
    /// made.
    /// </summary>
    private int alreadyAwarded;
    private EventDelegate ClickEvent;
    private Vector3 offset = Vector3.zero;

    private string Got;

    private string Day;
    private string Get;

    private string Close;


    /// <summary>
    /// Static flag raised when SetView finishes; nothing in this class lowers it.
    /// </summary>
    public static bool prepare = false;

    /// <summary>
    /// Widget currently showing today's unclaimed day; HandleGetAward grants its reward.
    /// </summary>
    private Item ClickItem;
    /// <summary>
    /// The clip region of this object's UIPanel fixes where the strip rests; see resetSelf.
    /// </summary>
    public Transform refObj;

    private bool _hasGuide = false;

    void Awake()
    {
        awards = InitData.instance.totalAward;
        totalNum = awards.Count;
        UIPanel panel = GameObject.Find("PanelContainer").GetComponent<UIPanel>();
        screenWidth = panel.baseClipRegion.z;
        sonWidth = singleAward.GetComponent<UIWidget>().localSize.x;
        // Largest leftIndex, reached when the last day touches the right edge. For example, 30
        // days, a 600-wide clip and 100-wide items give 30 - 6 = 24; the float result is
        // truncated.
        maxLeftIndex = (int)(totalNum - screenWidth / sonWidth);
        // Every claim button calls Click through this one delegate.
        ClickEvent = new EventDelegate(this, "Click");
        Got = MyText.got;
        Day = MyText.day;
        Get = MyText.get;
        Close = MyText.notOpen;
    }

    void OnEnable()
    {
        // True when today's reward has already been claimed. The Daily_Have sprite on page 0 is
        // shown only while today's reward is unclaimed.
        AlreadyGetThisOne = checkDate();
        if (AlreadyGetThisOne)
        {
            PageController.instance.pages[0].transform.FindChild("activity/Daily_Have").GetComponent<UISprite>().enabled = false;
        }
        else
        {
            PageController.instance.pages[0].transform.FindChild("activity/Daily_Have").GetComponent<UISprite>().enabled = true;
        }
        // SetView runs after AlreadyGetThisOne is set because the button states depend on it.
        SetView();
        if (GuiderManager.instance.HasCacheGuide("Award"))
        {
            _hasGuide = GuiderManager.instance.RunAllNext("Award");
        }
    }
    /// <summary>
    /// Timestamp taken when the panel opens; HandleGetAward stores it as the claim time.
    /// </summary>
    double now;
    public bool checkDate()
    {
        alreadyAwarded = InitData.instance.playerDatas.dailyreward.nowadays;
        now = CommonUtils.getCurrentTimeStamp();
        return check_alreadyAward();
    }

    public static bool check_alreadyAward()
    {
        // Counts as claimed today only if the integer from StampToGarvedexDate for the stored
        // claim time equals today's local date, built below as year*10000 + month*100 + day.
        int exchangeDate = CommonUtils.StampToGarvedexDate((long)InitData.instance.playerDatas.dailyreward.t);
        DateTime now = DateTime.Now;
        int year = now.Year;
        int month = now.Month;
        int day = now.Day;
        int log = year * 10000 + month * 100 + day;
        return exchangeDate == log;
    }

    void Update()
    {
        if (ispress)
        {
            // On the first pressed frame, anchors the drag at the touch x and the strip x, and
            // saves the displacement so far.
            if (!startMoving)
            {
                tmp = TotalMoving;
                startX = UICamera.lastTouchPosition.x;
                originalX = gameObject.transform.localPosition.x;
                startMoving = true;
            }
            else
            {

                float nowX = UICamera.lastTouchPosition.x;
                // The strip follows the finger at 1.5 times its movement, measured from the
                // anchor.
                offset.x = originalX + (nowX - startX) * 1.5f;
                // At the first day, dragging right past the rest position pins the strip there.
                // Clearing startMoving makes the next frame re-anchor.
                if (leftIndex == 0 && (nowX - startX) >= 0f && offset.x >= RightLimitX)
                {
                    self.x = RightLimitX;
                    gameObject.transform.localPosition = self;
                    TotalMoving = 0f;
                    startMoving = false;
                }
                else if (leftIndex == maxLeftIndex && offset.x <= screenWidth / 2 + sonWidth - parentWidth / 2 && (nowX - startX) <= 0f)
                {
                    // At the last page, a leftward drag stops at this x. For example, screenWidth
                    // 600, sonWidth 100 and parentWidth 800 give 300 + 100 - 400 = 0.
                    self.x = screenWidth / 2 + sonWidth - parentWidth / 2;
                    gameObject.transform.localPosition = self;
                    TotalMoving = tmp + self.x - originalX;
                    startMoving = false;
                }
                else
                {
                    self = gameObject.transform.localPosition;
                    self.x = offset.x;
                    gameObject.transform.localPosition = self;
                    TotalMoving = tmp + offset.x - originalX;
                    // After moving more than one width left, the leftmost widget goes to the right
                    // end and leftIndex grows by one.
                    if (TotalMoving < -1f * sonWidth)
                    {
                        if (convertDirection == ORIGINAL)
                        {
                            ConvertIndex = 0;
                            change(0, LEFT);
                        }
                        else
                        {
                            int index = getLeftConvertIndex();
                            ConvertIndex = index;
                            change(index, LEFT);
                        }
                        convertDirection = LEFT;
                        TotalMoving += sonWidth;
                        startMoving = false;
                        leftIndex++;
                    }
                    // Any rightward displacement past zero sends the rightmost widget to the left
                    // end and lowers leftIndex by one.
                    if (TotalMoving > 0f)
                    {
                        if (convertDirection == ORIGINAL)
                        {
                            ConvertIndex = (itemNum - 1);
                            change(ConvertIndex, RIGHT);
                        }
                        else
                        {
                            int index = getRightConvertIndex();
                            ConvertIndex = index;
                            change(index, RIGHT);
                        }
                        convertDirection = RIGHT;
                        TotalMoving -= sonWidth;
                        startMoving = false;
                        leftIndex--;
                    }
                }
            }
        }
        else
        {
            startMoving = false;
        }
    }

    /// <summary>
    /// Recycles one widget. LEFT moves child itemIndex itemNum widths to the right and relabels it
    /// itemNum days later; RIGHT does the mirror. The strip then moves one width toward the end the
    /// widget went to, while every child moves one width back, so nothing jumps on screen and the
    /// drag's one-width shift of the strip is undone.
    /// </summary>
    public void change(int itemIndex, int direction)
    {
        Item item = gameObject.transform.GetChild(itemIndex).gameObject.GetComponent<Item>();
        if (direction == LEFT)
        {
            offset.x = itemNum * sonWidth;
            gameObject.transform.GetChild(itemIndex).localPosition += offset;

            int id = item.getIndex();
            // For example, a widget showing index 0 with itemNum 8 now shows index 8, and the '?'
            // in Day becomes 9.
            item.SetTitle(Day.Replace("?", (id + itemNum + 1) + string.Empty), id + itemNum);

            offset.x = sonWidth;
            gameObject.transform.localPosition += offset;
            originalX += offset.x;
            for (int i = 0; i < itemNum; i++)
            {
                gameObject.transform.GetChild(i).localPosition -= offset;
            }
            // Past the last day, only the title changes; the widget keeps its old reward and
            // button.
            if (id + itemNum < awards.Count)
            {
                SetButtonTextAndClick(item, id + itemNum);
                item.setAward(awards[id + itemNum]);
            }
        }
        else
        {
            offset.x = itemNum * sonWidth;
            gameObject.transform.GetChild(itemIndex).localPosition -= offset;

            int id = item.getIndex();
            // For example, index 8 with itemNum 8 goes back to index 0, titled day 1.
            item.SetTitle(Day.Replace("?", (id - itemNum + 1) + string.Empty), id - itemNum);

            offset.x = sonWidth;
            gameObject.transform.localPosition -= offset;
            originalX += offset.x;
            for (int i = 0; i < itemNum; i++)
            {
                gameObject.transform.GetChild(i).localPosition += offset;
            }
            if (id - itemNum >= 0)
            {
                SetButtonTextAndClick(item, id - itemNum);
                item.setAward(awards[id - itemNum]);
            }
        }
    }

    /// <summary>
    /// Chooses leftIndex so the next unclaimed day sits near mid-screen, sizes the strip, creates
    /// or reuses the widgets, labels them from leftIndex, and parks the strip at its rest position.
    /// </summary>
    public void SetView()
    {
        // Half the visible count. For example, 600/100 gives 3, so with alreadyAwarded 10 the
        // strip starts at index 7 (capped at maxLeftIndex) and day index 10 is the fourth widget
        // shown.
        int MiniOffsetItemNum = (int)(screenWidth / sonWidth) / 2;
        if (alreadyAwarded < MiniOffsetItemNum)
        {
            Debug.Log("alreadyAwarded=" + alreadyAwarded);
            SetLeftIndex(0);
        }
        else
        {
            SetLeftIndex(Mathf.Min(alreadyAwarded - MiniOffsetItemNum, maxLeftIndex));
            Debug.Log("alreadyAwarded=" + alreadyAwarded);
        }

        // The two spare widgets give the recycling room at both ends.
        itemNum = (int)(screenWidth / sonWidth) + 2;
        parentWidth = itemNum * sonWidth;
        setSelfWidth();
        float singleWidth = 0f;
        // On later enables the existing children are reused and relabelled; a drag may have moved
        // them around, so they go back to child order and the recycling starts over.
        bool alreadyHaveMenu = !(transform.childCount == 0);
        if (alreadyHaveMenu)
        {
            resetChildPosition();
            ConvertIndex = -1;
            convertDirection = ORIGINAL;
            TotalMoving = 0f;
        }
        for (var i = 0; i < itemNum; i++)
        {
            GameObject award;
            if (!alreadyHaveMenu)
            {
                award = NGUITools.AddChild(this.gameObject, singleAward);
                awards_GO.Add(award);
                // Widgets are laid out left to right, centred on the strip. With parentWidth 800
                // and sonWidth 100, the first sits at -350 and the last at 350.
                offset.x = -parentWidth / 2 + singleWidth + sonWidth / 2;
                award.transform.localPosition += offset;
                singleWidth += sonWidth;
            }
            else
            {
                award = transform.GetChild(i).gameObject;
                Debug.Log(award.GetComponent<Item>().title.text);
            }
            string titleb = Day.Replace("?", (i + leftIndex + 1) + string.Empty);
            award.GetComponent<Item>().SetTitle(titleb, i + leftIndex);
            // The spare widgets past the last day get no reward, as in change.
            if (i + leftIndex < awards.Count)
            {
                award.GetComponent<Item>().setAward(awards[i + leftIndex]);
                SetButtonTextAndClick(award.GetComponent<Item>(), i + leftIndex);
            }
        }
        // Runs last because resetSelf needs parentWidth.
        resetSelf();
        prepare = true;
    }

    /// <summary>
    /// Returns the children, in child order, to the same centred slots they were given at creation.
    /// </summary>
    public void resetChildPosition()
    {
        for (var i = 0; i < this.transform.childCount; i++)
        {
            Vector3 pos = this.transform.GetChild(i).localPosition;
            pos.x = sonWidth / 2 - parentWidth / 2 + i * sonWidth;
            this.transform.GetChild(i).localPosition = pos;
        }
    }

    public void SetButtonTextAndClick(Item item, int id)
    {
        //依据真实的奖励情况重新设置领取奖励的信息
        int realAlreadyAwarded = AlreadyGetThisOne ? alreadyAwarded - 1 : alreadyAwarded;
        // realAlreadyAwarded is today's index. With 5 claims including today it is 4, so days 0-4
        // show Got and 5 onward show Close. With 5 claims and today still open, days 0-4 show Got,
        // day 5 gets the live Get button, and 6 onward show Close.
        if (id < realAlreadyAwarded)
        {
            item.SetButton(ClickEvent, false, Got);
        }
        else if (id == realAlreadyAwarded)
        {
            if (AlreadyGetThisOne)
            {
                item.SetButton(ClickEvent, false, Got);
            }
            else
            {
                item.SetButton(ClickEvent, true, Get);
                // Remembered so HandleGetAward knows which reward the claim is for.
                ClickItem = item;
            }
        }
        else
        {
            item.SetButton(ClickEvent, false, Close);
        }
    }

    /// <summary>
    /// Rests the strip so its left edge, at -parentWidth/2 in local x, meets the left edge of
    /// refObj's clip region. That x also becomes RightLimitX, the furthest right a drag may go.
    /// </summary>
    public void resetSelf()
    {
        self = this.gameObject.transform.localPosition;
        GameObject spr_refObj = refObj.gameObject;
        float clipwidth = spr_refObj.GetComponent<UIPanel>().baseClipRegion.z;
        float x = refObj.localPosition.x;
        self.x = x - clipwidth / 2 + parentWidth / 2;
        this.gameObject.transform.localPosition = self;
        RightLimitX = self.x;
    }

    public void setSelfWidth()
    {
        this.gameObject.GetComponent<UISprite>().width = (int)parentWidth;
    }

    /// <summary>
    /// NGUI press callback; Update reads the flag every frame.
    /// </summary>
    public void OnPress(bool pressed)
    {
        ispress = pressed;
    }

    /// <summary>
    /// Child to send right next: the same child if the last move was RIGHT (it is now leftmost),
    /// otherwise the next index around the ring, for example 7 to 0 with itemNum 8.
    /// </summary>
    public int getLeftConvertIndex()
    {
        if (convertDirection == RIGHT)
        {
            return ConvertIndex;
        }
        return (ConvertIndex + 1) % itemNum;
    }

    /// <summary>
    /// Child to send left next: the same child after a LEFT move, otherwise the previous index. C#
    /// % keeps the sign, so 0 gives -1, and adding itemNum wraps it to 7 when itemNum is 8.
    /// </summary>
    public int getRightConvertIndex()
    {
        if (convertDirection == LEFT)
        {
            return ConvertIndex;
        }
        return (ConvertIndex - 1) % itemNum >= 0 ? (((ConvertIndex - 1) % itemNum)) : ((ConvertIndex - 1) % itemNum + itemNum);
    }

    public void SetTotalNum(int num)
    {
    }

    public void SetLeftIndex(int index)
    {
        leftIndex = index;
    }

    /// <summary>
    /// Asks the server to grant today's reward. GetRewardResult handles the reply and hides the
    /// waiting tip on every path.
    /// </summary>
    public void GetAward2Net()
    {
        var json = new JsonData();
        json["cmd"] = "dayreward";
        json["method"] = "getReward";
        WaitingTips.Show(string.Empty);
        HttpHelper.GetInstance().HttpReq(json, GetRewardResult);
    }

    private void GetRewardResult(string text)
    {
        Debug.Log(text);
        if (text == null)
        {
            CommonUtils.ShowTips(ErrorState.NETWORK_FAILED);
            WaitingTips.Hide();
            return;
        }
        JsonData data = JsonMapper.ToObject(text);

        // ret 0 means granted; any other value is shown as an error tip.
        int ret = (int)data["ret"];
        PlayerData playerDatas = InitData.instance.playerDatas;
        if (ret == 0)
        {
            HandleGetAward();
        }
        else
        {
            CommonUtils.ShowTips(ret);
        }
        WaitingTips.Hide();
    }

    /// <summary>
    /// Applies a granted claim locally: stamps the claim time, counts the claim, adds ClickItem's
    /// reward, saves, and marks the button Got.
    /// </summary>
    public void HandleGetAward()
    {
        PlayerData playerDatas = InitData.instance.playerDatas;
        // Uses the time recorded by checkDate when the panel opened, not the time of the reply.
        playerDatas.dailyreward.t = now;
        playerDatas.dailyreward.nowadays++;
        AwardBean.AwardInfo info = ClickItem.GetAwardInfo();
        string item = info.item;
        switch (item)
        {
            case "coins":
                {
                    playerDatas.coins += info.num;
                    EffectManager.instance.ShowGetCoins();
                }
                break;
            case "cash":
                {
                    playerDatas.cash += info.num;
                    EffectManager.instance.ShowGetCoins();
                }
                break;
            default:
                {
                    // Any other item string is a numeric id, and int.Parse throws on anything
                    // else. Type 2 grants a weapon; other types add info.num of equipment.
                    int type = ClickItem.GetRewardItemType();
                    int id = int.Parse(info.item);
                    if (type == 2)
                    {
                        WeaponUtils.GetFreeWeapon(playerDatas,id);
                    }
                    else
                    {
                        WeaponUtils.AddEuqip(playerDatas, id, info.num);
                    }
                }
                break;
        }
        string temp = ClickItem.GetRewardItemName() + "+" + info.num;

        InitData.instance.UpdatePlayerData();

        // With AlreadyGetThisOne true and alreadyAwarded raised, realAlreadyAwarded stays the
        // same, so widgets recycled later label today's day as Got.
        AlreadyGetThisOne = true;

        PageController.instance.pages[0].transform.FindChild("activity/Daily_Have").GetComponent<UISprite>().enabled = false;

        alreadyAwarded++;

        Debug.Log("alreadyAwarded=" + alreadyAwarded);

        // The null delegate stops this button from calling Click.
        ClickItem.SetButton(null, false, Got);
        EventManager.SendEvent("Value_Update", false);

        Tips.instance.ShowTips(temp);
        if (GuiderManager.instance.HasCacheGuide("Award"))
        {
            Debug.Log("领取后返回键");
            GuiderManager.instance.RunAllNext("Award");
        }
    }

    /// <summary>
    /// Target of the ClickEvent delegate built in Awake.
    /// </summary>
    public void Click()
    {
        GetAward2Net();
    }

    public void clean()
    {
        GuiderData.instance.Clean(null);
    }
}
