/*
 * Plays the closing sequence of the success popup. One second after HandlerTweenSuccess it
 * reverses the TweenScale, and one second after that it hides the object.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 创建战盟成功弹框
/// </summary>
public class CreateSuccessPanel : MonoBehaviour {


    /// <summary>
    /// 执行动画
    /// </summary>
    public void HandlerTweenSuccess() {

        StartCoroutine(Wait(0));
    }

    private IEnumerator Wait(int end) {

        yield return new WaitForSeconds(1f);

        // The argument picks the stage: 0 reverses the tween and schedules stage 1, and 1 hides
        // the panel.
        if (end == 1) {
            CloseView();
        }
        else {
            PlayReverse();
        }
    }

    private void PlayReverse() {

        gameObject.GetComponent<TweenScale>().PlayReverse();

        StartCoroutine(Wait(1));
    }

    /// <summary>
    /// 关闭界面
    /// </summary>
    private void CloseView() {

        if (gameObject != null) {
            gameObject.SetActive(false);
        }

    }
}
