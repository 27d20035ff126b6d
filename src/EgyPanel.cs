/*
 * Energy popup with close and shop buttons. Either button closes the panel and tells HandleClose
 * why, and shop then opens the energy store.
 */
using System;

using UnityEngine;

public class EgyPanel : MonoBehaviour
{
    public System.Action<int> HandleClose;
    public bool isBattle=false;

    void Start()
    {
        InitComponet();

    }

    private void InitComponet()
    {
        GameObject closeBtn = transform.FindChild("bg/buttons/close").gameObject;
        UIEventListener.Get(closeBtn).onClick = HandleCloseAction;

        GameObject shopBtn = transform.FindChild("bg/buttons/shop").gameObject;
        UIEventListener.Get(shopBtn).onClick = HandlerJumpToShop;
        
    }

    private void EnterStore()
    {
        // In battle this only sets Guider.game to PageController.STORE; outside battle it opens
        // the energy purchase at once.
        if (isBattle)
        {
            Guider.game = PageController.STORE;
        }
        else
        {
            PageController.instance.PurchaseEgy();
        }
    }

    private void HandlerJumpToShop(GameObject go)
    {
        HandleCloseAction(go);
        EnterStore();
    }

    private void HandleCloseAction(GameObject go)
    {
        ClosePanel();
        if (HandleClose != null)
        {
            int reason = 0;
            // The reason comes from the clicked object's name: 0 for close, 1 for shop, and 0 for
            // any other name.
            switch (go.name)
            {
                case "close":
                    reason = 0;
                    break;
                case "shop":
                    reason = 1;
                    break;
            }
            HandleClose(reason);
        }
    }

    /// <summary>
    /// 关闭界面.
    /// </summary>
    private void ClosePanel()
    {
        gameObject.SetActive(false);
    }


}
