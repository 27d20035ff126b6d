/*
 * A UI row for one stat: Awake looks up its child labels and icon by name, then SetValues fills
 * them and hides the upgrade label and icon when upvalue is zero.
 */
using UnityEngine;

public class Prop : MonoBehaviour {

    UILabel prop;
    UILabel UpValue;
    UILabel MaxValue;
    UILabel name;
    GameObject upIcon;
    private void Awake()
    {
        prop = transform.Find("value").GetComponent<UILabel>();
        UpValue = transform.Find("upvalue").GetComponent<UILabel>();
        MaxValue = transform.Find("maxValue").GetComponent<UILabel>();
        name = transform.Find("label").GetComponent<UILabel>();
        upIcon = transform.Find("upIcon").gameObject;
    }

    public void SetValues(string name, float prop, int upvalue, float max)
    {
        // Whole numbers print without decimals, others with one place, e.g. 3 shows "3" and 2.4
        // shows "2.4"; max uses the format picked from prop.
        bool b = isaInt(prop);
        string str = b ? "0" : "0.0";
        this.prop.text = prop.ToString(str);
        MaxValue.text = "Max:" + max.ToString(str);
        UpValue.text = upvalue.ToString();
        this.name.text = name;
        UpValue.enabled = upvalue != 0;
        upIcon.SetActive(upvalue != 0);

    }

    private bool isaInt(float num)
    {
        int xiaoshu = (int)num;
        return xiaoshu == num;
    }
}
