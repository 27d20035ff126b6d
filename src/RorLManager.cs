/*
 * Drives the login and registration panels. It checks the input, sends the account with an MD5
 * hash of the password, and on success stores the returned openid and openkey in HttpParam and
 * PlayerPrefs, destroys itself and asks InitData to pick a server. The mode field tracks which
 * panel is shown, and loadReason tracks whether the login password field holds a masked saved
 * password. SetAccountAndPwd fills that mask, Load then sends the stored hash instead of hashing
 * the stars, and PwdChanged switches back to hashing typed input.
 */
using UnityEngine;
using System.Security.Cryptography;//MD5-load
using System.Text;
using LitJson;//json解析
using System.Text.RegularExpressions;
using System;
using Fentedor.GameNetwork;

public class RorLManager : LocalUtils {
    public GameObject registerPanel;
    public GameObject loadPanel;
    public UIButton registerbtn;
    public UIInput registerAccount;
    public UIInput registerPassword;
    public UIInput confirmPassword;
    public UIInput loadAccount;
    public UIInput loadPassword;
    string account;
    string password;
    /// <summary>
    /// Matches one or more word characters; RandLoad applies it to both the account and the
    /// password.
    /// </summary>
    string pattern = "^\\w+$";

    /// <summary>
    /// Normal hashes the typed password, and LoadOutOfDate reuses the hash saved under MD5 in
    /// PlayerPrefs.
    /// </summary>
    int loadReason = Normal;

    System.Action<string> callback;

    const int Normal = 0;
    const int LoadOutOfDate = 1;

    public const int LOAD = 0;
    public const int REGISTER = 1;

    /// <summary>
    /// Escape quits only while the login panel is the current mode.
    /// </summary>
    int mode = REGISTER;

    public void ShowRegister()
    {
        registerPanel.ActivateMenu(null, iTween.EaseType.punch);
        mode = REGISTER;
    }

