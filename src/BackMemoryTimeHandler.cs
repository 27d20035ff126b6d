/*
 * Records the time whenever the app loses focus. When focus returns after more than 30 minutes
 * away, it logs out of the game network, clears the HTTP user id and the InitData singleton, and
 * loads the "MainMenu3D" scene.
 */
using UnityEngine;
using System;
using Fentedor.GameNetwork;

public class BackMemoryTimeHandler : MonoBehaviour
{
	double _inBackMemoryTime;
	bool _lastFocus;
	bool _lastPause;
	
	void OnEnable(){
		_lastFocus = true;
		_lastPause = false;	
	}
	
	
	void OnApplicationFocus(bool isFocus){
		if(isFocus){
			if(!_lastFocus){
				resumeGame();	
			}
		}else{ 
			_inBackMemoryTime = GetNowTime();
		}
		_lastFocus = isFocus;
	}	
	
	void resumeGame(){
		double nowTime = GetNowTime();
		double timeSpan = nowTime - _inBackMemoryTime;
		// 30 * 60 = 1800 seconds. Both timestamps come from GetNowTime, so any fixed offset in its
		// epoch cancels in the subtraction.
		if(timeSpan > 30 * 60){
			Reload();
		}
	}
	
	
	double GetNowTime(){
		return ((DateTime.UtcNow - TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1))).TotalSeconds);
	}
	
	void Reload(){
		GameNetwork.GetInstanc().ClientLogout();
		HttpParam.HTTP_UID = string.Empty;
		Destroy(InitData.instance.gameObject);
		InitData.instance.CleanData();
		InitData.instance = null;
		Application.LoadLevel("MainMenu3D");	
	}
}
