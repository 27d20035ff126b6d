/*
 * Moves the camera onto a target transform, either at once or by easing step by step, then
 * optionally waits, calls back and starts following a target at a fixed offset.
 */
using UnityEngine;
using System.Collections;

public class CameraController : MonoBehaviour
{
	public void SetPosition(Transform targetPos)
	{
		transform.position = targetPos.position;
		transform.rotation = targetPos.rotation;
	}

	public void CrossFadePosition(Transform trans, Callback method = null, float speed = 0.2f , float timer = 0)
	{
		StartCoroutine(AdjustCamera(trans, method, speed, timer));
	}
	
	IEnumerator AdjustCamera(Transform targetPos, Callback method = null, float speed = 0.2f , float timer = 0)
	{
		while(true)
		{
			// Each 0.02 s step covers the fraction speed of the remaining gap, e.g. 10 units at
			// 0.2 leaves 8, then 6.4.
			transform.position = Vector3.Lerp(transform.position, targetPos.position, speed);
			transform.rotation = Quaternion.Lerp(transform.rotation, targetPos.rotation, speed);

			float distance = Vector3.Distance(transform.position,targetPos.position);
			float angle = Quaternion.Angle(transform.rotation, targetPos.rotation);
			
			if(distance < 0.1f && angle < 2f)
			{
				if(timer != 0){
					yield return new WaitForSeconds(timer);
				}
				if(method != null){
					method();
				}
				// Any finished ease turns following on while a target is stored, including eases
				// started by CrossFadePosition.
				if(target != null){
					follow = true;
				}
				break;
			}
			yield return new WaitForSeconds(0.02f);
		}
	}

	Transform target;

	Vector3 offset;

	bool follow;

	public void FollowTarget(Transform startpos, Transform targetpos, Callback method, float speed = 0.2f)
	{
		target = targetpos;
		// The offset is measured at the start pose, so LateUpdate keeps that relative placement as
		// the target moves.
		offset = startpos.position - target.position;
		StartCoroutine(AdjustCamera(startpos, method, speed));	
	}

	public void FinishFollow()
	{
		follow = false;
		target = null;
	}

	public void LateUpdate()
	{
		if(follow && target.gameObject != null)
		{
			transform.position = target.position + offset;
		}
	}
}
