// Stand-in for the Unity engine's Component, Behaviour and MonoBehaviour: the script side of an
// object, with coroutines and Invoke run by the stand-in's frame loop (Scene).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Component : Object
    {
        GameObject owner;
        internal void Attach(GameObject go) { owner = go; }

        public GameObject gameObject { get { return owner; } }
        public Transform transform { get { return owner.transform; } }
        public override string name { get { return owner != null ? owner.name : base.name; } set { if (owner != null) owner.name = value; else base.name = value; } }
        public string tag { get { return owner.tag; } set { owner.tag = value; } }

        public T GetComponent<T>() { return owner.GetComponent<T>(); }
        public Component GetComponent(Type type) { return owner.GetComponent(type); }
        public Component GetComponent(string type) { return owner.GetComponent(type); }
        public T[] GetComponents<T>() { return owner.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return owner.GetComponentInChildren<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive) { return owner.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>() { return owner.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return owner.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return owner.GetComponentInParent<T>(); }

        public void SendMessage(string methodName) { owner.SendMessage(methodName); }
        public void SendMessage(string methodName, object value) { owner.SendMessage(methodName, value); }
        public void SendMessage(string methodName, SendMessageOptions options) { owner.SendMessage(methodName, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options) { owner.SendMessage(methodName, value, options); }
        public void SendMessageUpwards(string methodName) { owner.SendMessageUpwards(methodName); }
        public void SendMessageUpwards(string methodName, object value) { owner.SendMessageUpwards(methodName, value); }
        public void SendMessageUpwards(string methodName, SendMessageOptions options) { owner.SendMessageUpwards(methodName, options); }
        public void SendMessageUpwards(string methodName, object value, SendMessageOptions options) { owner.SendMessageUpwards(methodName, value, options); }

        // Unity 4 shortcuts
        public Renderer renderer { get { return owner.renderer; } }
        public Collider collider { get { return owner.collider; } }
        public Rigidbody rigidbody { get { return owner.rigidbody; } }
        public AudioSource audio { get { return owner.audio; } }
    }

    public class Behaviour : Component
    {
        bool enabledFlag = true;
        public bool enabled
        {
            get { return enabledFlag; }
            set
            {
                if (enabledFlag == value) return;
                enabledFlag = value;
                if (this is MonoBehaviour mb && gameObject != null && gameObject.activeInHierarchy && !destroyed)
                {
                    if (value) Scene.Enable(mb); else Scene.Disable(mb);
                }
            }
        }
        internal void SetEnabledSilently(bool value) { enabledFlag = value; }
        public bool isActiveAndEnabled { get { return enabledFlag && gameObject != null && gameObject.activeInHierarchy; } }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal MonoBehaviour owner;
        internal object waiting;
        internal bool done;
        internal string methodName;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, startQueued;
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal readonly List<Scene.Invocation> invokes = new List<Scene.Invocation>();

        public static void print(object message) { Debug.Log(message); }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) return null;
            var co = new Coroutine { owner = this };
            co.stack.Push(routine);
            coroutines.Add(co);
            Scene.Step(co);
            return co;
        }
        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
        public Coroutine StartCoroutine(string methodName, object value)
        {
            Messages.Call(this, methodName, value, value != null, out object r);
            var co = StartCoroutine(r as IEnumerator);
            if (co != null) co.methodName = methodName;
            return co;
        }
        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine co in coroutines.ToList()) if (co.stack.Contains(routine)) Stop(co);
        }
        public void StopCoroutine(Coroutine routine) { if (routine != null) Stop(routine); }
        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine co in coroutines.ToList()) if (co.methodName == methodName) Stop(co);
        }
        public void StopAllCoroutines() { foreach (Coroutine co in coroutines.ToList()) Stop(co); }
        void Stop(Coroutine co) { co.done = true; coroutines.Remove(co); }

        public void Invoke(string methodName, float time) { invokes.Add(new Scene.Invocation { method = methodName, due = Time.time + time, repeat = -1f }); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { invokes.Add(new Scene.Invocation { method = methodName, due = Time.time + time, repeat = repeatRate }); }
        public void CancelInvoke() { invokes.Clear(); }
        public void CancelInvoke(string methodName) { invokes.RemoveAll(i => i.method == methodName); }
    }

    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
}
