// Stand-in for the Unity engine's built-in components and assets: Camera, Light, Animator, Animation,
// AudioSource, ParticleSystem, Renderer, Material, Collider, Rigidbody, NavMeshAgent, Physics.
// State only, enough for the game's code to run; nothing is drawn, heard or simulated, except that a
// NavMeshAgent moves toward its destination at its speed each frame and an Animator with a controller
// plays its clips' animation events.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Texture : Object { public int width { get; set; } = 1; public int height { get; set; } = 1; }
    public class Texture2D : Texture { public Texture2D() { } public Texture2D(int w, int h) { width = w; height = h; } }
    public class Sprite : Object { }
    /// <summary>
    /// Find returns a new shader for any name, unlike Unity, which gives null for a shader it
    /// cannot find.
    /// </summary>
    public class Shader : Object { public static Shader Find(string name) { return new Shader { name = name }; } }
    public class AudioClip : Object { }

    public class Material : Object
    {
        readonly Dictionary<string, object> props = new Dictionary<string, object>();
        public Shader shader { get; set; }
        public Material() { }
        public Material(Shader s) { shader = s; }
        public Material(Material m) { shader = m.shader; foreach (var p in m.props) props[p.Key] = p.Value; }
        public void SetFloat(string n, float f) { props[n] = f; }
    }

    public class Renderer : Component
    {
        Material mat;
        public Material material { get { return mat ?? (mat = new Material()); } set { mat = value; } }
        /// <summary>
        /// materials is an array kept apart from material here; in Unity, material is the first
        /// entry of materials.
        /// </summary>
        public Material[] materials { get; set; } = { new Material() };
    }
    public class SkinnedMeshRenderer : Renderer { }
    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera"))
                {
                    var c = go.GetComponent<Camera>();
                    if (c != null && c.enabled) return c;
                }
                return null;
            }
        }
        /// <summary>
        /// current is simply main here; in Unity it is the camera that is rendering now, and null
        /// outside rendering.
        /// </summary>
        public static Camera current { get { return main; } }
        public static Camera[] allCameras { get { return FindObjectsOfType<Camera>(); } }
        public float fieldOfView { get; set; } = 60f;
        public float orthographicSize { get; set; } = 5f;
        public bool orthographic { get; set; }
        public int cullingMask { get; set; } = -1;
        public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
        public float aspect { get { return (float)Screen.width / Screen.height; } }

        // A plain pinhole projection through the camera's transform.
        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 local = transform.InverseTransformPoint(p);
            if (orthographic)
                return new Vector3(local.x / (orthographicSize * 2f * aspect) + 0.5f, local.y / (orthographicSize * 2f) + 0.5f, local.z);
            float h = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            float z = Math.Abs(local.z) < 1e-5f ? 1e-5f : local.z;
            return new Vector3(local.x / (z * h * aspect) * 0.5f + 0.5f, local.y / (z * h) * 0.5f + 0.5f, local.z);
        }
        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            if (orthographic)
                return transform.TransformPoint(new Vector3((v.x - 0.5f) * orthographicSize * 2f * aspect, (v.y - 0.5f) * orthographicSize * 2f, v.z));
            float h = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            return transform.TransformPoint(new Vector3((v.x - 0.5f) * 2f * v.z * h * aspect, (v.y - 0.5f) * 2f * v.z * h, v.z));
        }
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 v = WorldToViewportPoint(p);
            return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
        }
        public Vector3 ScreenToWorldPoint(Vector3 s) { return ViewportToWorldPoint(ScreenToViewportPoint(s)); }
        public Vector3 ScreenToViewportPoint(Vector3 s) { return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z); }
    }

    public class Light : Behaviour
    {
        public float intensity { get; set; } = 1f;
    }

    public class AudioListener : Behaviour { }
    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float pitch { get; set; } = 1f;
        public bool playOnAwake { get; set; } = true;
        /// <summary>
        /// Play, Stop and PlayOneShot do nothing here; Unity plays or stops the clip.
        /// </summary>
        public void Play() { }
        public void Play(ulong delay) { Play(); }
        public void Stop() { }
        public void PlayOneShot(AudioClip c) { }
        public void PlayOneShot(AudioClip c, float volumeScale) { }
        public static void PlayClipAtPoint(AudioClip c, Vector3 pos) { }
        public static void PlayClipAtPoint(AudioClip c, Vector3 pos, float volume) { }
    }
    // The animator controller asset: its states, each played while its bool parameter is true (the
    // first such state in the list wins), with the clip's length and the clip's animation events (a
    // method the clip calls on the object's scripts at a time into it). The host makes them.
    public class RuntimeAnimatorController : Object
    {
        public class State
        {
            public string parameter;
            public float length = 1f;
            public readonly List<KeyValuePair<float, string>> events = new List<KeyValuePair<float, string>>();
            /// <summary>Children (by path) the clip turns, held while it plays.</summary>
            public readonly List<KeyValuePair<string, Quaternion>> poses = new List<KeyValuePair<string, Quaternion>>();
        }
        public readonly List<State> states = new List<State>();
        public RuntimeAnimatorController AddState(string parameter, float length, params (float time, string function)[] events)
        {
            var s = new State { parameter = parameter, length = length };
            foreach (var e in events.OrderBy(e => e.time)) s.events.Add(new KeyValuePair<float, string>(e.time, e.function));
            states.Add(s);
            return this;
        }
        /// <summary>The last state's clip turns the child to the rotation.</summary>
        public RuntimeAnimatorController Pose(string child, Quaternion localRotation)
        {
            states[states.Count - 1].poses.Add(new KeyValuePair<string, Quaternion>(child, localRotation));
            return this;
        }
    }
    // Keeps the parameters; with a controller it plays the state they select each frame (at speed)
    // and sends the clip's events to the object as they come; a clip starts over when it ends. A clip's
    // turned children go back to their rest pose when it stops. Switched off, it drops its parameters
    // and state, so a pooled object starts over when it is reused.
    public class Animator : MonoBehaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        RuntimeAnimatorController.State playing;
        float clipTime;
        int nextEvent;
        readonly Dictionary<Transform, Quaternion> restPose = new Dictionary<Transform, Quaternion>();
        void OnDisable() { parameters.Clear(); Play(null); }
        void Play(RuntimeAnimatorController.State s)
        {
            foreach (var rest in restPose) rest.Key.localRotation = rest.Value;
            restPose.Clear();
            playing = s; clipTime = 0f; nextEvent = 0;
            if (s == null) return;
            foreach (var pose in s.poses)
            {
                Transform child = transform.Find(pose.Key);
                if (child == null) continue;
                restPose[child] = child.localRotation;
                child.localRotation = pose.Value;
            }
        }
        void Update()
        {
            RuntimeAnimatorController.State s = runtimeAnimatorController?.states.FirstOrDefault(st => GetBool(st.parameter));
            if (s != playing) Play(s);
            if (s == null) return;
            clipTime += Time.deltaTime * speed;
            while (playing == s && nextEvent < s.events.Count && s.events[nextEvent].Key <= clipTime)
                gameObject.SendMessage(s.events[nextEvent++].Value, SendMessageOptions.DontRequireReceiver);
            if (playing == s && clipTime >= s.length) { clipTime -= s.length; nextEvent = 0; }
        }
        public float speed { get; set; } = 1f;
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public void SetBool(string n, bool v) { parameters[n] = v; }
        public bool GetBool(string n) { return parameters.TryGetValue(n, out object v) && (bool)v; }
        public void SetFloat(string n, float v) { parameters[n] = v; }
        /// <summary>
        /// The damped form sets the value at once and ignores dampTime, where Unity moves the
        /// parameter toward the value over time.
        /// </summary>
        public void SetFloat(string n, float v, float dampTime, float deltaTime) { parameters[n] = v; }
    }

    public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
    public class AnimationClip : Object { public float length { get; set; } = 1f; }
    public class AnimationState
    {
        public string name { get; set; }
        public AnimationClip clip { get; set; }
        public float length { get { return clip != null ? clip.length : 1f; } }
        public float normalizedTime { get; set; }
    }
    public class Animation : Behaviour, IEnumerable
    {
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        public AnimationClip clip { get; set; }
        public bool isPlaying { get; private set; }
        public string playing { get; private set; }
        public AnimationState this[string name]
        {
            get
            {
                if (!states.TryGetValue(name, out AnimationState s)) states[name] = s = new AnimationState { name = name };
                return s;
            }
        }
        public void AddClip(AnimationClip c, string name) { this[name].clip = c; }
        public AnimationClip GetClip(string name) { return states.TryGetValue(name, out AnimationState s) ? s.clip : null; }
        /// <summary>
        /// Play only flags the animation as playing, with or without a clip: it returns true,
        /// normalizedTime never advances and isPlaying stays true, unlike Unity, which returns
        /// false when there is no clip and clears isPlaying when the clip ends.
        /// </summary>
        public bool Play() { isPlaying = true; return true; }
        public bool Play(string name) { playing = name; isPlaying = true; return true; }
        public bool Play(string name, PlayMode mode) { return Play(name); }
        public bool Play(PlayMode mode) { return Play(); }
        public void CrossFade(string name) { Play(name); }
        public void CrossFade(string name, float fade) { Play(name); }
        public void CrossFade(string name, float fade, PlayMode mode) { Play(name); }
        public bool IsPlaying(string name) { return isPlaying && playing == name; }
        public IEnumerator GetEnumerator() { return states.Values.ToList().GetEnumerator(); }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public bool isStopped { get { return !isPlaying; } }
        public void Play() { isPlaying = true; }
        public void Play(bool withChildren) { Play(); }
        public void Stop() { isPlaying = false; }
        public void Stop(bool withChildren) { Stop(); }
        public void Clear() { }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }

        // Where the ray enters this collider's shape: its distance along the ray and the surface normal.
        internal virtual bool Intersect(Ray ray, out float t, out Vector3 normal)
        {
            return Shapes.Box(ray, transform, Vector3.zero, Vector3.one, out t, out normal);
        }
    }
    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        internal override bool Intersect(Ray ray, out float t, out Vector3 normal) { return Shapes.Box(ray, transform, center, size, out t, out normal); }
    }
    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        internal override bool Intersect(Ray ray, out float t, out Vector3 normal)
        {
            Vector3 s = transform.lossyScale;
            return Shapes.Sphere(ray, transform.TransformPoint(center), radius * Mathf.Max(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)), out t, out normal);
        }
    }
    public class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        internal override bool Intersect(Ray ray, out float t, out Vector3 normal) { return Shapes.Capsule(ray, transform, center, radius, height, out t, out normal); }
    }

    // Ray tests of the collider shapes.
    static class Shapes
    {
        // An oriented box, tested in the transform's local space, where the ray keeps its parameter.
        public static bool Box(Ray ray, Transform tr, Vector3 center, Vector3 size, out float t, out Vector3 normal)
        {
            Matrix4x4 toLocal = tr.worldToLocalMatrix;
            Vector3 o = toLocal.MultiplyPoint3x4(ray.origin) - center, d = toLocal.MultiplyVector(ray.direction);
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            int axis = 0; float sign = -1f;
            for (int i = 0; i < 3; i++)
            {
                float half = Math.Abs(size[i]) * 0.5f;
                if (Math.Abs(d[i]) < 1e-9f)
                {
                    if (o[i] < -half || o[i] > half) { t = 0; normal = Vector3.zero; return false; }
                    continue;
                }
                float t1 = (-half - o[i]) / d[i], t2 = (half - o[i]) / d[i];
                float near = Math.Min(t1, t2), far = Math.Max(t1, t2);
                if (near > tmin) { tmin = near; axis = i; sign = d[i] > 0 ? -1f : 1f; }
                tmax = Math.Min(tmax, far);
            }
            t = tmin < 0f ? 0f : tmin;
            Vector3 n = Vector3.zero; n[axis] = sign;
            normal = tr.TransformDirection(n).normalized;
            return tmin <= tmax && tmax >= 0f;
        }

        public static bool Sphere(Ray ray, Vector3 c, float r, out float t, out Vector3 normal)
        {
            Vector3 oc = ray.origin - c;
            float b = Vector3.Dot(oc, ray.direction), disc = b * b - (oc.sqrMagnitude - r * r);
            t = 0f; normal = Vector3.zero;
            if (disc < 0f) return false;
            float sq = (float)Math.Sqrt(disc);
            t = -b - sq < 0f ? -b + sq : -b - sq;
            if (t < 0f) return false;
            if (oc.sqrMagnitude <= r * r) t = 0f;
            normal = (ray.GetPoint(t) - c).normalized;
            return true;
        }

        // A capsule along the local y axis: the nearest of its two end spheres and its side.
        public static bool Capsule(Ray ray, Transform tr, Vector3 center, float radius, float height, out float t, out Vector3 normal)
        {
            Vector3 s = tr.lossyScale;
            float r = radius * Math.Max(Math.Abs(s.x), Math.Abs(s.z));
            float half = Math.Max(0f, height * Math.Abs(s.y) * 0.5f - r);
            Vector3 c = tr.TransformPoint(center), axis = tr.up;
            Vector3 a = c - axis * half, b = c + axis * half;
            bool any = false; t = float.PositiveInfinity; normal = Vector3.zero;
            foreach (Vector3 end in new[] { a, b })
                if (Sphere(ray, end, r, out float ts, out Vector3 ns) && ts < t) { t = ts; normal = ns; any = true; }
            // the side: the ray's nearest approach to the axis, solved in the plane across it
            Vector3 d = ray.direction - axis * Vector3.Dot(ray.direction, axis);
            Vector3 o = (ray.origin - a) - axis * Vector3.Dot(ray.origin - a, axis);
            float qa = d.sqrMagnitude, qb = 2f * Vector3.Dot(o, d), qc = o.sqrMagnitude - r * r, disc = qb * qb - 4f * qa * qc;
            if (qa > 1e-9f && disc >= 0f)
            {
                float tc = (-qb - (float)Math.Sqrt(disc)) / (2f * qa);
                if (tc < 0f && qc <= 0f) tc = 0f;
                float along = Vector3.Dot(ray.GetPoint(tc) - a, axis);
                if (tc >= 0f && along >= 0f && along <= 2f * half && tc < t) { t = tc; normal = (o + d * tc).normalized; any = true; }
            }
            return any;
        }
    }
    public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }
    public class CharacterController : Collider
    {
        internal override bool Intersect(Ray ray, out float t, out Vector3 normal) { return Shapes.Capsule(ray, transform, Vector3.zero, radius, height, out t, out normal); }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        /// <summary>
        /// Move ignores colliders, shifts the position by the full motion and always reports Below,
        /// unlike Unity, which stops at colliders and reports the real contacts.
        /// </summary>
        public CollisionFlags Move(Vector3 motion) { transform.position += motion; return CollisionFlags.Below; }
        /// <summary>
        /// SimpleMove moves by the whole vector with no gravity and always returns true, unlike
        /// Unity, which ignores the y part, adds gravity and returns whether the controller is
        /// grounded.
        /// </summary>
        public bool SimpleMove(Vector3 speed) { Move(speed * Time.deltaTime); return true; }
    }
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }
    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public bool isKinematic { get; set; }
        public float mass { get; set; } = 1f;
        public void AddForce(Vector3 f) { AddForce(f, ForceMode.Force); }
        /// <summary>
        /// The velocity changes at once, and nothing then moves the body by it; Acceleration is
        /// handled as Force and VelocityChange as Impulse, both divided by mass, unlike Unity,
        /// where those two ignore mass and forces are applied at the physics step.
        /// </summary>
        public void AddForce(Vector3 f, ForceMode mode) { if (!isKinematic) velocity += mode == ForceMode.Impulse || mode == ForceMode.VelocityChange ? f / mass : f * Time.fixedStep / mass; }
        public void AddForce(float x, float y, float z) { AddForce(new Vector3(x, y, z)); }
    }

    public struct Bounds
    {
        public Vector3 center, size;
        public Bounds(Vector3 c, Vector3 s) { center = c; size = s; }
        public Vector3 extents { get { return size * 0.5f; } }
        public Vector3 min { get { return center - extents; } }
        public Vector3 max { get { return center + extents; } }
    }
    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
        public Vector3 GetPoint(float d) { return origin + direction * d; }
    }
    public struct RaycastHit
    {
        /// <summary>
        /// Only point and collider are kept; Unity's RaycastHit also gives the normal and the
        /// distance.
        /// </summary>
        public Vector3 point { get; set; }
        public Collider collider { get; set; }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
    }
    // No physics simulation; a ray finds the nearest active collider it passes through (boxes,
    // spheres and capsules by their shapes, any other collider by a unit box).
    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
        {
            hit = default(RaycastHit);
            float best = maxDistance;
            bool found = false;
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
            {
                if (!c.enabled) continue;
                // A ray that starts inside a shape hits it at distance 0 here, unlike Unity, whose
                // raycasts do not detect colliders that the ray starts inside.
                if (c.Intersect(ray, out float t, out Vector3 normal) && t >= 0f && t <= best)
                {
                    best = t;
                    found = true;
                    hit = new RaycastHit { point = ray.GetPoint(t), collider = c };
                }
            }
            return found;
        }
    }
    // Moves straight toward its destination at its speed each frame; no navmesh.
    public class NavMeshAgent : MonoBehaviour
    {
        Vector3 target;
        bool hasTarget, stopped;
        public float speed { get; set; } = 3.5f;
        public float stoppingDistance { get; set; }
        public bool updateRotation { get; set; } = true;
        public bool updatePosition { get; set; } = true;
        /// <summary>
        /// velocity holds only what is set; the agent's own movement does not change it, unlike
        /// Unity, which reports the agent's current velocity.
        /// </summary>
        public Vector3 velocity { get; set; }
        public float remainingDistance { get { return hasTarget ? Vector3.Distance(transform.position, target) : 0f; } }
        public bool SetDestination(Vector3 t) { target = t; hasTarget = true; return true; }
        public void Stop() { stopped = true; }
        public void Stop(bool stopUpdates) { Stop(); }
        public void Resume() { stopped = false; }
        void Update()
        {
            if (!hasTarget || stopped || !updatePosition) return;
            Vector3 pos = transform.position;
            Vector3 to = target - pos;
            if (to.magnitude <= stoppingDistance) return;
            Vector3 next = Vector3.MoveTowards(pos, target, speed * Time.deltaTime);
            transform.position = next;
            // The agent faces its way at once, where Unity turns it at its angular speed.
            if (updateRotation && new Vector3(to.x, 0, to.z).sqrMagnitude > 1e-6f) transform.rotation = Quaternion.LookRotation(new Vector3(to.x, 0, to.z));
        }
    }
}
