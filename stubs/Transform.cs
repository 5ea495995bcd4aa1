// Stand-in for the Unity engine, written from the scripts' calls: transforms and the value types
// they use.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Keeps the Euler angles it is given and reads them back as set; world values come from the
    /// parents' positions, angles (applied Z, then X, then Y) and scales.
    /// </summary>
    public class Transform : Component
    {
        internal List<Transform> children = new List<Transform>();

        public Vector3 localPosition;
        public Vector3 eulerAngles;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Transform parent { get; internal set; }

        /// <summary>
        /// The scripts set it on root objects only; on a child the value is taken as local.
        /// </summary>
        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.ToWorld(localPosition); }
            set { localPosition = value; }
        }

        public Quaternion rotation
        {
            get { return Quaternion.Euler(eulerAngles.x, eulerAngles.y, eulerAngles.z); }
            set { eulerAngles = value.eulerAngles; }
        }

        public Vector3 lossyScale
        {
            get { return parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale); }
        }

        public Vector3 right
        {
            get { return Direction(new Vector3(1, 0, 0)); }
        }

        /// <summary>
        /// Direct children only, inactive ones too.
        /// </summary>
        public Transform Find(string n)
        {
            return children.FirstOrDefault(child => child.name == n);
        }

        /// <summary>
        /// The scripts pass false: the local values are kept.
        /// </summary>
        public void SetParent(Transform p, bool worldPositionStays)
        {
            parent?.children.Remove(this);
            parent = p;
            p.children.Add(this);
        }

        internal IEnumerable<Transform> Tree()
        {
            return new[] { this }.Concat(children.SelectMany(child => child.Tree()));
        }

        private Vector3 ToWorld(Vector3 v)
        {
            Vector3 p = localPosition + Rotate(Vector3.Scale(localScale, v));
            return parent == null ? p : parent.ToWorld(p);
        }

        private Vector3 Direction(Vector3 v)
        {
            v = Rotate(v);
            return parent == null ? v : parent.Direction(v);
        }

        private Vector3 Rotate(Vector3 v)
        {
            double a = eulerAngles.z * System.Math.PI / 180, b = eulerAngles.x * System.Math.PI / 180, c = eulerAngles.y * System.Math.PI / 180;
            double x = v.x * System.Math.Cos(a) - v.y * System.Math.Sin(a);
            double y = v.x * System.Math.Sin(a) + v.y * System.Math.Cos(a);
            double z = y * System.Math.Sin(b) + v.z * System.Math.Cos(b);
            y = y * System.Math.Cos(b) - v.z * System.Math.Sin(b);
            return new Vector3((float)(x * System.Math.Cos(c) + z * System.Math.Sin(c)), (float)y, (float)(z * System.Math.Cos(c) - x * System.Math.Sin(c)));
        }
    }

    public class RectTransform : Transform
    {
        public Rect rect;
    }

    public struct Rect
    {
        public float height;
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 Scale(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public override string ToString()
        {
            return System.FormattableString.Invariant($"({x:F2}, {y:F2}, {z:F2})");
        }
    }

    /// <summary>
    /// Holds the Euler angles it was made from.
    /// </summary>
    public struct Quaternion
    {
        public Vector3 eulerAngles;

        public static Quaternion Euler(float x, float y, float z)
        {
            return new Quaternion { eulerAngles = new Vector3(x, y, z) };
        }
    }

    public struct Color
    {
        public float r, g, b, a;
    }

    public static class Mathf
    {
        /// <summary>
        /// Halves go to the even number.
        /// </summary>
        public static float Round(float f)
        {
            return (float)System.Math.Round(f);
        }
    }
}
