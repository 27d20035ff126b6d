/*
 * Helpers that compare a stage with the player's progress and check whether a guide has a stored
 * record.
 */
using UnityEngine;

public class GuiderUtils
{
    /// <summary>
    /// ***判断是否第一次挑战这个关卡
    /// </summary>
    public static bool isFirstFight(int chapter, int point)
    {
        bool isFirstFight = false;
        int maxChapter = InitData.instance.playerDatas.maxChapter;
        int maxPoint = InitData.instance.playerDatas.maxPoint;
        // With progress 2_5, stage (2,6) or (3,1) counts as a first fight, while (2,5) or (1,9)
        // does not.
        if(chapter>maxChapter||(chapter == maxChapter && point >maxPoint))
        {
            isFirstFight = true;
        }
        return isFirstFight;
    }
    /// <summary>
    /// 判断引导是不是第一次引导
    /// </summary>
    public static bool isFirstGuide(string guideName)
    {
        bool isExist = GuiderData.instance.IsExist(guideName);
        return !isExist;
    }
}
