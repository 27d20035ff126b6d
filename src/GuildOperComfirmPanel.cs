/*
 * A general confirm dialog. A caller passes text and optional sure and cancel callbacks to Show.
 * Either button runs its callback, if there is one, then hides the panel.
 */
using UnityEngine;
using UnityEngine.Events;

public class GuildOperComfirmPanel : MonoBehaviour
{



    private UILabel _lbContent;//界面表示内容
    private GameObject _buttonCancel;//取消
    private GameObject _buttonSure;//确认

    /// <summary>
    /// Both are replaced on each Show call, so a null argument clears an earlier callback.
    /// </summary>
    private UnityAction _sureUnityAction;
    private UnityAction _cancelUnityAction;


    void OnEnable()
    {
        InitComponent();
    }


    private void InitComponent()
    {
        _buttonSure = transform.FindChild("btnSure").gameObject;
        _buttonCancel = transform.FindChild("btnCancel").gameObject;
        _lbContent = transform.FindChild("content").GetComponent<UILabel>();
        //基础组件处理
        UIEventListener.Get(_buttonSure).onClick = HandlerSureOper;
        UIEventListener.Get(_buttonCancel).onClick = HandlerCancelOper;
    }


    /// <summary>
    /// 处理取消操作
    /// </summary>
    /// <param name="go"></param>
    private void HandlerCancelOper(GameObject go)
    {
        if (_cancelUnityAction != null)
        {
            // The callback runs while the panel is still active, and the panel is hidden after it.
            _cancelUnityAction();
        }
        CloseView();
    }

    /// <summary>
    /// 处理确认操作
    /// </summary>
    /// <param name="go"></param>
    private void HandlerSureOper(GameObject go)
    {
        if (_sureUnityAction != null)
        {
            _sureUnityAction();
        }
        CloseView();

    }

    private void CloseView()
    {
        gameObject.SetActive(false);

    }


    /// <summary>
    /// 初始化事件动作及提示内容
    /// </summary>
    /// <param name="txt"></param>
    /// <param name="sureAction"></param>
    /// <param name="cancelAction"></param>
    public void Show(string txt, UnityAction sureAction = null, UnityAction cancelAction = null)
    {

        // Null text keeps the previous content, while an empty string clears the label. Show
        // expects the panel to have been enabled already, because the label is found in OnEnable.
        if (txt != null)
        {
            _lbContent.text = txt;
        }
        _cancelUnityAction = cancelAction;
        _sureUnityAction = sureAction;
    }
}
