/*
 * Shows a gift goods item for trial. Init turns the id into a goods entry and picks gun or prop
 * mode, and then Unity's Start looks up any cameras left unset, wires the mask and try button to
 * close the panel, and fills in the view. In gun mode a rotating model is placed at the UI anchor
 * and the stats and grade labels are filled. Closing removes the model, fires HandleClose once and
 * destroys the panel.
 */
using UnityEngine;
using static Shop;
using System.Collections.Generic;

public class GiftShowPanel : AskBuyParent
{
	private const int TRY_GUN          = 0;
	private const int TRY_PROP         = 1;

    [HideInInspector]
    public int gid;

    public Camera _weaponCam;
    public Camera _uiCam;

    public UILabel[] _features;

    public UILabel _title;

    public Transform uipos;
    public UILabel level;

    public GameObject _mainPart;
    GameObject gun = null;    
    float timer=0f;
    bool StartCountTime;

    //试用道具的父物体
    public GameObject _tryPropPart;
    //道具的小图片
    public UISprite _propPic;
    //道具的描述
    public UILabel _propDesc;
    //使用枪械的父物体
    public GameObject _gunPart;

    /// <summary>
    /// Static, so it keeps the value from the last panel until the next Init. An item whose type
    /// is not 2 is shown as an item.
    /// </summary>
    static int currTry = -1;
    Shop.ItemInfo sii;
    GoodsItem item;
	public UnityEngine.Events.UnityAction HandleClose;
    private static Dictionary<string, int> nm;

	/// <summary>
	/// Must run before Start, because Start reads the mode that Init stores.
	/// </summary>
	public void Init( int id )
	{
		gid = id;
		InitGoodInfo();
	}

    void InitGoodInfo()
    {
        item = GoodsItemUtils.GetItemById(gid);//根据商品ID查找商品信息

		if ( item.type == 2 ) {
            //武器 
            currTry = TRY_GUN;
        } else {
            //道具 
            currTry = TRY_PROP;
        }
    }
    // Use this for initialization
    void Start()
    {
        // Falls back to scene lookups only when no camera was assigned in the Inspector.
        if (_weaponCam == null)
        {
            _weaponCam = GameObject.Find("WeaponCamera").GetComponent<Camera>();
        }
        if (_uiCam == null)
        {
            _uiCam = FindObjectOfType<UICamera>().GetComponent<Camera>();
        }
        UIEventListener.Get(transform.Find("controls/Mask").gameObject).onClick = HideThePanel;
        UIEventListener.Get(transform.Find("controls/Background/BtnTry").gameObject).onClick = HideThePanel;

        ShowGun3DModel();

		if ( currTry == TRY_GUN ) {
			ShowGunProperty();
	        ShowGunQuality();
		}
    }

    void HideThePanel(GameObject go)
    {
        DisableThePanel();
        // Unity defers Destroy to the end of the frame, so this check still runs after
        // DisableThePanel. The event is reported only for the item whose info id is 6.
        if (sii != null)
        {
            if (sii.id == 6)
            {
                GameEventReport.ReportEvent("1gun");
            }
        }
    }
    void DisableThePanel()
    {
        _mainPart.SetActive(false);
        // The model was instantiated without a parent, so destroying the panel does not remove it
        // and it has to be destroyed here.
        if (gun != null)
        {
            Destroy(gun);
            gun = null;
        }
        
        // Cleared after the call so that a second close does not fire it again.
        if ( HandleClose != null ) {
        	HandleClose();
        	HandleClose = null;
        }
        
        Destroy(this.gameObject);
    }

    //显示一把枪
    void ShowGun3DModel()
    {
		if ( currTry == TRY_GUN ) {
            sii = WeaponUtils.getItemInfo( gid );
			//隐藏道具的界面
			_tryPropPart.SetActive(false);
            // Maps the UI anchor's position through the UI and weapon cameras into the world
            // position where the model is placed.
            Vector3 pos = WeaponUtils.UI2World(_uiCam, _weaponCam, uipos.position);
			if ( sii != null ) {
                Quaternion q = Quaternion.Euler(new Vector3(0, -90, 0));
                gun = MonoBehaviour.Instantiate(Resources.Load("GunPic/" + sii.sourceid), pos, q) as GameObject;
	            AutoRotate ar = gun.AddComponent<AutoRotate>();
	            ar._world = true;

                _title.text = sii.name;
			}
		} else if ( currTry == TRY_PROP && item != null ) {//展示一个道具的试用界面
            // Reached only when the goods entry was found. The gun part is hidden and the
            // description goes into the prop part's Label child.
            _title.text = item.name;
			//显示道具的界面
			_tryPropPart.SetActive(true);
            //把枪相关的界面切换
            _gunPart.SetActive(false);
			_tryPropPart.transform.FindChild("Label").GetComponent<UILabel>().text = item.desc;
        }
    }

    /// <summary>
    /// Maps quality codes to letter grades: "1" gives C, "2" gives B, "3" gives A, and any other
    /// value, null included, falls through to S.
    /// </summary>
    string qua2Name(string quality)
    {
        switch ( quality ) {
        case "1":
            return "C";
        case "2":
            return "B";
        case "3":
            return "A";
        default:
            return "S";
        }
    }
    void ShowGunProperty()
    {
        // Builds a fresh level-1, jie-0 gun for this id and converts it, so the labels show base
        // stats rather than any owned gun's upgrades.
        PlayerData.Gun g = new PlayerData.Gun();
        g.id = gid;
        g.lv = 1;
        g.jie = 0;
        WeaponConfig.Weapon w = new WeaponConfig.Weapon();
        WeaponUtils.GunToWeapon(g, w);

        float tgunfire = (float)w.getTotalFire( InitData.instance.wconfigs.gunmax );
        // _features needs at least five labels. The fire value comes from getTotalFire measured
        // against the configured gunmax.
        _features[0].text = Language.getString( "火力" ) + ": " + tgunfire;
        _features[1].text = Language.getString( "伤害" ) + ": " + w.atk;
        _features[2].text = Language.getString( "射速" ) + ": " + w.spd;
        _features[3].text = Language.getString( "弹夹" ) + ": " + w.clip;
        _features[4].text = Language.getString( "换弹" ) + ": " + w.load;
    }

    void ShowGunQuality()
    {
        // Reads the sii that ShowGun3DModel loaded, so this must run after it.
        level.text = qua2Name( sii.quality ) + Language.getString( "级" );
    }
}
