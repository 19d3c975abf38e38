// Stand-in for Unity's UnityEngine.Physics2D, RaycastHit2D, Ray2D, Collision2D and ContactPoint2D (engine not rebuilt here): shape queries and
// trigger/collision messages for overlapping colliders on each fixed step; no collision response.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public struct Ray2D
    {
        private Vector2 m_Origin;
        private Vector2 m_Direction;
        public Ray2D(Vector2 origin, Vector2 direction) { m_Origin = origin; m_Direction = direction.normalized; }
        public Vector2 origin { get => m_Origin; set => m_Origin = value; }
        public Vector2 direction { get => m_Direction; set => m_Direction = value.normalized; }
        public Vector2 GetPoint(float distance) => m_Origin + m_Direction * distance;
    }

    public struct RaycastHit2D
    {
        public Vector2 centroid;
        public Vector2 point;
        public Vector2 normal;
        public float distance;
        public float fraction;
        public Collider2D collider { get; internal set; }
        public Rigidbody2D rigidbody => collider != null ? collider.attachedRigidbody : null;
        public Transform transform => collider != null ? collider.transform : null;
        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public struct ContactPoint2D
    {
        public Vector2 point { get; internal set; }
        public Vector2 normal { get; internal set; }
        public float separation { get; internal set; }
        public Vector2 relativeVelocity { get; internal set; }
        public Collider2D collider { get; internal set; }
        public Collider2D otherCollider { get; internal set; }
        public Rigidbody2D rigidbody => collider != null ? collider.attachedRigidbody : null;
        public Rigidbody2D otherRigidbody => otherCollider != null ? otherCollider.attachedRigidbody : null;
    }

    // Seen from the receiver: collider/gameObject/rigidbody are the other side, otherCollider is the receiver's own.
    public class Collision2D
    {
        internal ContactPoint2D[] m_Contacts = new ContactPoint2D[0];
        public Collider2D collider { get; internal set; }
        public Collider2D otherCollider { get; internal set; }
        public Vector2 relativeVelocity { get; internal set; }
        public bool enabled { get; internal set; } = true;
        public Rigidbody2D rigidbody => collider != null ? collider.attachedRigidbody : null;
        public Rigidbody2D otherRigidbody => otherCollider != null ? otherCollider.attachedRigidbody : null;
        public Transform transform => collider != null ? collider.transform : null;
        public GameObject gameObject => collider != null ? collider.gameObject : null;
        public ContactPoint2D[] contacts => (ContactPoint2D[])m_Contacts.Clone();
        public int contactCount => m_Contacts.Length;
        public ContactPoint2D GetContact(int index) => m_Contacts[index];
        public int GetContacts(ContactPoint2D[] contacts)
        {
            int n = Math.Min(contacts.Length, m_Contacts.Length);
            Array.Copy(m_Contacts, contacts, n);
            return n;
        }
    }

    public static class Physics2D
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
        public const int AllLayers = ~0;

        public static Vector2 gravity = new Vector2(0f, -9.81f);
        public static bool queriesHitTriggers = true;
        public static bool queriesStartInColliders = true;
        // Unity's Physics2D default: disabling/destroying a touching collider sends the Exit message (on the next step here).
        public static bool callbacksOnDisable = true;

        private static readonly HashSet<(Collider2D, Collider2D)> ignoredPairs = new HashSet<(Collider2D, Collider2D)>(new PairComparer());
        private static readonly int[] ignoredLayers = new int[32];
        private static List<Contact> contacts = new List<Contact>();
        // Colliders disabled or deactivated since the last step: as in Unity their contacts are gone, so one found again enters anew.
        internal static readonly HashSet<Collider2D> switchedOff = new HashSet<Collider2D>();

        private sealed class Contact
        {
            public Collider2D a, b;
            public bool trigger;
        }

        private sealed class PairComparer : IEqualityComparer<(Collider2D, Collider2D)>
        {
            public bool Equals((Collider2D, Collider2D) p, (Collider2D, Collider2D) q)
                => (ReferenceEquals(p.Item1, q.Item1) && ReferenceEquals(p.Item2, q.Item2)) || (ReferenceEquals(p.Item1, q.Item2) && ReferenceEquals(p.Item2, q.Item1));
            public int GetHashCode((Collider2D, Collider2D) p) => RuntimeHelpers.GetHashCode(p.Item1) ^ RuntimeHelpers.GetHashCode(p.Item2);
        }

        [ModuleInitializer]
        internal static void RegisterHooks()
        {
            EngineHooks.physicsStep += Step;
            EngineHooks.reset += ResetState;
        }

        internal static void ResetState()
        {
            gravity = new Vector2(0f, -9.81f);
            queriesHitTriggers = true;
            queriesStartInColliders = true;
            callbacksOnDisable = true;
            ignoredPairs.Clear();
            Array.Clear(ignoredLayers, 0, ignoredLayers.Length);
            contacts.Clear();
            switchedOff.Clear();
        }

        // ---- ignore rules ----
        public static void IgnoreCollision(Collider2D collider1, Collider2D collider2, bool ignore = true)
        {
            if (collider1 == null || collider2 == null) throw new ArgumentNullException();
            if (ignore) ignoredPairs.Add((collider1, collider2)); else ignoredPairs.Remove((collider1, collider2));
        }
        public static bool GetIgnoreCollision(Collider2D collider1, Collider2D collider2) => ignoredPairs.Contains((collider1, collider2));

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            if (ignore) { ignoredLayers[layer1] |= 1 << layer2; ignoredLayers[layer2] |= 1 << layer1; }
            else { ignoredLayers[layer1] &= ~(1 << layer2); ignoredLayers[layer2] &= ~(1 << layer1); }
        }
        public static bool GetIgnoreLayerCollision(int layer1, int layer2) => (ignoredLayers[layer1] & (1 << layer2)) != 0;

        // ---- queries ----
        internal static bool IsLive(Collider2D c) => c != null && c.enabled && c.gameObject.activeInHierarchy;

        internal static List<Collider2D> ActiveColliders()
        {
            List<Collider2D> list = new List<Collider2D>();
            foreach (Collider2D c in Object.FindObjectsOfType<Collider2D>())
            {
                if (!IsLive(c)) continue;
                Rigidbody2D rb = c.attachedRigidbody;
                if (rb != null && !rb.simulated) continue;
                list.Add(c);
            }
            return list;
        }

        private static IEnumerable<Collider2D> QueryColliders(int layerMask)
        {
            foreach (Collider2D c in ActiveColliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                if (c.isTrigger && !queriesHitTriggers) continue;
                yield return c;
            }
        }

        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask = DefaultRaycastLayers)
        {
            foreach (Collider2D c in QueryColliders(layerMask)) if (c.OverlapsCircle(point, radius)) return c;
            return null;
        }
        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = DefaultRaycastLayers)
        {
            List<Collider2D> found = new List<Collider2D>();
            foreach (Collider2D c in QueryColliders(layerMask)) if (c.OverlapsCircle(point, radius)) found.Add(c);
            return found.ToArray();
        }

        // The box angle is ignored (no rotation in this stand-in).
        public static Collider2D OverlapBox(Vector2 point, Vector2 size, float angle, int layerMask = DefaultRaycastLayers)
            => OverlapArea(point - size * 0.5f, point + size * 0.5f, layerMask);
        public static Collider2D[] OverlapBoxAll(Vector2 point, Vector2 size, float angle, int layerMask = DefaultRaycastLayers)
            => OverlapAreaAll(point - size * 0.5f, point + size * 0.5f, layerMask);

        public static Collider2D OverlapArea(Vector2 pointA, Vector2 pointB, int layerMask = DefaultRaycastLayers)
        {
            Vector2 min = Vector2.Min(pointA, pointB), max = Vector2.Max(pointA, pointB);
            foreach (Collider2D c in QueryColliders(layerMask)) if (c.OverlapsBox(min, max)) return c;
            return null;
        }
        public static Collider2D[] OverlapAreaAll(Vector2 pointA, Vector2 pointB, int layerMask = DefaultRaycastLayers)
        {
            Vector2 min = Vector2.Min(pointA, pointB), max = Vector2.Max(pointA, pointB);
            List<Collider2D> found = new List<Collider2D>();
            foreach (Collider2D c in QueryColliders(layerMask)) if (c.OverlapsBox(min, max)) found.Add(c);
            return found.ToArray();
        }

        public static Collider2D OverlapPoint(Vector2 point, int layerMask = DefaultRaycastLayers)
        {
            foreach (Collider2D c in QueryColliders(layerMask)) if (c.ContainsPoint(point)) return c;
            return null;
        }
        public static Collider2D[] OverlapPointAll(Vector2 point, int layerMask = DefaultRaycastLayers)
        {
            List<Collider2D> found = new List<Collider2D>();
            foreach (Collider2D c in QueryColliders(layerMask)) if (c.ContainsPoint(point)) found.Add(c);
            return found.ToArray();
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            RaycastHit2D[] hits = RaycastAll(origin, direction, distance, layerMask);
            return hits.Length > 0 ? hits[0] : default;
        }

        // Hits sorted by distance (ties keep the colliders' order).
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            List<RaycastHit2D> hits = new List<RaycastHit2D>();
            Vector2 dir = direction.normalized;
            if (dir == Vector2.zero || distance < 0f) return hits.ToArray();
            foreach (Collider2D c in QueryColliders(layerMask))
            {
                float t = c.Raycast(origin, dir, distance, out Vector2 normal);
                if (t < 0f) continue;
                RaycastHit2D hit = new RaycastHit2D
                {
                    collider = c, point = origin + dir * t, normal = normal, distance = t,
                    fraction = float.IsInfinity(distance) ? 0f : (distance > 0f ? t / distance : 0f),
                };
                hit.centroid = hit.point;
                int i = hits.Count;
                while (i > 0 && hits[i - 1].distance > t) i--;
                hits.Insert(i, hit);
            }
            return hits.ToArray();
        }

        public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask = DefaultRaycastLayers)
        {
            Vector2 d = end - start;
            return Raycast(start, d, d.magnitude, layerMask);
        }

        // ---- the fixed step ----
        internal static bool Overlaps(Collider2D a, Collider2D b)
        {
            if (b.IsCircle) return a.OverlapsCircle(b.WorldCenter, b.WorldRadius);
            Vector2 c = b.WorldCenter, h = b.HalfSize;
            return a.OverlapsBox(c - h, c + h);
        }

        internal static void Step(float dt)
        {
            foreach (Rigidbody2D rb in Object.FindObjectsOfType<Rigidbody2D>())
                if (rb != null && rb.gameObject.activeInHierarchy) rb.Simulate(dt);

            List<Collider2D> cols = ActiveColliders();
            Rigidbody2D[] bodies = new Rigidbody2D[cols.Count];
            for (int i = 0; i < cols.Count; i++) bodies[i] = cols[i].attachedRigidbody;

            List<Contact> now = new List<Contact>();
            for (int i = 0; i < cols.Count; i++)
            {
                for (int j = i + 1; j < cols.Count; j++)
                {
                    Collider2D a = cols[i], b = cols[j];
                    Rigidbody2D ra = bodies[i], rb = bodies[j];
                    if (ra == null && rb == null) continue;
                    if (ra != null && ReferenceEquals(ra, rb)) continue;
                    bool trigger = a.isTrigger || b.isTrigger;
                    RigidbodyType2D ta = ra == null ? RigidbodyType2D.Static : ra.bodyType;
                    RigidbodyType2D tb = rb == null ? RigidbodyType2D.Static : rb.bodyType;
                    // Unity: triggers need one non-static body; solid contacts need one Dynamic body.
                    if (trigger ? ta == RigidbodyType2D.Static && tb == RigidbodyType2D.Static
                                : ta != RigidbodyType2D.Dynamic && tb != RigidbodyType2D.Dynamic) continue;
                    if (GetIgnoreLayerCollision(a.gameObject.layer, b.gameObject.layer) || ignoredPairs.Contains((a, b))) continue;
                    if (!Overlaps(a, b)) continue;
                    now.Add(new Contact { a = a, b = b, trigger = trigger });
                }
            }

            List<Contact> before = contacts;
            contacts = now;
            Dictionary<(Collider2D, Collider2D), Contact> nowKeys = new Dictionary<(Collider2D, Collider2D), Contact>(new PairComparer());
            foreach (Contact c in now) nowKeys[(c.a, c.b)] = c;
            Dictionary<(Collider2D, Collider2D), Contact> beforeKeys = new Dictionary<(Collider2D, Collider2D), Contact>(new PairComparer());
            foreach (Contact c in before) if (!switchedOff.Contains(c.a) && !switchedOff.Contains(c.b)) beforeKeys[(c.a, c.b)] = c;
            switchedOff.Clear();

            foreach (Contact c in before)
            {
                if (beforeKeys.ContainsKey((c.a, c.b)) && nowKeys.TryGetValue((c.a, c.b), out Contact cur) && cur.trigger == c.trigger) continue;
                if (!callbacksOnDisable && (!IsLive(c.a) || !IsLive(c.b))) continue;
                Send(c, c.trigger ? "OnTriggerExit2D" : "OnCollisionExit2D");
            }
            foreach (Contact c in now)
            {
                bool stay = beforeKeys.TryGetValue((c.a, c.b), out Contact old) && old.trigger == c.trigger;
                if (c.trigger) Send(c, stay ? "OnTriggerStay2D" : "OnTriggerEnter2D");
                else Send(c, stay ? "OnCollisionStay2D" : "OnCollisionEnter2D");
            }
        }

        private static void Send(Contact c, string message)
        {
            Deliver(c.a, c.b, c.trigger, message);
            Deliver(c.b, c.a, c.trigger, message);
        }

        private static void Deliver(Collider2D self, Collider2D other, bool trigger, string message)
        {
            if (self == null) return;
            GameObject go = self.gameObject;
            if (go == null || !go.activeInHierarchy) return;
            object arg = trigger ? other : MakeCollision(self, other);
            go.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
        }

        private static Collision2D MakeCollision(Collider2D self, Collider2D other)
        {
            Rigidbody2D rs = self.attachedRigidbody, ro = other != null ? other.attachedRigidbody : null;
            Vector2 rel = (rs != null ? rs.velocity : Vector2.zero) - (ro != null ? ro.velocity : Vector2.zero);
            Collision2D col = new Collision2D { collider = other, otherCollider = self, relativeVelocity = rel };
            if (other != null)
            {
                Vector2 sc = self.WorldCenter, sh = self.HalfSize, oc = other.WorldCenter, oh = other.HalfSize;
                Vector2 lo = Vector2.Max(sc - sh, oc - oh), hi = Vector2.Min(sc + sh, oc + oh);
                float penX = hi.x - lo.x, penY = hi.y - lo.y;
                Vector2 normal = penX < penY ? new Vector2(sc.x >= oc.x ? 1f : -1f, 0f) : new Vector2(0f, sc.y >= oc.y ? 1f : -1f);
                col.m_Contacts = new[] { new ContactPoint2D
                {
                    point = (lo + hi) * 0.5f, normal = normal, separation = -Math.Min(penX, penY),
                    relativeVelocity = rel, collider = other, otherCollider = self,
                } };
            }
            return col;
        }
    }
}
