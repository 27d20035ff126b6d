/*
 * Singleton confirm dialog. ShowDialog stores the OK and cancel callbacks, sets the message and
 * opens the panel. The button handlers only invoke the stored callbacks and never hide the dialog,
 * so closing is left to Hide.
 */
using UnityEngine;

public class DialogManager : MonoBehaviour
{
    private UILabel mainInfo;

    private UIButton cancel;

    private UIButton ok;

    private UILabel LabelOk;

    private UILabel LabelCancel;

    public GameObject dialog;

    public GameObject mask;

    private Method cancelEvent;

    private Method okEvent;

    public static DialogManager Instance;

    /// <summary>
    /// Activates the dialog and mask, caches the components with their localized button labels,
    /// then deactivates the whole object until ShowDialog is called.
    /// </summary>
    void Awake()
    {
        Instance = this;
        ActiveSelf();
        InitComponent();
        Hide();
    }

    private void ActiveSelf()
    {
        dialog.SetActive(true);
        mask.SetActive(true);
    }

    public void ShowDialog(string mainText, Method okevent, Method cancelevent)
    {
        cancelEvent = cancelevent;
        okEvent = okevent;
        mainInfo.text = mainText;
        gameObject.ActivateMenu(null, iTween.EaseType.punch);
    }

    private void InitComponent()
    {
        mainInfo = transform.Find("Dialog/Info").GetComponent<UILabel>();
        cancel = transform.Find("Dialog/Cancel").GetComponent<UIButton>();
        ok = transform.Find("Dialog/Sure").GetComponent<UIButton>();
        LabelOk = ok.GetComponentInChildren<UILabel>();
        LabelCancel = cancel.GetComponentInChildren<UILabel>();
        LabelOk.text = Language.getString("确定");
        LabelCancel.text = Language.getString("取消");
    }

    public void CancelClicked()
    {
        if (cancelEvent != null)
        {
            cancelEvent();
        }
    }

    public void OKClicked()
    {
        if (okEvent != null)
        {
            okEvent();
        }
    }

    /// <summary>
    /// Close reuses the cancel callback.
    /// </summary>
    public void CloseClicked()
    {
        if (cancelEvent != null)
        {
            cancelEvent();
        }
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Parameterless callback type for the two buttons.
    /// </summary>
    public delegate void Method();
}
