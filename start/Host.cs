// Runs the game's frames and the typed commands:
//   click <object path>            a finger on the object (UICamera.Notify OnClick)
//   send <object path> <method> [arg]   an inspector-wired event (SendMessage)
//   type <object path> <text>      sets the UIInput's value
//   key <KeyCode>                  presses a key for the next frame
//   wait <seconds>                 runs frames of game time
//   show [object path]             prints the active labels' texts and sprites under the object
//   quit
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace GameHost
{
    public class Host
    {
        readonly TextWriter output;

        public Host(TextWriter output)
        {
            this.output = output;
            UnityEngine.Debug.Output = (text, type) => output.WriteLine(type == LogType.Log ? text : "[" + type + "] " + text);
        }

        // Builds the first scene, the intro, as the player does at launch.
        public void Boot()
        {
            Scene.Reset();
            Scene.SceneBuilder = Scenes.Build;
            Scenes.RegisterPrefabs();
            Scene.Build("GameStart");
        }

        // Runs one typed command; false when the program should end.
        public bool Execute(string line)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#")) return true;
            output.WriteLine("> " + line);
            string[] parts = line.Split(new[] { ' ' }, 2);
            string rest = parts.Length > 1 ? parts[1].Trim() : "";
            try
            {
                switch (parts[0])
                {
                    case "quit": return false;
                    case "wait": Scene.RunFor(float.Parse(rest, System.Globalization.CultureInfo.InvariantCulture)); break;
                    case "key": Input.Press((KeyCode)Enum.Parse(typeof(KeyCode), rest, true)); Scene.Frame(); break;
                    case "click": UICamera.Notify(Require(rest), "OnClick", null); break;
                    case "send":
                        {
                            string[] a = rest.Split(new[] { ' ' }, 3);
                            GameObject go = Require(a[0]);
                            if (a.Length > 2) go.SendMessage(a[1], a[2]); else go.SendMessage(a[1]);
                            break;
                        }
                    case "type":
                        {
                            string[] a = rest.Split(new[] { ' ' }, 2);
                            UIInput input = Require(a[0]).GetComponent<UIInput>();
                            input.value = a.Length > 1 ? a[1] : "";
                            break;
                        }
                    case "show": Show(rest); break;
                    default: output.WriteLine("unknown command: " + parts[0]); break;
                }
            }
            catch (Exception e) { output.WriteLine("[Exception] " + e.GetType().Name + ": " + e.Message); }
            return true;
        }

        GameObject Require(string path)
        {
            GameObject go = Find(path);
            if (go == null) throw new ArgumentException("no object " + path);
            return go;
        }

        // An object by its path from a root, active objects first.
        public static GameObject Find(string path)
        {
            GameObject go = GameObject.Find(path);
            if (go != null) return go;
            string[] parts = path.Split(new[] { '/' }, 2);
            foreach (GameObject root in Scene.Roots)
                if (root.name == parts[0])
                {
                    if (parts.Length == 1) return root;
                    Transform t = root.transform.Find(parts[1]);
                    if (t != null) return t.gameObject;
                }
            return null;
        }

        void Show(string path)
        {
            IEnumerable<GameObject> tops = path.Length == 0 ? Scene.Roots.Where(r => r.activeInHierarchy) : new[] { Require(path) };
            foreach (GameObject top in tops)
                foreach (UIWidget w in top.GetComponentsInChildren<UIWidget>())
                {
                    if (w is UILabel label && !string.IsNullOrEmpty(label.text)) output.WriteLine(PathOf(w.transform) + ": " + label.text);
                    else if (w is UISprite sprite && !string.IsNullOrEmpty(sprite.spriteName)) output.WriteLine(PathOf(w.transform) + ": [" + sprite.spriteName + "]");
                }
        }

        public static string PathOf(Transform t)
        {
            return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
        }
    }
}
