/*
 * Shows a pop-up next to the mouse with one equipment item's icon, name, level and non-zero stats,
 * plus an unload button that sends the item to the character model. InitComponent must run first:
 * it caches the child widgets and the stat row positions, and hides the panel. ShowItem fills and
 * places the panel. Holding the left mouse button anywhere outside the panel's own objects hides
 * it again.
 */
using UnityEngine;

using Fentedor.Define;
using Fentedor.Position;
using Fentedor.Equipment;

using Fentedor.Charater;

public class ItemPanel : MonoBehaviour {

	private GameObject ui_itemEquip;
	private GameObject ui_itemUnload;

	private UISprite ui_itemIcon;
	private UILabel ui_itemName;
	private UILabel ui_itemLevel;
	private UILabel ui_itemUseCH;
	private UILabel ui_itemUseLV;

	private UILabel ui_HP;
	private UILabel ui_ATK;
	private UILabel ui_DEF;
	private GameObject m_HpObj;
	private GameObject m_AtkObj;
	private GameObject m_DefObj;

	private YYEquipment m_Equipment;
	/// <summary>
	/// Original local positions of the hp, atk and def rows. They serve as three slots so that the
	/// stats shown are packed from the top.
	/// </summary>
	private Vector3[] m_Position = new Vector3[3];

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		// While the left button is held over nothing, or over any object not named itemPanel,
		// equip or unload, the panel is hidden.
		if (Input.GetMouseButton(0)) {
			if (UICamera.hoveredObject == null) {
				HideItemPanel();
			} else {
				if (UICamera.hoveredObject.name != "itemPanel"
				&& UICamera.hoveredObject.name != "equip"
				&& UICamera.hoveredObject.name != "unload") {
					HideItemPanel();
				}
			}
		}
	}

	public void InitComponent() {
		ui_itemUnload = transform.FindChild("unload").gameObject;

		ui_itemIcon = transform.FindChild("avatar/icon").GetComponent<UISprite>();
		ui_itemName = transform.FindChild("name").GetComponent<UILabel>();
		ui_itemLevel = transform.FindChild("level/value").GetComponent<UILabel>();
		ui_itemUseCH = transform.FindChild("useCharacter/Label").GetComponent<UILabel>();
		ui_itemUseLV = transform.FindChild("useLevel/Label").GetComponent<UILabel>();

		m_HpObj = transform.FindChild("property/hp").gameObject;
		m_Position[0] = m_HpObj.transform.localPosition;
		m_AtkObj = transform.FindChild("property/atk").gameObject;
		m_Position[1] = m_AtkObj.transform.localPosition;
		m_DefObj = transform.FindChild("property/def").gameObject;
		m_Position[2] = m_DefObj.transform.localPosition;

		UIEventListener.Get(ui_itemUnload).onClick = CallbackFunc;

		// The panel starts hidden until ShowItem positions it.
		GetComponent<UIPanel>().enabled = false;
	}

	public void ShowItem(YYEquipment equipment, bool v) {
		// Null input or an empty slot (m_Id 0) shows nothing and keeps the previous item.
		if (equipment == null || equipment.m_Id == 0) {
			return;
		}
		m_Equipment = equipment;

		ui_itemIcon.spriteName = m_Equipment.m_EqProperty.m_Icon;
		ui_itemName.text = m_Equipment.m_EqProperty.m_Name;
		ui_itemLevel.text = m_Equipment.m_Sl.ToString();
		ui_itemUseLV.text = "1";

		ClearPropertyCach();

		// Each stat above zero takes the next free slot. Example: hp 0, atk 12, def 4 puts atk in
		// slot 0 and def in slot 1, leaving no gap.
		int position = 0;

		if (m_Equipment.m_EqProperty.m_Hp > 0) {
			m_HpObj.SetActive(true);
			m_HpObj.transform.localPosition = m_Position[position++];
			m_HpObj.transform.FindChild("value").GetComponent<UILabel>().text = m_Equipment.m_EqProperty.m_Hp.ToString();
		}
		if (m_Equipment.m_EqProperty.m_Atk > 0) {
			m_AtkObj.SetActive(true);
			m_AtkObj.transform.localPosition = m_Position[position++];
			m_AtkObj.transform.FindChild("value").GetComponent<UILabel>().text = m_Equipment.m_EqProperty.m_Atk.ToString();
		}
		if (m_Equipment.m_EqProperty.m_Def > 0) {
			m_DefObj.SetActive(true);
			// This is the last row, so position is not advanced.
			m_DefObj.transform.localPosition = m_Position[position];
			m_DefObj.transform.FindChild("value").GetComponent<UILabel>().text = m_Equipment.m_EqProperty.m_Def.ToString();
		}

		SetPanelPosition();
		setButtonVisible(v);
	}

	public void HideItemPanel() {
		// Hiding moves the panel to screen point (-1000, -1000) and disables its UIPanel.
		YYPosition.setUIPosition(gameObject, new Vector2(-1000, -1000));
		GetComponent<UIPanel>().enabled = false;
	}

	public void setButtonVisible(bool v) {
		// Only the sprite and label are toggled, so the unload object itself stays active.
		ui_itemUnload.GetComponent<UISprite>().enabled = v;
		ui_itemUnload.GetComponentInChildren<UILabel>().enabled = v;
	}

	private void SetPanelPosition() { // 设置面板位置
		// Offsets are in screen pixels from the cursor and are applied before conversion to world
		// space.
		Vector2 endPos = new Vector2(Input.mousePosition.x + 245f, Input.mousePosition.y - 150f);
		YYPosition.setUIPosition(gameObject, endPos);
		GetComponent<UIPanel>().enabled = true;
	}

	private void CallbackFunc(GameObject obj) {
		// Chooses equip or unload by the clicked object's name, then always hides the panel.
		if (obj.name == "equip") {
			YYCharacterModel.GetInstance().Equip(m_Equipment);
		} else {
			YYCharacterModel.GetInstance().Unload(m_Equipment);
		}
		HideItemPanel();
	}

	private void ClearPropertyCach() {
		m_HpObj.SetActive(false);
		m_AtkObj.SetActive(false);
		m_DefObj.SetActive(false);
	}
}
