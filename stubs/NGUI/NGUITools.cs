// Stand-in for NGUI's NGUITools helpers the game calls: AddChild (a copy of a prefab under a
// parent), FindCameraForLayer, and PlaySound (for UIPlaySound).
using UnityEngine;

public static class NGUITools
{
	// A copy of prefab under parent, at the parent's origin, unrotated, unscaled, on its layer.
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = parent != null
			? (GameObject)Object.Instantiate(prefab, parent.transform)
			: (GameObject)Object.Instantiate(prefab);
		if (parent != null)
		{
			Transform t = go.transform;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
			go.layer = parent.layer;
		}
		return go;
	}

	// Takes a game object out of its parent at once, so a grid laid out this frame leaves it out,
	// then destroys it.
	public static void Destroy(Object obj)
	{
		GameObject go = obj as GameObject;
		if (go != null) go.transform.parent = null;
		Object.Destroy(obj);
	}

	// The camera that draws the layer: a UI camera first, then any other.
	public static Camera FindCameraForLayer(int layer)
	{
		int mask = 1 << layer;
		foreach (UICamera ui in Object.FindObjectsOfType<UICamera>())
		{
			Camera cam = ui.GetComponent<Camera>();
			if (cam != null && (cam.cullingMask & mask) != 0) return cam;
		}
		foreach (Camera cam in Camera.allCameras)
			if ((cam.cullingMask & mask) != 0) return cam;
		return null;
	}

	// Plays the clip once where the listener is (or the main camera); null when nothing plays.
	public static AudioSource PlaySound(AudioClip clip, float volume)
	{
		if (clip == null || volume <= 0.01f) return null;
		AudioListener listener = Object.FindObjectOfType<AudioListener>();
		GameObject at = listener != null ? listener.gameObject : (Camera.main != null ? Camera.main.gameObject : null);
		if (at == null) return null;
		AudioSource source = at.GetComponents<AudioSource>().Length > 0 ? at.GetComponent<AudioSource>() : at.AddComponent<AudioSource>();
		source.PlayOneShot(clip, volume);
		return source;
	}
}

// Stand-in for NGUI's SpinWithMouse example script: dragging over the object turns the target
// about its up axis.
[StandIn]
public class SpinWithMouse : MonoBehaviour
{
	public Transform target { get; set; }
	public float speed = 1f;

	void OnDrag(Vector2 delta)
	{
		Transform t = target != null ? target : transform;
		t.localRotation = Quaternion.Euler(0f, -0.5f * delta.x * speed, 0f) * t.localRotation;
	}
}
