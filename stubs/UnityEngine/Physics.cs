// Stand-in of the Unity engine's physics: sphere colliders, trigger enters, and rigidbodies that keep
// their velocity (mass 1, no gravity).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Impulse }

    public class Collider : Component
    {
        public float radius = 0.5f;
        public bool isTrigger;
    }

    public class Rigidbody : Component
    {
        Vector3 velocity;

        public void AddForce(Vector3 force, ForceMode mode) => velocity += force;

        /// <summary>
        /// Moves in Update with the frame's deltaTime, where Unity moves bodies in fixed physics
        /// steps.
        /// </summary>
        void Update() => transform.position += velocity * Time.deltaTime;
    }

    public static class Physics
    {
        static readonly HashSet<(Collider, Collider)> ignored = new HashSet<(Collider, Collider)>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        public static void IgnoreCollision(Collider collider1, Collider collider2)
        {
            ignored.Add((collider1, collider2));
            ignored.Add((collider2, collider1));
        }

        // OnTriggerEnter reaches both objects when two colliders, one a trigger, start to overlap.
        internal static void Step()
        {
            var live = GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Collider>()).ToList();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < live.Count; i++)
                for (int j = i + 1; j < live.Count; j++)
                {
                    var (a, b) = (live[i], live[j]);
                    // Any pair with a trigger counts here, where Unity also needs a Rigidbody on
                    // one of the two.
                    if ((a.isTrigger || b.isTrigger) && !ignored.Contains((a, b))
                        && Vector3.Distance(a.transform.position, b.transform.position) <= a.radius + b.radius)
                        now.Add((a, b));
                }
            foreach (var (a, b) in now.Except(touching))
            {
                Enter(a, b);
                Enter(b, a);
            }
            touching = now;
        }

        static void Enter(Collider self, Collider other)
        {
            foreach (var component in self.gameObject.components.ToList())
                if (self.gameObject.activeInHierarchy) component.Send("OnTriggerEnter", other);
        }

        internal static void Clear()
        {
            ignored.Clear();
            touching.Clear();
        }
    }
}
