// Stand-in for Unity: plain physics and navigation (Collider, CharacterController, Rigidbody,
// ForceMode, Physics, NavMeshAgent). Not Unity's physics: every collider is an axis-aligned box.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.AI;

namespace UnityEngine
{
    /// <summary>
    /// An axis-aligned box: center and size in the object's space, rotation ignored.
    /// </summary>
    public class Collider : Component
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1f, 1f, 1f);
        public bool isTrigger;
        public bool enabled = true;

        internal Vector3 Min(Vector3 at) => at + center - size * 0.5f;

        internal Vector3 Max(Vector3 at) => at + center + size * 0.5f;

        /// <summary>
        /// Boxes that only touch do not overlap.
        /// </summary>
        internal bool Overlaps(Vector3 at, Collider other)
        {
            Vector3 min = Min(at), max = Max(at);
            Vector3 otherMin = other.Min(other.transform.position), otherMax = other.Max(other.transform.position);
            for (int axis = 0; axis < 3; axis++)
            {
                if (min[axis] >= otherMax[axis] || otherMin[axis] >= max[axis])
                    return false;
            }
            return true;
        }
    }

    public class CharacterController : Collider
    {
        /// <summary>
        /// Moves axis by axis; the part of a move that would enter a solid collider is undone, so
        /// a move down rests on its top.
        /// </summary>
        public void Move(Vector3 motion)
        {
            Vector3 position = transform.position;
            List<Collider> solids = Physics.EnabledColliders().Where(c => !c.isTrigger && c.gameObject != gameObject).ToList();
            for (int axis = 0; axis < 3; axis++)
            {
                Vector3 start = position;
                position[axis] += motion[axis];
                foreach (Collider solid in solids.Where(s => !Overlaps(start, s) && Overlaps(position, s)))
                {
                    position[axis] = motion[axis] > 0f
                        ? solid.Min(solid.transform.position)[axis] - (Max(position)[axis] - position[axis])
                        : solid.Max(solid.transform.position)[axis] + (position[axis] - Min(position)[axis]);
                }
            }
            transform.position = position;
        }
    }

    public enum ForceMode
    {
        VelocityChange = 2
    }

    /// <summary>
    /// Moves by velocity x dt each physics step; no gravity.
    /// </summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity;

        public void AddForce(Vector3 force, ForceMode mode) => velocity += force;
    }

    public static class Physics
    {
        private static HashSet<(int, int)> _touching = new HashSet<(int, int)>();

        /// <summary>
        /// Any enabled collider on a layer in the mask within radius of the position.
        /// </summary>
        public static bool CheckSphere(Vector3 position, float radius, int layerMask)
        {
            return EnabledColliders().Any(c =>
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0)
                    return false;
                Vector3 min = c.Min(c.transform.position), max = c.Max(c.transform.position), nearest = position;
                for (int axis = 0; axis < 3; axis++)
                    nearest[axis] = System.Math.Clamp(position[axis], min[axis], max[axis]);
                return Vector3.Distance(nearest, position) <= radius;
            });
        }

        internal static IEnumerable<Collider> EnabledColliders() => Engine.SceneComponents.OfType<Collider>().Where(c => c.enabled);

        /// <summary>
        /// Moves bodies and agents, then sends OnTriggerEnter to both objects of each pair that
        /// starts to overlap: one of them a trigger, one with a Rigidbody or CharacterController.
        /// </summary>
        internal static void Step(float deltaTime)
        {
            foreach (Rigidbody body in Engine.SceneComponents.OfType<Rigidbody>().ToList())
                body.transform.position += body.velocity * deltaTime;
            foreach (NavMeshAgent agent in Engine.SceneComponents.OfType<NavMeshAgent>().Where(a => a.enabled).ToList())
                agent.Step(deltaTime);

            List<Collider> colliders = EnabledColliders().ToList();
            var touching = new HashSet<(int, int)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    if (a.gameObject == b.gameObject || !(a.isTrigger || b.isTrigger) || !(HasBody(a) || HasBody(b)) || !a.Overlaps(a.transform.position, b))
                        continue;
                    touching.Add((a.GetInstanceID(), b.GetInstanceID()));
                    if (_touching.Contains((a.GetInstanceID(), b.GetInstanceID())))
                        continue;
                    Engine.SendToObject(a.gameObject, "OnTriggerEnter", b);
                    Engine.SendToObject(b.gameObject, "OnTriggerEnter", a);
                }
            }
            _touching = touching;
        }

        private static bool HasBody(Collider collider) => collider.GetComponent<Rigidbody>() != null || collider.GetComponent<CharacterController>() != null;
    }
}

namespace UnityEngine.AI
{
    /// <summary>
    /// Each physics step, an agent that is not stopped moves straight toward its destination by
    /// speed x dt.
    /// </summary>
    public class NavMeshAgent : Behaviour
    {
        private Vector3? _destination;

        public float speed = 3.5f;
        public bool isStopped;

        public bool SetDestination(Vector3 target)
        {
            _destination = target;
            return true;
        }

        internal void Step(float deltaTime)
        {
            if (isStopped || _destination == null)
                return;
            Vector3 toTarget = _destination.Value - transform.position;
            float distance = toTarget.magnitude;
            transform.position += distance <= speed * deltaTime ? toTarget : toTarget / distance * speed * deltaTime;
        }
    }
}
