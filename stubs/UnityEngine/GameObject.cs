// Stand-in for the Unity engine's GameObject: components, active state, tags, search and messages.
// A placeholder object stands for art or layout that a scene or prefab would hold: Find on it makes
// the blank child asked for, and GetComponent<T> adds T.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfFlag = true;
        internal bool keepOnLoad;
        internal bool isAsset;
        public bool isPlaceholder { get; set; }
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public Transform transform { get; private set; }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false) { }
        public GameObject(string name, params Type[] components) : this(name, false)
        {
            foreach (Type t in components) AddComponent(t);
        }
        internal GameObject(string name, bool asset)
        {
            this.name = name;
            isAsset = asset;
            transform = new Transform();
            transform.Attach(this);
            components.Add(transform);
            if (!asset) Scene.AddRoot(this);
        }

        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return activeSelfFlag; } }
        public bool activeInHierarchy
        {
            get
            {
                if (destroyed || isAsset || !activeSelfFlag) return false;
                Transform p = transform.parent;
                return p == null || p.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (activeSelfFlag == value) return;
            bool before = activeInHierarchy;
            activeSelfFlag = value;
            bool after = activeInHierarchy;
            if (!before && after) Scene.Activate(this);
            else if (before && !after) Scene.Deactivate(this);
        }

        /// <summary>
        /// Any string is compared as given. Unity reports an error when the tag is not one defined
        /// in the project, and this stub never checks for that.
        /// </summary>
        public bool CompareTag(string t) { return tag == t; }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            if (type == null || type.IsAbstract || type.IsInterface || !typeof(Component).IsAssignableFrom(type)) return null;
            if (type == typeof(Transform)) return transform;
            var c = (Component)Activator.CreateInstance(type, true);
            c.Attach(this);
            components.Add(c);
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type rt in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                    if (rt != null && GetComponent(rt) == null) AddComponent(rt);
            if (activeInHierarchy) Scene.Awaken(c);
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type)
        {
            foreach (Component c in components) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            // Unity's GetComponent never adds a component and returns null when none is found.
            // Here, a placeholder object gets one added and returned when Placeholders.Addable
            // allows the type.
            if (isPlaceholder && Placeholders.Addable(type)) return AddComponent(type);
            return null;
        }
        public Component GetComponent(string type)
        {
            return components.FirstOrDefault(c => !c.destroyed && c.GetType().Name == type);
        }
        internal Component FindComponent(Type type)
        {
            foreach (Component c in components) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }
        public T[] GetComponents<T>() { return components.Where(c => !c.destroyed && c is T).Cast<T>().ToArray(); }
        public Component[] GetComponents(Type type) { return components.Where(c => !c.destroyed && type.IsInstanceOfType(c)).ToArray(); }

        public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T), false); }
        public T GetComponentInChildren<T>(bool includeInactive) { return (T)(object)GetComponentInChildren(typeof(T), includeInactive); }
        public Component GetComponentInChildren(Type type) { return GetComponentInChildren(type, false); }
        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            foreach (Transform t in transform.SelfAndDescendants())
            {
                if (!includeInactive && !t.gameObject.activeInHierarchy && !isAsset) continue;
                Component c = t.gameObject.FindComponent(type);
                if (c != null) return c;
            }
            // Where Unity would return null, a placeholder with no match in its subtree falls back
            // to GetComponent, which may add the component to this object.
            if (isPlaceholder) return GetComponent(type);
            return null;
        }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray();
        }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
        {
            var list = new List<Component>();
            foreach (Transform t in transform.SelfAndDescendants())
            {
                if (!includeInactive && !t.gameObject.activeInHierarchy && !isAsset) continue;
                list.AddRange(t.gameObject.GetComponents(type));
            }
            return list.ToArray();
        }
        public T GetComponentInParent<T>() { return (T)(object)GetComponentInParent(typeof(T)); }
        public Component GetComponentInParent(Type type)
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                Component c = t.gameObject.FindComponent(type);
                if (c != null) return c;
            }
            return null;
        }

        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
        // As in Unity, messages are not sent to inactive objects.
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (!(activeInHierarchy && Messages.Deliver(this, methodName, value, true)) && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
        public void SendMessageUpwards(string methodName) { SendMessageUpwards(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessageUpwards(string methodName, object value) { SendMessageUpwards(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessageUpwards(string methodName, SendMessageOptions options) { SendMessageUpwards(methodName, null, options); }
        public void SendMessageUpwards(string methodName, object value, SendMessageOptions options)
        {
            bool any = false;
            for (Transform t = transform; t != null; t = t.parent) if (t.gameObject.activeInHierarchy) any |= Messages.Deliver(t.gameObject, methodName, value, true);
            if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
        public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void BroadcastMessage(string methodName, object parameter) { BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver); }
        public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }
        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
        {
            bool any = false;
            foreach (Transform t in transform.SelfAndDescendants().ToList())
                if (t.gameObject.activeInHierarchy) any |= Messages.Deliver(t.gameObject, methodName, parameter, true);
            if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
        }

        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            // Trimming the leading slash lets "/Name" match an active object of that name at any
            // depth. Unity only accepts a root object for a path that starts with a slash.
            string path = name.TrimStart('/');
            int slash = path.IndexOf('/');
            foreach (GameObject go in Scene.AllActive())
            {
                if (slash < 0) { if (go.name == path) return go; continue; }
                if (go.transform.parent == null && go.name == path.Substring(0, slash))
                {
                    Transform t = go.transform.FindExisting(path.Substring(slash + 1));
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                }
            }
            if (slash > 0)
                foreach (GameObject go in Scene.AllActive())
                    if (go.name == path.Substring(0, slash))
                    {
                        Transform t = go.transform.FindExisting(path.Substring(slash + 1));
                        if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                    }
            return null;
        }
        /// <summary>
        /// A tag that does not exist gives null here and an empty array below. Unity throws
        /// UnityException in that case.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) { return Scene.AllActive().FirstOrDefault(g => g.tag == tag); }
        public static GameObject[] FindGameObjectsWithTag(string tag) { return Scene.AllActive().Where(g => g.tag == tag).ToArray(); }

        // Unity 4 shortcuts
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }
    }

    // Delivers a named message to the scripts of one object, by reflection, whatever the method's access.
    public static class Messages
    {
        static readonly Dictionary<(Type, string), MethodInfo[]> cache = new Dictionary<(Type, string), MethodInfo[]>();

        public static MethodInfo[] Find(Type type, string name)
        {
            lock (cache)
            {
                if (cache.TryGetValue((type, name), out MethodInfo[] found)) return found;
                var list = new List<MethodInfo>();
                for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (m.Name == name && !m.IsGenericMethodDefinition && !list.Any(o => SameParams(o, m))) list.Add(m);
                found = list.ToArray();
                cache[(type, name)] = found;
                return found;
            }
        }
        static bool SameParams(MethodInfo a, MethodInfo b)
        {
            return a.GetParameters().Select(p => p.ParameterType).SequenceEqual(b.GetParameters().Select(p => p.ParameterType));
        }

        // Calls the method on one component; true when the component has it.
        public static bool Call(Component c, string name, object value, bool hasValue, out object result)
        {
            result = null;
            MethodInfo[] methods = Find(c.GetType(), name);
            if (methods.Length == 0) return false;
            MethodInfo pick = null;
            foreach (MethodInfo m in methods)
            {
                ParameterInfo[] ps = m.GetParameters();
                if (ps.Length == 1 && hasValue && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value))) { pick = m; break; }
            }
            if (pick == null) pick = methods.FirstOrDefault(m => m.GetParameters().Length == 0);
            if (pick == null) pick = methods.FirstOrDefault(m => m.GetParameters().Length == 1);
            if (pick == null) return false;
            object[] args = pick.GetParameters().Length == 0 ? new object[0] : new[] { value };
            try { result = pick.Invoke(c, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            return true;
        }

        public static bool Deliver(GameObject go, string name, object value, bool hasValue)
        {
            bool any = false;
            foreach (Component c in go.components.ToArray())
            {
                if (c.destroyed || !(c is MonoBehaviour)) continue;
                if (Call(c, name, value, hasValue, out object r))
                {
                    any = true;
                    if (r is System.Collections.IEnumerator e && c is MonoBehaviour mb) mb.StartCoroutine(e);
                }
            }
            return any;
        }
    }
}
