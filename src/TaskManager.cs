/*
 * Runs wrapped coroutines on one persistent MonoBehaviour that is found or created on demand.
 * CreateTask makes sure the singleton exists before returning a TaskState, and the state's Start
 * launches CallWrapper on it. Stop, Pause and Resume only set flags that CallWrapper reads between
 * steps. When its loop ends, CallWrapper raises Finished with whether Stop caused the end.
 */
using System.Collections;
using UnityEngine;

internal class TaskManager : UnityEngine.MonoBehaviour
{
    private static TaskManager singleton;

    public TaskManager()
    {
    }

    /// <summary>
    /// 创建携程任务
    /// </summary>
    public static TaskManager.TaskState CreateTask(IEnumerator coroutine)
    {
        CreateInstance();
        return new TaskManager.TaskState(coroutine);
    }

    /// <summary>
    /// 关闭
    /// </summary>
    public static void StopAllTask()
    {
        // StopAllCoroutines halts the wrappers mid-loop, so their Finished events never fire.
        CreateInstance();
        TaskManager.singleton.StopAllCoroutines();
    }

    private static void CreateInstance()
    {
        // Reuses a scene object named TaskManager and adds the component if it is missing; only a
        // newly created object is marked DontDestroyOnLoad.
        if (TaskManager.singleton == null)
        {
            GameObject gameObject = GameObject.Find("TaskManager");
            if (gameObject == null)
            {
                gameObject = new GameObject("TaskManager");
                TaskManager.singleton = gameObject.AddComponent<TaskManager>();
                Object.DontDestroyOnLoad(gameObject);
            }
            else
            {
                TaskManager.singleton = gameObject.GetComponent<TaskManager>();
                if (TaskManager.singleton == null)
                    TaskManager.singleton = gameObject.AddComponent<TaskManager>();
            }
        }
    }

    public class TaskState
    {
        public delegate void FinishedHandler(bool manual);

        private IEnumerator coroutine;
        private bool running;
        private bool paused;
        private bool stopped;

        public TaskState(IEnumerator c)
        {
            this.coroutine = c;
        }

        public event TaskManager.TaskState.FinishedHandler Finished;

        public bool Running
        {
            get { return this.running; }
        }

        public bool Paused
        {
            get { return this.paused; }
        }

        public void Start()
        {
            this.running = true;
            // Relies on singleton having been set by CreateTask. Unity runs CallWrapper up to its
            // first yield right here.
            TaskManager.singleton.StartCoroutine(this.CallWrapper());
        }

        public void Stop()
        {
            // Takes effect at the wrapper's next resume rather than at once, and Finished then
            // receives true.
            this.stopped = true;
            this.running = false;
        }

        public void Pause()
        {
            this.paused = true;
        }

        public void Resume()
        {
            this.paused = false;
        }

        private IEnumerator CallWrapper()
        {
            yield return null;
            // Each pass advances the inner enumerator once and yields its Current to Unity, so
            // waits it yields still apply; once the enumerator is exhausted, running is cleared.
            IEnumerator e = this.coroutine;
            while (this.running)
            {
                // While paused, the wrapper yields one frame per pass and running stays true, so
                // the inner enumerator is not advanced.
                if (this.paused)
                {
                    yield return null;
                }
                else if (e != null && e.MoveNext())
                    yield return e.Current;
                else
                    this.running = false;
            }
            // stopped is false on natural completion and true if Stop was called, including while
            // paused.
            TaskManager.TaskState.FinishedHandler finished = this.Finished;
            if (finished != null)
                finished(this.stopped);
        }
    }
}
