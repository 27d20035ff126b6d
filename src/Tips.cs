/*
 * Shows a short floating message. Each read of instance spawns a new TipsPanel prefab, ShowTips
 * sets its label from plain text or from a translated error code, and a coroutine moves the label
 * upward and then destroys the panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Tips : MonoBehaviour
{
    public UILabel tiptext;
    private float timer;
    private Vector3 direction=Vector3.up;
    private float speed=1.5f;
    public static Tips Instance;
    private Transform tiptransform;


    /// <summary>
    /// Every read creates another panel and replaces Instance, so keep the returned object instead
    /// of reading this twice.
    /// </summary>
    public static Tips instance
    {
        get
        {
            GameObject go = Instantiate(Resources.Load("Prefabs/TipsPanel")) as GameObject;
            Instance=go.GetComponent<Tips>();
            return Instance;
        }
           
    }

    public void ShowTips(string errortext)
    {
        if (!tiptext)
        {
            tiptext = GetComponentInChildren<UILabel>();
        }
        tiptext.text = errortext;
        StartCoroutine(TipMode());
    }

    private Dictionary<int, string> ErrorData = null;

    public void ShowTips(int ErrorCode)
    {
        if (ErrorData == null)
        {
            ErrorData = InitData.instance.ErrorDatas;
        }
        if (!tiptext)
        {
            tiptext = GetComponentInChildren<UILabel>();
        }
        tiptext.text = getErrorInfo(ErrorCode);
        StartCoroutine(TipMode());
    }

    private string getErrorInfo(int errorCode)
    {
        // Codes not found in ErrorDatas show "Error".
        return ErrorData.ContainsKey(errorCode)?Language.getString(ErrorData[errorCode]):"Error";
    }

    IEnumerator TipMode()
    {
        tiptext.gameObject.SetActive(true);
        if (!tiptransform)
        {
            tiptransform = tiptext.gameObject.transform;
        }
        // Moves 1.5 local units each frame for about 1.2 seconds, so the distance travelled
        // depends on frame rate. The timer is never reset, and the panel is destroyed at the end,
        // so one panel shows one tip.
        while (timer < 1.2f)
        {
            tiptransform.localPosition += direction*speed;
            timer += Time.deltaTime;
            yield return null;
        }
        Destroy(gameObject);
    }


}
