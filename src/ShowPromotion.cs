/*
 * Shows the player's current discounted machine gun. It finds the discount_gun id in the shop's
 * machine gun list, loads its model from Resources, spins it, and fills in the name, old and new
 * prices and currency icons. When the short date changes it rereads player data and rebuilds the
 * model. Awake publishes the static instance.
 */
using System;
using UnityEngine;
using System.Collections.Generic;


public class ShowPromotion : MonoBehaviour
{

    public GameObject price;
    public UILabel oldPrice;
    public UILabel newPrice;
    public UILabel gunname;
    public static ShowPromotion instance;
    public Shop.ItemInfo promotionGun;
    List<Shop.ItemInfo> listMachineGun;

    string currentTime;
    string lastTime;

    private Quaternion qua;
    private Vector3 pos;
    private GameObject currentModel;
    private GameObject gunPrefab;

    void Awake()
    {
        instance = this;
    }

    void OnEnable()
    {

    }

    void Start()
    {
        // The first Update compares today's date with this stored value; any difference triggers a
        // reload and rebuild.
        lastTime = PlayerPrefs.GetString("lasttime", "1/1/1970");
        listMachineGun = InitData.instance.shopinfo.typelist.machinegun;
        if (currentModel == null)
        {
            CreateDynamicGun(InitData.instance.playerDatas.discount_gun);
        }
    }

    void CreateDynamicGun(int gunid)
    {
        // Id 0 means no promotion: the price is hidden and the button disabled. An id not found in
        // the list changes nothing.
        if (gunid == 0)
        {
            price.SetActive(false);
            this.gameObject.transform.GetComponent<UIButton>().enabled = false;
        }
        else
        {
            promotionGun = byIdSearchGun(gunid);
            if (promotionGun != null)
            {
                gunPrefab = Resources.Load("GunPic/" + promotionGun.sourceid) as GameObject;
                // The model gets a fixed position, tilt and 0.38 scale, sits beside gunname, and
                // is registered with TestClick.
                pos = new Vector3(-0.12f, -0.11f, 0f);
                qua = Quaternion.Euler(new Vector3(-50, -60, 0));
                currentModel = Instantiate(gunPrefab, pos, qua) as GameObject;
                currentModel.transform.localScale *= 0.38f;
                currentModel.transform.parent = gunname.gameObject.transform.parent;
                TestClick.instance.AddSpecialObj(currentModel);
                gunname.text = Language.getString(promotionGun.name);
                oldPrice.text = promotionGun.price + "";
                newPrice.text = promotionGun.disprice + "";
                // The coin icons show for costitem "coins" and the diamond icons for "cash"; any
                // other value hides all four.
                var dad = oldPrice.gameObject.transform.parent.parent;
                dad.Find("newprice/newcoinsicon").gameObject.SetActive(promotionGun.costitem == "coins");
                dad.Find("oldprice/oldcoinsicon").gameObject.SetActive(promotionGun.costitem == "coins");
                dad.Find("newprice/newdiamonds").gameObject.SetActive(promotionGun.costitem == "cash");
                dad.Find("oldprice/olddiamonds").gameObject.SetActive(promotionGun.costitem == "cash");
                price.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Linear search that returns the first matching id, or null.
    /// </summary>
    public Shop.ItemInfo byIdSearchGun(int gunid)
    {

        for (int i = 0; i < listMachineGun.Count; i++)
        {
            if (listMachineGun[i].id == gunid)
            {
                return listMachineGun[i];
            }
        }
        return null;
    }

    void Update()
    {
        // ToShortDateString follows the current culture, so the comparison is against the same
        // format.
        currentTime = DateTime.Now.ToShortDateString().ToString();
        if (currentTime != lastTime)
        {
            lastTime = currentTime;
            InitData.instance.ReadPlayerData();
            if (currentModel)
            {
                Destroy(currentModel);
            }
            CreateDynamicGun(InitData.instance.playerDatas.discount_gun);
        }

        if (currentModel != null)
        {
            // Turns 0.4 degrees per frame around its own upward axis, so the speed follows the
            // frame rate.
            currentModel.transform.RotateAround(currentModel.transform.position, Vector3.up, 0.4f);
        }
    }
}
