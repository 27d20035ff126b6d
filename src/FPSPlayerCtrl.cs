/*
 * Each frame, the horizontal and vertical axes are turned to world space, scaled by speed and
 * passed to SimpleMove.
 */
using UnityEngine;

public class FPSPlayerCtrl : MonoBehaviour {
	public float speed = 3.0F;
	private Vector3 moveVector;

	// Update is called once per frame
	void Update() {
		CharacterController controller = GetComponent<CharacterController>();
		moveVector = new Vector3(Input.GetAxis("Horizontal"), 0, Input.GetAxis("Vertical"));
		moveVector = transform.TransformDirection(moveVector);
		moveVector *= speed;
		controller.SimpleMove(moveVector);
	}
}
