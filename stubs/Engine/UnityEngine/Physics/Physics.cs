// Stand-in for the Unity engine: Physics, the fixed-step simulation of boxes plus ray and sphere queries.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Plain physics: every collider is a box turned with its object. Each fixed step moves the bodies, lets a solid
    /// dynamic box rest on top of a solid static box (the only contact response, on the axis-aligned boxes around
    /// them), and reports overlap changes of the turned boxes as OnTriggerEnter/Stay/Exit and OnCollisionEnter.
    /// </summary>
    public static class Physics
    {
        /// <summary>Boxes closer than this count as touching (so a resting body stays in contact with its ground).</summary>
        private const float ContactOffset = 0.01f;

        /// <summary>Touching pairs of the last step (smaller instance id first), keyed by the two ids, and whether each is a trigger pair.</summary>
        private static Dictionary<long, (Collider a, Collider b, bool trigger)> _contacts = new Dictionary<long, (Collider, Collider, bool)>();

        /// <summary>Acceleration of every body that uses gravity.</summary>
        internal static readonly Vector3 gravity = new Vector3(0f, -9.81f, 0f);

        /// <summary>One live collider of a step: its body, the axis-aligned world box around it and its turned box.</summary>
        private struct Entry
        {
            public Collider collider;
            public Rigidbody body;
            public Vector3 min;
            public Vector3 max;
            public Vector3 middle;
            public Vector3[] axes;
            public Vector3 half;
        }

        /// <summary>Every collider physics sees now: enabled, alive and active in the scene.</summary>
        private static List<Collider> LiveColliders()
        {
            List<Collider> list = new List<Collider>();
            foreach (GameObject go in GameObject.sceneObjects.ToArray())
            {
                if (go.destroyed || !go.activeInHierarchy)
                {
                    continue;
                }
                foreach (Component c in go.components)
                {
                    if (c is Collider col && col.isLive)
                    {
                        list.Add(col);
                    }
                }
            }
            return list;
        }

        /// <summary>One fixed step of <paramref name="dt"/> seconds. The engine loop calls it after FixedUpdate.</summary>
        internal static void Simulate(float dt)
        {
            List<Collider> colliders = LiveColliders();
            Entry[] entries = new Entry[colliders.Count];
            Dictionary<Rigidbody, List<int>> owned = new Dictionary<Rigidbody, List<int>>();
            for (int i = 0; i < colliders.Count; i++)
            {
                entries[i].collider = colliders[i];
                entries[i].body = colliders[i].attachedRigidbody;
                if (entries[i].body == null)
                {
                    // Static boxes don't move during the step.
                    colliders[i].GetWorldBox(out entries[i].min, out entries[i].max);
                }
                else
                {
                    if (!owned.TryGetValue(entries[i].body, out List<int> list))
                    {
                        owned[entries[i].body] = list = new List<int>();
                    }
                    list.Add(i);
                }
            }
            foreach (GameObject go in GameObject.sceneObjects.ToArray())
            {
                if (go.destroyed || !go.activeInHierarchy)
                {
                    continue;
                }
                foreach (Component c in go.components.ToArray())
                {
                    if (c is Rigidbody body && !body.destroyed)
                    {
                        if (!owned.TryGetValue(body, out List<int> own))
                        {
                            own = new List<int>();
                        }
                        Step(body, own, entries, dt);
                    }
                }
            }
            Report(entries);
        }

        /// <summary>Moves one body, lets it rest on static boxes, and leaves the world boxes of its colliders in <paramref name="entries"/>.</summary>
        private static void Step(Rigidbody body, List<int> own, Entry[] entries, float dt)
        {
            foreach (int i in own)
            {
                entries[i].collider.GetWorldBox(out entries[i].min, out entries[i].max);
            }
            float inertia = 1f;
            if (Union(own, entries, out Vector3 min, out Vector3 max))
            {
                // That of a solid box about its up axis, per unit mass.
                Vector3 size = max - min;
                inertia = Math.Max(0.01f, (size.x * size.x + size.z * size.z) / 12f);
            }
            Vector3 before = body.position;
            body.Integrate(dt, inertia);
            body.grounded = false;
            foreach (int i in own)
            {
                entries[i].collider.GetWorldBox(out entries[i].min, out entries[i].max);
            }
            if (!body.isKinematic && Union(own, entries, out min, out max))
            {
                float lift = Rest(min, max, body.position.y - before.y, entries);
                if (lift > 0f)
                {
                    body.position = body.position + new Vector3(0f, lift, 0f);
                    if (body.velocity.y < 0f)
                    {
                        body.velocity = new Vector3(body.velocity.x, 0f, body.velocity.z);
                    }
                    body.grounded = true;
                    body.ApplyGroundFriction(dt);
                    foreach (int i in own)
                    {
                        entries[i].min.y += lift;
                        entries[i].max.y += lift;
                    }
                }
            }
            body.UpdateSleep(dt);
        }

        /// <summary>The world box around the solid colliders among <paramref name="own"/>; false if there are none.</summary>
        private static bool Union(List<int> own, Entry[] entries, out Vector3 min, out Vector3 max)
        {
            bool any = false;
            min = Vector3.zero;
            max = Vector3.zero;
            foreach (int i in own)
            {
                if (entries[i].collider.isTrigger)
                {
                    continue;
                }
                min = any ? Min(min, entries[i].min) : entries[i].min;
                max = any ? Max(max, entries[i].max) : entries[i].max;
                any = true;
            }
            return any;
        }

        /// <summary>
        /// The only contact response: a solid dynamic box (<paramref name="min"/>, <paramref name="max"/>) whose middle
        /// was above the top of a solid static box before this step's move (<paramref name="movedY"/>) and whose bottom
        /// is now below it, while the two overlap seen from above, is lifted onto the highest such top. Returns the
        /// lift, 0 when the body rests on nothing.
        /// </summary>
        private static float Rest(Vector3 min, Vector3 max, float movedY, Entry[] entries)
        {
            float middleBefore = (min.y + max.y) * 0.5f - movedY;
            float top = float.MinValue;
            for (int i = 0; i < entries.Length; i++)
            {
                Entry s = entries[i];
                if (s.body != null || s.collider.isTrigger)
                {
                    continue;
                }
                bool above = min.x < s.max.x && max.x > s.min.x && min.z < s.max.z && max.z > s.min.z;
                if (above && middleBefore >= s.max.y && min.y <= s.max.y && s.max.y > top)
                {
                    top = s.max.y;
                }
            }
            return top == float.MinValue ? 0f : Math.Max(top - min.y, 1e-6f);
        }

        /// <summary>
        /// Whether two boxes overlap or touch (within the contact offset): the axis-aligned boxes around them first,
        /// then the turned boxes on each axis that could part them (the three edge directions of each box and the
        /// cross products of one's with the other's).
        /// </summary>
        private static bool Touch(in Entry a, in Entry b)
        {
            if (!(a.min.x <= b.max.x + ContactOffset && b.min.x <= a.max.x + ContactOffset
                && a.min.y <= b.max.y + ContactOffset && b.min.y <= a.max.y + ContactOffset
                && a.min.z <= b.max.z + ContactOffset && b.min.z <= a.max.z + ContactOffset))
            {
                return false;
            }
            Vector3 between = b.middle - a.middle;
            for (int i = 0; i < 15; i++)
            {
                Vector3 axis = i < 3 ? a.axes[i] : i < 6 ? b.axes[i - 3] : Vector3.Cross(a.axes[(i - 6) / 3], b.axes[(i - 6) % 3]);
                float length = axis.magnitude;
                // Parallel edges give no axis of their own.
                if (length < 1e-6f)
                {
                    continue;
                }
                axis = axis / length;
                if (Math.Abs(Vector3.Dot(between, axis)) > Reach(a, axis) + Reach(b, axis) + ContactOffset)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>How far a turned box reaches from its middle along the unit <paramref name="axis"/>.</summary>
        private static float Reach(in Entry e, Vector3 axis)
        {
            return e.half.x * Math.Abs(Vector3.Dot(e.axes[0], axis)) + e.half.y * Math.Abs(Vector3.Dot(e.axes[1], axis))
                + e.half.z * Math.Abs(Vector3.Dot(e.axes[2], axis));
        }

        private static Vector3 Min(Vector3 a, Vector3 b)
        {
            return new Vector3(Math.Min(a.x, b.x), Math.Min(a.y, b.y), Math.Min(a.z, b.z));
        }

        private static Vector3 Max(Vector3 a, Vector3 b)
        {
            return new Vector3(Math.Max(a.x, b.x), Math.Max(a.y, b.y), Math.Max(a.z, b.z));
        }

        private static float Axis(Vector3 v, int axis)
        {
            return axis == 0 ? v.x : axis == 1 ? v.y : v.z;
        }

        private static long Key(Collider a, Collider b)
        {
            return ((long)a.GetInstanceID() << 32) | (uint)b.GetInstanceID();
        }

        /// <summary>Finds the overlapping pairs, compares them with the last step and sends the messages.</summary>
        private static void Report(Entry[] entries)
        {
            Dictionary<long, (Collider a, Collider b, bool trigger)> now = new Dictionary<long, (Collider, Collider, bool)>();
            List<Action> messages = new List<Action>();
            for (int i = 0; i < entries.Length; i++)
            {
                entries[i].collider.GetTurnedBox(out entries[i].middle, out entries[i].axes, out entries[i].half);
            }
            for (int i = 0; i < entries.Length; i++)
            {
                if (entries[i].body == null)
                {
                    continue;
                }
                for (int j = 0; j < entries.Length; j++)
                {
                    // Each pair once: a body's box against every static box and against later bodies' boxes.
                    if (entries[j].body != null && j <= i || ReferenceEquals(entries[i].body, entries[j].body) || !Touch(entries[i], entries[j]))
                    {
                        continue;
                    }
                    Entry a = entries[i];
                    Entry b = entries[j];
                    bool trigger = a.collider.isTrigger || b.collider.isTrigger;
                    bool dynamic = a.body != null && !a.body.isKinematic || b.body != null && !b.body.isKinematic;
                    if (!trigger && !dynamic)
                    {
                        continue;
                    }
                    if (a.collider.GetInstanceID() > b.collider.GetInstanceID())
                    {
                        Entry swap = a;
                        a = b;
                        b = swap;
                    }
                    long key = Key(a.collider, b.collider);
                    now[key] = (a.collider, b.collider, trigger);
                    bool existed = _contacts.ContainsKey(key);
                    if (trigger)
                    {
                        string message = existed ? "OnTriggerStay" : "OnTriggerEnter";
                        messages.Add(() => Send(a, message, b.collider));
                        messages.Add(() => Send(b, message, a.collider));
                    }
                    else if (!existed)
                    {
                        Vector3 point = (Max(a.min, b.min) + Min(a.max, b.max)) * 0.5f;
                        Vector3 va = a.body != null ? a.body.velocity : Vector3.zero;
                        Vector3 vb = b.body != null ? b.body.velocity : Vector3.zero;
                        Collision toA = new Collision { collider = b.collider, rigidbody = b.body, relativeVelocity = vb - va, contacts = new[] { new ContactPoint { point = point } } };
                        Collision toB = new Collision { collider = a.collider, rigidbody = a.body, relativeVelocity = va - vb, contacts = new[] { new ContactPoint { point = point } } };
                        messages.Add(() => Send(a, "OnCollisionEnter", toA));
                        messages.Add(() => Send(b, "OnCollisionEnter", toB));
                    }
                }
            }
            // A pair that stopped touching ends with OnTriggerExit, unless a collider was disabled, deactivated or destroyed.
            foreach (KeyValuePair<long, (Collider a, Collider b, bool trigger)> old in _contacts)
            {
                if (old.Value.trigger && !now.ContainsKey(old.Key) && old.Value.a.isLive && old.Value.b.isLive)
                {
                    Entry a = new Entry { collider = old.Value.a, body = old.Value.a.attachedRigidbody };
                    Entry b = new Entry { collider = old.Value.b, body = old.Value.b.attachedRigidbody };
                    messages.Add(() => Send(a, "OnTriggerExit", b.collider));
                    messages.Add(() => Send(b, "OnTriggerExit", a.collider));
                }
            }
            _contacts = now;
            foreach (Action message in messages)
            {
                message();
            }
        }

        /// <summary>Sends a message to the collider's object and, if it is another object, to its Rigidbody's object.</summary>
        private static void Send(Entry receiver, string message, object argument)
        {
            receiver.collider.gameObject.Dispatch(message, argument);
            if (receiver.body != null && !ReferenceEquals(receiver.body.gameObject, receiver.collider.gameObject))
            {
                receiver.body.gameObject.Dispatch(message, argument);
            }
        }

        /// <summary>Every collider (triggers too) whose turned box a ray from <paramref name="origin"/> enters within <paramref name="maxDistance"/>, nearest first. A collider holding the origin is not hit.</summary>
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance)
        {
            Vector3 dir = direction.normalized;
            List<RaycastHit> hits = new List<RaycastHit>();
            foreach (Collider col in LiveColliders())
            {
                // Along the turned box's own edge directions it spans -half to half.
                col.GetTurnedBox(out Vector3 middle, out Vector3[] axes, out Vector3 half);
                Vector3 min = -half;
                Vector3 max = half;
                float enter = 0f;
                float exit = maxDistance;
                bool inside = true;
                bool miss = false;
                for (int axis = 0; axis < 3 && !miss; axis++)
                {
                    float o = Vector3.Dot(origin - middle, axes[axis]);
                    float d = Vector3.Dot(dir, axes[axis]);
                    if (o < Axis(min, axis) || o > Axis(max, axis))
                    {
                        inside = false;
                    }
                    if (Math.Abs(d) < 1e-8f)
                    {
                        miss = o < Axis(min, axis) || o > Axis(max, axis);
                        continue;
                    }
                    float t1 = (Axis(min, axis) - o) / d;
                    float t2 = (Axis(max, axis) - o) / d;
                    enter = Math.Max(enter, Math.Min(t1, t2));
                    exit = Math.Min(exit, Math.Max(t1, t2));
                    miss = enter > exit;
                }
                if (!miss && !inside)
                {
                    hits.Add(new RaycastHit { collider = col, point = origin + dir * enter, distance = enter });
                }
            }
            hits.Sort((x, y) => x.distance.CompareTo(y.distance));
            return hits.ToArray();
        }

        /// <summary>Every collider (triggers too) whose turned box lies within <paramref name="radius"/> of <paramref name="position"/>.</summary>
        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            return OverlapSphere(position, radius, -1);
        }

        /// <summary>As <see cref="OverlapSphere(Vector3, float)"/>, only colliders on the layers of <paramref name="layerMask"/>.</summary>
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
        {
            List<Collider> found = new List<Collider>();
            foreach (Collider col in LiveColliders())
            {
                if ((layerMask & (1 << col.gameObject.layer)) == 0)
                {
                    continue;
                }
                // The sphere's middle in the turned box's own frame, where the box spans -half to half.
                col.GetTurnedBox(out Vector3 middle, out Vector3[] axes, out Vector3 half);
                Vector3 local = new Vector3(Vector3.Dot(position - middle, axes[0]), Vector3.Dot(position - middle, axes[1]), Vector3.Dot(position - middle, axes[2]));
                Vector3 closest = Max(-half, Min(half, local));
                if ((closest - local).sqrMagnitude <= radius * radius)
                {
                    found.Add(col);
                }
            }
            return found.ToArray();
        }
    }
}
