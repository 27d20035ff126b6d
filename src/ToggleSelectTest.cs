/*
 * At Start, gathers every UIToggle under the child named "toggles". Clicking the child named
 * "button" then sets each gathered toggle to false.
 */
using UnityEngine;

public class ToggleSelectTest : MonoBehaviour {
  
        UIToggle [] allToggles;
		// Use this for initialization
		void Start () {
  
            allToggles = transform.FindChild("toggles").GetComponentsInChildren<UIToggle>();
            DebugCustom.Log("start.." + allToggles.Length);

            // allToggles is filled before the handler is attached, so a click never finds the
            // array unset.
            UIEventListener.Get(transform.FindChild("button").gameObject).onClick = HandleCancelToggle;
		}
  
        void HandleCancelToggle(GameObject go)
        {
            foreach (UIToggle t in allToggles) {
                t.value = false;
            }
        }
		// Update is called once per frame
		void Update () {
  
		}
}
