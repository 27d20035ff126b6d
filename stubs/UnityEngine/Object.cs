// Stand-in for the Unity engine's UnityEngine.Object: names, identity, destroy, instantiate and
// object search over the objects the stand-in's scene holds. No rendering.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int nextId = 1;
        readonly int instanceId = nextId++;
        string objectName = "";
        internal bool destroyed;

        public virtual string name { get { return objectName; } set { objectName = value ?? ""; } }
        public HideFlags hideFlags { get; set; }
        public override int GetHashCode() { return instanceId; }
        public override bool Equals(object other) { return ReferenceEquals(this, other); }
        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        static bool IsAlive(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            bool aa = IsAlive(a), ba = IsAlive(b);
            if (!aa || !ba) return aa == ba;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return IsAlive(o); }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t)
        {
            if (!IsAlive(obj)) return;
            if (t > 0f) Scene.ScheduleDestroy(obj, Time.time + t);
            else Scene.ScheduleDestroy(obj, -1f);
        }
        public static void DestroyImmediate(Object obj) { if (IsAlive(obj)) Scene.DestroyNow(obj); }
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            // Marks the root of the target's hierarchy, so a child keeps its whole tree; Unity
            // acts only on root objects and warns for a child.
            if (go != null) go.transform.root.gameObject.keepOnLoad = true;
        }

        public static Object Instantiate(Object original) { return Scene.Clone(original, null, null, null); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Scene.Clone(original, position, rotation, null); }
        public static Object Instantiate(Object original, Transform parent) { return Scene.Clone(original, null, null, parent); }
        public static T Instantiate<T>(T original) where T : Object { return (T)Scene.Clone(original, null, null, null); }

        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
        public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).FirstOrDefault(); }
        public static T[] FindObjectsOfType<T>() where T : Object { return FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }
        public static Object[] FindObjectsOfType(Type type)
        {
            var found = new List<Object>();
            foreach (GameObject go in Scene.AllActive())
            {
                // With type Object only game objects are listed and their components skipped,
                // whereas Unity's search also returns components.
                if (type.IsAssignableFrom(typeof(GameObject))) { found.Add(go); continue; }
                foreach (Component c in go.components)
                    if (type.IsInstanceOfType(c) && !c.destroyed) found.Add(c);
            }
            return found.ToArray();
        }
    }

    [Flags]
    public enum HideFlags { None = 0, HideInHierarchy = 1, DontSave = 52, HideAndDontSave = 61 }
}
