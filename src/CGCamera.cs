/*
 * Moves this object from StartPos to EndPos with a tween built at Start, and each LateUpdate turns
 * it to face LookAtTarget when one is set.
 */
using UnityEngine;

public class CGCamera : MonoBehaviour
{
		Transform m_MoveTo;
		TweenPosition m_twPosition;
		public Transform StartPos;
		public Transform EndPos;
		public Transform LookAtTarget;
		[Range(1f,10f)]
		public float smooth;
		int factor = 5;
		public UITweener.Style playModel = UITweener.Style.Once;
		Vector3 vel = Vector3.zero;
	
		// Use this for initialization
		void Start () {
		m_twPosition = gameObject.AddComponent<TweenPosition>();
		m_twPosition.style = playModel;
		m_twPosition.from = StartPos.position;
		m_twPosition.to = EndPos.position;
		// Duration is smooth times 5, so the 1 to 10 range gives 5 to 50 seconds.
		m_twPosition.duration = smooth * factor;
		m_twPosition.delay = 1.0f;
		m_twPosition.Play();
		}
	
		// Update is called once per frame
		void Update () {
		
		}
		
		void LateUpdate()
		{
				Rotate (); 
		}
	
		void Rotate()
		{    
				if (LookAtTarget== null)
						return ;      
				transform.LookAt (LookAtTarget) ;
		}
	
	
}
