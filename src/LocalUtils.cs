/*
 * Translates the text of every UILabel under this object, inactive ones included, using each
 * label's current text as the key. It then lets a SettingsHandler on the same object set its user
 * id.
 */
using UnityEngine;

public class LocalUtils : MonoBehaviour
{
    protected bool hasFinishLocalize = false;

    	
    virtual public void Start()
    {

        // Skipped while Language is not yet initialized, in which case Localize has to be called
        // later.
        if (!hasFinishLocalize && Language.hasInitialized)
        {
            Localize();
        }


        SettingsHandler settingHandler = GetComponent<SettingsHandler>();
        if (settingHandler)
        {
            settingHandler.InitUserId();
        }

    }


    /// <summary>
    /// 文本本地化.
    /// </summary>
    public void Localize()
    {
        UILabel[] labels = GetComponentsInChildren<UILabel>(true);
        foreach (UILabel label in labels)
        {
            string local = Language.getString(label.text);
            label.text = (local==null) ? label.text : local;
        }
        hasFinishLocalize = true;
    }
}