    public void ShowLoad()
    {
        loadPanel.ActivateMenu(null, iTween.EaseType.punch);
        mode = LOAD;
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && mode == LOAD)
        {
            Application.Quit();//退出游戏
        }
    }

    public void GotoRegister()
    {
        loadPanel.SetActive(false);
        registerPanel.ActivateMenu(null, iTween.EaseType.punch);
        mode = REGISTER;
    }

    public void BacktoLoad()
    {
        registerPanel.SetActive(false);
        loadPanel.ActivateMenu(null, iTween.EaseType.punch);
        mode = LOAD;
    }

    public void QuickEnter()
    {
        InitData.instance.QuickEnter();
    }

    /// <summary>
    /// Hash sent by the last Load or RandLoad, and saved by SaveUserInfo.
    /// </summary>
    string md5Password;

    public void Load()
    {
        account = loadAccount.value;
        password = loadPassword.value;
        // Empty fields stop here with a tip and send no request.
        if (account == string.Empty || password == string.Empty)
        {
            ShowTips(ErrorState.ACCOUNT_PWD_EMPTY);
            return;
        }

        //如果password是被赋值，就是读取的，而不输入的
        md5Password = loadReason == Normal ? GetMD5(password) : PlayerPrefs.GetString("MD5", null);

        // md5Password was chosen just above: with a masked saved password the stars are never
        // hashed, and a missing MD5 key gives null.
        JsonData sendData = new JsonData();
        sendData["name"] = account;
        sendData["pwd"] = md5Password;
        sendData["cmd"] = "uin_login";
        sendData["method"] = "login";

        // CheckAccountPassword handles the reply, with null meaning the request failed.
        HttpHelper.GetInstance().HttpReq(sendData, CheckAccountPassword);
        WaitingTips.Show(string.Empty);
    }

    private void CheckAccountPassword(string text)
    {
        //可能文本Timeout
        if (text == null)
        {
            WaitingTips.Hide();
            ShowTips(ErrorState.NETWORK_FAILED);
        }
        else
        {
            JsonData body = JsonMapper.ToObject(text);

            // A ret of 0 carries openid and openkey; any other code is shown as an error tip.
            int result = (int)body["ret"];
            if (result == 0)
            {
                string openID = (string)body["body"]["openid"];
                string openkey = (string)body["body"]["openkey"];
                HttpParam.HTTP_OPENID = openID;
                HttpParam.HTTP_OPENKEY = openkey;
                SaveUserInfo(openID, openkey);
                // SaveUserInfo must run before this, since it reads account, password and
                // md5Password from this instance.
                Destroy(gameObject);
                InitData.instance.PickServer();
            }
            else
            {
                WaitingTips.Hide();
                ShowTips(result);
            }
        }

    }

    //判断密码框是否被修改
    public void PwdChanged()
    {
        // A masked field means the user is editing a saved password, so it is cleared and the
        // typed value is hashed on the next Load.
        if (loadReason == LoadOutOfDate)
        {
            //清空、且我们原来认为该改变
            loadPassword.value = string.Empty;
            loadReason = Normal;
        }
    }

    public void RandLoad()
    {
        account = registerAccount.value;
        password = registerPassword.value;
        string repassword = confirmPassword.value;

        if (account == string.Empty || password == string.Empty)
        {
            ShowTips(ErrorState.ACCOUNT_PWD_EMPTY);
            return;
        }

        // \w excludes spaces and punctuation, so an account such as "my name" is rejected.
        bool isInvaildAccount = Regex.IsMatch(account, pattern);
        if (!isInvaildAccount)
        {
            ShowTips(ErrorState.ACCOUNT_CONTENT_ERROR);
            return;
        }

        bool isInvaildPassword = Regex.IsMatch(password, pattern);
        if (!isInvaildPassword)
        {
            ShowTips(ErrorState.PWD_CONTENT_ERROR);
            return;
        }

        bool isNotSame = password != repassword;

        if (isNotSame)
        {
            ShowTips(ErrorState.PWD_DISMATCH);
            return;
        }


        //MD5如果原始字符串不变，每次加密后的字符串是同一个字符串
        md5Password = GetMD5(password);

        JsonData sendData = new JsonData();
        sendData["name"] = account;
        sendData["pwd"] = md5Password;
        sendData["cmd"] = "uin_login";
        sendData["method"] = "reg";
        // RegisterSuccess handles the reply.
        HttpHelper.GetInstance().HttpReq(sendData, RegisterSuccess);
    }

    /**
    * 保存用户信息
    */
    public void SaveUserInfo(string openID, string openkey)
    {
        //user info
        PlayerPrefs.SetString("OpenId", openID);
        PlayerPrefs.SetString("OpenKey", openkey);
        PlayerPrefs.SetString("Account", account);
        // Only the length is kept, so SetAccountAndPwd can redraw the right number of stars.
        PlayerPrefs.SetInt("PwdLength", password.Length);
        PlayerPrefs.SetString("MD5", md5Password);
    }

    private void RegisterSuccess(string text)
    {
        if(text == null) {
            ShowTips(ErrorState.NETWORK_FAILED);
        } else {

            JsonData body = JsonMapper.ToObject(text);

            int result = (int)body["ret"];
            if (result == 0)
            {
                string openID = (string)body["body"]["openid"];
                string openkey = (string)body["body"]["openkey"];
                HttpParam.HTTP_OPENID = openID;
                HttpParam.HTTP_OPENKEY = openkey;
                SaveUserInfo(openID, openkey);
                //进入游戏
                Destroy(gameObject);
                InitData.instance.PickServer();

                // Reported only after a successful registration.
                GameEventReport.ReportEvent("register_success");
            }
            else if (result == 17001)
            {
                ShowTips(result);
            } else {
                ShowTips(result);
            }
        }
    }

    /**
* Md5加密方法，（不可逆加密）
*/
    public string GetMD5(string myString)
    {
        MD5 md5 = new MD5CryptoServiceProvider();
        // The string is hashed as UTF-16 little-endian bytes, two per character, and each of the
        // 16 digest bytes is appended as lowercase hex.
        byte[] fromData = Encoding.Unicode.GetBytes(myString);
        byte[] targetData = md5.ComputeHash(fromData);
        // Starts as null; the first += gives just the hex text, because string concatenation
        // treats a null operand as empty.
        string byte2String = null;

        for (int i = 0; i < targetData.Length; i++)
        {
            byte2String += targetData[i].ToString("x");
        }

        return byte2String;
    }

    /**
     * 登记
     * */
    public void CancelRegister()
    {
        BacktoLoad();
        mode = LOAD;
    }

    public void ShowTips(int errorCode)
    {
        CommonUtils.ShowTips(errorCode);
    }

    public void SetAccountAndPwd(string account, int length)
    {
        string showPwd = string.Empty;

        // One star per saved character, so a length of 6 shows ******.
        for (int i = 0; i < length; i++) {
            showPwd += "*";
        }

        loadAccount.value = account;
        loadPassword.value = showPwd;
        // Marks the field as masked, so Load sends the stored hash.
        loadReason = LoadOutOfDate;
    }
}
