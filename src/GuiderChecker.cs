/*
 * Turns the player's furthest chapter and point into a "chapter_point" key. For the keys listed,
 * it registers a guide under its view name unless GuiderData already holds a record with that
 * guide's name. The result says whether a guide was registered.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.UIPart.Scripts.Guider.Interfaces;

public class GuiderChecker : MonoBehaviour {

    private static Dictionary<string, int> nn;

    public bool CheckStage()
    {
        bool isFind = false;
        PlayerData pd = InitData.instance.playerDatas;
        // For example, maxChapter 2 and maxPoint 10 give "2_10", which registers ChalGuiderF4_5
        // under "ChallengeMode". A key that is not listed registers nothing.
        string currentStage = pd.maxChapter + "_" + pd.maxPoint;
        DebugCustom.Log("GuiderChecker..CheckStage..." + currentStage);
        switch(currentStage)
        {
            case "1_4":
                // IsExist ignores the end flag, so a guide that was started but not finished is
                // not registered again.
                if(!GuiderData.instance.IsExist("StageGuiderF1_4"))
                {
                    GuiderManager.instance.Register(StageChoose.CNAME, new StageGuiderF1_4());
                    isFind = true;
                }
                break;
            case "1_10":
                if(!GuiderData.instance.IsExist("StageGuiderF1_10"))
                {
                    GuiderManager.instance.Register("Achieve", new StageGuiderF1_10());
                    isFind = true;
                }
                break;
            case "2_2":
                if (!GuiderData.instance.IsExist("StageGuiderF2_2"))
                {
                    GuiderManager.instance.Register("Achieve", new StageGuiderF2_2());
                    isFind = true;
                }
                break;
            case "2_5":
                // The record name checked here matches the GName that SnipGuiderF3_10 returns, as
                // the 4_5 case does with PvPGuiderF4_10.
                if(!GuiderData.instance.IsExist("SnipGuiderF2_5"))
                {
                    //狙击引导
                    GuiderManager.instance.Register(SnipChoose.CNAME, new SnipGuiderF3_10());
                    isFind = true;
                }
                break;
            case "2_10":
                if(!GuiderData.instance.IsExist("ChalGuiderF2_10"))
                {
                    GuiderManager.instance.Register("ChallengeMode", new ChalGuiderF4_5());
                    isFind = true;
                }
                break;
            case "4_5":
                if(!GuiderData.instance.IsExist("PvPGuiderF4_5"))
                {
                    GuiderManager.instance.Register("PVPController", new PvPGuiderF4_10());
                    isFind = true;
                }
                break;
        }
        return isFind;
    }
}
