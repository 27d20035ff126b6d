/*
 * Builds the package screen's item grid and handles its two tabs. In the pack tab the player
 * selects and wears one item. In the recycle tab the player toggles items into a sale list, whose
 * coin total is shown and which is sold in one call. InitComponent must run first: it caches
 * children, sets level 1 and wires toggles and buttons. Tab switches and page turns end in
 * UpdatePackage, which rebuilds the grid from YYCharacterModel, keeping items whose star equals
 * the current package level. equipmentsArray and totalGolds hold the sale selection and are reset
 * on switching to the pack tab or changing level.
 */
using UnityEngine;
using System.Collections;

using Fentedor.Equipment;
using Fentedor.Charater;
using Fentedor.Define;
using Fentedor.Position;
using System.Collections.Generic;
using UnityEngine.Events;

using LitJson;

public class PackagePanel : MonoBehaviour {


	public enum PackageType {
		eEquipment,
		eUpgrade,
		eSale,
	}

	private GameObject ui_equipmentList;
	private GameObject ui_grid;

	private GameObject ui_wear;
	private GameObject ui_sale;
	private GameObject ui_saleReward;
	private GameObject buttonBack;

	public YYEquipment curEquipment;
	public YYItem curItem;

	public List<int> equipmentsArray;           // 装备最近索引
	public int totalGolds;                      // 出售装备总金额

	public UnityAction HandleHideAction;

	/// <summary>
	/// Matched against each item's m_EqProperty.m_Star in UpdatePackage, so one page holds one star
	/// tier.
	/// </summary>
	private int _packageLevel;
	private PackageType _packageType;

	public UIToggle[] topToggles;			// 背包类型toggle数组
	private GameObject[] ui_item;
	private bool _hasGuide;

	public void InitComponent() {
		ui_equipmentList = transform.FindChild("equipmentList").gameObject;
		ui_grid = transform.FindChild("equipmentList/Grid").gameObject;

		ui_wear = transform.FindChild("wear").gameObject;

		ui_sale = transform.FindChild("sale").gameObject;
		ui_saleReward = transform.FindChild("saleReward").gameObject;

		buttonBack = transform.FindChild("buttonBack").gameObject;

		_packageLevel = 1;
		ShowEquipmentWearOpers();

		equipmentsArray = new List<int>();

		int toggleCount = 2;
		topToggles = new UIToggle[toggleCount];
		UIToggle toggle1 = transform.FindChild("equipmentTabs/tabpack").GetComponent<UIToggle>();
		UIToggle toggle2 = transform.FindChild("equipmentTabs/tabrecyle").GetComponent<UIToggle>();

		topToggles.SetValue(toggle1, 0);
		topToggles.SetValue(toggle2, 1);

		// The pack tab is the one active at start.
		toggle1.startsActive = true;
		
		// onChange fires on both select and deselect, so each handler checks
		// UIToggle.current.value first.
		toggle1.onChange.Add(new EventDelegate(HandlerToggle1Select));
		toggle2.onChange.Add(new EventDelegate(HandlerToggle2Select));

		UIEventListener.Get(buttonBack).onClick = HandlerClick;

		UIEventListener.Get(ui_wear).onClick = HandlerWearClick;

		UIEventListener.Get(ui_sale).onClick = HandlerSaleClick;
	}

	private void HandlerSaleClick(GameObject go) {
		DoSaleSelectedEquipments();
	}

	private void HandlerWearClick(GameObject go) {
		DoWearSelectEquipment();
		// The guide advance is deferred one frame by the coroutine, so RunAllNext runs after this
		// click has been handled and the equip applied.
		StartCoroutine(WaitOneFrameDoNextGuide());
	}
	
	private IEnumerator WaitOneFrameDoNextGuide()
	{
		yield return null;
		CheckNextGuide();
	}
	
	private void CheckNextGuide()
	{
		GuiderManager.instance.RunAllNext(CharacterPanel.CNAME);
	}

	private void DoSaleSelectedEquipments() {
		// Acts only when items are selected. The model receives the list of m_No values, then the
		// local selection is emptied.
		if (equipmentsArray.Count > 0) {
			totalGolds = 0;
			UpdateSaleCoinUI();
			curItem = null;

			YYCharacterModel.GetInstance().SaleEquipmentCollect(equipmentsArray);
			equipmentsArray.Clear();
		}
	}

