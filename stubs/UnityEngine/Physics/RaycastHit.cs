// Stand-in for UnityEngine's RaycastHit: what a physics ray cast reports.
namespace UnityEngine
{
    public struct RaycastHit
    {
        Collider hitCollider;

        public Vector3 point { get; set; }
        public float distance { get; set; }
        public Collider collider { get { return hitCollider; } internal set { hitCollider = value; } }
    }
}
