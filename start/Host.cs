// Runs the game's frames and the typed commands:
//   click <object path>            a finger on the object (UICamera.Notify OnClick)
//   send <object path> <method> [arg]   an inspector-wired event (SendMessage)
//   type <object path> <text>      sets the UIInput's value
//   key <KeyCode>                  presses a key for the next frame
//   wait <seconds>                 runs frames of game time
//   show [object path]             prints the active labels' texts and sprites under the object
//   aim <object path>              turns the player's view toward the object (the nearest living one
//                                  at that path) as a finger dragging the battle's aiming stick would
//   quit
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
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
                    case "aim": Aim(rest); break;
                    default: output.WriteLine("unknown command: " + parts[0]); break;
                }
            }
            catch (Exception e) { output.WriteLine("[Exception] " + e.GetType().Name + ": " + e.Message); }
            return true;
        }

        // Drags the aiming stick frame by frame until the view (the main camera) points at the centre
        // of the object's collider; how far the view turns per unit of drag is learned as it turns.
        // Of several objects at the path, the nearest one not dead (by its damage handler) is taken.
        void Aim(string path)
        {
            string[] parts = path.Split(new[] { '/' }, 2);
            Camera cam = Camera.main;
            JoyStickController stick = JoyStickController.instance;
            if (cam == null || stick == null) throw new InvalidOperationException("no battle view");
            GameObject target = Scene.Roots.Where(r => r.name == parts[0] && r.activeInHierarchy)
                .Select(r => parts.Length == 1 ? r : r.transform.Find(parts[1])?.gameObject)
                .Where(go => go != null && go.activeInHierarchy)
                .OrderBy(go => go.GetComponentInParent<vp_DamageHandler>() is vp_DamageHandler d && d.m_CurrentHealth <= 0f)
                .ThenBy(go => Vector3.Distance(go.transform.position, cam.transform.position)).FirstOrDefault();
            if (target == null) throw new ArgumentException("no object " + path);
            Vector2 gain = new Vector2(0.1f, 0.1f);
            bool pitchTurns = true;
            for (int i = 0; i < 120; i++)
            {
                Vector3 look = Camera.main.transform.forward;
                Vector3 to = AimPoint(target) - Camera.main.transform.position;
                float yaw = Mathf.DeltaAngle(Yaw(look), Yaw(to)), pitch = Pitch(to) - Pitch(look);
                if (Mathf.Abs(yaw) < 0.3f && (!pitchTurns || Mathf.Abs(pitch) < 0.3f)) break;
                Vector2 move = new Vector2(Mathf.Clamp(yaw * gain.x, -1f, 1f), pitchTurns ? Mathf.Clamp(pitch * gain.y, -1f, 1f) : 0f);
                stick.SetJoyStickMove(move);
                Scene.Frame();
                Vector3 now = Camera.main.transform.forward;
                float turned = Mathf.DeltaAngle(Yaw(look), Yaw(now)), raised = Pitch(now) - Pitch(look);
                if (Mathf.Abs(move.x) > 1e-4f && Mathf.Abs(turned) > 1e-4f) gain.x = move.x / turned;
                if (Mathf.Abs(move.y) > 1e-4f) { if (Mathf.Abs(raised) > 1e-4f) gain.y = move.y / raised; else pitchTurns = false; }
            }
            stick.SetJoyStickMove(Vector2.zero);
        }

        static float Yaw(Vector3 v) { return Mathf.Atan2(v.x, v.z) * Mathf.Rad2Deg; }
        static float Pitch(Vector3 v) { return Mathf.Atan2(v.y, new Vector2(v.x, v.z).magnitude) * Mathf.Rad2Deg; }

        static Vector3 AimPoint(GameObject go)
        {
            foreach (Collider c in go.GetComponentsInChildren<Collider>())
            {
                if (c is BoxCollider b) return b.transform.TransformPoint(b.center);
                if (c is SphereCollider s) return s.transform.TransformPoint(s.center);
                if (c is CapsuleCollider k) return k.transform.TransformPoint(k.center);
            }
            return go.transform.position;
        }

        GameObject Require(string path)
        {
            GameObject go = Find(path);
            if (go == null) throw new ArgumentException("no object " + path);
            return go;
        }

        // An object by its path from a root, active objects first; "name#n" in a path is the n-th child
        // of that name (from 1), such as a row of a grid.
        public static GameObject Find(string path)
        {
            Match m = Regex.Match(path, @"^(.+)/([^/]+)#(\d+)(?:/(.+))?$");
            if (m.Success)
            {
                Transform row = Find(m.Groups[1].Value)?.transform.Cast<Transform>().Where(c => c.name == m.Groups[2].Value).ElementAtOrDefault(int.Parse(m.Groups[3].Value) - 1);
                return m.Groups[4].Success ? row?.Find(m.Groups[4].Value)?.gameObject : row?.gameObject;
            }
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
