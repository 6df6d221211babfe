// Plain stand-in for the Unity engine, not the engine: box physics. Every collider is an
// axis-aligned box around its object's position (rotation ignored), bodies have mass 1 and no
// automatic gravity, and bodies meet only the boxes of objects without a Rigidbody.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float drag;
        /// <summary>
        /// Has no effect here, because no rotation is simulated.
        /// </summary>
        public bool freezeRotation;
        internal Vector3 pending;

        public void AddForce(Vector3 force, ForceMode mode) => pending += mode == ForceMode.Impulse ? force : force * Engine.frameTime;
        public override string ToString() => "Rigidbody velocity " + velocity;
    }

    public class Collider : Component
    {
        /// <summary>
        /// Unity's base Collider has no size; here every collider is a box of this size.
        /// </summary>
        public Vector3 size = new Vector3(1, 1, 1);
        public bool isTrigger;
        internal Vector3 min => transform.position - size * 0.5f;
        internal Vector3 max => transform.position + size * 0.5f;
    }

    public struct ContactPoint
    {
        public Vector3 normal;
    }

    public class Collision
    {
        public GameObject gameObject;
        public ContactPoint[] contacts;
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>(), inside = new HashSet<(Collider, Collider)>();

        public static bool CheckSphere(Vector3 position, float radius, LayerMask layerMask) =>
            Object.FindObjectsOfType<Collider>().Any(c => (layerMask.value & 1 << c.gameObject.layer) != 0 && Distance(c, position) <= radius);

        static float Distance(Collider c, Vector3 p)
        {
            var d = Vector3.zero;
            for (int i = 0; i < 3; i++) d[i] = p[i] - Math.Clamp(p[i], c.min[i], c.max[i]);
            return d.magnitude;
        }

        internal static void Step(float dt)
        {
            var colliders = Object.FindObjectsOfType<Collider>();
            var walls = colliders.Where(c => !c.isTrigger && c.GetComponent<Rigidbody>() == null).ToList();
            var now = new HashSet<(Collider, Collider)>();
            foreach (var rb in Object.FindObjectsOfType<Rigidbody>())
            {
                rb.velocity = (rb.velocity + rb.pending) * Math.Max(0, 1 - rb.drag * dt);
                rb.pending = Vector3.zero;
                Move(rb, rb.velocity * dt, walls, now);
            }
            touching = now;

            var overlaps = new HashSet<(Collider, Collider)>(
                from body in colliders
                where body.GetComponent<Rigidbody>() != null
                from trigger in colliders
                where trigger.isTrigger && body.gameObject.activeInHierarchy && Overlap(body, trigger)
                select (body, trigger));
            // Only Enter and Exit are sent. Unity also sends OnTriggerStay while the two overlap.
            foreach (var (body, trigger) in overlaps.Except(inside)) Both("OnTriggerEnter", body, trigger);
            foreach (var (body, trigger) in inside.Except(overlaps)) Both("OnTriggerExit", body, trigger);
            inside = overlaps;
        }

        static void Both(string message, Collider a, Collider b)
        {
            Engine.Send(b.gameObject, message, a);
            Engine.Send(a.gameObject, message, b);
        }

        static bool Overlap(Collider a, Collider b)
        {
            for (int i = 0; i < 3; i++)
                if (a.min[i] >= b.max[i] || a.max[i] <= b.min[i]) return false;
            return true;
        }

        // Sweeps the body's box along the move; at a wall it stops on the surface, drops the velocity
        // and the rest of the move into it, and slides on with what is left.
        static void Move(Rigidbody rb, Vector3 move, List<Collider> walls, HashSet<(Collider, Collider)> now)
        {
            var body = rb.GetComponent<Collider>();
            if (body == null)
            {
                rb.transform.position += move;
                return;
            }
            for (int pass = 0; pass < 3 && rb.gameObject.activeInHierarchy; pass++)
            {
                var pos = rb.transform.position;
                float first = 1;
                int axis = -1;
                Collider hit = null;
                foreach (var wall in walls)
                {
                    float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
                    int a = -1;
                    for (int i = 0; i < 3 && enter <= exit; i++)
                    {
                        float lo = wall.min[i] - body.size[i] / 2 - pos[i], hi = wall.max[i] + body.size[i] / 2 - pos[i];
                        if (move[i] == 0)
                        {
                            if (lo >= 0 || hi <= 0) exit = enter - 1;
                            continue;
                        }
                        float t1 = Math.Min(lo / move[i], hi / move[i]), t2 = Math.Max(lo / move[i], hi / move[i]);
                        if (t1 > enter) { enter = t1; a = i; }
                        exit = Math.Min(exit, t2);
                    }
                    // A face already passed by more than a hair was not reached in this move.
                    if (a >= 0 && enter < exit && exit > 0 && enter <= first && enter * Math.Abs(move[a]) > -0.01f)
                    {
                        first = Math.Max(enter, 0);
                        axis = a;
                        hit = wall;
                    }
                }
                pos += move * first;
                if (hit == null)
                {
                    rb.transform.position = pos;
                    return;
                }
                var normal = Vector3.zero;
                normal[axis] = move[axis] > 0 ? -1 : 1;
                pos[axis] = move[axis] > 0 ? hit.min[axis] - body.size[axis] / 2 : hit.max[axis] + body.size[axis] / 2;
                rb.transform.position = pos;
                move *= 1 - first;
                move[axis] = 0;
                var v = rb.velocity;
                v[axis] = 0;
                rb.velocity = v;
                // Only OnCollisionEnter is sent, once per new pair. Unity also sends
                // OnCollisionStay and OnCollisionExit.
                if (now.Add((body, hit)) && !touching.Contains((body, hit)))
                {
                    Engine.Send(body.gameObject, "OnCollisionEnter", new Collision { gameObject = hit.gameObject, contacts = new[] { new ContactPoint { normal = normal } } });
                    Engine.Send(hit.gameObject, "OnCollisionEnter", new Collision { gameObject = body.gameObject, contacts = new[] { new ContactPoint { normal = -normal } } });
                }
            }
        }
    }
}
