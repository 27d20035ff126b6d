/*
 * Bridges Unity to an Android activity for SDK setup and payments. InitSdk fetches the current
 * UnityPlayer activity and calls its "initSdk" with four configuration strings. The Java side
 * answers through OnLoginSuc, OnLoginFail or OnInitFail, which record that setup finished and how
 * it went, then re-enable the menu. Pay forwards a purchase only after a successful setup and
 * remembers the product name. OnPayCallBack then credits that product through HandleBuySuccess or
 * toasts the returned text.
 */
using UnityEngine;

public class ChinaSdk : MonoBehaviour
{
    private const string buoy_secret = "YOUR_BUOY_PRIVATE_KEY";
    public const string appid = "YOUR_APP_ID";
    public const string cpid = "YOUR_CP_ID";
    public const string rsaPayKey = "YOUR_RSA_PAY_PRIVATE_KEY";
    #region 单例

    /// <summary>
    /// Pay and ShowToast read this field directly instead of going through Instance, so they depend
    /// on Instance having been accessed first.
    /// </summary>
    private static ChinaSdk _instance;

    private static readonly Object lock_Obj = new Object();

    public static ChinaSdk Instance
    {
        get
        {
            lock (lock_Obj)
            {
                // On first access a new GameObject named "china_sdk" is created to carry the
                // component, and it is kept across scene loads.
                if (_instance == null)
                {
                    GameObject obj = new GameObject("china_sdk");
                    _instance = obj.AddComponent<ChinaSdk>();
                    DontDestroyOnLoad(obj);
                }
                return _instance;
            }
        }
    }

    #endregion
    /// <summary>
    /// Set once the native init call has been issued; a second InitSdk call then skips it.
    /// </summary>
    private bool sdkInited;
    /// <summary>
    /// This flag and sdkInitResult are set only by the three native callbacks, and Pay requires
    /// both to be true.
    /// </summary>
    private bool sdkInitFinished;
    private bool sdkInitResult;
    /// <summary>
    /// Holds the productName from the last Pay call; HandleBuySuccess matches it against fixed
    /// names.
    /// </summary>
    private string currentSku;

    AndroidJavaObject android_Obj;

    public ChinaSdk()
    {
    }

    public void InitSdk()
    {
        // A repeated call only re-enables the menu.
        if (sdkInited == true)
        {
            EnableUI();
            return;
        }

        if (android_Obj == null)
        {
            AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            android_Obj = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        }
        string[] strcon = { appid, cpid, buoy_secret, rsaPayKey };
        android_Obj.Call("initSdk", strcon);

        sdkInited = true;
    }

    /// <summary>
    /// Returns silently when no instance exists yet.
    /// </summary>
    public static void Pay(string price, string productName, string productDesc)
    {
        if (_instance == null)
        {
            return;
        }
        if (_instance.sdkInitFinished == true && _instance.sdkInitResult == true)
        {
            string[] strcon = { price, productName, productDesc };
            _instance.currentSku = productName;
            _instance.android_Obj.Call("gotoPay", strcon);
        }
        else
        {
            ShowToast("支付SDK初始化失败, 无法购买");
        }
    }

    public void OnPayCallBack(string payInfo)
    {
        // Success is detected by the substring "支付成功" in the returned text; any other text is
        // toasted after the product name.
        if (payInfo.Contains("支付成功"))
        {
            HandleBuySuccess();
        }
        else
        {
            ShowToast(currentSku + payInfo);
        }
		// SetFullScreen is called after every payment result, success or not.
		_instance.android_Obj.Call("SetFullScreen");
    }

    void HandleBuySuccess()
    {
        // Names containing "月卡" are VIP cards: exactly "月卡" reads vipconfig and any other such
        // name reads vipconfig2, adding fnum to cash and day to both sumdays and leftdays.
        if (currentSku.Contains("月卡"))
        {
            int fNum = (currentSku == "月卡" ? InitData.instance.vipconfig.fnum : InitData.instance.vipconfig2.fnum);
            int days = (currentSku == "月卡" ? InitData.instance.vipconfig.day : InitData.instance.vipconfig2.day);
            InitData.instance.playerDatas.cash += fNum;
            InitData.instance.playerDatas.vip.sumdays += days;
            InitData.instance.playerDatas.vip.leftdays += days;
            InitData.instance.UpdatePlayerData();
            if (VIPPanel.Instance)
            {
                VIPPanel.Instance.BuyVipCallBack();
            }
        }
        else
        {
            // A name that matches no pack leaves add at 0, so cash is unchanged; "600钻石", for
            // example, adds 600.
            int add = 0;
            if (currentSku == "100钻石")
            {
                add = 100;
            }
            else if (currentSku == "600钻石")
            {
                add = 600;
            }
            else if (currentSku == "1400钻石")
            {
                add = 1400;
            }
            else if (currentSku == "3000钻石")
            {
                add = 3000;
            }
            else if (currentSku == "9000钻石")
            {
                add = 9000;
            }
            else if (currentSku == "20000钻石")
            {
                add = 20000;
            }
            InitData.instance.playerDatas.cash += add;
        }
        // Value_Update is sent after either branch so displays refresh.
        EventManager.SendEvent("Value_Update", false);
    }

    public void OnLoginSuc(string str)
    {
        sdkInitFinished = true;
        sdkInitResult = true;
        EnableUI();
    }

    public void OnLoginFail(string str)
    {
        sdkInitFinished = true;
        sdkInitResult = false;
        EnableUI();
    }

    public void OnInitFail()
    {
        sdkInitFinished = true;
        sdkInitResult = false;
        EnableUI();
    }

    public static void ShowToast(string msg)
    {
        _instance.android_Obj.Call("ShowToast", msg);
    }

    public void EnableUI()
    {
        if (Init.instance != null)
        {
            Init.instance.EnableMenu();
        }
    }
}
