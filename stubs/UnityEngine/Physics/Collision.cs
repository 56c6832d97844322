// Stand-in for UnityEngine's Collision and ContactPoint: what OnCollisionEnter/Stay/Exit receive.
namespace UnityEngine
{
    public struct ContactPoint
    {
        public Vector3 point { get; internal set; }
        /// <summary>Points from the other collider towards the receiver.</summary>
        public Vector3 normal { get; internal set; }
        public Collider thisCollider { get; internal set; }
        public Collider otherCollider { get; internal set; }
        public float separation { get; internal set; }
    }

    public class Collision
    {
        /// <summary>The other collider.</summary>
        public Collider collider { get; internal set; }
        public Rigidbody rigidbody { get; internal set; }
        /// <summary>The other body's object, else the other collider's.</summary>
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject != null ? gameObject.transform : null; } }
        /// <summary>The other's velocity minus the receiver's.</summary>
        public Vector3 relativeVelocity { get; internal set; }
        public ContactPoint[] contacts { get; internal set; } = new ContactPoint[0];
    }
}
