// Stand-in for the Unity engine: Collider and BoxCollider, every collider a box turned with its object.
using System;

namespace UnityEngine
{
    /// <summary>A shape that takes part in physics. Here every collider is a box (center and size in local space), turned with its object.</summary>
    public abstract class Collider : Component
    {
        /// <summary>A disabled collider is ignored by physics and queries.</summary>
        public bool enabled = true;

        /// <summary>A trigger only reports overlaps (OnTrigger*), it never collides.</summary>
        public bool isTrigger;

        /// <summary>The box center in local space.</summary>
        public Vector3 center = Vector3.zero;

        /// <summary>The box size in local space.</summary>
        public Vector3 size = Vector3.one;

        /// <summary>The Rigidbody on this object or its nearest ancestor, or null for a static collider.</summary>
        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody body = t.gameObject.GetComponent<Rigidbody>();
                    if (body != null)
                    {
                        return body;
                    }
                }
                return null;
            }
        }

        /// <summary>Whether physics sees this collider: enabled, alive and its object active in the scene.</summary>
        internal bool isLive
        {
            get { return enabled && !destroyed && gameObject != null && gameObject.activeInHierarchy; }
        }

        /// <summary>
        /// The world-space axis-aligned box around this collider: the eight corners of the local box moved by the
        /// transform's position, rotation and lossy scale. Resting on the ground uses it, and so does the first,
        /// rough overlap test.
        /// </summary>
        internal void GetWorldBox(out Vector3 min, out Vector3 max)
        {
            Transform t = transform;
            Vector3 scale = t.lossyScale;
            Vector3 position = t.position;
            Quaternion rotation = t.rotation;
            Vector3 half = size * 0.5f;
            min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
            max = new Vector3(float.MinValue, float.MinValue, float.MinValue);
            for (int i = 0; i < 8; i++)
            {
                Vector3 local = center + new Vector3((i & 1) == 0 ? -half.x : half.x, (i & 2) == 0 ? -half.y : half.y, (i & 4) == 0 ? -half.z : half.z);
                Vector3 world = position + rotation * Vector3.Scale(local, scale);
                min = new Vector3(Math.Min(min.x, world.x), Math.Min(min.y, world.y), Math.Min(min.z, world.z));
                max = new Vector3(Math.Max(max.x, world.x), Math.Max(max.y, world.y), Math.Max(max.z, world.z));
            }
        }

        /// <summary>
        /// The world-space box of this collider as it is turned: its <paramref name="middle"/>, its three edge
        /// directions (the transform's right, up and forward) and its <paramref name="half"/> size along each, scaled
        /// by the transform's lossy scale.
        /// </summary>
        internal void GetTurnedBox(out Vector3 middle, out Vector3[] axes, out Vector3 half)
        {
            Transform t = transform;
            Vector3 scale = t.lossyScale;
            Quaternion rotation = t.rotation;
            middle = t.position + rotation * Vector3.Scale(center, scale);
            axes = new[] { rotation * Vector3.right, rotation * Vector3.up, rotation * Vector3.forward };
            half = Vector3.Scale(size * 0.5f, scale);
            half = new Vector3(Math.Abs(half.x), Math.Abs(half.y), Math.Abs(half.z));
        }
    }

    /// <summary>A box collider. <see cref="Collider"/> already holds the box, so this only names the shape.</summary>
    public class BoxCollider : Collider
    {
    }
}
