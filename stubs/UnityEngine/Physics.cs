// Stand-in for the Unity engine (not on these machines): plain physics. A non-kinematic body moves
// by its velocity each fixed step, with gravity when it uses it, inside its constraints; a 2D hinge
// with its motor on turns its body at the motor speed. There is no collision detection: the host
// delivers contacts with SendMessage.
using System;
using System.Linq;

namespace UnityEngine
{
    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
        FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64,
        FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
    }

    internal static class Physics
    {

        internal static void Simulate(float dt)
        {
            foreach (GameObject g in Engine.SceneObjects().Where(o => o.activeInHierarchy))
            {
                foreach (Component c in g.components.ToList())
                {
                    if (c is Rigidbody rb) rb.Step(dt);
                    else if (c is Rigidbody2D rb2) rb2.Step(dt);
                }
            }
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public bool isKinematic;
        public bool useGravity = true;
        public RigidbodyConstraints constraints;
        Vector3? moveTarget;

        public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }
        public void MovePosition(Vector3 position) => moveTarget = position;
        /// <summary>Impulse-like: the force changes the velocity at once.</summary>
        public void AddForce(Vector3 force) => velocity += force;

        internal void Step(float dt)
        {
            Vector3 p = transform.position;
            if (moveTarget.HasValue) { p = moveTarget.Value; moveTarget = null; }
            if (!isKinematic)
            {
                if (useGravity) velocity += new Vector3(0, -9.81f, 0) * dt;
                if ((constraints & RigidbodyConstraints.FreezePositionX) != 0) velocity.x = 0;
                if ((constraints & RigidbodyConstraints.FreezePositionY) != 0) velocity.y = 0;
                if ((constraints & RigidbodyConstraints.FreezePositionZ) != 0) velocity.z = 0;
                p += velocity * dt;
            }
            transform.position = p;
        }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        public float angularDrag = 0.05f;
        public float gravityScale = 1f;
        public bool isKinematic;

        internal void Step(float dt)
        {
            if (!isKinematic) velocity.y += -9.81f * gravityScale * dt;
            transform.position += (Vector3)velocity * dt;
            HingeJoint2D hinge = GetComponent<HingeJoint2D>();
            if (hinge != null && hinge.enabled && hinge.useMotor) angularVelocity = hinge.motor.motorSpeed;
            else angularVelocity *= 1f / (1f + dt * angularDrag);
            Vector3 e = transform.eulerAngles;
            e.z += angularVelocity * dt;
            transform.eulerAngles = e;
        }
    }

    public struct JointMotor2D
    {
        public float motorSpeed;
    }

    public class HingeJoint2D : Behaviour
    {
        public bool useMotor;
        public JointMotor2D motor;
        public Vector2 connectedAnchor;
        /// <summary>The body's angular speed, degrees per second.</summary>
        public float jointSpeed => GetComponent<Rigidbody2D>().angularVelocity;
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
    }

    public class SphereCollider : Collider { }
    public class CapsuleCollider : Collider { }
    public class BoxCollider : Collider { }

    /// <summary>Declared by the scripts, never used.</summary>
    public class CharacterController : Collider { }

    /// <summary>A contact the host reports: the other object's collider.</summary>
    public class Collision
    {
        public Collision(Collider other) { collider = other; }
        public Collider collider { get; }
        public GameObject gameObject => collider.gameObject;
    }
}
