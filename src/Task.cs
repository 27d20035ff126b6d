/*
 * Wraps a TaskManager.TaskState. The constructor creates the state, relays its Finished event
 * through TaskFinished and starts it unless autoStart is false, while the control methods and
 * Running/Paused forward straight to the state.
 */
using System.Collections;

public class Task
{
    /// <summary>
    /// TaskManager
    /// </summary>
    private TaskManager.TaskState task;

    //Finished实际意义为所有事务都做完，记得它，很关键
    public event Task.FinishedHandler Finished;
    /// <summary>
    /// manual is true when the task ended through Stop and false when the enumerator ran out.
    /// </summary>
    public delegate void FinishedHandler(bool manual);

    public Task(IEnumerator c, bool autoStart = true)
    {
        //为TaskManager的创建类
        task = TaskManager.CreateTask(c);
        //接收TaskManager的继续事务接口通知，Loading结束时接收。
        task.Finished += new TaskManager.TaskState.FinishedHandler(TaskFinished);
        //TaskManager事务开始
        if (autoStart)
        {
            // With autoStart false, Start must be called later or the routine never runs.
            Start();
        }
    }

    public bool Running
    {
        get { return task.Running; }
    }

    public bool Paused
    {
        get { return task.Paused; }
    }

    /// <summary>
    /// 开始加载
    /// </summary>
    public void Start()
    {
        task.Start();
    }

    /// <summary>
    /// 停止加载
    /// </summary>
    public void Stop()
    {
        task.Stop();
    }

    /// <summary>
    /// 暂停加载
    /// </summary>
    public void Pause()
    {
        task.Pause();
    }

    /// <summary>
    /// 继续加载
    /// </summary>
    public void Resume()
    {
        task.Resume();
    }

    /// <summary>
    /// 加载结束触发
    /// </summary>
    private void TaskFinished(bool manual)
    {
        if (Finished != null)
        {
            Finished(manual);
        }
    }
}
