/*
 * Plays a zombie animation chosen by BehaviourModel through Animator parameters set once at Start.
 * For Crawl, Walk and Run it also moves the object back and forth along MovePoint at Speed units
 * per second.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// 挂载在丧尸身上，控制丧尸动作
/// </summary>
[RequireComponent (typeof(Animator))]
public class ZombiBehaviour : MonoBehaviour {

	public enum ZombiModel
	{
		None,
		Idel,
		Walk,
		Run,
		Attake,
		Crawl,
		Death,
		Bite,
		Eat
	}

	public ZombiModel BehaviourModel;
	public Transform Target;
	public List<Transform> MovePoint = new List<Transform>();
	[Range(0.1f,2.0f)]
	public float Speed;

	private Animator m_Animator;
	private int m_Index;
	private Vector3 m_NextPos = Vector3.zero;

	void Start () {

		m_Animator = GetComponent<Animator>();
		switch(BehaviourModel)
		{
		case ZombiModel.Walk:m_Animator.SetBool("BeginToWalk",true);break;
		case ZombiModel.Run:m_Animator.SetBool("BeginToRun",true);break;
		// Attake sets Distance to 0, the same parameter that Attack updates with the real distance
		// to Target.
		case ZombiModel.Attake:m_Animator.SetFloat("Distance",0);break;
		case ZombiModel.Crawl:m_Animator.SetBool("BeginToCrawl",true);break;
		case ZombiModel.Death:m_Animator.SetBool("IsDeath",true);break;
		case ZombiModel.Bite:m_Animator.SetBool("Bite",true);break;
		case ZombiModel.Eat:m_Animator.SetBool("Eat",true);break;
		default:break;
		}
	}
	

	void Update () {
		if(BehaviourModel == ZombiModel.Crawl ||BehaviourModel  == ZombiModel.Walk ||BehaviourModel == ZombiModel.Run)
		{
			Move();
		}
	}

	void Attack()
	{
		transform.LookAt(Target);
		float distance = Vector3.Distance(transform.position,Target.position);
		m_Animator.SetFloat("Distance",distance);
		
	}

	void Move()
	{
		if(MovePoint.Count == 0)
		{
			Debug.Log(transform.name + ":没有设置移动点！");
			return ;
		}
		m_NextPos = MovePoint[m_Index].position;
		float distance = Vector3.Distance(transform.position,m_NextPos);
		// Within 0.1 units counts as reached. With points A, B, C, reaching C reverses the list to
		// C, B, A and resets the index to 0, which is C itself, so the next frame advances to B
		// and the walk runs back.
		if(distance < 0.1f)
		{
			m_Index++;
			if(m_Index == MovePoint.Count)
			{
				MovePoint.Reverse();
				 m_Index=0;
			}
			m_NextPos = MovePoint[m_Index].position;
		}

		transform.LookAt(m_NextPos);
		transform.position = Vector3.MoveTowards(transform.position,m_NextPos,Speed*Time.deltaTime);

	}
}
