/*
 * Shows one drawn item. SetResultInfo writes the name and icon, enables the position and rotation
 * tweens, and puts the nonzero HP, attack and defence values, in that order, into the first view
 * slots, hiding the rest. TweenPlayFinish sets the flag that LotteryResultPanelComponentNGUI polls
 * before revealing the next item. ResetTweenToStart rewinds and disables the tweens and
 * deactivates the item.
 */
using System.Collections.Generic;
using UnityEngine;
using Fentedor.Equipment;

public class ResultItem : MonoBehaviour
{
    /// <summary>
    /// index is 0 for HP, 1 for attack and 2 for defence, and it is passed to
    /// ViewItem.SetAttributeValue.
    /// </summary>
    private class ItemInfo
    {
        public int index;
        public int value;

        public ItemInfo(int index, int value)
        {
            this.index = index;
            this.value = value;
        }
    }

    public UISprite m_SpriteIcon = null;
    public UILabel m_LabelName = null;
    public ViewItem[] viewItemList = null;
    public TweenPosition tweenPosition = null;//为了播放结束后，再禁用该组件，在下次播放时，还能自动计算起始点位置
    public TweenRotation tweenRotation = null;

    /// <summary>
    /// Set to false by SetResultInfo and to true only by TweenPlayFinish.
    /// </summary>
    public bool tweenIsPlayFinish = false;

    /// <summary>
    /// The list is reused across calls and emptied at the end of each SetResultInfo.
    /// </summary>
    private List<ItemInfo> itemInfoList = new List<ItemInfo>(3);//根据扩展表，物品的属性属性最多三个

    /// <summary>
    /// 根据扩展表属性，设置3个属性的名称和相应的值
    /// </summary>
    /// <param name="equipment"></param>
    public void SetResultInfo(EquipmentProperty equipment)
    {
        m_LabelName.text = equipment.m_Name;
        m_SpriteIcon.spriteName = equipment.m_Icon;
        //播放尾灯过渡动画
        tweenPosition.enabled = true;
        tweenRotation.enabled = true;
        //设置属性值
        if (equipment.m_Hp != 0)
        {
            itemInfoList.Add(new ItemInfo(0, equipment.m_Hp));
        }

        if (equipment.m_Atk != 0)
        {
            itemInfoList.Add(new ItemInfo(1, equipment.m_Atk));
        }

        if (equipment.m_Def != 0)
        {
            itemInfoList.Add(new ItemInfo(2, equipment.m_Def));
        }

        // viewItemList must hold at least three entries for the hiding loop below.
        for (int i = 0; i < itemInfoList.Count; i++)
        {
            viewItemList[i].SetAttributeValue(itemInfoList[i].index, itemInfoList[i].value);
        }

        //剩余的项隐藏
        for (int i = itemInfoList.Count; i < 3; i++)
        {
            viewItemList[i].gameObject.SetActive(false);
        }

        //清空List
        itemInfoList.Clear();

        //重置属性播放完标识
        tweenIsPlayFinish = false;
    }

    /// <summary>
    /// 动画过渡点播放完成时，标识成功。
    /// </summary>
    public void TweenPlayFinish()
    {
        tweenIsPlayFinish = true;
    }

    /// <summary>
    /// 因为过渡起始点是自动读取，所以在有多次过渡动画时，需要重置动画和组件
    /// </summary>
    public void ResetTweenToStart()
    {
        // Only tweenPosition is checked. When it is unassigned, nothing is rewound and the item
        // stays active.
        if (null != tweenPosition)
        {
            tweenPosition.ResetToBeginning();
            tweenRotation.ResetToBeginning();

            tweenPosition.enabled = false;
            tweenRotation.enabled = false;

            //属性的隐藏交给预设管理
            this.gameObject.SetActive(false);
        }
    }
}
