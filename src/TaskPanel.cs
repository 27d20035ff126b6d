/*
 * Supplies BaseTask with the daily task list, the player's done-task record, the type id 1 and a
 * Value_Update notice sent with false.
 */
using LitJson;
using UnityEngine;

public class TaskPanel : BaseTask
{

    protected override void GetData()
    {
        data = InitData.instance.alltask.daily;
    }

    protected override void SetTaskinfoSource()
    {
        donetaskinfo = InitData.instance.playerDatas.doneTaskInfo;
    }

    public override void NotifyValueUpdate() {
        EventManager.SendEvent("Value_Update", false);
    }

    protected override int getTypeId()
    {
        return 1;
    }
}
