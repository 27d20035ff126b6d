/*
 * Each time the panel is enabled, it redraws every battle prop slot. An empty slot (-1) shows its
 * extraProps placeholder and hides the icon. A filled slot shows the shop item's sprite and an "X"
 * plus count label taken from the owned props.
 */
using UnityEngine;
using System.Collections.Generic;


public class PosPanel : MonoBehaviour {
	public GameObject[] extraProps;
	public UISprite[] propPhotoes;
	public UILabel[] propValues; 

	public void OnEnable(){
		SetView ();
	}

	public void SetView(){
		List<int> battleprops = InitData.instance.playerDatas.battleProps;
		
		List<Shop.ItemInfo> shopprops = InitData.instance.shopinfo.typelist.prop;
		List<PlayerData.Prop> props = InitData.instance.playerDatas.props;
		
		
		for(int i=0; i<battleprops.Count; i++){
			if( battleprops[i] == -1 ){
				NoPropStatus(i);
				continue;
			}else{
				HasPropStatus(i);
			}
			
			
			// If the id is not in the shop list, the sprite keeps its last name, and the count
			// label behaves the same way.
			foreach(Shop.ItemInfo shopitem in shopprops){
				if( shopitem.id == battleprops[i] ){
					propPhotoes[i].spriteName = shopitem.sourceid;
				}
			}
			
			foreach(PlayerData.Prop prop in props){
				if( prop.id == battleprops[i] ){
					propValues[i].text = "X"+prop.count;
				}
			}
			
			
			
		}
		

		
	}
	private void HasPropStatus(int i){
		extraProps[i].SetActive (false);
		propPhotoes [i].gameObject.SetActive (true);
	}
	private void NoPropStatus(int i){
		extraProps[i].SetActive (true);
		propPhotoes [i].gameObject.SetActive (false);
	}

}
