// Stand-in for UnityEngine's Physics: gravity, ray casts, sphere overlaps, ignored pairs, and the fixed step
// that moves bodies and sends OnTrigger*/OnCollision* messages for touching colliders.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Physics
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
        public const int AllLayers = ~0;
        /// <summary>Sliding friction on the road plane (y = 0), like the engine's default material.</summary>
        internal const float groundFriction = 0.6f;

        static readonly HashSet<long> ignored = new HashSet<long>();
        static readonly Dictionary<long, Touch> touching = new Dictionary<long, Touch>();
        static int stepCount;

        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);
        /// <summary>Whether queries (ray casts, overlaps) report triggers; the engine's default is yes.</summary>
        public static bool queriesHitTriggers { get; set; } = true;

        static Physics() { EngineHost.fixedStep += Step; }
        /// <summary>Touching the class subscribes the step (Rigidbody and Collider call this once).</summary>
        internal static void Hook() { }

        /// <summary>Nearest hit among enabled colliders on active objects in the mask (triggers too); colliders around the origin are not hit.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = default(RaycastHit);
            Vector3 dir = direction.normalized;
            if (dir == Vector3.zero) return false;
            bool found = false;
            foreach (Collider c in Colliders(layerMask))
            {
                if (!c.Cast(origin, dir, out float t, out Vector3 _) || t > maxDistance || (found && t >= hitInfo.distance)) continue;
                // Only collider, point and distance are filled in, and the normal from Cast is
                // dropped; Unity's RaycastHit also reports the surface normal and more.
                hitInfo = new RaycastHit { collider = c, point = origin + dir * t, distance = t };
                found = true;
            }
            return found;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers)
        {
            var found = new List<Collider>();
            foreach (Collider c in Colliders(layerMask))
            {
                bool hit = c.Sphere(out Vector3 center, out float r)
                    ? (center - position).sqrMagnitude <= (r + radius) * (r + radius)
                    : c.bounds.SqrDistance(position) <= radius * radius;
                if (hit) found.Add(c);
            }
            return found.ToArray();
        }

        public static void IgnoreCollision(Collider collider1, Collider collider2) { IgnoreCollision(collider1, collider2, true); }
        public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore)
        {
            if (collider1 == null || collider2 == null) return;
            if (ignore) ignored.Add(Key(collider1, collider2)); else ignored.Remove(Key(collider1, collider2));
        }

        static long Key(Collider a, Collider b)
        {
            int i = a.GetInstanceID(), j = b.GetInstanceID();
            return i < j ? ((long)i << 32) | (uint)j : ((long)j << 32) | (uint)i;
        }

        static readonly List<Component> parts = new List<Component>();
        static int partsVersion = -1;

        // The scene's colliders and bodies, listed again only when objects or components came or went.
        static List<Component> Parts()
        {
            if (partsVersion == EngineHost.version) return parts;
            parts.Clear();
            foreach (GameObject go in EngineHost.SceneObjects())
                foreach (Component c in go.components) if (c is Collider || c is Rigidbody) parts.Add(c);
            partsVersion = EngineHost.version;
            return parts;
        }

        static IEnumerable<Collider> Colliders(int layerMask)
        {
            foreach (Component c in Parts().ToArray())
                if (c is Collider col && !col.destroyed && col.enabled && (queriesHitTriggers || !col.isTrigger)
                    && (layerMask & (1 << col.gameObject.layer)) != 0 && col.gameObject.activeInHierarchy) yield return col;
        }

        // The fixed step: integrate every body, then find which collider pairs touch and send the messages.
        static void Step(float dt)
        {
            var bodies = new List<Rigidbody>();
            var colliders = new List<Collider>();
            foreach (Component c in Parts())
            {
                // A collider's layer plays no part in contacts, so two colliders still touch even
                // when Unity's layer collision matrix would keep their layers apart.
                if (c.destroyed || !c.gameObject.activeInHierarchy) continue;
                if (c is Rigidbody rb) bodies.Add(rb);
                else if (c is Collider col && col.enabled) colliders.Add(col);
            }
            foreach (Rigidbody rb in bodies) if (!rb.destroyed) rb.Integrate(dt);
            // Contacts are only found and reported. Overlapping solid colliders are never pushed
            // apart and their velocities are not changed, whereas Unity's solver separates the
            // bodies and makes them bounce or rest.
            UpdateContacts(colliders);
        }

        sealed class Shape
        {
            public Collider collider;
            public Rigidbody body;
            public Bounds bounds;
            public bool sphere;
            public Vector3 center;
            public float radius;
        }

        sealed class Touch
        {
            public Collider a, b;
            public bool trigger;
            public int seen;
        }

        static void UpdateContacts(List<Collider> colliders)
        {
            int stamp = ++stepCount;
            Shape[] shapes = colliders.Select(c =>
            {
                var s = new Shape { collider = c, body = c.attachedRigidbody, bounds = c.bounds };
                s.sphere = c.Sphere(out s.center, out s.radius);
                return s;
            }).OrderBy(s => s.bounds.min.x).ToArray();
            var entered = new List<Touch>();
            var stayed = new List<Touch>();
            for (int i = 0; i < shapes.Length; i++)
            {
                Shape a = shapes[i];
                float reach = a.bounds.max.x;
                for (int j = i + 1; j < shapes.Length && shapes[j].bounds.min.x <= reach; j++)
                {
                    Shape b = shapes[j];
                    if (!MayTouch(a, b) || !Overlap(a, b)) continue;
                    long key = Key(a.collider, b.collider);
                    if (touching.TryGetValue(key, out Touch t)) stayed.Add(t);
                    else
                    {
                        t = touching[key] = new Touch { a = a.collider, b = b.collider, trigger = a.collider.isTrigger || b.collider.isTrigger };
                        entered.Add(t);
                    }
                    t.seen = stamp;
                }
            }
            var exited = new List<Touch>();
            foreach (var pair in touching.Where(p => p.Value.seen != stamp).ToArray())
            {
                touching.Remove(pair.Key);
                Touch t = pair.Value;
                if (t.a.Alive && t.b.Alive && !ignored.Contains(pair.Key)) exited.Add(t);
            }
            foreach (Touch t in entered) Send(t, "Enter");
            foreach (Touch t in stayed) Send(t, "Stay");
            foreach (Touch t in exited) Send(t, "Exit");
        }

        // Needs a body on one side, not the same body, not ignored; a solid contact needs a body that is not kinematic (as in the engine).
        static bool MayTouch(Shape a, Shape b)
        {
            if (a.body == null && b.body == null) return false;
            if (ReferenceEquals(a.body, b.body)) return false;
            if (ignored.Count > 0 && ignored.Contains(Key(a.collider, b.collider))) return false;
            if (a.collider.isTrigger || b.collider.isTrigger) return true;
            return (a.body != null && !a.body.isKinematic) || (b.body != null && !b.body.isKinematic);
        }

        static bool Overlap(Shape a, Shape b)
        {
            if (!a.bounds.Intersects(b.bounds)) return false;
            if (a.sphere && b.sphere) return (a.center - b.center).sqrMagnitude <= (a.radius + b.radius) * (a.radius + b.radius);
            if (a.sphere) return b.bounds.SqrDistance(a.center) <= a.radius * a.radius;
            if (b.sphere) return a.bounds.SqrDistance(b.center) <= b.radius * b.radius;
            // Two boxes that reach this line touch as soon as their world axis-aligned boxes meet,
            // and a sphere is tested against the other shape's axis-aligned box. Rotated boxes can
            // therefore touch here with a gap between them, while Unity tests the real shapes.
            return true;
        }

        static void Send(Touch t, string phase)
        {
            string message = (t.trigger ? "OnTrigger" : "OnCollision") + phase;
            Deliver(t.a, t.b, message, t.trigger, phase != "Exit");
            Deliver(t.b, t.a, message, t.trigger, phase != "Exit");
        }

        // To the collider's object and, if the collider sits on a child, to its body's object; every MonoBehaviour there may answer.
        static void Deliver(Collider self, Collider other, string message, bool trigger, bool withContact)
        {
            if (self.destroyed || other.destroyed) return;
            Rigidbody body = self.attachedRigidbody;
            GameObject first = self.gameObject;
            GameObject second = body != null && body.gameObject != first ? body.gameObject : null;
            object arg = null;
            foreach (GameObject go in new[] { first, second })
            {
                if (go == null) continue;
                foreach (Component c in go.components.ToArray())
                {
                    if (!(c is MonoBehaviour) || c.destroyed || EngineHost.FindMethod(c.GetType(), message, 1) == null) continue;
                    if (arg == null) arg = trigger ? (object)other : MakeCollision(self, other, withContact);
                    EngineHost.Call(c, message, arg);
                }
            }
        }

        static Collision MakeCollision(Collider self, Collider other, bool withContact)
        {
            Rigidbody theirs = other.attachedRigidbody;
            // Only collider, gameObject and contacts are set; Unity's Collision also gives
            // relativeVelocity, impulse, rigidbody and transform.
            var info = new Collision
            {
                collider = other,
                gameObject = theirs != null ? theirs.gameObject : other.gameObject
            };
            if (withContact) info.contacts = new[] { ContactBetween(self, other) };
            return info;
        }

        // One contact in the middle of the overlap.
        static ContactPoint ContactBetween(Collider self, Collider other)
        {
            // The point is the middle of the overlap of the two world axis-aligned boxes, with no
            // normal or separation; Unity reports points on the real shapes, each with a normal.
            Bounds a = self.bounds, b = other.bounds;
            Vector3 lo = Bounds.Max(a.min, b.min), hi = Bounds.Min(a.max, b.max);
            return new ContactPoint
            {
                point = (lo + hi) * 0.5f
            };
        }
    }
}
