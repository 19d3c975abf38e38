// Stand-in for Unity's UnityEngine.Rigidbody2D (engine not rebuilt here): a body moved by velocity (and gravity when Dynamic) on each fixed step; no collision response.
using System;

namespace UnityEngine
{
    public enum RigidbodyType2D { Dynamic = 0, Kinematic = 1, Static = 2 }

    [Flags]
    public enum RigidbodyConstraints2D
    {
        None = 0, FreezePositionX = 1, FreezePositionY = 2, FreezeRotation = 4, FreezePosition = 3, FreezeAll = 7
    }

    public enum ForceMode2D { Force = 0, Impulse = 1 }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        public float gravityScale = 1f;
        public float mass = 1f;
        public float drag;
        public float angularDrag = 0.05f;
        public bool simulated = true;
        public RigidbodyType2D bodyType = RigidbodyType2D.Dynamic;
        public RigidbodyConstraints2D constraints = RigidbodyConstraints2D.None;

        private Vector2 pendingForce;
        private bool hasPendingMove;
        private Vector2 pendingMove;

        public bool isKinematic
        {
            get => bodyType == RigidbodyType2D.Kinematic;
            set => bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic;
        }

        public bool freezeRotation
        {
            get => (constraints & RigidbodyConstraints2D.FreezeRotation) != 0;
            set => constraints = value ? constraints | RigidbodyConstraints2D.FreezeRotation : constraints & ~RigidbodyConstraints2D.FreezeRotation;
        }

        public Vector2 position
        {
            get => transform.position;
            set { Vector3 p = transform.position; transform.position = new Vector3(value.x, value.y, p.z); }
        }

        public float rotation
        {
            get => transform.eulerAngles.z;
            set { Vector3 e = transform.eulerAngles; transform.eulerAngles = new Vector3(e.x, e.y, value); }
        }

        // As in Unity, the move happens during the next fixed step.
        public void MovePosition(Vector2 target) { pendingMove = target; hasPendingMove = true; }
        public void MoveRotation(float angle) => rotation = angle;

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            if (bodyType != RigidbodyType2D.Dynamic) return;
            if (mode == ForceMode2D.Impulse) velocity += force / mass; else pendingForce += force;
        }

        public void AddTorque(float torque, ForceMode2D mode = ForceMode2D.Force)
        {
            if (bodyType != RigidbodyType2D.Dynamic) return;
            angularVelocity += mode == ForceMode2D.Impulse ? torque / mass : torque / mass * Time.fixedDeltaTime;
        }

        internal void Simulate(float dt)
        {
            if (!simulated || bodyType == RigidbodyType2D.Static) { pendingForce = Vector2.zero; hasPendingMove = false; return; }
            if (bodyType == RigidbodyType2D.Dynamic)
            {
                velocity += (Physics2D.gravity * gravityScale + pendingForce / mass) * dt;
                if (drag > 0f) velocity *= 1f / (1f + drag * dt);
                if (angularDrag > 0f) angularVelocity *= 1f / (1f + angularDrag * dt);
            }
            pendingForce = Vector2.zero;
            if ((constraints & RigidbodyConstraints2D.FreezePositionX) != 0) velocity.x = 0f;
            if ((constraints & RigidbodyConstraints2D.FreezePositionY) != 0) velocity.y = 0f;
            if ((constraints & RigidbodyConstraints2D.FreezeRotation) != 0) angularVelocity = 0f;
            if (hasPendingMove)
            {
                hasPendingMove = false;
                position = pendingMove;
            }
            else if (velocity.x != 0f || velocity.y != 0f)
            {
                position = position + velocity * dt;
            }
            if (angularVelocity != 0f) rotation = rotation + angularVelocity * dt;
        }
    }
}
