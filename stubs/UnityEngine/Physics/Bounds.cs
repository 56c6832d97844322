// Stand-in for UnityEngine's Bounds: an axis-aligned box given by its center and size.
using System;

namespace UnityEngine
{
    public struct Bounds : IEquatable<Bounds>
    {
        Vector3 c, e;

        public Bounds(Vector3 center, Vector3 size) { c = center; e = size * 0.5f; }

        public Vector3 center { get { return c; } set { c = value; } }
        /// <summary>
        /// Only center can be set here, and there is no size, extents or Encapsulate; Unity's
        /// Bounds has all of these and also lets min and max be set.
        /// </summary>
        public Vector3 min { get { return c - e; } }
        public Vector3 max { get { return c + e; } }

        public bool Intersects(Bounds b)
        {
            Vector3 lo = min, hi = max, blo = b.min, bhi = b.max;
            return lo.x <= bhi.x && hi.x >= blo.x && lo.y <= bhi.y && hi.y >= blo.y && lo.z <= bhi.z && hi.z >= blo.z;
        }
        public Vector3 ClosestPoint(Vector3 p) { return Max(min, Min(max, p)); }
        public float SqrDistance(Vector3 p) { return (ClosestPoint(p) - p).sqrMagnitude; }

        // Ray (origin relative to the box center) against a box of half size h: entry and exit distances and the entry face normal.
        internal static bool Slab(Vector3 o, Vector3 d, Vector3 h, out float tNear, out float tFar, out Vector3 normal)
        {
            tNear = float.NegativeInfinity;
            tFar = float.PositiveInfinity;
            normal = Vector3.zero;
            for (int i = 0; i < 3; i++)
            {
                float oi = i == 0 ? o.x : i == 1 ? o.y : o.z, di = i == 0 ? d.x : i == 1 ? d.y : d.z, hi = i == 0 ? h.x : i == 1 ? h.y : h.z;
                if (Math.Abs(di) < 1e-12f)
                {
                    if (oi < -hi || oi > hi) return false;
                    continue;
                }
                float t1 = (-hi - oi) / di, t2 = (hi - oi) / di, sign = -1f;
                if (t1 > t2) { float s = t1; t1 = t2; t2 = s; sign = 1f; }
                if (t1 > tNear)
                {
                    tNear = t1;
                    normal = new Vector3(i == 0 ? sign : 0f, i == 1 ? sign : 0f, i == 2 ? sign : 0f);
                }
                if (t2 < tFar) tFar = t2;
                if (tNear > tFar) return false;
            }
            return true;
        }

        internal static Vector3 Min(Vector3 a, Vector3 b) { return new Vector3(Math.Min(a.x, b.x), Math.Min(a.y, b.y), Math.Min(a.z, b.z)); }
        internal static Vector3 Max(Vector3 a, Vector3 b) { return new Vector3(Math.Max(a.x, b.x), Math.Max(a.y, b.y), Math.Max(a.z, b.z)); }

        public bool Equals(Bounds o) { return c.Equals(o.c) && e.Equals(o.e); }
        public override bool Equals(object o) { return o is Bounds b && Equals(b); }
        public override int GetHashCode() { return HashCode.Combine(c, e); }
        public override string ToString() { return "Center: " + c + ", Extents: " + e; }
    }
}
