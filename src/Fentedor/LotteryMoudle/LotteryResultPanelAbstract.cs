/*
 * Base for result-panel wrappers. Subclasses raise SureButton and openPanel for their owner and
 * supply widget lookup, listener setup, and display of results given either as id-to-count pairs
 * or as a flat id list.
 */
namespace Fentedor.LotteryMoudle
{
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.Events;
    public abstract class LotteryResultPanelAbstract
    {
        public UnityAction SureButton;
        public UnityAction openPanel;
        public abstract void initPanelComponent(GameObject[] m_Obj_Lottery);

        /// <summary>
        /// NGUI流程更新数据方法。
        /// </summary>
        /// <param name="lotteryResluts">参数为object对应的[labelID, 数量]</param>
        public abstract void updatePanelData(Dictionary<int, int> lotteryResluts);

        /// <summary>
        /// Same as the dictionary overload, but each list element is one drawn id.
        /// </summary>
        public abstract void updatePanelData(List<int> lotteryResluts);

        public abstract void initData();
    }
}
