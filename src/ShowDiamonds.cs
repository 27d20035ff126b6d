/*
 * Fills the diamond shop labels at Start from InitData.instance.buycash_config, matching entries
 * by index to amount labels, price labels and descendant labels named "Label". The price shown
 * comes from the store's SKU details for the entry's pid when those exist, and from the configured
 * showprice otherwise.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShowDiamonds : MonoBehaviour
{

    public UILabel[] diamondsItemAmount;
    public UILabel[] diamondsItemCash;

    private List<Cash> list;
    private List<GameObject> gb = new List<GameObject>();
    #region LifeCycle

    void Start()
    {
        InitView();
    }

    void Update()
    {

    }

    #endregion

    #region Private    

    private void InitView()
    {
        Transform[] trans = this.gameObject.GetComponentsInChildren<Transform>();

        // Only children named "Label" whose parent is not "buy" are kept, in hierarchy order.
        foreach (var item in trans)
        {
            if (item.gameObject.name == "Label" && item.parent.name != "buy")
            {
                gb.Add(item.gameObject);
            }
        }

        list = InitData.instance.buycash_config;

        for (int i = 0; i < list.Count; i++)
        {
            diamondsItemAmount[i].text = "X" + list[i].cash;
            if (IAP.SdkSkuDetails.GetSkuDetail(list[i].pid) != null)
            {
                Debug.LogError("------------sdk");
                diamondsItemCash[i].text = IAP.SdkSkuDetails.GetSkuDetail(list[i].pid).display_price;
            }
            else
            {
                Debug.LogError("--------------N_sdk");
                diamondsItemCash[i].text = list[i].showprice;
            }
            // The i-th collected label receives the pack name.
            gb[i].gameObject.GetComponent<UILabel>().text = list[i].name;
        }
    }
    #endregion
}
