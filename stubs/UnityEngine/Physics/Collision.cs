// Stand-in for UnityEngine's Collision and ContactPoint: what OnCollisionEnter/Stay/Exit receive.
namespace UnityEngine
{
    public struct ContactPoint
    {
        public Vector3 point { get; internal set; }
    }

    public class Collision
    {
        /// <summary>The other collider.</summary>
        public Collider collider { get; internal set; }
        /// <summary>The other body's object, else the other collider's.</summary>
        public GameObject gameObject { get; internal set; }
        public ContactPoint[] contacts { get; internal set; } = new ContactPoint[0];
    }
}
