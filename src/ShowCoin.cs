/*
 * Fills the coin shop labels at Start, pairing each entry of InitData.instance.buyCoins_config by
 * index with an amount label, a price label and a descendant label named "Label".
 */
using UnityEngine;
using System.Collections.Generic;

public class ShowCoin : MonoBehaviour
{

    public UILabel[] coinItemAmount;
    public UILabel[] coinItemCash;
    private List<Coins> list;
    private List<GameObject> gb = new List<GameObject>();

    void Start()
    {
        InitView();
    }

    void Update()
    {

    }

    #region Private

    private void InitView()
    {
        Transform[] trans = this.gameObject.GetComponentsInChildren<Transform>();

        // Collects, in hierarchy order, every descendant named "Label" whose parent is not named
        // "buy"; that order must match the config order.
        foreach (var item in trans)
        {
            if (item.gameObject.name == "Label" && item.parent.name != "buy")
            {
                gb.Add(item.gameObject);
            }
        }

        list = InitData.instance.buyCoins_config;
        // The two label arrays and gb need at least list.Count elements.
        for (int i = 0; i < list.Count; i++)
        {
            coinItemAmount[i].text = "X" + list[i].coins;
            coinItemCash[i].text = list[i].cash + "";
            gb[i].gameObject.GetComponent<UILabel>().text = list[i].coins + " " + Language.getString("金币");
        }
    }
    #endregion
}
