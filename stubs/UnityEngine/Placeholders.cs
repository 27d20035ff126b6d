// The stand-in's blanks for the art and layout that scenes and prefabs would hold: unset inspector
// references (public or [SerializeField] fields of UnityEngine.Object types) get blank objects.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Placeholders
    {
        // Fills the unset inspector references of one component with blank objects.
        public static void Fill(Component c)
        {
            for (Type t = c.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsNotSerialized || f.Name.StartsWith("<")) continue;
                    if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    if (f.GetCustomAttribute<HideInInspector>() != null) continue;
                    Type ft = f.FieldType;
                    object v = f.GetValue(c);
                    if (ft.IsArray && typeof(Object).IsAssignableFrom(ft.GetElementType()))
                    {
                        if (v == null) f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
                        continue;
                    }
                    if (!typeof(Object).IsAssignableFrom(ft) || (v is Object o && o != null)) continue;
                    f.SetValue(c, Blank(ft, f.Name, c.transform));
                }
        }

        // A blank object of the given type; a GameObject or component is made under parent.
        public static Object Blank(Type type, string name, Transform parent)
        {
            if (type == typeof(GameObject) || type == typeof(Object)) return MakeChild(name, parent);
            if (typeof(Component).IsAssignableFrom(type))
            {
                if (type != typeof(Transform) && !Addable(type)) return null;
                GameObject go = MakeChild(name, parent);
                return type == typeof(Transform) ? go.transform : go.GetComponent(type);
            }
            if (type.IsAbstract) return null;
            var blank = (Object)Activator.CreateInstance(type, true);
            blank.name = name;
            return blank;
        }
        static GameObject MakeChild(string name, Transform parent)
        {
            var go = new GameObject(name, parent != null && parent.gameObject.isAsset) { isPlaceholder = true };
            if (parent != null) go.transform.Link(parent);
            return go;
        }

        // Whether a placeholder adds a component of this type when asked for it: the engine's own
        // components and the outside components' stand-ins, not the game's scripts.
        public static bool Addable(Type type)
        {
            return !type.IsAbstract && typeof(Component).IsAssignableFrom(type)
                && ((type.Namespace != null && type.Namespace.StartsWith("UnityEngine")) || type.IsDefined(typeof(StandIn), false));
        }

        // A blank prefab: an object outside the scene, for the host to fill and the game to instantiate.
        public static GameObject Prefab(string name) { return new GameObject(name, true) { isPlaceholder = true }; }

        internal static void FillIfHosted(MonoBehaviour mb) { if (mb.gameObject.isPlaceholder) Fill(mb); }
    }
}