	private void DoWearSelectEquipment() {
		if (curEquipment != null) {
			// An item that cannot be equipped shows the tip for its star rating, but only for
			// stars above 1. A star-1 item shows nothing.
			if (curEquipment.CanEquip()) {
				YYCharacterModel.GetInstance().Equip(curEquipment);
			} else {
				if (curEquipment.m_EqProperty.m_Star > 1) {
					string str = CharacterPanel.descTipDic[curEquipment.m_EqProperty.m_Star];
					CommonUtils.ShowTips(str);
				}
			}
		}
	}

	private void HandlerToggle1Select() {
		if (UIToggle.current.value) {
			// Switching to the pack tab drops any sale selection and its coin total.
			totalGolds = 0;
			UpdateSaleCoinUI();
			equipmentsArray.Clear();

			SetPackageType(PackageType.eEquipment);
			ShowEquipmentWearOpers();

			UpdatePackage();
		}
	}

	private void HandlerToggle2Select() {
		if (UIToggle.current.value) {
			SetPackageType(PackageType.eSale);
			ShowEquipmentSaleOpers();

			UpdatePackage();
			// The sale button is enabled only while totalGolds is positive.
			UpdateSaleState();
		}
	}

	private void HandlerClick(GameObject go) {
		switch (go.name) {
		case "buttonBack":
			HidePackagePanel();
			break;
		}
	}

	private void HidePackagePanel() {
		// Deactivates the panel first, then notifies HandleHideAction if a listener is set.
		gameObject.SetActive(false);

		if (HandleHideAction != null) {
			HandleHideAction();
		}
	}

	// 刷新背包UI
	public void UpdatePackage() {
		// Grid children are destroyed and the selected-item details hidden before rebuilding.
		ClearPackage();
		HideEquipInfo();

		List<YYEquipment> list = new List<YYEquipment>();
		string path = YYFilePath.ITEM_PREFAB;
		bool hasEquip = false;
		// The pack and recycle tabs list the same equipments, and recycle only swaps in the sale
		// prefab. eUpgrade lists the character's own equipments instead.
		if (_packageType == PackageType.eEquipment) {
			list = YYCharacterModel.GetInstance().GetEquipments();
		} else if (_packageType == PackageType.eSale) {
			list = YYCharacterModel.GetInstance().GetEquipments();
			path = YYFilePath.ITEM_SALE_PREFAB;
		} else {
			list = YYCharacterModel.GetInstance().GetCharacterEquipments();
		}

		if (list != null) {
			bool b = false;
			foreach (YYEquipment eq in list) {
				// Empty entries (m_Id 0) and items of other star tiers are skipped.
				if (eq.m_Id != 0 && eq.m_EqProperty.m_Star == _packageLevel) {
					GameObject go = NGUITools.AddChild(ui_grid, (GameObject)Resources.Load(path));
					go.GetComponent<YYItem>().InitItem(eq);
					go.GetComponent<YYItem>().setType(_packageType);
					UIEventListener.Get(go).onClick = HandlerItemClick;
					hasEquip = true;

					// 点击第一个
					if (_packageType == PackageType.eEquipment && b == false) {
						b = true;
						HandlerItemClick(go);
						go.GetComponent<UIToggle>().value = true;
					}
				}
			}
			// After children are added, the grid is laid out again and the scroll view position
			// reset.
			ui_grid.GetComponent<UIGrid>().repositionNow = true;
			ui_equipmentList.GetComponent<UIScrollView>().ResetPosition();
		}

		// Wear or sale controls are shown only if at least one item was added.
		UpdateOperView(hasEquip);
	}

	private void UpdateOperView(bool hasEquip) {
		if (_packageType == PackageType.eEquipment) {
			ui_wear.SetActive(hasEquip);
		} else {
			ui_sale.SetActive(hasEquip);
			ui_saleReward.SetActive(hasEquip);
		}
	}

	private void HandlerItemClick(GameObject go) {
		// The clicked YYItem's equipData becomes the current equipment. In recycle mode the click
		// also moves the item in or out of the sale list through ShowEquipmentSaleInfo.
		curItem = go.GetComponent<YYItem>();
		curEquipment = curItem.equipData;

		if (_packageType == PackageType.eEquipment) {
			ShowEquipmentProperty();
			ShowEquipmentWearOpers();
		} else {
			ShowEquipmentProperty();
			ShowEquipmentSaleOpers();
			ShowEquipmentSaleInfo();
			UpdateSaleState();
		}
	}

