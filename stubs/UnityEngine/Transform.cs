// Stand-in for the Unity engine, not Unity itself: the transform hierarchy, with System.Numerics doing
// the rotation math.
using System.Collections.Generic;
using N = System.Numerics;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Transform parentT;
        internal List<Transform> children = new List<Transform>();
        internal N.Quaternion rot = N.Quaternion.Identity;

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        public Transform parent => parentT;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        internal N.Quaternion worldRot
        {
            get => parentT == null ? rot : parentT.worldRot * rot;
            set => rot = parentT == null ? value : N.Quaternion.Inverse(parentT.worldRot) * value;
        }

        public Vector3 position
        {
            get => parentT == null ? localPosition : parentT.TransformPoint(localPosition);
            set => localPosition = parentT == null ? value : parentT.InverseTransformPoint(value);
        }

        public Vector3 lossyScale => parentT == null ? localScale : Vector3.Scale(parentT.lossyScale, localScale);

        public Vector3 TransformPoint(Vector3 point)
        {
            var p = localPosition + Turn(rot, Vector3.Scale(localScale, point));
            return parentT == null ? p : parentT.TransformPoint(p);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            var p = Turn(N.Quaternion.Inverse(rot), (parentT == null ? point : parentT.InverseTransformPoint(point)) - localPosition);
            return new Vector3(p.x / localScale.x, p.y / localScale.y, p.z / localScale.z);
        }

        public Vector3 InverseTransformDirection(Vector3 direction) => Turn(N.Quaternion.Inverse(worldRot), direction);

        public Vector3 up => Turn(worldRot, Vector3.up);

        public Vector3 right
        {
            get => Turn(worldRot, Vector3.right);
            set => worldRot = FromTo(Vector3.right.N, value.N);
        }

        /// <summary>Turns the object to look along value with its up as near world up as it can be.</summary>
        public Vector3 forward
        {
            get => Turn(worldRot, Vector3.forward);
            set
            {
                var z = N.Vector3.Normalize(value.N);
                var x = N.Vector3.Cross(N.Vector3.UnitY, z);
                if (x.LengthSquared() < 1e-12f) x = N.Vector3.Cross(N.Vector3.UnitX, z);
                x = N.Vector3.Normalize(x);
                var y = N.Vector3.Cross(z, x);
                worldRot = N.Quaternion.CreateFromRotationMatrix(new N.Matrix4x4(x.X, x.Y, x.Z, 0, y.X, y.Y, y.Z, 0, z.X, z.Y, z.Z, 0, 0, 0, 0, 1));
            }
        }

        /// <summary>Degrees from 0 to 360, turned about z, then x, then y, as Unity orders them.</summary>
        public Vector3 localEulerAngles
        {
            get
            {
                var q = rot;
                float ex = System.MathF.Asin(System.Math.Clamp(-2 * (q.Y * q.Z - q.X * q.W), -1f, 1f));
                float ey = System.MathF.Atan2(2 * (q.X * q.Z + q.Y * q.W), 1 - 2 * (q.X * q.X + q.Y * q.Y));
                float ez = System.MathF.Atan2(2 * (q.X * q.Y + q.Z * q.W), 1 - 2 * (q.X * q.X + q.Z * q.Z));
                return new Vector3(Wrap(ex), Wrap(ey), Wrap(ez));
            }
            set => rot = AxisAngle(Vector3.up, value.y) * AxisAngle(Vector3.right, value.x) * AxisAngle(Vector3.forward, value.z);
        }

        public void Rotate(Vector3 axis, float angle) => rot = rot * AxisAngle(axis, angle);

        /// <summary>Keeps the world position, rotation and scale.</summary>
        public void SetParent(Transform parent)
        {
            var p = position;
            var q = worldRot;
            var s = lossyScale;
            parentT?.children.Remove(this);
            parentT = parent;
            parent?.children.Add(this);
            worldRot = q;
            localScale = parent == null ? s : new Vector3(s.x / parent.lossyScale.x, s.y / parent.lossyScale.y, s.z / parent.lossyScale.z);
            position = p;
        }

        /// <summary>
        /// A root gives 0 in this stub, where Unity gives its place among the scene's root objects.
        /// </summary>
        public int GetSiblingIndex() => parentT == null ? 0 : parentT.children.IndexOf(this);

        public void SetSiblingIndex(int index)
        {
            // On a root this returns without moving anything, while Unity reorders the scene's
            // roots.
            if (parentT == null) return;
            parentT.children.Remove(this);
            parentT.children.Insert(System.Math.Clamp(index, 0, parentT.children.Count), this);
        }

        static float Wrap(float radians) => ((radians * Mathf.Rad2Deg) % 360 + 360) % 360;

        static N.Quaternion AxisAngle(Vector3 axis, float degrees) =>
            N.Quaternion.CreateFromAxisAngle(N.Vector3.Normalize(axis.N), degrees * Mathf.Deg2Rad);

        static Vector3 Turn(N.Quaternion q, Vector3 v) => Vector3.From(N.Vector3.Transform(v.N, q));

        static N.Quaternion FromTo(N.Vector3 from, N.Vector3 to)
        {
            from = N.Vector3.Normalize(from);
            to = N.Vector3.Normalize(to);
            float d = N.Vector3.Dot(from, to);
            if (d < -0.999999f)
            {
                var axis = N.Vector3.Cross(from, N.Vector3.UnitY);
                if (axis.LengthSquared() < 1e-12f) axis = N.Vector3.Cross(from, N.Vector3.UnitX);
                return new N.Quaternion(N.Vector3.Normalize(axis), 0);
            }
            var c = N.Vector3.Cross(from, to);
            return N.Quaternion.Normalize(new N.Quaternion(c, 1 + d));
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta = new Vector2(100, 100);
        public Vector2 pivot = new Vector2(0.5f, 0.5f);
        /// <summary>
        /// Size comes from sizeDelta alone, as if the anchors met at one point; Unity also adds the
        /// anchors' spread across the parent's rect.
        /// </summary>
        public Rect rect => new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y);
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
    }
}
