// Stand-in for Unity's physics: colliders found by distance, rigid bodies moved under velocity, forces and
// gravity on each fixed step. Contacts are not simulated: the host sends OnTrigger/OnCollision messages.
using System;
using System.Linq;

namespace UnityEngine
{
    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

        // The enabled colliders whose object lies within the radius.
        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            return Host.ActiveObjects().SelectMany(g => g.components).OfType<Collider>()
                .Where(c => c.enabled && Vector3.Distance(c.transform.position, position) <= radius).ToArray();
        }

        // No contacts are simulated, so there is nothing to ignore.
        public static void IgnoreCollision(Collider a, Collider b) { }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
    }

    public class BoxCollider : Collider { }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
    }

    public class CapsuleCollider : Collider { }

    public class CharacterController : Collider
    {
        /// <summary>
        /// Unity's Move collides and slides along surfaces and returns collision flags. This stub
        /// adds the motion to the position with no collision and returns nothing.
        /// </summary>
        public void Move(Vector3 motion) { transform.position += motion; }
    }

    public class Collision
    {
        public Collider collider { get; private set; }
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
        public Collision(Collider other) { collider = other; }
    }

    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
        FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64,
        FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public float mass = 1f;
        public float drag;
        public float angularDrag = 0.05f;
        public bool useGravity = true;
        public bool isKinematic;
        public RigidbodyConstraints constraints;
        Vector3 force, torque;

        public void AddForce(Vector3 f) { force += f; }
        public void AddTorque(Vector3 t) { torque += t; }

        // One fixed step: forces act over the step, then drag, constraints and movement.
        internal void Simulate(float dt)
        {
            if (!isKinematic)
            {
                velocity += force / mass * dt;
                if (useGravity) velocity += Physics.gravity * dt;
                velocity *= Math.Max(0f, 1f - drag * dt);
                angularVelocity += torque / mass * dt;
                angularVelocity *= Math.Max(0f, 1f - angularDrag * dt);
                if ((constraints & RigidbodyConstraints.FreezePositionX) != 0) velocity.x = 0f;
                if ((constraints & RigidbodyConstraints.FreezePositionY) != 0) velocity.y = 0f;
                if ((constraints & RigidbodyConstraints.FreezePositionZ) != 0) velocity.z = 0f;
                // Unity freezes each rotation axis on its own. Here angular velocity is zeroed
                // only when all three rotation flags are set, so freezing one or two axes has no
                // effect.
                if ((constraints & RigidbodyConstraints.FreezeRotation) == RigidbodyConstraints.FreezeRotation) angularVelocity = Vector3.zero;
                transform.position += velocity * dt;
                if (angularVelocity != Vector3.zero)
                    transform.rotation = Quaternion.Euler(angularVelocity * (Mathf.Rad2Deg * dt)) * transform.rotation;
            }
            force = Vector3.zero;
            torque = Vector3.zero;
        }
    }
}
