// Stand-in for Unity's physics, layers and NavMeshAgent, done plainly with distances between positions.
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class Collider : Behaviour
    {
        public bool isTrigger;
        public PhysicMaterial material;
        /// <summary>How far from its position it reaches.</summary>
        internal virtual float Reach { get { return 0f; } }
    }

    public class CapsuleCollider : Collider
    {
        public float radius = 0.5f, height = 2f;
        public Vector3 center;
        /// <summary>
        /// Reach is the radius alone, so height and center are ignored, while Unity's capsule spans
        /// its full height around center.
        /// </summary>
        internal override float Reach { get { return radius; } }
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        public Vector3 center;
        internal override float Reach { get { return radius; } }
    }

    public class PhysicMaterial : Object { }

    public enum RigidbodyInterpolation { None, Interpolate, Extrapolate }

    [System.Flags]
    public enum RigidbodyConstraints
    {
        None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationX = 16, FreezeRotationY = 32,
        FreezeRotationZ = 64, FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
    }

    public class Rigidbody : Component
    {
        /// <summary>
        /// Nothing here applies gravity or forces, so these settings are only stored; in Unity a
        /// non-kinematic body with useGravity falls.
        /// </summary>
        public bool useGravity = true, isKinematic, freezeRotation;
        public RigidbodyInterpolation interpolation;
        public RigidbodyConstraints constraints;

        /// <summary>Moves the body to position, except along the axes its constraints freeze.</summary>
        public void MovePosition(Vector3 position)
        {
            Vector3 p = transform.position;
            if ((constraints & RigidbodyConstraints.FreezePositionX) == 0) p.x = position.x;
            if ((constraints & RigidbodyConstraints.FreezePositionY) == 0) p.y = position.y;
            if ((constraints & RigidbodyConstraints.FreezePositionZ) == 0) p.z = position.z;
            // The transform moves at once, while Unity applies MovePosition during the next
            // physics step.
            transform.position = p;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;
    }

    public struct LayerMask
    {
        static List<string> s_Names;
        public int value;
        public static implicit operator int(LayerMask mask) { return mask.value; }
        public static implicit operator LayerMask(int mask) { LayerMask m; m.value = mask; return m; }

        /// <summary>Unity's built-in layers, then the project's from Resources/Config/Layers.txt, numbered from 8; -1 if unknown.</summary>
        public static int NameToLayer(string layerName)
        {
            if (s_Names == null)
            {
                s_Names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };
                s_Names.AddRange(File.ReadAllLines(Path.Combine(Resources.Root, "Config/Layers.txt")));
            }
            return layerName.Length == 0 ? -1 : s_Names.IndexOf(layerName);
        }
        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string n in layerNames) if (NameToLayer(n) >= 0) mask |= 1 << NameToLayer(n);
            return mask;
        }
    }

    public static class Physics
    {
        static HashSet<long> s_Touching = new HashSet<long>();

        /// <summary>Active, enabled colliders on the mask's layers that reach within radius of position.</summary>
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = -1)
        {
            List<Collider> list = new List<Collider>();
            foreach (Collider c in Colliders(layerMask))
                if (Vector3.Distance(c.transform.position, position) <= radius + c.Reach) list.Add(c);
            return list.ToArray();
        }

        /// <summary>The nearest collider on the mask that the capsule meets when swept along direction (not those it
        /// touches at the start, as in Unity).</summary>
        public static bool CapsuleCast(Vector3 point1, Vector3 point2, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            Vector3 dir = direction.normalized;
            bool hit = false;
            foreach (Collider c in Colliders(layerMask))
            {
                Vector3 p = c.transform.position;
                float reach = radius + c.Reach, d = Vector3.Dot(p - point1, dir);
                if (SegmentDistance(p, point1, point2) <= reach || d < 0f || d > maxDistance || (hit && d >= hitInfo.distance)) continue;
                if (SegmentDistance(p, point1 + dir * d, point2 + dir * d) > reach) continue;
                hit = true;
                hitInfo.distance = d;
                // point is the swept point1 and distance is the collider position's projection on
                // the sweep, not the surface contact and travel to it that Unity reports.
                hitInfo.point = point1 + dir * d;
                hitInfo.collider = c;
            }
            return hit;
        }

        static float SegmentDistance(Vector3 p, Vector3 a, Vector3 b)
        {
            Vector3 ab = b - a;
            float t = ab.sqrMagnitude == 0f ? 0f : Mathf.Clamp01(Vector3.Dot(p - a, ab) / ab.sqrMagnitude);
            return Vector3.Distance(p, a + ab * t);
        }

        static List<Collider> Colliders(int layerMask)
        {
            List<Collider> list = new List<Collider>();
            foreach (GameObject g in GameObject.s_All)
                if (((1 << g.layer) & layerMask) != 0 && g.activeInHierarchy)
                    foreach (Component c in g.m_Components) if (c is Collider && ((Collider)c).enabled) list.Add((Collider)c);
            return list;
        }

        /// <summary>Agents move; OnTriggerEnter goes to both sides when a collider whose object has a Rigidbody comes
        /// within reach of a trigger collider (once, until they part).</summary>
        internal static void Simulate()
        {
            List<Collider> triggers = new List<Collider>(), bodies = new List<Collider>();
            foreach (GameObject g in GameObject.s_All.ToArray())
            {
                if (!g.activeInHierarchy) continue;
                foreach (Component c in g.m_Components.ToArray())
                {
                    if (c is NavMeshAgent && ((NavMeshAgent)c).enabled) ((NavMeshAgent)c).Move();
                    Collider col = c as Collider;
                    if ((object)col == null || !col.enabled) continue;
                    if (col.isTrigger) triggers.Add(col);
                    if (g.GetComponent<Rigidbody>() != null) bodies.Add(col);
                }
            }
            HashSet<long> touching = new HashSet<long>();
            foreach (Collider t in triggers)
                foreach (Collider b in bodies)
                {
                    if (t.gameObject == b.gameObject || Vector3.Distance(t.transform.position, b.transform.position) > t.Reach + b.Reach) continue;
                    long key = ((long)t.GetInstanceID() << 32) | (uint)b.GetInstanceID();
                    touching.Add(key);
                    if (s_Touching.Contains(key)) continue;
                    // Only OnTriggerEnter is sent, with no OnTriggerStay or OnTriggerExit as in
                    // Unity, and only when the other collider's object has a Rigidbody.
                    Message(t.gameObject, b);
                    Message(b.gameObject, t);
                }
            s_Touching = touching;
        }

        static void Message(GameObject g, Collider other)
        {
            foreach (Component c in g.m_Components.ToArray())
            {
                MonoBehaviour m = c as MonoBehaviour;
                if ((object)m != null && m.isActiveAndEnabled) m.Send("OnTriggerEnter", other);
            }
        }
    }

    /// <summary>Unity 5.0–5.4's agent: SetDestination moves its object straight toward the target at speed while enabled.</summary>
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f, stoppingDistance, angularSpeed = 120f, acceleration = 8f;
        Vector3 m_Destination;
        bool m_Moving;

        public bool SetDestination(Vector3 target) { m_Destination = target; m_Moving = true; return true; }
        public void Stop() { m_Moving = false; }

        internal void Move()
        {
            Vector3 to = m_Destination - transform.position;
            float left = to.magnitude - stoppingDistance;
            if (!m_Moving || left <= 0f) return;
            transform.position = Vector3.MoveTowards(transform.position, m_Destination, Mathf.Min(speed * Time.deltaTime, left));
            // Turns at once instead of at angularSpeed; acceleration is ignored.
            if (to.x != 0f || to.z != 0f) transform.rotation = Quaternion.LookRotation(new Vector3(to.x, 0f, to.z));
        }
    }
}
