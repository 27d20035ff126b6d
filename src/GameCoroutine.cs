/*
 * Static front over Task and TaskManager. Starting creates an auto-started Task and can subscribe
 * a finish callback, while stop, pause and resume forward to the given task.
 */
using System.Collections;

internal class GameCoroutine
{
    public static Task StartCoroutine(IEnumerator routine)
    {
        return GameCoroutine.StartCoroutine(routine, null);
    }

    public static Task StartCoroutine(IEnumerator routine, Task.FinishedHandler finishCallBack)
    {
        Task task = new Task(routine, true);
        // Subscribing after the start is still in time, because the wrapper coroutine's first step
        // yields a frame before running the routine.
        if (finishCallBack != null)
            task.Finished += new Task.FinishedHandler(finishCallBack);
        return task;
    }

    public static void StopCoroutine(Task task)
    {
        task.Stop();
    }

    public static void PauseCoroutine(Task task)
    {
        task.Pause();
    }

    public static void ResumeCoroutine(Task task)
    {
        task.Resume();
    }

    public static void StopAllCoroutine()
    {
        TaskManager.StopAllTask();
    }
}
