/*
 * Fills the prop shop rows at Start from the shop's prop list, and the same component serves both
 * the "promotion" and "pro" objects.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShowPro : MonoBehaviour
{
    public UILabel[] proitemname;
    public UISprite[] proitemicon;
    public UILabel[] proitemprice;
    UILabel proprice;

    List<Shop.ItemInfo> list;
    Energy energyConfig;

    void Start()
    {
        InitView();
    }

    void Update()
    {

    }

    void InitView()
    {

        list = InitData.instance.shopinfo.typelist.prop;
        energyConfig = InitData.instance.energy_config;

        for (int i = 0; i < list.Count; i++)
        {
            proitemname[i].text = Language.getString(list[i].name);
            proitemicon[i].spriteName = list[i].sourceid;
            // The object named "promotion" shows discounted prices, and any other shows normal
            // prices.
            if (this.gameObject.name == "promotion")
            {
                proitemprice[i].text = list[i].disprice + "";
            }
            else
            {
                proitemprice[i].text = list[i].price + "";
            }
        }

        // Only "pro" also sets bg/proitem4/price from the energy config price.
        if (this.gameObject.name == "pro")
        {
            proprice = this.gameObject.transform.Find("bg/proitem4/price").GetComponent<UILabel>();
            proprice.text = energyConfig.price + "";
        }
    }
}
