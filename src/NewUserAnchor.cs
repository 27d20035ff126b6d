using UnityEngine;

/// <summary>
/// Moves this object onto the target once, in the first LateUpdate after a target is set, keeping
/// its own z.
/// </summary>
public class NewUserAnchor : MonoBehaviour
{
	Transform target;
	bool mAnchored = false;
	// Use this for initialization
	void Start ()
	{
	
	}
	
	public void SetAnchorTarget(Transform target)
	{
		this.target = target;
		// Clearing the flag lets a new target be snapped to again.
		mAnchored = false;
	}
	
	// Update is called once per frame
	void LateUpdate()
	{
		if (target != null && !mAnchored)
		{
			Vector3 pos = target.position;
			pos.z = transform.position.z;
			transform.position = pos;
			mAnchored = true;
		}
	}
}
