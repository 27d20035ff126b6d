/*
 * Mouse look: yaw adds Mouse X to the current local yaw. Pitch is accumulated in rotationY,
 * clamped to minY..maxY and applied negated.
 */
using UnityEngine;

public class FPSCamCtrl : MonoBehaviour {
	
	private float rotationY = 0;
	public float sensitivityX = 1f;
	public float sensitivityY = 1f;
	public float minY = -60;
	public float maxY = 60;
	
	// Update is called once per frame
	void Update () {
		float rotationX = transform.localEulerAngles.y + Input.GetAxis("Mouse X") * sensitivityX;
		rotationY += Input.GetAxis("Mouse Y") * sensitivityY;
		rotationY = Mathf.Clamp(rotationY, minY, maxY);
		transform.localEulerAngles = new Vector3(-rotationY, rotationX, 0);
	}
}
