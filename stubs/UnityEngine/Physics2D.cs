// Stand-in of the Unity engine, not Unity itself: plain 2D physics of point bodies, distance joints
// and still boxes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float mass = 1.0f;
        public bool isKinematic;
        internal Vector2 force, previousPosition;

        internal Vector2 position
        {
            get { return transform.position; }
            set { transform.position = value; }
        }

        internal float inverseMass
        {
            get { return isKinematic ? 0.0f : 1.0f / mass; }
        }

        // Acts in the next physics step.
        public void AddForce(Vector2 force)
        {
            this.force = this.force + force;
        }
    }

    /// <summary>Keeps its object's body and connectedBody at distance (only when stretched if
    /// maxDistanceOnly).</summary>
    public class DistanceJoint2D : Behaviour
    {
        public Rigidbody2D connectedBody;
        public float distance = 1.0f;
        public bool maxDistanceOnly;

        internal void Solve()
        {
            Rigidbody2D body = GetComponent<Rigidbody2D>();
            if(body == null || connectedBody == null || body.inverseMass + connectedBody.inverseMass == 0.0f)
            {
                return;
            }
            Vector2 direction = connectedBody.position - body.position;
            float length = direction.magnitude;
            float error = length - distance;
            if(length < 0.000001f || maxDistanceOnly && error < 0.0f)
            {
                return;
            }
            Vector2 correction = direction * (error / length / (body.inverseMass + connectedBody.inverseMass));
            body.position = body.position + correction * body.inverseMass;
            connectedBody.position = connectedBody.position - correction * connectedBody.inverseMass;
        }
    }

    /// <summary>A box on a still object: a body that enters it is pushed back out.</summary>
    public class BoxCollider2D : Behaviour
    {
        public Vector2 size = new Vector2(1.0f, 1.0f);
    }

    public struct ContactPoint2D
    {
        public Vector2 point;
    }

    public class Collision2D
    {
        public GameObject gameObject;
        public Vector2 relativeVelocity;
        public ContactPoint2D[] contacts;
    }

    internal static class Physics2D
    {
        const float contactMargin = 0.02f, friction = 0.1f;
        static readonly Vector2 gravity = new Vector2(0.0f, -9.81f);
        // Pairs in contact, so that each contact sends OnCollisionEnter2D once.
        static readonly HashSet<(Rigidbody2D, BoxCollider2D)> touching = new HashSet<(Rigidbody2D, BoxCollider2D)>();

        internal static void Clear()
        {
            touching.Clear();
        }

        internal static void Step()
        {
            // Physics takes one step per frame of Time.deltaTime, whereas Unity steps 2D physics
            // at its fixed time step, as often as a frame needs, and sends FixedUpdate, which this
            // stub never does.
            float deltaTime = Time.deltaTime;
            touching.RemoveWhere(pair => pair.Item1.destroyed);
            var live = GameObject.all.Where(o => o.IsLive).ToList();
            var bodies = live.SelectMany(o => o.components.OfType<Rigidbody2D>()).ToList();
            var boxes = live.SelectMany(o => o.components.OfType<BoxCollider2D>()).Where(b => b.enabled).ToList();
            foreach(Rigidbody2D body in bodies)
            {
                body.previousPosition = body.position;
                if(!body.isKinematic)
                {
                    body.velocity = body.velocity + (gravity + body.force * body.inverseMass) * deltaTime;
                }
                body.force = new Vector2(0.0f, 0.0f);
                body.position = body.position + body.velocity * deltaTime;
            }
            var joints = live.SelectMany(o => o.components.OfType<DistanceJoint2D>()).Where(j => j.enabled).ToList();
            for(int iteration = 0; iteration < 10; iteration++)
            {
                joints.ForEach(joint => joint.Solve());
            }
            var collisions = new List<(GameObject, Collision2D)>();
            foreach(Rigidbody2D body in bodies.Where(b => !b.isKinematic))
            {
                foreach(BoxCollider2D box in boxes)
                {
                    // Every non-kinematic body meets the boxes as a point with no collider of its
                    // own, whereas in Unity a Rigidbody2D without a Collider2D collides with
                    // nothing.
                    if(Touches(body, box) && touching.Add((body, box)))
                    {
                        Vector2 point = body.position;
                        var contacts = new[] { new ContactPoint2D { point = point } };
                        collisions.Add((body.gameObject, new Collision2D { gameObject = box.gameObject, relativeVelocity = body.velocity, contacts = contacts }));
                        collisions.Add((box.gameObject, new Collision2D { gameObject = body.gameObject, relativeVelocity = body.velocity * -1.0f, contacts = contacts }));
                    }
                }
                body.velocity = (body.position - body.previousPosition) / deltaTime;
            }
            foreach(var (target, collision) in collisions.Where(c => c.Item1.IsLive && c.Item2.gameObject.IsLive))
            {
                PlayerLoop.Send(target, "OnCollisionEnter2D", collision);
            }
        }

        // Pushes a body inside the box out by the shorter way, with some friction along the face.
        static bool Touches(Rigidbody2D body, BoxCollider2D box)
        {
            Vector2 center = box.transform.position;
            Vector2 position = body.position;
            float depthX = box.size.x * 0.5f - Math.Abs(position.x - center.x);
            float depthY = box.size.y * 0.5f - Math.Abs(position.y - center.y);
            if(depthX < -contactMargin || depthY < -contactMargin)
            {
                touching.Remove((body, box));
                return false;
            }
            Vector2 moved = position - body.previousPosition;
            if(depthX > 0.0f && depthY > 0.0f && depthX < depthY)
            {
                position.x += Math.Sign(position.x - center.x) * depthX;
                position.y -= moved.y * friction;
            }
            else if(depthX > 0.0f && depthY > 0.0f)
            {
                position.y += Math.Sign(position.y - center.y) * depthY;
                position.x -= moved.x * friction;
            }
            body.position = position;
            return true;
        }
    }
}
