// Stand-in for the Unity engine's Transform: the parent/child tree, local and world placement,
// and Find/FindChild by path (on a placeholder, a missing child is made blank).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum Space { World, Self }

    public class Transform : Component, IEnumerable
    {
        Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        public Transform parent
        {
            get { return parentT; }
            set { SetParent(value, true); }
        }
        public void SetParent(Transform p) { SetParent(p, true); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (ReferenceEquals(p, parentT)) return;
            Vector3 pos = position; Quaternion rot = rotation;
            bool wasActive = gameObject.activeInHierarchy;
            if (parentT != null) parentT.children.Remove(this);
            else Scene.RemoveRoot(gameObject);
            parentT = p;
            if (p != null) p.children.Add(this);
            else if (!gameObject.isAsset) Scene.AddRoot(gameObject);
            if (p != null && p.gameObject.isAsset != gameObject.isAsset) SetAsset(p.gameObject.isAsset);
            if (worldPositionStays) { position = pos; rotation = rot; }
            bool nowActive = gameObject.activeInHierarchy;
            if (!wasActive && nowActive) Scene.Activate(gameObject);
            else if (wasActive && !nowActive) Scene.Deactivate(gameObject);
        }
        // joins the tree without lifecycle calls (Instantiate's copy is wired before it wakes)
        internal void Link(Transform p)
        {
            if (parentT != null) parentT.children.Remove(this); else Scene.RemoveRoot(gameObject);
            parentT = p;
            p.children.Add(this);
        }
        void SetAsset(bool asset) { foreach (Transform t in SelfAndDescendants()) t.gameObject.isAsset = asset; }

        public Transform root { get { Transform t = this; while (t.parentT != null) t = t.parentT; return t; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }

        internal IEnumerable<Transform> SelfAndDescendants()
        {
            yield return this;
            foreach (Transform c in children.ToList())
                foreach (Transform d in c.SelfAndDescendants()) yield return d;
        }

        internal Transform FindExisting(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                if (part.Length == 0) continue;
                if (part == "..") { t = t.parentT; if (t == null) return null; continue; }
                Transform next = null;
                foreach (Transform c in t.children) if (!c.destroyed && c.name == part) { next = c; break; }
                if (next == null) return null;
                t = next;
            }
            return t;
        }
        public Transform Find(string name)
        {
            if (name == null) return null;
            Transform found = FindExisting(name);
            if (found != null || !gameObject.isPlaceholder) return found;
            Transform t = this;
            foreach (string part in name.Split('/'))
            {
                if (part.Length == 0) continue;
                Transform next = t.FindExisting(part);
                if (next == null)
                {
                    var go = new GameObject(part, gameObject.isAsset) { isPlaceholder = true };
                    go.transform.SetParent(t, false);
                    next = go.transform;
                }
                t = next;
            }
            return t;
        }
        public Transform FindChild(string name) { return Find(name); }

        Matrix4x4 LocalMatrix { get { return Matrix4x4.TRS(localPosition, localRotation, localScale); } }
        public Matrix4x4 localToWorldMatrix { get { return parentT == null ? LocalMatrix : parentT.localToWorldMatrix * LocalMatrix; } }
        public Matrix4x4 worldToLocalMatrix { get { return localToWorldMatrix.inverse; } }

        public Vector3 position
        {
            get { return parentT == null ? localPosition : parentT.TransformPoint(localPosition); }
            set { localPosition = parentT == null ? value : parentT.InverseTransformPoint(value); }
        }
        public Quaternion rotation
        {
            get { return parentT == null ? localRotation : parentT.rotation * localRotation; }
            set { localRotation = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
        }
        public Vector3 lossyScale
        {
            // This multiplies the scales component by component and ignores rotation. Under a
            // rotated parent with non-uniform scale it can therefore differ from Unity, which
            // derives lossyScale from the full world matrix.
            get { return parentT == null ? localScale : Vector3.Scale(parentT.lossyScale, localScale); }
        }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
        public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }
        public Vector3 right { get { return rotation * Vector3.right; } set { rotation = Quaternion.FromToRotation(Vector3.right, value); } }
        public Vector3 up { get { return rotation * Vector3.up; } set { rotation = Quaternion.FromToRotation(Vector3.up, value); } }

        public Vector3 TransformPoint(Vector3 p) { return localToWorldMatrix.MultiplyPoint3x4(p); }
        public Vector3 TransformPoint(float x, float y, float z) { return TransformPoint(new Vector3(x, y, z)); }
        public Vector3 InverseTransformPoint(Vector3 p) { return worldToLocalMatrix.MultiplyPoint3x4(p); }
        public Vector3 TransformDirection(Vector3 d) { return rotation * d; }

        public void Translate(Vector3 translation) { Translate(translation, Space.Self); }
        public void Translate(Vector3 translation, Space relativeTo)
        {
            position += relativeTo == Space.World ? translation : TransformDirection(translation);
        }
        public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z)); }
        public void Translate(Vector3 translation, Transform relativeTo)
        {
            position += relativeTo != null ? relativeTo.TransformDirection(translation) : translation;
        }
        public void Rotate(Vector3 eulers) { Rotate(eulers, Space.Self); }
        public void Rotate(Vector3 eulers, Space relativeTo)
        {
            Quaternion q = Quaternion.Euler(eulers);
            if (relativeTo == Space.Self) localRotation = localRotation * q;
            else rotation = q * rotation;
        }
        public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }
        public void Rotate(float x, float y, float z, Space relativeTo) { Rotate(new Vector3(x, y, z), relativeTo); }
        public void Rotate(Vector3 axis, float angle) { Rotate(axis, angle, Space.Self); }
        public void Rotate(Vector3 axis, float angle, Space relativeTo)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            if (relativeTo == Space.Self) localRotation = localRotation * q;
            else rotation = q * rotation;
        }
        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }
        public void LookAt(Transform target) { if (target != null) LookAt(target.position, Vector3.up); }
        public void LookAt(Transform target, Vector3 worldUp) { if (target != null) LookAt(target.position, worldUp); }
        public void LookAt(Vector3 worldPosition) { LookAt(worldPosition, Vector3.up); }
        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            Vector3 dir = worldPosition - position;
            if (dir.sqrMagnitude > 1e-12f) rotation = Quaternion.LookRotation(dir, worldUp);
        }
    }
}
