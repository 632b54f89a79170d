// Stand-in for the Unity engine: Rigidbody, a body that Physics.Simulate moves by forces, torque and gravity.
using System;

namespace UnityEngine
{
    /// <summary>
    /// A physics body. Forces and torques added between fixed steps are applied (as ForceMode.Force) by the next
    /// <see cref="Physics.Simulate"/>, together with gravity and a little drag. Position and rotation are the
    /// transform's.
    /// </summary>
    public class Rigidbody : Component
    {
        /// <summary>Linear drag per second in the air.</summary>
        internal const float Drag = 0.05f;

        /// <summary>Speed lost per second (linear, in units/s, and angular, in rad/s) while resting on a static box: friction.</summary>
        internal const float GroundFriction = 6f;

        /// <summary>Below this squared speed (linear and angular) a body counts as still.</summary>
        internal const float SleepSqrSpeed = 0.01f;

        /// <summary>A body still for this long reports <see cref="IsSleeping"/>.</summary>
        internal const float SleepDelay = 0.1f;

        public Vector3 velocity;

        /// <summary>Angular velocity in radians per second, world space.</summary>
        public Vector3 angularVelocity;

        public float mass = 1f;

        public Vector3 centerOfMass;

        public bool useGravity = true;

        /// <summary>A kinematic body is moved only by code: no forces, no gravity.</summary>
        public bool isKinematic;

        /// <summary>Force summed since the last step (world space).</summary>
        internal Vector3 force;

        /// <summary>Torque summed since the last step (world space).</summary>
        internal Vector3 torque;

        /// <summary>How long the body has been still.</summary>
        internal float stillTime;

        /// <summary>Whether the last step left the body resting on a static box.</summary>
        internal bool grounded;

        public Vector3 position
        {
            get { return transform.position; }
            set { transform.position = value; }
        }

        public Quaternion rotation
        {
            get { return transform.rotation; }
            set { transform.rotation = value; }
        }

        public void AddForce(Vector3 force)
        {
            this.force += force;
            stillTime = 0f;
        }

        public void AddRelativeForce(Vector3 force)
        {
            AddForce(rotation * force);
        }

        public void AddRelativeTorque(Vector3 torque)
        {
            this.torque += rotation * torque;
            stillTime = 0f;
        }

        /// <summary>
        /// Pushes the body away from <paramref name="explosionPosition"/>: full force at the center, falling off
        /// linearly to nothing at <paramref name="explosionRadius"/> (a radius of 0 means no fall-off).
        /// </summary>
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius)
        {
            Vector3 away = position - explosionPosition;
            float distance = away.magnitude;
            if (explosionRadius > 0f && distance > explosionRadius)
            {
                return;
            }
            float scale = explosionRadius > 0f ? 1f - distance / explosionRadius : 1f;
            Vector3 direction = distance > 1e-5f ? away / distance : Vector3.up;
            AddForce(direction * (explosionForce * scale));
        }

        /// <summary>Whether the body has been nearly still for a moment.</summary>
        public bool IsSleeping()
        {
            return stillTime >= SleepDelay;
        }

        /// <summary>One fixed step of motion: forces, torque, gravity and drag change the velocities, which move the transform.</summary>
        internal void Integrate(float dt, float inertia)
        {
            if (!isKinematic)
            {
                float m = mass > 1e-4f ? mass : 1e-4f;
                velocity += force * (dt / m);
                if (useGravity)
                {
                    velocity += Physics.gravity * dt;
                }
                velocity *= 1f / (1f + Drag * dt);
                angularVelocity += torque * (dt / (m * inertia));
                angularVelocity *= 1f / (1f + Drag * dt);
                transform.position = transform.position + velocity * dt;
                float angle = angularVelocity.magnitude * dt;
                if (angle > 1e-7f)
                {
                    transform.rotation = Quaternion.AngleAxis(angle * Mathf.Rad2Deg, angularVelocity.normalized) * transform.rotation;
                }
            }
            force = Vector3.zero;
            torque = Vector3.zero;
        }

        /// <summary>Friction while resting on a static box: horizontal and angular speed drop toward zero.</summary>
        internal void ApplyGroundFriction(float dt)
        {
            Vector3 flat = new Vector3(velocity.x, 0f, velocity.z);
            float speed = flat.magnitude;
            float slowed = Math.Max(0f, speed - GroundFriction * dt);
            flat = speed > 1e-6f ? flat * (slowed / speed) : Vector3.zero;
            velocity = new Vector3(flat.x, velocity.y, flat.z);
            float spin = angularVelocity.magnitude;
            float spun = Math.Max(0f, spin - GroundFriction * dt);
            angularVelocity = spin > 1e-6f ? angularVelocity * (spun / spin) : Vector3.zero;
        }

        /// <summary>Updates the sleep timer after a step.</summary>
        internal void UpdateSleep(float dt)
        {
            bool still = velocity.sqrMagnitude < SleepSqrSpeed && angularVelocity.sqrMagnitude < SleepSqrSpeed;
            stillTime = still ? stillTime + dt : 0f;
        }
    }
}
