/*
 * Lists every shop prop as a row the player can buy or put into the battle slot given by
 * selectPos. Each opening, and each successful buy or wear, runs the same four steps in order:
 * destroy the old rows, rebuild row data from shop and player data, instantiate rows under the
 * grid, and wire their buttons. Buying and wearing go to one-shot command objects. Their
 * completion callbacks rebuild the list and then notify the owner through the public UnityAction
 * fields.
 */
using UnityEngine;
using UnityEngine.Events;
using static WeaponConfig;
using LitJson;
using System.Collections.Generic;
using Fentedor.GameNetwork;
using System;

public class ExtraEqBagPanel : BaseWear {
    public GameObject[] ExtraEqItems; //装备些额外装备  list 容器
    public GameObject ExtraEqItem; //装备些额外装备  item 预制体
    public GameObject Grid;
    private List<Shop.ItemInfo> ExtraEqAlList;
    private List<ExtraEqBagItemData> ExtraEqBagDatas;
    public int selectPos = 0;
    public UIButton ButtonBack;

    /// <summary>
    /// These are invoked directly without a null check, so the owner assigns them before the
    /// matching button can be clicked.
    /// </summary>
    public UnityAction HandleCloseUnityAction;
    public UnityAction HandleWearAction;
    public UnityAction HandleBuyAction;


    private int _extraEqId;



    void OnEnable() {
        ClearGrid();
        ParserDatas();
        RefreshGrid();
        AddGridListen();
    }

    //移除list中多余的Ui
    private void ClearGrid() {
        int n = 0;
        // There is nothing to destroy on the first opening, before any rows have been built.
        if (ExtraEqItems != null) {
            n = ExtraEqItems.Length;
        }
        if (n > 0) {
            foreach (GameObject gameObject in ExtraEqItems) {
                Destroy(gameObject);
            }
        }
    }

    //转化数组，
    private void ParserDatas() {
        ExtraEqAlList = InitData.instance.shopinfo.typelist.prop;
        int ExtraEqLen = ExtraEqAlList.Count;
        ExtraEqBagDatas = new List<ExtraEqBagItemData> (ExtraEqLen);

        int option;
        for (int i = 0; i < ExtraEqLen; i++) {
            ExtraEqBagItemData item = new ExtraEqBagItemData();
            option = ExtraEqAlList[i].id; //对照表中的id， 也是枪械 item的fix id.
            item.id = option;
            item.shopInfo = ExtraEqAlList[i];
            item.propData = getPropInfo(option);
            // Owned means a player entry with a nonzero count, so an entry left at zero still
            // shows as not bought.
            item.itemHasBought = item.propData != null && item.propData.count != 0;
            // Slot index of the prop in battleProps, or -1. For example, battleProps [5, 0] gives
            // 0 for id 5, which marks it worn.
            item.equipPos = getPropPosition(option);
            item.weared = (item.equipPos != -1);
            // Copies the panel's target slot into each row, so a wear click knows where to put the
            // item.
            item.selectPos = selectPos;
            ExtraEqBagDatas.Add(item);
        }
    }

    //更新显示
    private void RefreshGrid() {
        int len = ExtraEqBagDatas.Count;
        // Replaced with a fresh array sized to the new data; ClearGrid destroys what the previous
        // array held.
        ExtraEqItems = new GameObject[len];
        List<Shop.ItemInfo> list = InitData.instance.shopinfo.itemlist;
        int gunBagLevel = list.Count;
        ExtraEqBagItemData tmpItemData;
        GameObject gameObject;
        ExtraEqBagItem weaponBagItem;
        for (int i = 0; i < len; i++) {
            tmpItemData = ExtraEqBagDatas[i];
            gameObject = NGUITools.AddChild(Grid, ExtraEqItem);
            
            if(gameObject) {
                ExtraEqItems[i] = gameObject;
                weaponBagItem = gameObject.GetComponent<ExtraEqBagItem>();
                weaponBagItem.SetView(tmpItemData);
            }
        }
        // Asks the grid to lay out the new children instead of positioning them here.
        Grid.GetComponent<UIGrid>().repositionNow = true;
    }

