/*
 * NGUI display of draw results. initPanelComponent binds widgets by the names in
 * LotteryResultPanelDefins, keeping one single-result item plus the child items of the ten-result
 * container. updatePanelData turns the results into an id list. Exactly one id fills the single
 * item at once. Any other count starts a coroutine that activates the ten-result container and
 * reveals items one at a time, each after the previous item's tween has finished. showResultFinish
 * gates the Sure button: clicks during a reveal are ignored, and afterwards a click raises
 * SureButton and rewinds every item.
 */
namespace Fentedor.LotteryMoudle
{
    using System.Collections.Generic;
    using System.Collections;
    using UnityEngine;
    using Fentedor.Equipment;

    /// <summary>
    /// These constants are the exact object names that initPanelComponent matches.
    /// </summary>
    public class LotteryResultPanelDefins
    {
        public const string TEXT_TITLE_NAME = "Text_TitleName";
        public const string BUTTON_SURE = "Button_Sure";
        public const string TEXT_LOTTERY_RESULT = "Text_LotteryItem";
        public const string GAMEOBJECT_1RESULTITEM = "1ResultItem";
        public const string GAMEOBJECT_10RESULTITEM = "10ResultItem";
    }

    public class LotteryResultPanelComponentNGUI : LotteryResultPanelAbstract
    {
        private UILabel m_Text_TitleName;
        private UIButton m_Button_Sure;
        //Button_10ResultItem中有子域Button_Reselect和Button_Sure,Text_LotteryItem
        private GameObject m_GameObject1ResultItem;
        private ResultItem m_1ResultItem;
        private GameObject m_GameObject10ResultItem;
        private List<ResultItem> m_ResultList;

        /// <summary>
        /// False while results are being revealed, which makes the Sure button ignore clicks.
        /// </summary>
        private bool showResultFinish = false;
        private UILabel m_Text_LotteryResult;

        public UILabel Text_TitleName
        {
            get
            {
                return m_Text_TitleName;
            }

            set
            {
                m_Text_TitleName = value;
            }
        }

        public UIButton Button_Sure
        {
            get
            {
                return m_Button_Sure;
            }

            set
            {
                m_Button_Sure = value;
            }
        }

        public UILabel Text_LotteryResult
        {
            get
            {
                return m_Text_LotteryResult;
            }

            set
            {
                m_Text_LotteryResult = value;
            }
        }

        /// <summary>
        /// 触发结果面板打开事件
        /// </summary>
        private void OnPanelOpen()
        {
            if (openPanel != null)
                openPanel();
        }

        /// <summary>
        /// 注册结果面板关闭按钮相应事件
        /// </summary>
        public override void initData()
        {
            // When no Sure button was bound, the panel has no way to raise SureButton.
            if (null != Button_Sure)
            {
                UIEventListener.Get(Button_Sure.gameObject).onClick = (GameObject obj) =>
                {
                    // A click before the reveal completes does nothing.
                    if (showResultFinish)
                    {
                        //通知关闭当前结果面板，打开抽奖面板
                        SureButton();
                        //重置动画至开始位置，以便下次调用自动跳转开始的位置
                        m_1ResultItem.ResetTweenToStart();
                        // Both the single item and the ten-result container must have been bound,
                        // or this reset fails.
                        for (int i = 0; i < m_ResultList.Count; i++)
                        {
                            m_ResultList[i].ResetTweenToStart();
                        }
                    }

                };
            }
        }

        /// <summary>
        /// 通过结果得到列表
        /// </summary>
        /// <param name="lotteryResluts"></param>
        private List<int> GetEquipList(Dictionary<int, int> lotteryResluts)
        {
            // Each key is repeated as many times as its count. For example, {101:2, 205:1} gives
            // [101, 101, 205], in dictionary enumeration order. A key whose count is zero or
            // negative adds nothing, and an empty dictionary gives an empty list.
            Dictionary<int, int>.KeyCollection keyCol = lotteryResluts.Keys;
            List<int> keyList = new List<int>();
            foreach (int key in keyCol)
            {
                for (int i = 0; i < lotteryResluts[key]; i++)
                {
                    keyList.Add(key);
                }
            }
            return keyList;
        }

        public override void updatePanelData(Dictionary<int, int> lotteryResluts)
        {
            List<int> equipIdList = GetEquipList(lotteryResluts);

            // Cleared before either branch, so the Sure button waits on the new results.
            showResultFinish = false;

            // Zero ids also take the else branch. The coroutine then shows an empty container and
            // marks the reveal finished.
            if (equipIdList.Count == 1)
            {
                m_GameObject1ResultItem.SetActive(true);
                m_GameObject10ResultItem.SetActive(false);

                if (null != m_1ResultItem)
                {
                    // An id with no equipment entry leaves whatever the single item last showed.
                    EquipmentProperty equipment = EquipmentConfig.GetInstance().GetEquipmentProperty(equipIdList[0]);
                    if (equipment != null)
                    {
                        m_1ResultItem.SetResultInfo(equipment);
                    }
                }

                //为了每次打开动画播放
                OnPanelOpen();

                // A single result has no staged reveal, so Sure is enabled as soon as the item is
                // filled.
                showResultFinish = true;
            }
            else
            {
                // This class is not a MonoBehaviour, so the coroutine is run through
                // YY_Utils.StartCoroutine.
                YY_Utils.StartCoroutine(ControlAnimationPlay(equipIdList));
            }
        }