	private void UpdateSaleState()  {
		ui_sale.GetComponent<UIButton>().isEnabled = totalGolds > 0;
	}

	public void ShowEquipmentSaleInfo() {
		if (curItem != null) {
			UIToggle temp = curItem.gameObject.GetComponent<UIToggle>();
			// The toggle's value already reflects this click, so on means add and off means
			// remove. Example: selecting items that sell for 30 and 50 gives 80, and deselecting
			// the 30 one leaves 50.
			if (temp.value) {
				equipmentsArray.Add(curEquipment.m_No);
				totalGolds += curEquipment.m_EqProperty.m_sellcoins;
			} else {
				equipmentsArray.Remove(curEquipment.m_No);
				totalGolds -= curEquipment.m_EqProperty.m_sellcoins;
			}
		} else {
			HideEquipInfo();
		}

		UpdateSaleCoinUI();
	}
	
	private void UpdateSaleCoinUI() {
		// The label is written only while the reward panel is active.
		if (ui_saleReward.activeSelf) {
			ui_saleReward.transform.FindChild("lbvalue").GetComponentInChildren<UILabel>().text = ""+totalGolds;
		}
	}

	private void HideEquipInfo() {
		transform.FindChild("selectEquipment").gameObject.SetActive(false);
		transform.FindChild("property").gameObject.SetActive(false);
	}

	private void ShowEquipmentSaleOpers() {
		ui_sale.SetActive(true);
		ui_saleReward.SetActive(true);
		ui_wear.SetActive(false);
	}

	private void ShowEquipmentWearOpers () {
		ui_sale.SetActive(false);
		ui_saleReward.SetActive(false);
		ui_wear.SetActive(true);
	}

	private void ShowEquipmentProperty() {
		ShowEquipIcon(curEquipment);

		RefreshRoleCurrentEquip();
	}

	public void RefreshRoleCurrentEquip() {
		// Builds stat snapshots for the current level, the next level, and the maximum level of a
		// fresh copy of the item. These feed the stat rows and the fire row.
		CharacterPanel.EquipInfo eqOrign = GetEquipmentByLv(curEquipment, curEquipment.m_Sl);
		CharacterPanel.EquipInfo eqNext = GetEquipmentByLv(curEquipment, curEquipment.m_Sl + 1);
		
		CharacterPanel.EquipInfo eqMax = GetEquipmentByLv(ToZeroLv(curEquipment), EquipmentConfig.MAX_LEVEL);
		
		ShowEquipmentCompare(eqOrign, eqNext, eqMax);
		ShowEquipmentFire(eqOrign, eqNext, eqMax);

	}

	private YYEquipment ToZeroLv(YYEquipment eqInfo) {
		// A new YYEquipment with the same m_Id and zeros for the other two constructor arguments.
		// The passed item is left unchanged.
		YYEquipment zeroEqInfo = new YYEquipment(eqInfo.m_Id, 0, 0);
		return zeroEqInfo;
	}

	// 根据lv获取装备
	private CharacterPanel.EquipInfo GetEquipmentByLv(YYEquipment eqInfo, int lv) {
		// The level is raised by one before being capped at EquipmentConfig.MAX_LEVEL. Example:
		// m_Sl 3 is parsed at 4 and its next level at 5. Once the raised value passes MAX_LEVEL,
		// both snapshots are parsed at MAX_LEVEL.
		lv++;
		if (lv > EquipmentConfig.MAX_LEVEL) {
			lv = EquipmentConfig.MAX_LEVEL;
		}
		CharacterPanel.EquipInfo eq = new CharacterPanel.EquipInfo();
		eq.ParseFromEquip(eqInfo, lv);
		return eq;
	}

