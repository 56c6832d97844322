// Stand-in for UnityEngine's Collider, BoxCollider and SphereCollider: shapes for ray casts, overlap queries and contacts.
using System;

namespace UnityEngine
{
    public class Collider : Component, ICloneState
    {
        static Collider() { Physics.Hook(); }

        bool enabledFlag = true;
        /// <summary>A Collider is not a Behaviour, but it can be switched off.</summary>
        public bool enabled { get { return enabledFlag; } set { enabledFlag = value; } }
        public bool isTrigger { get; set; }
        /// <summary>Its own Rigidbody, else the nearest parent's.</summary>
        public Rigidbody attachedRigidbody { get { return gameObject.GetComponentInParent<Rigidbody>(); } }
        /// <summary>The world axis-aligned box around the shape.</summary>
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

        public Vector3 ClosestPointOnBounds(Vector3 position) { return bounds.ClosestPoint(position); }

        /// <summary>Ray (unit direction) against the shape; a ray that starts inside does not hit it, as in the engine.</summary>
        internal virtual bool Cast(Vector3 origin, Vector3 dir, out float distance, out Vector3 normal)
        {
            distance = 0f;
            normal = Vector3.zero;
            return false;
        }

        /// <summary>The shape as a world sphere, for sphere colliders only.</summary>
        internal virtual bool Sphere(out Vector3 center, out float radius)
        {
            center = Vector3.zero;
            radius = 0f;
            return false;
        }

        internal bool Alive { get { return !destroyed && enabledFlag && gameObject.activeInHierarchy; } }

        public void CopyStateTo(Component clone, Func<object, object> remap)
        {
            var c = (Collider)clone;
            c.enabledFlag = enabledFlag;
            c.isTrigger = isTrigger;
            CopyShape(c);
        }
        internal virtual void CopyShape(Collider clone) { }

        internal static float MaxAbs(Vector3 v) { return Math.Max(Math.Abs(v.x), Math.Max(Math.Abs(v.y), Math.Abs(v.z))); }
        internal static Vector3 Abs(Vector3 v) { return new Vector3(Math.Abs(v.x), Math.Abs(v.y), Math.Abs(v.z)); }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; } = Vector3.zero;
        public Vector3 size { get; set; } = Vector3.one;

        Vector3 HalfSize { get { return Abs(Vector3.Scale(size, transform.lossyScale)) * 0.5f; } }

        public override Bounds bounds
        {
            get
            {
                Quaternion r = transform.rotation;
                Vector3 h = HalfSize;
                Vector3 ext = Abs(r * new Vector3(h.x, 0f, 0f)) + Abs(r * new Vector3(0f, h.y, 0f)) + Abs(r * new Vector3(0f, 0f, h.z));
                return new Bounds(transform.TransformPoint(center), ext * 2f);
            }
        }

        internal override bool Cast(Vector3 origin, Vector3 dir, out float distance, out Vector3 normal)
        {
            Quaternion r = transform.rotation, inv = Quaternion.Inverse(r);
            bool hit = Bounds.Slab(inv * (origin - transform.TransformPoint(center)), inv * dir, HalfSize, out float tNear, out float tFar, out Vector3 n);
            distance = tNear;
            normal = r * n;
            return hit && tNear >= 0f && tNear < tFar;
        }

        internal override void CopyShape(Collider clone)
        {
            var c = (BoxCollider)clone;
            c.center = center;
            c.size = size;
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; } = Vector3.zero;
        public float radius { get; set; } = 0.5f;

        public override Bounds bounds
        {
            get
            {
                Sphere(out Vector3 c, out float r);
                return new Bounds(c, Vector3.one * (2f * r));
            }
        }

        internal override bool Sphere(out Vector3 c, out float r)
        {
            c = transform.TransformPoint(center);
            r = Math.Abs(radius) * MaxAbs(transform.lossyScale);
            return true;
        }

        internal override bool Cast(Vector3 origin, Vector3 dir, out float distance, out Vector3 normal)
        {
            Sphere(out Vector3 c, out float r);
            Vector3 oc = origin - c;
            float b = Vector3.Dot(oc, dir), cc = oc.sqrMagnitude - r * r, disc = b * b - cc;
            distance = -b - (float)Math.Sqrt(Math.Max(disc, 0f));
            normal = r > 0f ? (origin + dir * distance - c) / r : Vector3.up;
            return cc >= 0f && disc >= 0f && distance >= 0f;
        }

        internal override void CopyShape(Collider clone)
        {
            var c = (SphereCollider)clone;
            c.center = center;
            c.radius = radius;
        }
    }
}
