/*
 * Fills one shop item row with the localized name, the weapon and quality sprites, and the price
 * and currency icon. It then shows or hides each control according to the ShowWeapon.Flag passed
 * in.
 */
using UnityEngine;
using LitJson;

public class Info : MonoBehaviour
{
    public  UISprite gunicon;
    public  UISprite qualityicon;
    public UnityEngine.GameObject equipObj;
    public UnityEngine.GameObject equippedObj;
    public UnityEngine.GameObject strengthObj;
    public UnityEngine.GameObject diamondsObj;
    public UnityEngine.GameObject priceObj;
    public UnityEngine.GameObject buyObj;

    public string quality2Pic(string id)
    {
        // Quality ids "0" to "3" each map to their own frame sprite. Any other id, including null,
        // gets the same frame as "3".
        if (id == "0")
        {
            return "XG_l";
        }
        else if (id == "1")
        {
            return "XG_b";
        }
        else if (id == "2")
        {
            return "XG_p";
        }
        else if (id == "3")
        {
            return "XG_g";
        }
        return "XG_g";
    }

    public void SetInfo(Shop.ItemInfo data, ShowWeapon.Flag f)
    {
        transform.Find("Label").gameObject.GetComponent<UILabel>().text = Language.getString(data.name);
        gunicon.spriteName = data.sourceid;
        qualityicon.spriteName = quality2Pic(data.quality);
        priceObj.GetComponent<UILabel>().text = data.price + string.Empty;
        // Only the exact string coins shows the coin icon, and every other cost item shows the
        // other currency icon.
        if (data.costitem == "coins")
        {
            diamondsObj.GetComponent<UISprite>().spriteName = "RW_jinb";
        } else
        {
            diamondsObj.GetComponent<UISprite>().spriteName = "SC_d";

        }

        equipObj.SetActive(f.equip);
        equippedObj.SetActive(f.equipped);
        strengthObj.SetActive(f.strength);
        diamondsObj.SetActive(f.diamonds);
        priceObj.SetActive(f.price);
        buyObj.SetActive(f.buy);

    }
}
