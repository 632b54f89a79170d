// Stand-in for the Unity engine: Collision, ContactPoint and RaycastHit, the reports physics hands to scripts.
using System;

namespace UnityEngine
{
    /// <summary>A point where two colliders touch.</summary>
    public struct ContactPoint
    {
        /// <summary>The contact point in world space (here the center of the two boxes' overlap).</summary>
        public Vector3 point;
    }

    /// <summary>What OnCollisionEnter receives: the other collider and how fast the two met.</summary>
    public class Collision
    {
        /// <summary>The other collider.</summary>
        public Collider collider { get; internal set; }

        /// <summary>The other collider's Rigidbody, or null when it is static.</summary>
        public Rigidbody rigidbody { get; internal set; }

        /// <summary>The other body's velocity minus this body's velocity at the moment of contact.</summary>
        public Vector3 relativeVelocity { get; internal set; }

        /// <summary>The contact points (one here).</summary>
        public ContactPoint[] contacts { get; internal set; }
    }

    /// <summary>One hit of a ray against a collider.</summary>
    public struct RaycastHit
    {
        /// <summary>The collider that was hit.</summary>
        public Collider collider { get; internal set; }

        /// <summary>The world point where the ray entered the box.</summary>
        public Vector3 point { get; internal set; }

        /// <summary>The distance along the ray from its origin.</summary>
        public float distance { get; internal set; }
    }
}
