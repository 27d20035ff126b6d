// The scenes' root objects: what each Unity scene holds, built when Application.LoadLevel asks for it.
// No layout and no art; the inspector references the code reads and can't get elsewhere are set here,
// the rest are blank placeholders.
using System;
using UnityEngine;

namespace GameHost
{
    public static class Scenes
    {
        public static void Build(string level)
        {
            Debug.Log("[scene] " + level);
            switch (level)
            {
                case "GameStart": GameStart(); break;
                default: Debug.Log("[host] scene " + level + " is not built yet"); break;
            }
        }

        // A root object made inactive, so that its scripts wake only when the scene is complete.
        static GameObject Root(string name)
        {
            var go = new GameObject(name) { isPlaceholder = true };
            go.SetActive(false);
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
