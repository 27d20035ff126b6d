/*
 * Drives the chat panel. SendMsg packs the input text into a JSON request for the current channel,
 * and the input is cleared once the server replies with ret 0. What is displayed follows ChatMrg's
 * shared message lists. Selecting a channel calls ShowMsg, which rebuilds the text list from that
 * channel's stored messages and records how many it has shown. Update then calls UpdateMsg every
 * frame, which appends at most one newer message per frame from that count onward. Opening the
 * panel hides the rolling banner and its show button, and closing restores them.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using Fentedor.GameNetwork;

public class ChatLogic : MonoBehaviour {
    public GameObject ChatPanel;
    public UITextList textList;
    public UILabel inputLabel;
    public UIInput msgInput;
    public UIButton sendButton;
    public GameObject ChatMask;
    public GameObject[] Channel;

    /// <summary>
    /// Number of world and team messages already appended to textList. UpdateMsg fetches ChatMrg's
    /// entry at this index, so it must match what ShowMsg last loaded for that channel.
    /// </summary>
    private int m_wIndex = 0;   
    private int m_tIndex = 0;   
    /// <summary>
    /// Upper bound on how many stored messages ShowMsg loads when rebuilding the list.
    /// </summary>
    private int m_MaxMsg = 50;
    private bool m_IsOpen = false;
	public GameObject rollingPanel;
	public GameObject ShowBtn;
	
    public enum ChatChannel {
        eWorld = 0,
        eTeam,
    }
    private ChatChannel m_CurChannel = ChatChannel.eWorld;
    
    void Start() {
         // Logs when any inspector reference is unassigned but does not stop. Each Channel object
         // then gets SelectChannel as its click handler.
         if (null == textList || null == inputLabel || null == msgInput ||  null == sendButton || null == ChatPanel || null == Channel) {
             Debug.LogError("[ChatLogic]Component is null!");
         }
         for (int i = 0; i < Channel.Length; ++i) {
             UIEventListener.Get(Channel[i]).onClick = SelectChannel;
         }
    }
    void Update() {
       this.UpdateMsg();
    }

	public void SetVisible(){
		PageController.instance.EnterPage(PageController.CHAT, true);
	}
    /// <summary>
    /// The chat panel is shown exclusively of the rolling banner and its show button. Showing uses
    /// an animated menu activation, while hiding just deactivates. rollingPanel and ShowBtn must be
    /// assigned.
    /// </summary>
    public void ShowChatPanel(bool show) {
        if (null != ChatPanel) {
            rollingPanel.SetActive(!show);
			ShowBtn.SetActive(!show);
            if (show == true) {
                MeltdownExtensions.ActivateMenu(ChatPanel, null, iTween.EaseType.punch);
            }
            else {
                ChatPanel.SetActive(false);
            }
        }
    }

    public void SendMsg() {
        // Empty input sends nothing.
        if (null == inputLabel || inputLabel.text.Length == 0) {
            return;
        }
        // 组Json发送
        string msg = System.Uri.EscapeUriString(inputLabel.text);       
        JsonData jd = new JsonData();
        jd["cmd"] = "chat";
        // The team channel maps to method guildMsg and everything else to broadcast. These are the
        // cmd values ChatMrg.AddMsg sorts into the team and world lists.
        if (m_CurChannel == ChatChannel.eTeam) {
            jd["method"] = "guildMsg";
        }
        else {
            jd["method"] = "broadcast";
        }
        jd["gid"] = GameNetwork.GetInstanc().Guild;
        jd["chnl"] = GameNetwork.GetInstanc().Channel;
        jd["msg"] = msg;
        jd["name"] = GameNetwork.GetInstanc().UserName;
       
        HttpHelper.GetInstance().HttpReq(jd, SendMsgCallback);
    }
    public void SendMsgCallback(string txt) {
        Debug.LogError(txt + "==");
        // Input is cleared only when the reply parses and ret is 0. A null reply or malformed JSON
        // leaves the text in place for another try.
        if (txt != null) {
            try {
                var jd = JsonMapper.ToObject(txt);
                int ret = (int)jd["ret"];
                if (ret == 0) {
                    ClearInputMsg();
                }
            }
            catch (JsonException) {
            }
        }
    }
    //显示消息
    public void ShowMsg() {
        // Clears the box first, then reloads from ChatMrg. Setting the channel index to the full
        // count means UpdateMsg only adds messages arriving after this point.
        ClearMsgBox();
        List<string> msgList = new List<string>();
        if(m_CurChannel == ChatChannel.eWorld) {
            msgList = ChatMrg.GetInstance().GetMsg(ChatMrg.MsgType.eWorldMsg);
            m_wIndex = msgList.Count;
        }
        else if (m_CurChannel == ChatChannel.eTeam) {
            msgList = ChatMrg.GetInstance().GetMsg(ChatMrg.MsgType.eTeamMsg);
            m_tIndex = msgList.Count;
        }
        int index = 0;
        if (msgList.Count == 0) {
            return;
        }
        // Only the newest m_MaxMsg entries are shown. With 70 stored and a limit of 50, index is
        // 20 and entries 20 to 69 are added.
        if (msgList.Count > m_MaxMsg) {
            index = msgList.Count - m_MaxMsg;
        }
        for (int i = index; i < msgList.Count; ++i) {
            textList.Add(msgList[i]);
        }
    }
    /// <summary>
    /// An empty string from ChatMrg means there is no message at that index yet, so the index only
    /// advances when a line was added.
    /// </summary>
    public void UpdateMsg() {
        string msg = string.Empty;
        if (m_CurChannel == ChatChannel.eWorld) {
            msg = ChatMrg.GetInstance().GetWorldMsg(m_wIndex);
            if (!string.IsNullOrEmpty(msg)) { 
                textList.Add(msg);
                m_wIndex++;
            }
        }
        else if (m_CurChannel == ChatChannel.eTeam) {
            msg = ChatMrg.GetInstance().GetTeamMsg(m_tIndex);
            if (!string.IsNullOrEmpty(msg)) {
                textList.Add(msg);
                m_tIndex++;
            }
        }
    }
    public void ClearInputMsg() {
        if (null != inputLabel) {
            inputLabel.text = string.Empty;
        }
        if (null != msgInput) {
            msgInput.value = string.Empty;
        }
    }
    public void ClearMsgBox() {
        if (null != textList) {
            textList.Clear();
        }
    }
    /// <summary>
    /// The channel is chosen by the clicked object's name: exactly World selects world, and any
    /// other name selects team. The box is then rebuilt for that channel.
    /// </summary>
    public void SelectChannel(GameObject go) {
        if (go.name.Equals("World")) {
            m_CurChannel = ChatChannel.eWorld;
        }
        else {
            m_CurChannel = ChatChannel.eTeam;
        }          
        ShowMsg();
    }
}
