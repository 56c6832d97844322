// Stand-in for UnityEngine's Rigidbody, ForceMode and RigidbodyConstraints: a body that the fixed step moves.
using System;

namespace UnityEngine
{
    public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0,
        FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
        FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64,
        FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
    }

    public class Rigidbody : Component, ICloneState
    {
        static Rigidbody() { Physics.Hook(); }

        float bodyMass = 1f;
        Vector3 pendingVelocity, pendingSpin;

        public Vector3 velocity { get; set; }
        /// <summary>Radians per second, world axes.</summary>
        public Vector3 angularVelocity { get; set; }
        public float mass { get { return bodyMass; } set { bodyMass = Math.Max(value, 1e-7f); } }
        public float drag { get; set; }
        public float angularDrag { get; set; } = 0.05f;
        public float maxAngularVelocity { get; set; } = 7f;
        public bool useGravity { get; set; } = true;
        public bool isKinematic { get; set; }
        public RigidbodyConstraints constraints { get; set; }
        public bool freezeRotation
        {
            get { return (constraints & RigidbodyConstraints.FreezeRotation) == RigidbodyConstraints.FreezeRotation; }
            set { constraints = value ? constraints | RigidbodyConstraints.FreezeRotation : constraints & ~RigidbodyConstraints.FreezeRotation; }
        }

        /// <summary>The middle of the colliders that belong to this body, else its position.</summary>
        public Vector3 worldCenterOfMass
        {
            get
            {
                // Every collider counts the same here, whatever its size. Unity works out the
                // centre from the colliders' shapes at uniform density, unless centerOfMass is
                // set, and this stub has no centerOfMass to set.
                Vector3 sum = Vector3.zero;
                int n = 0;
                foreach (Collider c in GetComponentsInChildren<Collider>())
                    if (c.attachedRigidbody == this) { sum += c.bounds.center; n++; }
                return n == 0 ? transform.position : sum / n;
            }
        }

        // Forces act over the next fixed step, as in the engine; the others change the velocity at once (at that step).
        Vector3 VelocityChange(Vector3 force, ForceMode mode)
        {
            switch (mode)
            {
                case ForceMode.Force: return force * (Time.fixedDeltaTime / bodyMass);
                case ForceMode.Acceleration: return force * Time.fixedDeltaTime;
                case ForceMode.Impulse: return force / bodyMass;
                default: return force;
            }
        }

        public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
        public void AddForce(Vector3 force, ForceMode mode) { pendingVelocity += VelocityChange(force, mode); }
        public void AddForce(float x, float y, float z) { AddForce(new Vector3(x, y, z), ForceMode.Force); }
        public void AddRelativeForce(Vector3 force) { AddForce(transform.TransformDirection(force), ForceMode.Force); }

        /// <summary>The push, plus a spin from its lever arm about the centre of mass (a unit radius of gyration).</summary>
        public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode)
        {
            Vector3 dv = VelocityChange(force, mode);
            pendingVelocity += dv;
            // The spin change is the lever arm crossed with the velocity change, as if the inertia
            // were one about every axis; Unity divides the torque by the body's inertia tensor.
            pendingSpin += Vector3.Cross(position - worldCenterOfMass, dv);
        }

        /// <summary>Pushes the body away from the point (lowered by upwardsModifier for the direction), fading to nothing at radius.</summary>
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius)
        {
            AddExplosionForce(explosionForce, explosionPosition, explosionRadius, 0f, ForceMode.Force);
        }
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier)
        {
            AddExplosionForce(explosionForce, explosionPosition, explosionRadius, upwardsModifier, ForceMode.Force);
        }
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier, ForceMode mode)
        {
            Vector3 center = worldCenterOfMass, nearest = center;
            float best = float.PositiveInfinity;
            foreach (Collider c in GetComponentsInChildren<Collider>())
            {
                if (c.attachedRigidbody != this) continue;
                Vector3 p = c.ClosestPointOnBounds(explosionPosition);
                float d = (p - explosionPosition).sqrMagnitude;
                if (d < best) { best = d; nearest = p; }
            }
            float distance = (nearest - explosionPosition).magnitude;
            if (explosionRadius > 0f && distance > explosionRadius) return;
            float falloff = explosionRadius > 0f ? 1f - distance / explosionRadius : 1f;
            Vector3 dir = (center - (explosionPosition - Vector3.up * upwardsModifier)).normalized;
            if (dir == Vector3.zero) dir = Vector3.up;
            AddForce(dir * (explosionForce * falloff), mode);
        }

        bool Frozen(RigidbodyConstraints axis) { return (constraints & axis) != 0; }
        Vector3 Mask(Vector3 v, RigidbodyConstraints x, RigidbodyConstraints y, RigidbodyConstraints z)
        {
            return new Vector3(Frozen(x) ? 0f : v.x, Frozen(y) ? 0f : v.y, Frozen(z) ? 0f : v.z);
        }

        /// <summary>One fixed step: gravity, forces, drag, frozen axes, the road plane at y = 0 (with ground friction), then the transform.</summary>
        internal void Integrate(float dt)
        {
            Vector3 kick = pendingVelocity, spin = pendingSpin;
            pendingVelocity = pendingSpin = Vector3.zero;
            if (isKinematic) return;
            Vector3 v = velocity + kick;
            if (useGravity) v += Physics.gravity * dt;
            v *= Math.Max(0f, 1f - drag * dt);
            v = Mask(v, RigidbodyConstraints.FreezePositionX, RigidbodyConstraints.FreezePositionY, RigidbodyConstraints.FreezePositionZ);
            Transform t = transform;
            Vector3 from = t.position, to = from + v * dt;
            // Unity has no built-in ground. Here every non-kinematic body with an unfrozen Y
            // position is stopped at y = 0 and, when gravity is on, slowed by groundFriction,
            // whether or not a collider is there.
            if (!Frozen(RigidbodyConstraints.FreezePositionY) && to.y < 0f)
            {
                to.y = 0f;
                if (v.y < 0f) v.y = 0f;
                if (useGravity)
                {
                    var flat = new Vector3(v.x, 0f, v.z);
                    float speed = flat.magnitude, slowed = Math.Max(0f, speed - Physics.groundFriction * Physics.gravity.magnitude * dt);
                    if (speed > 0f) { v.x *= slowed / speed; v.z *= slowed / speed; }
                }
            }
            velocity = v;
            if (to.x != from.x || to.y != from.y || to.z != from.z) t.position = to;

            Vector3 w = (angularVelocity + spin) * Math.Max(0f, 1f - angularDrag * dt);
            w = Mask(w, RigidbodyConstraints.FreezeRotationX, RigidbodyConstraints.FreezeRotationY, RigidbodyConstraints.FreezeRotationZ);
            if (w.magnitude > maxAngularVelocity) w = w.normalized * maxAngularVelocity;
            angularVelocity = w;
            if (w.sqrMagnitude > 0f) t.rotation = Quaternion.AngleAxis(w.magnitude * dt * (180f / (float)Math.PI), w) * t.rotation;
        }

        public void CopyStateTo(Component clone, Func<object, object> remap)
        {
            var b = (Rigidbody)clone;
            b.bodyMass = bodyMass;
            b.drag = drag;
            b.angularDrag = angularDrag;
            b.maxAngularVelocity = maxAngularVelocity;
            b.useGravity = useGravity;
            b.isKinematic = isKinematic;
            b.constraints = constraints;
        }
    }
}
