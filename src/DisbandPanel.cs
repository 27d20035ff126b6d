/*
 * Confirmation dialog for disbanding. Each time it is enabled it finds the three buttons and
 * routes them to one handler. That handler calls GuildManager.Disband only for confirm and hides
 * the dialog for every button.
 */
using UnityEngine;
using Fentedor.Guild;
using UnityEngine.Events;

public class DisbandPanel : MonoBehaviour {

    private GameObject m_Confirm_btn;
    private GameObject m_Cancel_btn;
    private GameObject m_Close_btn;



    void OnEnable() {
        InitComponent();
    }

    private void InitComponent() {
        m_Confirm_btn = transform.FindChild("buttom/confirm").gameObject;
        m_Cancel_btn = transform.FindChild("buttom/cancel").gameObject;
        m_Close_btn = transform.FindChild("top/close").gameObject;

        // Assigning onClick replaces any earlier delegate, so enabling the panel again does not
        // stack handlers.
        UIEventListener.Get(m_Confirm_btn).onClick = CallbackFunc;

        UIEventListener.Get(m_Cancel_btn).onClick = CallbackFunc;

        UIEventListener.Get(m_Close_btn).onClick = CallbackFunc;
    }

    private void CallbackFunc(GameObject go) {


        if (go.name.Equals("confirm")) {

            GuildManager.GetInstance().Disband();

        }

        gameObject.SetActive(false);
    }
}
