/*
 * Shows a shared loading overlay through static methods. The first Show loads the Waiting prefab,
 * instantiates it once, and caches the label named waitingTxt under the Loading child. Later calls
 * reuse that object. Hide only deactivates it, and a later Show reactivates it.
 */
using UnityEngine;

//显示加载的提示

public class WaitingTips : MonoBehaviour {
    private static GameObject m_TipsObj = null;

    private static UILabel m_Txt;

    /// <summary>
    /// The first call depends on the prefab being saved active, since only the reuse path calls
    /// SetActive(true). If the prefab cannot be loaded, nothing is shown and the next call tries
    /// again.
    /// </summary>
    public static void Show(string txt = "") {
        if (m_TipsObj == null) {
            GameObject prefab = (GameObject)Resources.Load("Prefabs/Common/Waiting");
            if (prefab != null) {
                m_TipsObj = Instantiate(prefab) as GameObject;
                
                // Only direct children are searched: first for Loading, then for waitingTxt inside
                // it. If either is missing, m_Txt stays null and the text is never set.
                foreach (Transform t in m_TipsObj.transform) {
                    if (t.gameObject.name == "Loading") {				
                        foreach(Transform tr in t){
                            if(tr.gameObject.name == "waitingTxt"){
                                m_Txt = tr.gameObject.GetComponent<UILabel>();
                                break;
                           }
                        }
                        break;			
                    }
                }
                if (m_Txt != null) {
                    m_Txt.text = txt;
                }
            }
        }
        else {
            if (m_Txt != null) {
                m_Txt.text = txt;
            }
            m_TipsObj.SetActive(true);
        }
    }
    /// <summary>
    /// Does nothing if Show has not created the overlay yet.
    /// </summary>
    public static void Hide() {
        if (m_TipsObj != null) {
            m_TipsObj.SetActive(false);    
        }
    } 
}