	private void ShowEquipmentCompare(CharacterPanel.EquipInfo eq1, CharacterPanel.EquipInfo eq2, CharacterPanel.EquipInfo eqMx = null) {
		transform.FindChild("property").gameObject.SetActive(true);

		string[] panelArr = { "atk", "def", "hp" };
		string[] attArr = { "伤害:", "防御:", "血量:" };
		int[] eqArr1 = { eq1.m_Atk, eq1.m_Def, eq1.m_Hp };
		int[] eqArrMx = { eqMx.m_Atk, eqMx.m_Def, eqMx.m_Hp };
		int length = panelArr.Length;
		int[] eqArr2 = { eq2.m_Atk - eq1.m_Atk, eq2.m_Def - eq1.m_Def, eq2.m_Hp - eq1.m_Hp };
		bool[] isBigger = { eqArr2[0] > 0, eqArr2[1] > 0, eqArr2[2] > 0 };
		int index = 0;

		// Each pass hides row i, then, if stat i is non-zero, writes it into the next free row,
		// panelArr[index]. Non-zero stats are thus packed upward. Example: atk 0, def 7, hp 20
		// puts def in the atk row and hp in the def row, and leaves the hp row hidden.
		for (int i = 0; i < length; i++) {
			// 切换装备时，隐藏上次倒读的两个属性值
			transform.FindChild("property/" + panelArr[i]).gameObject.SetActive(false);

			// 显示属性
			if (eqArr1[i] != 0) {
				transform.FindChild("property/" + panelArr[index]).gameObject.SetActive(true);
				transform.FindChild("property/" + panelArr[index] + "/name").GetComponent<UILabel>().text = Language.getString(attArr[i]);
				transform.FindChild("property/" + panelArr[index] + "/value").GetComponent<UILabel>().text = eqArr1[i] + "";
				index++;
			}

			// 装备属性随强化等级增长暂未开放，将装备属性增长值暂时屏蔽掉
			if (index < length) {
				transform.FindChild("property/" + panelArr[index] + "/iconUp").gameObject.SetActive(false);
				transform.FindChild("property/" + panelArr[index] + "/lbNextValue").gameObject.SetActive(false);
				transform.FindChild("property/" + panelArr[index] + "/lbmx").gameObject.SetActive(false);
				transform.FindChild("property/" + panelArr[index] + "/lbMaxValue").gameObject.SetActive(false);
			}
		}

	}

	private void ShowEquipIcon(YYEquipment eq) {
		transform.FindChild("selectEquipment").gameObject.SetActive(true);

		transform.FindChild("selectEquipment/icon").GetComponent<UISprite>().spriteName = eq.m_EqProperty.m_Icon;
		transform.FindChild("selectEquipment/lbName").GetComponent<UILabel>().text = Language.getString(eq.m_EqProperty.m_Name);
		transform.FindChild("selectEquipment/lbLv").GetComponent<UILabel>().text = Language.getString("Lv.") + eq.m_Sl;
	}

	private void ShowEquipmentFire(CharacterPanel.EquipInfo eqOrign, CharacterPanel.EquipInfo eqNext, CharacterPanel.EquipInfo eqMax) {
		// The fire row always shows the current-level value, with its growth widgets hidden.
		transform.FindChild("property/fire/name").GetComponent<UILabel>().text = Language.getString("火力:");
		transform.FindChild("property/fire/value").GetComponent<UILabel>().text = eqOrign.m_fire + "";

		transform.FindChild("property/fire/iconUp").gameObject.SetActive(false);
		transform.FindChild("property/fire/lbNextValue").gameObject.SetActive(false);
		transform.FindChild("property/fire/lbmx").gameObject.SetActive(false);
		transform.FindChild("property/fire/lbMaxValue").gameObject.SetActive(false);
	}

	/// <summary>
	/// Clears the sale selection, stores packageLevel as given rather than adding it to the current
	/// level, and rebuilds the grid.
	/// </summary>
	public void SelectPackage(int packageLevel) {
		totalGolds = 0;
		UpdateSaleCoinUI();
		equipmentsArray.Clear();
		SetPackageLevel(packageLevel);
		UpdatePackage();
	}

	private void ClearPackage() {
		if (ui_grid != null) {
			for (int i = 0; i < ui_grid.transform.childCount; ++i) {
				// Object.Destroy takes effect at the end of the frame, so childCount and the child
				// indices stay stable during this loop.
				Object.Destroy(ui_grid.transform.GetChild(i).gameObject);
				ui_grid.GetComponent<UIGrid>().repositionNow = true;
			}
		}
	}

	public void SetPackageType(PackageType type) {
		this._packageType = type;
	}

	public int GetPackageLevel() {
		// The equipment guide reads this to pick the matching equipment row.
		return this._packageLevel;
	}

	public void SetPackageLevel(int packageLevel) {
		this._packageLevel = packageLevel;
	}
}