    //对枪械装备和装备做 响应事件的添加
    private void AddGridListen() {
        // onClick is assigned rather than added to, so repeated rebuilds do not stack handlers on
        // the back button or the row buttons.
        UIEventListener.Get(ButtonBack.gameObject).onClick = HandlerClickButtonBack; 
        Transform trans;
        foreach (GameObject gameObject in ExtraEqItems) {

            //点击装备一键装备
            trans = gameObject.transform.FindChild("EquipButtons").FindChild("ButtonWear");
            if(trans) {
                GameObject _go = trans.gameObject;
                UIEventListener.Get(_go).onClick = OnClickWearHandler;
            }
            trans = gameObject.transform.FindChild("EquipButtons").FindChild("ButtonBuy");
            if(trans) {
                GameObject _go = trans.gameObject;
                UIEventListener.Get(_go).onClick = onClickBuyHandler;
            }
        }
    }
    //点击关闭
    private void HandlerClickButtonBack(GameObject go){
        gameObject.SetActive(false);
        HandleCloseUnityAction();
    }
    //点击装备的处理
    private void OnClickWearHandler(GameObject go) {
        if(go) {
            MonoBehaviour.print("OnClickWearHandler."+go.name+".parentName.."+ go.transform.parent.parent.name);
            // The button sits two levels below the row root, under EquipButtons, so its
            // grandparent carries the row component.
            ExtraEqBagItem item = go.transform.parent.parent.GetComponent<ExtraEqBagItem>();
            if(item) {
                MonoBehaviour.print("OnClickWearHandler............"+item.itemData.id);
                // Refreshes the slot in case selectPos changed after the rows were built.
                item.itemData.selectPos = selectPos;
                DoWearProp(item.itemData);
            }
        }
    }
    private void DoWearProp(ExtraEqBagItemData valItemData){
        ExtraEqBagWearPropCommand commond = new ExtraEqBagWearPropCommand();
        commond.execute(valItemData,HandlerWearSuccess);
    }
    private void HandlerWearSuccess(ExtraEqBagItemData arg0){
        ClearGrid();
        ParserDatas();
        RefreshGrid();
        AddGridListen();
        HandleWearAction();
    }
    //点击购买
    private void onClickBuyHandler(GameObject go) {
        if(go) {
            print("onClickBuyHandler."+go.name+".parentName.."+ go.transform.parent.parent.name);
            ExtraEqBagItem item = go.transform.parent.parent.GetComponent<ExtraEqBagItem>();
            if(item) {
                print("onClickBuyHandler.>>>>>>>>>>>>>>>>>>>>>>>>>"+item.itemData.shopInfo.name+".shopId."+item.itemData.id+".bagId."+item.weaponId);
                DoBuyProp(item.itemData);
            }
        }
    }
    private void DoBuyProp(ExtraEqBagItemData arg0){
        ExtraEqBagBuyPropCommand commond = new ExtraEqBagBuyPropCommand();
        commond.execute(arg0,HandlerBuySuccess);
    }
    private void HandlerBuySuccess(ExtraEqBagItemData arg0){
        ClearGrid();
        ParserDatas();
        RefreshGrid();
        AddGridListen();
        HandleBuyAction();
    }

    public PlayerData.Prop getPropInfo(int id) {
        foreach (PlayerData.Prop var in InitData.instance.playerDatas.props) {
            if (var.id == id) {
                return var;
            }
        }
        return null;
    }

    public int getPropPosition(int eqId) {
        // Returns the first slot holding the id, or -1 when none does.
        int position = -1;
        List<int> ids = InitData.instance.playerDatas.battleProps;
        for (int a = ids.Count,i =  0; i < a; i++) {
            if (ids[i] == eqId) {
                position = i;
                break;
            }
        }
        return position;
    }

    public class ExtraEqBagItemData {
        public int id; //配表中的Id， 每个 item 的唯一Id
        public PlayerData.Prop propData;
        public Shop.ItemInfo shopInfo;
        public bool itemHasBought = false;
        public int equipPos = -1;
        public bool weared = false;
        public int selectPos;
    }
}
