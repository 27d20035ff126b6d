// Stand-in for the Unity engine's attributes, Input (what the host feeds it), Screen, Handheld,
// GUI (state only) and UnityEngine.Events.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    /// <summary>
    /// The limits are dropped here; Unity's RangeAttribute keeps them in its min and max fields.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)] public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class TooltipAttribute : Attribute { public TooltipAttribute(string tip) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class SpaceAttribute : Attribute { public SpaceAttribute() { } public SpaceAttribute(float h) { } }
    // Marks an outside component's stand-in (NGUI, UFPS, ...): a placeholder object, which stands for
    // layout and art, adds one when asked for it, as it adds the engine's own components.
    [AttributeUsage(AttributeTargets.Class, Inherited = false)] public sealed class StandIn : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menu) { } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0, m_Type1, m_Type2;
        public RequireComponent(Type t) { m_Type0 = t; }
        public RequireComponent(Type t, Type t2) { m_Type0 = t; m_Type1 = t2; }
        public RequireComponent(Type t, Type t2, Type t3) { m_Type0 = t; m_Type1 = t2; m_Type2 = t3; }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow,
        Mouse0 = 323, Mouse1, Mouse2
    }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    // Input: keys pressed this frame and the pointer, as the host feeds them.
    public static class Input
    {
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static int downFrame = -1;
        public static Vector3 mousePosition { get; set; }
        public static Touch[] touches { get; set; } = new Touch[0];
        public static int touchCount { get { return touches.Length; } }
        public static Touch GetTouch(int i) { return touches[i]; }

        // The host presses a key for the next frame.
        public static void Press(KeyCode key) { down.Add(key); downFrame = Time.frameCount + 1; }
        static void Expire() { if (Time.frameCount > downFrame) down.Clear(); }
        public static bool GetKeyDown(KeyCode key) { Expire(); return down.Contains(key); }
        public static bool GetKey(KeyCode key) { Expire(); return down.Contains(key) || held.Contains(key); }
        /// <summary>
        /// A name that is not a KeyCode member gives false here, where Unity throws an
        /// ArgumentException for an unknown key name.
        /// </summary>
        public static bool GetKeyDown(string key) { return Enum.TryParse(key, true, out KeyCode k) && GetKeyDown(k); }
        public static bool GetMouseButtonDown(int b) { return GetKeyDown(KeyCode.Mouse0 + b); }
        public static bool GetMouseButton(int b) { return GetKey(KeyCode.Mouse0 + b); }
        /// <summary>
        /// A missing axis reads as 0 here, where Unity throws an ArgumentException for an axis not
        /// set up in the input settings.
        /// </summary>
        public static float GetAxis(string name) { return axes.TryGetValue(name, out float v) ? v : 0f; }
    }

    public static class Screen
    {
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
        public static bool lockCursor { get; set; }
    }

    public enum FullScreenMovieControlMode { Full, Minimal, CancelOnInput, Hidden }
    public enum FullScreenMovieScalingMode { None, AspectFit, AspectFill, Fill }
    // The device's movie player: a movie plays in no time here.
    public static class Handheld
    {
        public static readonly List<string> played = new List<string>();
        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode mode)
        {
            played.Add(path);
            Debug.Log("[movie] " + path);
            return true;
        }
        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode mode, FullScreenMovieScalingMode scaling)
        {
            return PlayFullScreenMovie(path, bgColor, mode);
        }
    }

    public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }
    public class GUIStyle
    {
        public int fontSize { get; set; }
        public GUIStyleState normal { get; set; } = new GUIStyleState();
        public GUIStyle() { }
        /// <summary>
        /// Copies nothing here, while Unity's copy constructor takes over every setting of the
        /// other style.
        /// </summary>
        public GUIStyle(GUIStyle other) { }
    }
    public class GUIStyleState { public Color textColor { get; set; } }
    public class GUIContent { public string text; public GUIContent(string t) { text = t; } }
    // Immediate-mode GUI: nothing is drawn, a button is never pressed.
    public static class GUI
    {
        public static void Label(Rect r, string text) { }
        public static void Label(Rect r, string text, GUIStyle style) { }
        public static bool Button(Rect r, string text) { return false; }
        public static bool Button(Rect r, string text, GUIStyle style) { return false; }
        public static void DrawTexture(Rect r, Texture t) { }
        public static void DrawTexture(Rect r, Texture t, ScaleMode mode) { }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
}
