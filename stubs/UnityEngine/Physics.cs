// Stand-in for the Unity engine's physics bodies: Rigidbody (moved by MovePosition) and
// Rigidbody2D, whose AddForce gives a velocity that gravity then bends, stepped on the simulated
// clock (no colliders).
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0f, -9.81f);
    }

    public class Rigidbody : Component
    {
        public Vector3 position { get { return transform.position; } }

        public void MovePosition(Vector3 pos) { transform.position = pos; }
    }

    public class Rigidbody2D : Component
    {
        static readonly List<Rigidbody2D> moving = new List<Rigidbody2D>();
        static bool hooked;

        public Vector2 velocity;
        public float mass = 1f;
        public float gravityScale = 1f;

        /// <summary>The force acts over one physics step.</summary>
        public void AddForce(Vector2 force)
        {
            velocity += force / mass * Time.fixedDeltaTime;
            Track();
        }

        void Track()
        {
            if (!hooked) { hooked = true; Engine.FrameHooks += Step; Engine.ResetHooks += moving.Clear; }
            if (!moving.Contains(this)) moving.Add(this);
        }

        static void Step()
        {
            foreach (Rigidbody2D b in moving.ToArray())
            {
                if (!b) { moving.Remove(b); continue; }
                if (!b.gameObject.activeInHierarchy) continue;
                float dt = Time.deltaTime;
                b.velocity += Physics2D.gravity * b.gravityScale * dt;
                b.transform.position = b.transform.position + (Vector3)(b.velocity * dt);
            }
        }
    }
}
