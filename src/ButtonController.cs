/*
 * Toggles an equipment list object on each click of this object, starting it hidden and tracking
 * its visibility in _isOpen.
 */
using UnityEngine;


[RequireComponent(typeof(BoxCollider))]
public class ButtonController : MonoBehaviour {
    public GameObject equipObj;//装备列表


    private bool _isOpen;

	void Start () {
        if (equipObj != null)
        {
            equipObj.SetActive(false);
        }
        UIEventListener.Get(gameObject).onClick = CallbackFunc;
    }
    /// <summary>
    /// 点击回调
    /// </summary>
    /// <param name="obj"></param>
    private void CallbackFunc(GameObject obj) {
        if (equipObj == null)
        {
            return;
        }
        // The first click shows the list, because _isOpen starts false.
        equipObj.SetActive(!_isOpen);
        _isOpen = !_isOpen;
    }
}
