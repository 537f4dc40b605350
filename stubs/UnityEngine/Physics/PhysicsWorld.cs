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

        /// <summary>
        /// Only Enter and Exit are sent. Unity also sends OnTriggerStay and OnCollisionStay on
        /// every physics step while a pair keeps overlapping, and this stub never makes those
        /// calls.
        /// </summary>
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
                SendTo(contact.A, message, new Collision(contact.B));
                SendTo(contact.B, message, new Collision(contact.A));
            }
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
                    // A method is found only if it has exactly one parameter that accepts the
                    // argument. Unity also calls an OnCollisionEnter or OnCollisionExit declared
                    // with no parameter, but this stub never finds one.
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
        internal abstract bool Raycast(Vector3 origin, Vector3 dir, out float distance);

        protected static bool RaySphere(Vector3 origin, Vector3 dir, Vector3 center, float radius, out float distance)
        {
            distance = 0f;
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
            return distance >= 0f;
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

        internal override bool Raycast(Vector3 origin, Vector3 dir, out float distance)
        {
            return RaySphere(origin, dir, center, radius, out distance);
        }
    }
}
