/*
 * Shows the gun whose id is in the static _gunid: its name, its sprite, and the count from
 * WeaponUtils.GetSuiPain. The count is written into the label's "?" marker on enable and turned
 * back into "?" on disable.
 */
using UnityEngine;

public class SubWeapon : MonoBehaviour {

	public UILabel nameLabel;
	public UILabel numLabel;
	public UISprite gunSprite;
	public static int _gunid;
	private int chip_num;
		
		
        private void OnEnable()
        {
            Shop.ItemInfo gun = WeaponUtils.getItemInfo(_gunid);
            nameLabel.text = gun.name;
            string s = numLabel.text;
            chip_num = WeaponUtils.GetSuiPain(_gunid);
            // The label's own text is the template, so it must still hold "?" each time the panel
            // is enabled.
            numLabel.text = s.Replace("?", chip_num.ToString());
            gunSprite.spriteName = gun.sourceid;
        }

        private void OnDisable()
        {
            string s = numLabel.text;
            // This restores the "?" marker so the next OnEnable, possibly for another _gunid, can
            // fill it in again.
            s = s.Replace(chip_num.ToString(), "?");
            numLabel.text = s;
        }

        
}
