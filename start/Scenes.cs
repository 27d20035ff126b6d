// The scenes' root objects: what each Unity scene holds, built when Application.LoadLevel asks for it.
// No layout and no art; the inspector references the code reads and can't get elsewhere are set here,
// the rest are blank placeholders.
using System;
using UnityEngine;

namespace GameHost
{
    public static partial class Scenes
    {
        public static void Build(string level)
        {
            Debug.Log("[scene] " + level);
            switch (level)
            {
                case "GameStart": GameStart(); break;
                case "MainMenu3D": MainMenu3D(); break;
                case "PVP": PvpScene(); break;
                case "LoadScreen": LoadScreen(); break;
                default: BattleScene(level); break;
            }
        }

        // The battle maps (M_Map_<n>, S_Map_<n>, Challenge_Map, Challenge_Survive) and the loading
        // scene, and the duel, each in a file of its own.
        static partial void BattleScene(string level);
        static partial void LoadScreen();
        static partial void PvpScene();

        // A root object made inactive, so that its scripts wake only when the scene is complete.
        static GameObject Root(string name)
        {
            var go = new GameObject(name) { isPlaceholder = true };
            go.SetActive(false);
            return go;
        }

        // The child at the path under parent (a placeholder makes what is missing).
        static GameObject Child(GameObject parent, string path)
        {
            return parent.transform.Find(path).gameObject;
        }

        // A script on the child at the path.
        static T Add<T>(GameObject parent, string path) where T : Component
        {
            return Child(parent, path).AddComponent<T>();
        }

        // A button whose click runs target's method, as an inspector-wired NGUI button does.
        static GameObject Button(GameObject parent, string path, MonoBehaviour target, string method)
        {
            GameObject go = Child(parent, path);
            go.GetComponent<UIButton>().onClick.Add(new EventDelegate(target, method));
            return go;
        }

        static void GameStart()
        {
            GameObject intro = Root("GameStart");
            intro.AddComponent<global::GameStart>();
            intro.SetActive(true);
        }
    }
}
