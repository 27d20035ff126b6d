// Part of the engine stand-in (Unity's physics step, trigger part only): once a frame, after
// FixedUpdate, each pair of active enabled colliders where one is a trigger and one has a Rigidbody,
// whose shapes' world boxes overlap and did not overlap the frame before, gets OnTriggerEnter(other)
// sent to both objects' scripts. No collisions, no OnTriggerStay/Exit.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    internal static class Contacts
    {
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        internal static void Step()
        {
            List<Collider> all = Scene.AllActive().SelectMany(g => g.GetComponents<Collider>()).Where(c => c.enabled).ToList();
            var now = new HashSet<(Collider, Collider)>();
            if (all.Count > 1 && all.Any(c => c.isTrigger))
            {
                List<Bounds> boxes = all.Select(Box).ToList();
                for (int i = 0; i < all.Count; i++)
                    for (int j = i + 1; j < all.Count; j++)
                    {
                        Collider a = all[i], b = all[j];
                        if (!(a.isTrigger || b.isTrigger) || (a.attachedRigidbody == null && b.attachedRigidbody == null)) continue;
                        if (a.attachedRigidbody != null && a.attachedRigidbody == b.attachedRigidbody) continue;
                        if (!Overlap(boxes[i], boxes[j])) continue;
                        now.Add((a, b));
                        if (touching.Contains((a, b))) continue;
                        if (!a.destroyed && !b.destroyed) Messages.Deliver(a.gameObject, "OnTriggerEnter", b, true);
                        if (!a.destroyed && !b.destroyed) Messages.Deliver(b.gameObject, "OnTriggerEnter", a, true);
                    }
            }
            touching = now;
        }

        // The world box around the collider's shape (a mesh counts as a unit box).
        static Bounds Box(Collider c)
        {
            Vector3 center = Vector3.zero, half = Vector3.one * 0.5f;
            if (c is BoxCollider box) { center = box.center; half = box.size * 0.5f; }
            else if (c is SphereCollider s) { center = s.center; half = Vector3.one * s.radius; }
            else if (c is CapsuleCollider cap) { center = cap.center; half = new Vector3(cap.radius, Mathf.Max(cap.radius, cap.height * 0.5f), cap.radius); }
            else if (c is CharacterController cc) half = new Vector3(cc.radius, Mathf.Max(cc.radius, cc.height * 0.5f), cc.radius);
            Vector3 min = Vector3.one * float.MaxValue, max = Vector3.one * float.MinValue;
            for (int k = 0; k < 8; k++)
            {
                Vector3 p = c.transform.TransformPoint(center + new Vector3((k & 1) == 0 ? -half.x : half.x, (k & 2) == 0 ? -half.y : half.y, (k & 4) == 0 ? -half.z : half.z));
                min = Vector3.Min(min, p);
                max = Vector3.Max(max, p);
            }
            return new Bounds((min + max) * 0.5f, max - min);
        }

        static bool Overlap(Bounds a, Bounds b)
        {
            return a.min.x <= b.max.x && b.min.x <= a.max.x && a.min.y <= b.max.y && b.min.y <= a.max.y && a.min.z <= b.max.z && b.min.z <= a.max.z;
        }
    }
}
