// Stand-in for UnityEngine's Ray and RaycastHit: a ray and what a physics ray cast reports.
namespace UnityEngine
{
    public struct Ray
    {
        Vector3 o, d;

        public Ray(Vector3 origin, Vector3 direction) { o = origin; d = direction.normalized; }

        public Vector3 origin { get { return o; } set { o = value; } }
        public Vector3 direction { get { return d; } set { d = value.normalized; } }
        public Vector3 GetPoint(float distance) { return o + d * distance; }
        public override string ToString() { return "Origin: " + o + ", Dir: " + d; }
    }

    public struct RaycastHit
    {
        Collider hitCollider;

        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider { get { return hitCollider; } internal set { hitCollider = value; } }
        public Rigidbody rigidbody { get { return hitCollider != null ? hitCollider.attachedRigidbody : null; } }
        /// <summary>The hit body's transform, else the collider's (as the engine reports it).</summary>
        public Transform transform
        {
            get
            {
                if (hitCollider == null) return null;
                Rigidbody body = hitCollider.attachedRigidbody;
                return body != null ? body.transform : hitCollider.transform;
            }
        }
    }
}
