/*
 * Shows a weapon's stats before and after an activation or upgrade, driven by static fields the
 * caller sets before enabling the object. The mode comes from nowProps. Without it the view is an
 * activation and shows one column; with it, both columns and per-stat up arrows appear. OnDisable
 * clears both stat arrays, so each showing needs fresh data.
 */
using UnityEngine;

public class EvolUpUI : MonoBehaviour {
    public UILabel[] prevLabels;
    public UILabel[] nowLabels;

    const int EVOLUP = 0;
    const int ACTIVE = 1;
    

    public static float[] previousProps;
    public static float[] nowProps;
    public static string spriteName;
    public static bool NeedTitle;
    public static string gunName;

    public GameObject[] up_sprite;
    public UISprite gun;
    public UILabel title;    
    public UILabel name;
    public Transform left;
    public GameObject right;
    public GameObject arrow;
    /// <summary>
    /// Sentinel meaning the left column's original x has not been recorded yet. The first call with
    /// data stores it.
    /// </summary>
    float standardX = int.MaxValue;
    void OnEnable() {
        SetView();
    }

    void SetView() {
        int mode = getMode();
        SetViewWithData(prevLabels, previousProps, mode);
        SetViewWithData(nowLabels, nowProps, mode);
        SetUps(mode);
        SetGunPhoto();
        SetTitle(mode);
    }

    void SetTitle(int mode) {
        if (NeedTitle == false) {
            title.text = Language.getString("枪械信息");
        }else {
            title.text = mode == ACTIVE ? Language.getString("激活成功") : Language.getString("进阶成功");
        }
        name.text = gunName;
    }

    void SetViewWithData(UILabel[] labels, float[] datas,int mode) {
        if (mode == ACTIVE && datas == null) {
            right.SetActive(false);
            return;
        }
        if (datas != null) {
            Vector3 tmp = left.localPosition;
            if (standardX == int.MaxValue) {
                standardX = tmp.x;
            }
            // Activation centres the single column at x 0, and upgrade puts it back at the
            // recorded x.
            tmp.x = mode == ACTIVE ? 0 : standardX;
            left.localPosition = tmp;
        }
        if (mode == EVOLUP) {
            right.SetActive(true);
        }
        for (int a = 0; a < datas.Length; a++) {
            // Stat index 4 is printed with two decimals, so 0.5 shows as 0.50. Other stats use the
            // default format.
            if (a == 4) {
                labels[a].text = datas[a].ToString("0.00");
            }else {
                labels[a].text = datas[a].ToString();
            }
        }
    }

    int getMode() {
        if (nowProps == null) {
            return ACTIVE;
        }else {
            return EVOLUP;
        }
    }

    void SetGunPhoto() {
        gun.spriteName = EvolUpUI.spriteName;
    }
    
    void SetUps(int mode) {
        if (mode == ACTIVE) {
            arrow.SetActive(false);
        }else {
            arrow.SetActive(true);
            for (int a = 0; a < previousProps.Length; a++) {
                // A rise counts as an improvement for every stat except index 4, where a drop
                // does. For example, previous 0.8 and now 0.6 shows that arrow. The label turns
                // green exactly when its arrow is shown.
                if (a != 4) {
                    up_sprite[a].gameObject.SetActive(nowProps[a] - previousProps[a] > 0);
                }else {
                    up_sprite[a].gameObject.SetActive(nowProps[a] - previousProps[a] < 0);
                }
                nowLabels[a].color = up_sprite[a].gameObject.activeSelf ? Color.green : Color.white;
            }
        }
    }
	
    void OnDisable () {
        previousProps = null;
        nowProps = null;
    }

    public void Close() {
        gameObject.SetActive(false);
        EventManager.SendEvent("EvolupClose",false);
    }
}
