/*
 * Shows the guild list with a detail area for the selected row. UpdateGuildList clears the grid,
 * adds one GuildItem per guild, makes each row clickable and shows the first row's flag and
 * notice. The buttons switch between list mode and search mode: create opens CreatePanel, search
 * shows the search view, and back rebuilds the grid from the cached list and leaves search mode.
 */
using UnityEngine;
using Fentedor.Guild;
using System.Collections.Generic;


public class GuildListPanel : MonoBehaviour {

    private GameObject m_Create_btn;
    private GameObject m_Search_btn;
    private GameObject m_Back_btn;
    private GameObject m_Grid;

    private GameObject m_Guild_SearchView;
    private UISprite m_guild_icon;//显示战盟标志
    private UILabel m_guild_notice;//显示战盟公告

    /// <summary>
    /// Holds the first list passed to UpdateGuildList; later lists do not replace it.
    /// </summary>
    List<YYGuild> _cacheGuildList;

    void OnEnable() {
        InitComponent();

    }

    public void UpdateGuildList(List<YYGuild> valueList) {

        // This is only set while the cache is empty, so the back button restores the first list
        // shown, not whatever a later call displayed.
        if (_cacheGuildList == null)
        {
            _cacheGuildList = valueList;
        }
        this.Clear();

        for (int i = 0; i < valueList.Count; i++) {

            GameObject obj = NGUITools.AddChild(m_Grid, (GameObject)Resources.Load("Guilditem"));

            obj.GetComponent<GuildItem>().InitItem(valueList[i]);
            UIEventListener.Get(obj).onClick = HandleListClick;

            // The detail area starts on the first row; an empty list leaves it unchanged.
            if (i == 0)
            {
                ShowListInfo(obj);
            }
        }

        m_Grid.GetComponent<UIGrid>().repositionNow = true;
    }

    private void InitComponent() {

        m_Create_btn = transform.FindChild("button/create").gameObject;
        m_Search_btn = transform.FindChild("button/search").gameObject;
        m_Back_btn = transform.FindChild("button/back").gameObject;
        m_Grid = transform.FindChild("Scrollviwe/Grid").gameObject;
        m_Guild_SearchView = transform.FindChild("guildSearchView").gameObject;
        m_guild_icon = transform.FindChild("guildInfo/spFlag/icon").GetComponent<UISprite>();
        m_guild_notice = transform.FindChild("guildInfo/lbNotice").GetComponent<UILabel>();

        UIEventListener.Get(m_Create_btn).onClick = CallbackFunc;

        UIEventListener.Get(m_Search_btn).onClick = CallbackFunc;

        UIEventListener.Get(m_Back_btn).onClick = CallbackFunc;
    }

    /// <summary>
    /// 点击事件统一处理
    /// </summary>
    /// <param name="go"></param>
    private void CallbackFunc(GameObject go) {
        switch (go.name)
        {
            case "create":
                PanelManager.GetInstance().ShowPanel("CreatePanel");
                // Opening the create panel also puts the buttons into list mode: back hidden and
                // search shown.
                m_Back_btn.SetActive(false);
                m_Guild_SearchView.SetActive(false);
                m_Search_btn.SetActive(true);
                break;
            case "search":
                m_Guild_SearchView.SetActive(true);
                m_Back_btn.SetActive(true);
                m_Search_btn.SetActive(false);
                break;
            case "back":
                if (_cacheGuildList != null)
                {
                    // Passing the cached list back in leaves the cache as it is, because it is
                    // already set.
                    UpdateGuildList(_cacheGuildList);
                }
                m_Back_btn.SetActive(false);
                m_Guild_SearchView.SetActive(false);
                m_Search_btn.SetActive(true);
                break;
            default:
                break;
        }

    }

    /// <summary>
    /// 操作列表中的项事件
    /// </summary>
    /// <param name="go"></param>
    private void HandleListClick(GameObject go) {
        ShowListInfo(go);
    }

    private void ShowListInfo(GameObject go)
    {
        // Reads the icon and notice that GuildItem.InitItem stored on the row.
        m_guild_icon.spriteName = go.GetComponent<GuildItem>().guildIcon;
        m_guild_notice.text = go.GetComponent<GuildItem>().guildNotice;
    }

    private void Clear() {
        if (m_Grid == null) {
            return;
        }
        // Destroy takes effect at the end of the frame, so the loop sees a childCount that does
        // not change.
        for (int i = 0; i < m_Grid.transform.childCount; i++) {
            Destroy(m_Grid.transform.GetChild(i).gameObject);
        }
        m_Grid.GetComponent<UIGrid>().repositionNow = true;
    }
}
