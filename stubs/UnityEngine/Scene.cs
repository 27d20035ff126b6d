// The stand-in's player loop: the scene's root objects, the MonoBehaviour lifecycle (Awake, OnEnable,
// Start, Update, LateUpdate, OnDisable, OnDestroy), coroutines, Invoke, end-of-frame destroys,
// Instantiate's deep copy and Application.LoadLevel through the host's scene builder.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Scene
    {
        internal class Invocation { public string method; public float due; public float repeat; }

        static readonly List<GameObject> roots = new List<GameObject>();
        static readonly List<(Object obj, float due)> destroyQueue = new List<(Object, float)>();
        static readonly List<Coroutine> endOfFrame = new List<Coroutine>();
        static string pendingLevel;

        // The host's part: builds the named scene's root objects.
        public static Action<string> SceneBuilder;
        public static int FrameCount { get; private set; }

        internal static void AddRoot(GameObject go) { if (!roots.Contains(go)) roots.Add(go); }
        internal static void RemoveRoot(GameObject go) { roots.Remove(go); }
        public static IList<GameObject> Roots { get { return roots.Where(r => !r.destroyed).ToList(); } }

        internal static IEnumerable<GameObject> AllActive()
        {
            foreach (GameObject r in roots.ToList())
                if (!r.destroyed && r.activeSelfFlag)
                    foreach (Transform t in r.transform.SelfAndDescendants())
                        if (!t.destroyed && t.gameObject.activeInHierarchy) yield return t.gameObject;
        }
        static IEnumerable<MonoBehaviour> ActiveBehaviours()
        {
            foreach (GameObject go in AllActive().ToList())
                foreach (Component c in go.components.ToArray())
                    if (c is MonoBehaviour mb && !mb.destroyed && mb.enabled && mb.awoken) yield return mb;
        }

        // ----- lifecycle -----
        internal static void Awaken(Component c)
        {
            if (!(c is MonoBehaviour mb) || mb.destroyed) return;
            if (!mb.awoken)
            {
                mb.awoken = true;
                Placeholders.FillIfHosted(mb);
                Run(mb, "Awake");
            }
            if (mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy) Enable(mb);
        }
        internal static void Enable(MonoBehaviour mb)
        {
            if (!mb.awoken) { Awaken(mb); return; }
            Run(mb, "OnEnable");
            if (!mb.started) mb.startQueued = true;
        }
        internal static void Disable(MonoBehaviour mb)
        {
            Run(mb, "OnDisable");
        }
        internal static void Activate(GameObject go)
        {
            foreach (Transform t in go.transform.SelfAndDescendants().ToList())
            {
                if (!t.gameObject.activeInHierarchy) continue;
                foreach (Component c in t.gameObject.components.ToArray())
                    if (c is MonoBehaviour mb && !mb.destroyed && t.gameObject.activeInHierarchy)
                    {
                        if (!mb.awoken) Awaken(mb);
                        else if (mb.enabled) Enable(mb);
                    }
            }
        }
        internal static void Deactivate(GameObject go)
        {
            foreach (Transform t in go.transform.SelfAndDescendants().ToList())
                foreach (Component c in t.gameObject.components.ToArray())
                    if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed)
                    {
                        mb.StopAllCoroutines();
                        if (mb.enabled && IsActiveBefore(t.gameObject, go)) Disable(mb);
                    }
        }
        // whether the object was active before go was switched off (its own flags below go hold)
        static bool IsActiveBefore(GameObject obj, GameObject top)
        {
            for (Transform t = obj.transform; t != null; t = t.parent)
            {
                if (t.gameObject == top) return true;
                if (!t.gameObject.activeSelfFlag) return false;
            }
            return true;
        }

        static void Run(MonoBehaviour mb, string method)
        {
            MethodInfo m = Messages.Find(mb.GetType(), method).FirstOrDefault(x => x.GetParameters().Length == 0);
            if (m == null) return;
            try
            {
                object r = m.Invoke(mb, null);
                if (r is IEnumerator e) mb.StartCoroutine(e);
            }
            catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException ?? ex); }
        }

        // ----- the frame -----
        public static void Frame()
        {
            Time.Advance();
            FrameCount++;
            foreach (MonoBehaviour mb in ActiveBehaviours().ToList())
                if (mb.startQueued && !mb.started && !mb.destroyed && mb.isActiveAndEnabled)
                {
                    mb.started = true; mb.startQueued = false;
                    Run(mb, "Start");
                }
            // FixedUpdate runs exactly once per Frame here, right after Start. Unity runs it zero
            // or more times per rendered frame, as many times as the fixed timestep calls for.
            foreach (MonoBehaviour mb in ActiveBehaviours().ToList())
                if (mb.started && !mb.destroyed && mb.isActiveAndEnabled) Run(mb, "FixedUpdate");
            Contacts.Step();
            foreach (MonoBehaviour mb in ActiveBehaviours().ToList())
                if (mb.started && !mb.destroyed && mb.isActiveAndEnabled) Run(mb, "Update");
            foreach (MonoBehaviour mb in AllBehaviours().ToList())
            {
                if (mb.destroyed || !mb.gameObject.activeInHierarchy) continue;
                foreach (Invocation inv in mb.invokes.ToList())
                {
                    if (inv.due > Time.time || !mb.invokes.Contains(inv)) continue;
                    if (inv.repeat >= 0f) inv.due += Math.Max(inv.repeat, 1e-4f); else mb.invokes.Remove(inv);
                    Messages.Call(mb, inv.method, null, false, out object r);
                    if (r is IEnumerator e) mb.StartCoroutine(e);
                }
                foreach (Coroutine co in mb.coroutines.ToList()) if (!co.done && Ready(co)) Step(co);
            }
            foreach (MonoBehaviour mb in ActiveBehaviours().ToList())
                if (mb.started && !mb.destroyed && mb.isActiveAndEnabled) Run(mb, "LateUpdate");
            foreach (Coroutine co in endOfFrame.ToList()) { endOfFrame.Remove(co); if (!co.done) { co.waiting = null; Step(co); } }
            EndOfFrame();
        }
        static IEnumerable<MonoBehaviour> AllBehaviours()
        {
            foreach (GameObject go in AllActive().ToList())
                foreach (Component c in go.components.ToArray())
                    if (c is MonoBehaviour mb && mb.awoken) yield return mb;
        }

        public static void RunFor(float seconds)
        {
            int frames = Math.Max(1, (int)Math.Round(seconds / Time.fixedStep));
            for (int i = 0; i < frames; i++) Frame();
        }

        static bool Ready(Coroutine co)
        {
            switch (co.waiting)
            {
                case null: return true;
                case float due: return Time.time >= due;
                case Coroutine inner: return inner.done;
                case WaitForEndOfFrame _: return false;
                default: return true;
            }
        }

        // Runs the coroutine until its next wait.
        internal static void Step(Coroutine co)
        {
            co.waiting = null;
            while (!co.done && co.stack.Count > 0)
            {
                if (co.owner.destroyed) { co.done = true; break; }
                IEnumerator top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception ex) { Debug.LogException(ex); co.done = true; break; }
                if (!more) { co.stack.Pop(); continue; }
                object y = top.Current;
                if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
                if (y is WaitForSeconds w) { co.waiting = Time.time + w.seconds; return; }
                if (y is Coroutine c2) { if (c2.done) continue; co.waiting = c2; return; }
                if (y is WaitForEndOfFrame) { co.waiting = y; endOfFrame.Add(co); return; }
                if (y is WWW) { co.waiting = null; return; }  // complete already; resumes next frame, as a reply can't come sooner
                co.waiting = null;
                return;
            }
            if (co.stack.Count == 0) co.done = true;
            if (co.done) co.owner.coroutines.Remove(co);
        }

        // ----- destroy -----
        internal static void ScheduleDestroy(Object obj, float due) { destroyQueue.Add((obj, due)); }
        static void EndOfFrame()
        {
            foreach (var d in destroyQueue.ToList())
            {
                if (d.due >= 0f && d.due > Time.time) continue;
                destroyQueue.Remove(d);
                if (!d.obj.destroyed) DestroyNow(d.obj);
            }
            if (pendingLevel != null)
            {
                string level = pendingLevel;
                pendingLevel = null;
                foreach (GameObject r in roots.ToList()) if (!r.keepOnLoad && !r.destroyed) DestroyNow(r);
                destroyQueue.Clear();
                Build(level);
            }
        }
        public static void Build(string level)
        {
            if (SceneBuilder == null) throw new InvalidOperationException("no scene builder for " + level);
            SceneBuilder(level);
        }
        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                bool active = go.activeInHierarchy;
                foreach (Transform t in go.transform.SelfAndDescendants().Reverse().ToList())
                {
                    foreach (Component c in t.gameObject.components.ToArray()) DestroyComponent(c, active && t.gameObject.activeInHierarchy);
                    t.gameObject.destroyed = true;
                }
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
                roots.Remove(go);
            }
            else if (obj is Transform t) DestroyNow(t.gameObject);
            else if (obj is Component c)
            {
                DestroyComponent(c, c.gameObject.activeInHierarchy);
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }
        static void DestroyComponent(Component c, bool active)
        {
            if (c.destroyed) return;
            if (c is MonoBehaviour mb && mb.awoken)
            {
                if (active && mb.enabled) Run(mb, "OnDisable");
                Run(mb, "OnDestroy");
                mb.StopAllCoroutines();
                mb.CancelInvoke();
            }
            c.destroyed = true;
        }

        // Ends every object, as a fresh start of the player does (tests start the game anew).
        public static void Reset()
        {
            foreach (GameObject r in roots.ToList()) if (!r.destroyed) DestroyNow(r);
            roots.Clear();
            destroyQueue.Clear();
            endOfFrame.Clear();
            pendingLevel = null;
            Time.timeScale = 1f;
            Resources.Unload();
        }

        // ----- level loading -----
        public static void LoadLevel(string name) { pendingLevel = name; }

        // ----- Instantiate -----
        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation, Transform parent)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            // An object that is neither a GameObject nor a Component comes back as a newly
            // constructed instance that carries only the copied name. Unity's Instantiate also
            // copies its serialized fields, such as a ScriptableObject's data.
            if (src == null) { var copy = (Object)Activator.CreateInstance(original.GetType(), true); copy.name = original.name + "(Clone)"; return copy; }
            var map = new Dictionary<Object, Object>();
            GameObject clone = CopyTree(src, map);
            clone.name = src.name + "(Clone)";
            foreach (Transform t in clone.transform.SelfAndDescendants()) t.gameObject.isAsset = false;
            if (parent != null) clone.transform.Link(parent); else AddRoot(clone);
            foreach (var pair in map.ToList())
                if (pair.Key is Component sc && !(sc is Transform)) CopyFields(sc, (Component)pair.Value, map);
            if (position.HasValue) clone.transform.position = position.Value;
            if (rotation.HasValue) clone.transform.rotation = rotation.Value;
            if (clone.activeInHierarchy) Activate(clone);
            if (original is Component oc) return map[oc];
            return clone;
        }
        static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name, true) { tag = src.tag, layer = src.layer, isPlaceholder = src.isPlaceholder };
            go.activeSelfFlag = src.activeSelfFlag;
            map[src] = go;
            map[src.transform] = go.transform;
            go.transform.localPosition = src.transform.localPosition;
            go.transform.localRotation = src.transform.localRotation;
            go.transform.localScale = src.transform.localScale;
            foreach (Component c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                nc.Attach(go);
                go.components.Add(nc);
                if (c is Behaviour b) ((Behaviour)nc).SetEnabledSilently(b.enabled);
                map[c] = nc;
            }
            foreach (Transform child in src.transform.children.ToList())
            {
                if (child.destroyed) continue;
                GameObject cc = CopyTree(child.gameObject, map);
                cc.transform.Link(go.transform);
            }
            return go;
        }
        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsNotSerialized) continue;
                    // Compiler-made backing fields of auto-properties, whose names start with '<',
                    // are copied here even when they are private and unmarked. Unity's serializer
                    // skips them unless they carry SerializeField.
                    if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null && !f.Name.StartsWith("<")) continue;
                    object v = f.GetValue(from);
                    f.SetValue(to, Remap(v, map));
                }
        }
        static object Remap(object v, Dictionary<Object, Object> map, int depth = 0)
        {
            if (v is Object o) return map.TryGetValue(o, out Object m) ? m : o;
            if (v == null || depth > 8) return v;
            Type vt = v.GetType();
            if (vt.IsClass && vt != typeof(string) && vt.IsSerializable && !typeof(Delegate).IsAssignableFrom(vt) && !vt.IsArray && !(v is IEnumerable))
            {
                // a [Serializable] class is copied by value, as the engine's serializer does
                object copy = vt.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                    ? Activator.CreateInstance(vt, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(vt);
                for (Type t = vt; t != null && t != typeof(object); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (!f.IsNotSerialized && !f.IsInitOnly && (f.IsPublic || f.GetCustomAttribute<SerializeField>() != null))
                            f.SetValue(copy, Remap(f.GetValue(v), map, depth + 1));
                return copy;
            }
            if (v is Array arr && !(v is string))
            {
                var copy = (Array)arr.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map, depth + 1), i);
                return copy;
            }
            if (v is IList list && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                var copy = (IList)Activator.CreateInstance(v.GetType());
                foreach (object e in list) copy.Add(Remap(e, map, depth + 1));
                return copy;
            }
            // Any other value, such as a Dictionary or an instance of a class not marked
            // Serializable, is shared by reference with the original here. Unity does not
            // serialize such fields, so its clone keeps the value that its own construction gave.
            return v;
        }

    }
}
