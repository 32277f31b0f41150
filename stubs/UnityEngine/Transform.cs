// Stands in for the Unity engine's transforms: a 2D hierarchy of position, z rotation and scale.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        Transform _parent;
        readonly List<Transform> children = new List<Transform>();
        float _angle;

        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get { return _parent; } set { SetParent(value); } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
        /// <summary>
        /// Only direct children are matched here, by exact name; Unity's Find also takes a
        /// slash-separated path that reaches deeper descendants.
        /// </summary>
        public Transform Find(string name) { return children.FirstOrDefault(c => c.name == name); }
        public void SetAsFirstSibling() { _parent?.children.Remove(this); _parent?.children.Insert(0, this); }

        public Vector3 localEulerAngles
        {
            get { return new Vector3(0, 0, Normal(_angle)); }
            // Only z is kept in this stub; Unity keeps all three axes.
            set { _angle = value.z; }
        }

        float angle { get { return _angle + (_parent == null ? 0 : _parent.angle); } }

        public Vector3 eulerAngles
        {
            get { return new Vector3(0, 0, Normal(angle)); }
            set { _angle = value.z - (_parent == null ? 0 : _parent.angle); }
        }

        public Quaternion rotation { get { return new Quaternion { angle = angle }; } }

        public Vector3 lossyScale
        {
            get { return _parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale); }
        }

        public Vector3 position
        {
            get { return _parent == null ? localPosition : _parent.TransformPoint(localPosition); }
            set { localPosition = _parent == null ? value : _parent.InverseTransformPoint(value); }
        }

        public Vector3 TransformPoint(Vector3 p)
        {
            return position + Rotate(Vector3.Scale(lossyScale, p), angle);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 s = lossyScale, v = Rotate(p - position, -angle);
            return new Vector3(Divide(v.x, s.x), Divide(v.y, s.y), Divide(v.z, s.z));
        }

        public void SetParent(Transform parent, bool worldPositionStays = true)
        {
            Vector3 world = position;
            float worldAngle = angle;
            _parent?.children.Remove(this);
            _parent = parent;
            parent?.children.Add(this);
            if (!worldPositionStays) return;
            position = world;
            eulerAngles = new Vector3(0, 0, worldAngle);
        }

        // This transform and every one below it, depth first.
        internal IEnumerable<GameObject> Tree()
        {
            yield return gameObject;
            foreach (var child in children.ToList())
                foreach (var go in child.Tree()) yield return go;
        }

        static Vector3 Rotate(Vector3 v, float degrees)
        {
            float r = degrees * Mathf.Deg2Rad, c = Mathf.Cos(r), s = Mathf.Sin(r);
            return new Vector3(v.x * c - v.y * s, v.x * s + v.y * c, v.z);
        }

        static float Divide(float a, float b) { return b == 0 ? 0 : a / b; }
        static float Normal(float degrees) { return ((degrees % 360) + 360) % 360; }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta = new Vector2(100, 100);
        /// <summary>
        /// This stub has no pivot and always centers the rect, as Unity does only for a pivot of
        /// (0.5, 0.5).
        /// </summary>
        public Rect rect { get { return new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y); } }
    }
}
