/*
 * Shows messages on a label one at a time. Each message drifts upward for about a second and then
 * hides, while messages arriving during that time wait in a list.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class FlyText : MonoBehaviour {
	private List<string> messageList = new List<string>();
	private TweenScale tweenScale;

	public UILabel flyText;
	public float moveSpeed = 0.3f;
	private float time = 1f;
	private bool startFade;
	private Vector3 originalPosition;

	private string currentMessage;

	void Awake()
	{
		tweenScale = GetComponent<TweenScale>();
		originalPosition = transform.localPosition;

		flyText.gameObject.SetActive(false);
	}

	public void InitFlyText(string content)
	{
		if(startFade)
		{
			messageList.Add(content);
		}
		else
		{
			currentMessage = content;
			flyText.gameObject.SetActive(true);
			transform.localPosition = originalPosition;
			flyText.text = content;
			startFade = true;

			StartCoroutine(ControlLabel());
		}

	}

	IEnumerator ControlLabel()
	{
		while(startFade)
		{
			transform.position += new Vector3(0,Time.deltaTime*moveSpeed,0);
			// time counts down from 1 second; once it drops below zero the loop ends and time is
			// reset for the next message.
			time -= Time.deltaTime;
			if(time<0)
			{
				startFade = false;
				time = 1f;
				flyText.gameObject.SetActive(false);
			}
			yield return null;
		}
		if(messageList.Count>0)
		{
			//如果当前显示的信息和消息队列中的第一个相同，可以移除消息队列中的第一个
			if(currentMessage.Equals(messageList[0]))
			{
				messageList.RemoveAt(0);
			}
			// The message started here is not removed from the list; it stays at the head until
			// its own run ends and the equality check above drops it.
			if(messageList.Count>0)
			{
				InitFlyText(messageList[0]);
			}
		}

	}
}