        public override void updatePanelData(List<int> lotteryResluts)
        {
            // The coroutine keeps this same list instance, so changes the caller makes during a
            // reveal are seen by it.
            List<int> equipIdList = lotteryResluts;

            showResultFinish = false;

            if (equipIdList.Count == 1)
            {
                m_GameObject1ResultItem.SetActive(true);
                m_GameObject10ResultItem.SetActive(false);

                if (null != m_1ResultItem)
                {
                    EquipmentProperty equipment = EquipmentConfig.GetInstance().GetEquipmentProperty(equipIdList[0]);
                    if (equipment != null)
                    {
                        m_1ResultItem.SetResultInfo(equipment);
                    }
                }

                //为了每次打开动画播放
                OnPanelOpen();

                showResultFinish = true;
            }
            else
            {
                YY_Utils.StartCoroutine(ControlAnimationPlay(equipIdList));
            }
        }

        /// <summary>
        /// 每隔一段时间开始播放物品
        /// </summary>
        /// <returns></returns>
        private IEnumerator ControlAnimationPlay(List<int> equipIdList)
        {
            // This activation also happens when equipIdList is empty.
            m_GameObject1ResultItem.SetActive(false);
            m_GameObject10ResultItem.SetActive(true);

            //为了每次打开动画播放
            OnPanelOpen();

            // Item i displays id i, so the list must not be longer than the number of children
            // under the ten-result container.
            for (int i = 0; i < equipIdList.Count; i++)
            {
                EquipmentProperty equipment = EquipmentConfig.GetInstance().GetEquipmentProperty(equipIdList[i]);

                // An id with no equipment entry is skipped without waiting, and its item stays
                // hidden.
                if (equipment != null)
                {
                    m_ResultList[i].gameObject.SetActive(true);
                    m_ResultList[i].SetResultInfo(equipment);
                    
                    // Polls once per frame until ResultItem.TweenPlayFinish sets the flag. If it
                    // is never set, the loop never ends and Sure stays disabled.
                    while (!m_ResultList[i].tweenIsPlayFinish)
                    {
                        yield return null;
                    }
                }
            }

            //确保再次打开前，动画已播放;
            showResultFinish = true;
        }

        /// <summary>
        /// 初始化结果面板的UI组件
        /// </summary>
        /// <param name="m_Obj_Lottery"></param>
        public override void initPanelComponent(GameObject[] m_Obj_Lottery)
        {
            if (m_Obj_Lottery.Length > 0)
            {
                for (int i = 0; i < m_Obj_Lottery.Length; i++)
                {
                    GameObject obj = m_Obj_Lottery[i];
                    switch (obj.name)
                    {
                        case LotteryResultPanelDefins.TEXT_TITLE_NAME:
                            Text_TitleName = obj.GetComponent<UILabel>();
                            break;
                        case LotteryResultPanelDefins.BUTTON_SURE:
                            Button_Sure = obj.GetComponent<UIButton>();
                            break;
                        case LotteryResultPanelDefins.TEXT_LOTTERY_RESULT:
                            Text_LotteryResult = obj.GetComponent<UILabel>();
                            break;
                        //这个对象里面的childrens包括Button_Sure, Button_Reselect,Text_LotteryItem 
                        case LotteryResultPanelDefins.GAMEOBJECT_1RESULTITEM:
                            {
                                m_GameObject1ResultItem = obj;
                                m_1ResultItem = m_GameObject1ResultItem.GetComponent<ResultItem>();
                                // The single item starts hidden until updatePanelData activates
                                // its GameObject.
                                m_1ResultItem.gameObject.SetActive(false);
                                break;
                            }
                        //这个对象里面也包含Button_Reselect和物品对象Text_LotteryItem
                        case LotteryResultPanelDefins.GAMEOBJECT_10RESULTITEM:
                            {
                                m_GameObject10ResultItem = obj;
                                m_ResultList = new List<ResultItem>();
                                // Only direct children are read, in hierarchy order, which sets
                                // the display order. Every child needs a ResultItem component, or
                                // item.gameObject fails.
                                foreach (Transform itemObj in m_GameObject10ResultItem.transform)
                                {
                                    ResultItem item = itemObj.GetComponent<ResultItem>();
                                    m_ResultList.Add(item);
                                    item.gameObject.SetActive(false);
                                }
                            }

                            break;
                    }
                }
            }
        }
    }
}
