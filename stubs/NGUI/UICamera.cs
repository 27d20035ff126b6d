// Stand-in for NGUI's UICamera: the UI's event source. There is no screen to hit-test, so a touch
// comes in through Notify (the host's "click" does that), which delivers the event as a finger on
// the object would: nothing reaches an inactive object or one whose button/collider is switched off.
using System.Linq;
using UnityEngine;

[RequireComponent(typeof(Camera))]
[StandIn]
public class UICamera : MonoBehaviour
{
	public static Vector2 lastTouchPosition;
	// The object the pointer last touched.
	public static GameObject hoveredObject;
	// The object the last click selected (an input keeps the focus until another object is clicked).
	public static GameObject selectedObject;
	static Vector3 mLastMouse;
	static int mNotifying;

	// The camera of the UI: the UICamera's camera, else the main camera.
	public static Camera currentCamera
	{
		get
		{
			UICamera ui = FindObjectOfType<UICamera>();
			return ui != null ? ui.GetComponent<Camera>() : Camera.main;
		}
	}

	// The pointer's screen position follows the mouse the host feeds.
	void Update()
	{
		if (Input.mousePosition == mLastMouse) return;
		mLastMouse = Input.mousePosition;
		lastTouchPosition = Input.mousePosition;
	}

	// Whether a touch at the screen position lands on the UI. Without layout there is nothing to
	// hit-test, so only the object the pointer rests on (hoveredObject) counts as hit.
	public static bool Raycast(Vector3 inPos)
	{
		return hoveredObject != null && hoveredObject.activeInHierarchy && Touchable(hoveredObject);
	}

	// A switched-off button and an object whose colliders are all off can't be touched.
	static bool Touchable(GameObject go)
	{
		if (go.GetComponents<UIButton>().Any(b => !b.colliderEnabled)) return false;
		Collider[] cols = go.GetComponents<Collider>();
		return cols.Length == 0 || cols.Any(c => c.enabled);
	}

	// Delivers an event (OnClick, OnPress(bool), OnSelect(bool), ...) to all scripts of the object,
	// among them its UIButton (onClick), UIToggle, UIEventListener, UIPlaySound and ClickDelegate.
	public static void Notify(GameObject go, string funcName, object obj)
	{
		if (go == null || !go.activeInHierarchy || mNotifying > 10 || !Touchable(go)) return;
		if (funcName == "OnClick" || funcName == "OnPress") hoveredObject = go;
		mNotifying++;
		try
		{
			// A touch selects what it lands on: the object selected before hears OnSelect(false).
			if (funcName == "OnClick" && selectedObject != go)
			{
				GameObject before = selectedObject;
				selectedObject = go;
				if (before != null) before.SendMessage("OnSelect", false, SendMessageOptions.DontRequireReceiver);
				go.SendMessage("OnSelect", true, SendMessageOptions.DontRequireReceiver);
			}
			go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
		}
		finally { mNotifying--; }
	}
}
