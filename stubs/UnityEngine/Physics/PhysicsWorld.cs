// Stand-in only (no Unity counterpart): the physics step behind Rigidbody and the trigger and
// collision messages. Each frame (FixedUpdate of a hidden runner) it moves the non-kinematic
// rigidbodies by their velocity and gravity, then finds which collider pairs overlap (a pair
// counts when at least one side has a rigidbody, as in Unity) and sends OnTriggerEnter/Exit or
// OnCollisionEnter/Exit to both sides. Bodies pass through each other: there is no contact
// response. Also holds the world-space shapes the queries test against.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class PhysicsWorld
    {
        private static Dictionary<long, Contact> contacts = new Dictionary<long, Contact>();
        private static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo> messageCache =
            new Dictionary<KeyValuePair<Type, string>, MethodInfo>();

        private struct Contact
        {
            public Collider A;
            public Collider B;
            public bool Trigger;
        }

        static PhysicsWorld()
        {
            Engine.Resetting += () => contacts = new Dictionary<long, Contact>();
        }

        internal static void EnsureRunning()
        {
            StandInRunner.Get<PhysicsRunner>();
        }

        internal static IEnumerable<Collider> LiveColliders()
        {
            foreach (GameObject go in Engine.LiveObjects())
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                foreach (Component c in go.components.ToArray())
                {
                    if (c is Collider collider && collider.IsLive)
                    {
                        yield return collider;
                    }
                }
            }
        }

        internal static void Step(float dt)
        {
            foreach (GameObject go in Engine.LiveObjects())
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                foreach (Component c in go.components.ToArray())
                {
                    if (c is Rigidbody body && !body.isDestroyed)
                    {
                        body.Integrate(dt);
                    }
                }
            }
            UpdateContacts();
        }

        private static void UpdateContacts()
        {
            List<Collider> colliders = new List<Collider>(LiveColliders());
            List<Rigidbody> bodies = colliders.ConvertAll(c => c.attachedRigidbody);
            List<WorldShape> shapes = colliders.ConvertAll(c => c.Shape());
            Dictionary<long, Contact> now = new Dictionary<long, Contact>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Rigidbody ra = bodies[i];
                    Rigidbody rb = bodies[j];
                    if ((ra == null && rb == null) || (ra != null && ra == rb))
                    {
                        continue;
                    }
                    bool trigger = colliders[i].isTrigger || colliders[j].isTrigger;
                    if (!trigger && (ra == null || ra.isKinematic) && (rb == null || rb.isKinematic))
                    {
                        continue;
                    }
                    if (Overlaps(shapes[i], shapes[j]))
                    {
                        now[Key(colliders[i], colliders[j])] = new Contact { A = colliders[i], B = colliders[j], Trigger = trigger };
                    }
                }
            }
            Dictionary<long, Contact> before = contacts;
            contacts = now;
            foreach (KeyValuePair<long, Contact> pair in before)
            {
                // A pair whose collider went away (disabled, inactive, destroyed) ends silently, as in Unity.
                if (!now.ContainsKey(pair.Key) && pair.Value.A.IsLive && pair.Value.B.IsLive)
                {
                    Notify(pair.Value, false);
                }
            }
            foreach (KeyValuePair<long, Contact> pair in now)
            {
                if (!before.ContainsKey(pair.Key))
                {
                    Notify(pair.Value, true);
                }
            }
        }

        private static long Key(Collider a, Collider b)
        {
            int x = a.GetInstanceID();
            int y = b.GetInstanceID();
            return x < y ? ((long)x << 32) | (uint)y : ((long)y << 32) | (uint)x;
        }

        private static void Notify(Contact contact, bool enter)
        {
            if (contact.Trigger)
            {
                string message = enter ? "OnTriggerEnter" : "OnTriggerExit";
                SendTo(contact.A, message, contact.B);
                SendTo(contact.B, message, contact.A);
            }
            else
            {
                string message = enter ? "OnCollisionEnter" : "OnCollisionExit";
                Vector3 va = Velocity(contact.A);
                Vector3 vb = Velocity(contact.B);
                SendTo(contact.A, message, new Collision(contact.B, vb - va));
                SendTo(contact.B, message, new Collision(contact.A, va - vb));
            }
        }

        private static Vector3 Velocity(Collider collider)
        {
            Rigidbody body = collider.attachedRigidbody;
            return body != null ? body.velocity : Vector3.zero;
        }

        // Sends to the collider's object and, when the rigidbody sits on another object, to that one too.
        private static void SendTo(Collider self, string message, object argument)
        {
            if (self.isDestroyed || self.gameObject == null)
            {
                return;
            }
            SendMessage(self.gameObject, message, argument);
            Rigidbody body = self.attachedRigidbody;
            if (body != null && body.gameObject != self.gameObject)
            {
                SendMessage(body.gameObject, message, argument);
            }
        }

        // Every script on the object receives it, enabled or not (Unity sends physics messages to
        // disabled scripts too); a message written as a coroutine is started as one.
        private static void SendMessage(GameObject go, string message, object argument)
        {
            if (go.isDestroyed)
            {
                return;
            }
            foreach (Component c in go.components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || c.isDestroyed)
                {
                    continue;
                }
                MethodInfo method = FindMessage(c.GetType(), message, argument.GetType());
                if (method == null)
                {
                    continue;
                }
                object result = Engine.Send(c, method, argument);
                if (result is IEnumerator routine && go.activeInHierarchy)
                {
                    mb.StartCoroutine(routine);
                }
            }
        }

        private static MethodInfo FindMessage(Type type, string name, Type argumentType)
        {
            KeyValuePair<Type, string> key = new KeyValuePair<Type, string>(type, name);
            if (messageCache.TryGetValue(key, out MethodInfo found))
            {
                return found;
            }
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition)
                    {
                        continue;
                    }
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length == 1 && ps[0].ParameterType.IsAssignableFrom(argumentType))
                    {
                        found = m;
                        break;
                    }
                }
            }
            messageCache[key] = found;
            return found;
        }

        // ---- overlap between convex shapes: alternate closest-point projections ----

        internal static bool Overlaps(WorldShape a, WorldShape b)
        {
            Vector3 pa = a.Center;
            Vector3 pb = b.Closest(pa);
            for (int i = 0; i < 32; i++)
            {
                if ((pa - pb).sqrMagnitude < 1e-8f)
                {
                    return true;
                }
                pa = a.Closest(pb);
                pb = b.Closest(pa);
            }
            return (pa - pb).sqrMagnitude < 1e-6f;
        }
    }

    // Runs the physics step once per frame on the engine loop.
    internal sealed class PhysicsRunner : MonoBehaviour
    {
        private void FixedUpdate()
        {
            PhysicsWorld.Step(Time.deltaTime);
        }
    }

    // ---- world-space shapes ----

    internal abstract class WorldShape
    {
        internal abstract Vector3 Center { get; }

        // The point of the shape nearest to p (p itself when inside).
        internal abstract Vector3 Closest(Vector3 p);

        // Entry distance along a normalized direction; a ray starting inside does not hit, as in Unity.
        internal abstract bool Raycast(Vector3 origin, Vector3 dir, out float distance, out Vector3 normal);

        protected static bool RaySphere(Vector3 origin, Vector3 dir, Vector3 center, float radius, out float distance, out Vector3 normal)
        {
            distance = 0f;
            normal = Vector3.zero;
            Vector3 m = origin - center;
            float b = Vector3.Dot(m, dir);
            float c = Vector3.Dot(m, m) - radius * radius;
            if (c <= 0f || radius <= 0f)
            {
                return false;
            }
            float disc = b * b - c;
            if (b > 0f || disc < 0f)
            {
                return false;
            }
            distance = -b - (float)Math.Sqrt(disc);
            normal = (origin + dir * distance - center).normalized;
            return distance >= 0f;
        }

        protected static Vector3 ClosestOnSegment(Vector3 p, Vector3 a, Vector3 b)
        {
            Vector3 ab = b - a;
            float len2 = ab.sqrMagnitude;
            if (len2 < 1e-12f)
            {
                return a;
            }
            float t = Mathf.Clamp01(Vector3.Dot(p - a, ab) / len2);
            return a + ab * t;
        }
    }

    internal sealed class SphereShape : WorldShape
    {
        private readonly Vector3 center;
        private readonly float radius;

        internal SphereShape(Vector3 center, float radius)
        {
            this.center = center;
            this.radius = radius;
        }

        internal override Vector3 Center
        {
            get { return center; }
        }

        internal override Vector3 Closest(Vector3 p)
        {
            Vector3 v = p - center;
            float d = v.magnitude;
            return d <= radius ? p : center + v * (radius / d);
        }

        internal override bool Raycast(Vector3 origin, Vector3 dir, out float distance, out Vector3 normal)
        {
            return RaySphere(origin, dir, center, radius, out distance, out normal);
        }
    }

    internal sealed class BoxShape : WorldShape
    {
        private readonly Vector3 center;
        private readonly Quaternion rotation;
        private readonly Quaternion inverse;
        private readonly Vector3 half;

        internal BoxShape(Vector3 center, Quaternion rotation, Vector3 half)
        {
            this.center = center;
            this.rotation = rotation;
            inverse = Quaternion.Inverse(rotation);
            this.half = half;
        }

        internal override Vector3 Center
        {
            get { return center; }
        }

        internal override Vector3 Closest(Vector3 p)
        {
            Vector3 local = inverse * (p - center);
            Vector3 clamped = new Vector3(
                Mathf.Clamp(local.x, -half.x, half.x),
                Mathf.Clamp(local.y, -half.y, half.y),
                Mathf.Clamp(local.z, -half.z, half.z));
            return center + rotation * clamped;
        }

        internal override bool Raycast(Vector3 origin, Vector3 dir, out float distance, out Vector3 normal)
        {
            distance = 0f;
            normal = Vector3.zero;
            Vector3 o = inverse * (origin - center);
            Vector3 d = inverse * dir;
            float tMin = float.NegativeInfinity;
            float tMax = float.PositiveInfinity;
            int axis = -1;
            for (int i = 0; i < 3; i++)
            {
                float oi = i == 0 ? o.x : i == 1 ? o.y : o.z;
                float di = i == 0 ? d.x : i == 1 ? d.y : d.z;
                float hi = i == 0 ? half.x : i == 1 ? half.y : half.z;
                if (Math.Abs(di) < 1e-9f)
                {
                    if (oi < -hi || oi > hi)
                    {
                        return false;
                    }
                    continue;
                }
                float t1 = (-hi - oi) / di;
                float t2 = (hi - oi) / di;
                if (t1 > t2)
                {
                    float swap = t1;
                    t1 = t2;
                    t2 = swap;
                }
                if (t1 > tMin)
                {
                    tMin = t1;
                    axis = i;
                }
                tMax = Math.Min(tMax, t2);
                if (tMin > tMax)
                {
                    return false;
                }
            }
            if (axis < 0 || tMin < 0f)
            {
                return false;
            }
            float sign = (axis == 0 ? d.x : axis == 1 ? d.y : d.z) > 0f ? -1f : 1f;
            Vector3 localNormal = axis == 0 ? new Vector3(sign, 0f, 0f) : axis == 1 ? new Vector3(0f, sign, 0f) : new Vector3(0f, 0f, sign);
            distance = tMin;
            normal = rotation * localNormal;
            return true;
        }
    }

    internal sealed class CapsuleShape : WorldShape
    {
        private readonly Vector3 p0;
        private readonly Vector3 p1;
        private readonly float radius;

        internal CapsuleShape(Vector3 p0, Vector3 p1, float radius)
        {
            this.p0 = p0;
            this.p1 = p1;
            this.radius = radius;
        }

        internal override Vector3 Center
        {
            get { return (p0 + p1) * 0.5f; }
        }

        internal override Vector3 Closest(Vector3 p)
        {
            Vector3 q = ClosestOnSegment(p, p0, p1);
            Vector3 v = p - q;
            float d = v.magnitude;
            return d <= radius ? p : q + v * (radius / d);
        }

        internal override bool Raycast(Vector3 origin, Vector3 dir, out float distance, out Vector3 normal)
        {
            distance = float.PositiveInfinity;
            normal = Vector3.zero;
            if ((origin - ClosestOnSegment(origin, p0, p1)).sqrMagnitude <= radius * radius)
            {
                return false;
            }
            bool hit = false;
            float t;
            Vector3 n;
            if (RaySphere(origin, dir, p0, radius, out t, out n) && t < distance)
            {
                distance = t;
                normal = n;
                hit = true;
            }
            if (RaySphere(origin, dir, p1, radius, out t, out n) && t < distance)
            {
                distance = t;
                normal = n;
                hit = true;
            }
            Vector3 axisVector = p1 - p0;
            float length = axisVector.magnitude;
            if (length > 1e-6f)
            {
                Vector3 axis = axisVector / length;
                Vector3 m = origin - p0;
                Vector3 dp = dir - axis * Vector3.Dot(dir, axis);
                Vector3 mp = m - axis * Vector3.Dot(m, axis);
                float a = Vector3.Dot(dp, dp);
                float b = 2f * Vector3.Dot(mp, dp);
                float c = Vector3.Dot(mp, mp) - radius * radius;
                float disc = b * b - 4f * a * c;
                if (a > 1e-12f && disc >= 0f)
                {
                    t = (-b - (float)Math.Sqrt(disc)) / (2f * a);
                    float s = Vector3.Dot(m + dir * t, axis);
                    if (t >= 0f && s >= 0f && s <= length && t < distance)
                    {
                        distance = t;
                        normal = (origin + dir * t - (p0 + axis * s)).normalized;
                        hit = true;
                    }
                }
            }
            return hit;
        }
    }
}
