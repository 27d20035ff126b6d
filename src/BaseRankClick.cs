/*
 * Opens the property view for a ranked gun that was clicked, using the clicked object's
 * RankGunInfo and the sprite name of its weaponpic child.
 */
using Fentedor.GameNetwork;
using UnityEngine;
public class BaseRankClick : MonoBehaviour
{
    protected void ClickWeapon(GameObject obj)
    {
        RankGunInfo data = obj.GetComponent<RankGunInfo>();
        string iconPartName = obj.transform.Find("weaponpic").GetComponent<UISprite>().spriteName;
        var gun = data.ToGun();
        WeaponUtils.ShowGunProps(gun,false,null,false,iconPartName);
    }
}
