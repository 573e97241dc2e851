// Stand-in for the game engine's physics (not a physics engine): colliders are boxes of `size`
// around their transform, loose bodies fall to a ground plane at y = 0 and slide to a stop.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode
    {
        Force,
        Acceleration,
        Impulse,
        VelocityChange
    }

    public class Collider : Behaviour
    {
        public Vector3 size = Vector3.one;

        public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }

        internal bool Live(int layerMask)
        {
            return enabled && !destroyed && gameObject.activeInHierarchy && (layerMask & (1 << gameObject.layer)) != 0;
        }

        internal Vector3 Distance(Vector3 point, Vector3 halfExtents)
        {
            Vector3 d = transform.position - point;
            Vector3 reach = size / 2f + halfExtents;
            return new Vector3(Mathf.Max(0, Mathf.Abs(d.x) - reach.x), Mathf.Max(0, Mathf.Abs(d.y) - reach.y), Mathf.Max(0, Mathf.Abs(d.z) - reach.z));
        }
    }

    public class Rigidbody : Component
    {
        private const float Gravity = 9.81f;
        private const float Friction = 8f;

        [SerializeField]
        private bool m_IsKinematic;
        public float mass = 1f;
        public Vector3 velocity;

        public bool isKinematic
        {
            get { return m_IsKinematic; }
            set { m_IsKinematic = value; velocity = Vector3.zero; }
        }

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            float dt = mode == ForceMode.Force || mode == ForceMode.Acceleration ? Time.deltaTime : 1f;
            float perMass = mode == ForceMode.Force || mode == ForceMode.Impulse ? 1f / mass : 1f;
            velocity += force * (dt * perMass);
        }

        /// <summary>Pushes away from the centre lowered by upwardsModifier, falling off linearly to radius.</summary>
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier, ForceMode mode)
        {
            // The push only changes velocity and never spins the body, and a radius of 0 gives no
            // push at any nonzero distance; Unity applies the force at the body's nearest point,
            // which can spin it, and gives full force at any distance when the radius is 0.
            float distance = (transform.position - explosionPosition).magnitude;
            Vector3 direction = (transform.position - (explosionPosition + Vector3.down * upwardsModifier)).normalized;
            AddForce(direction * explosionForce * Mathf.Clamp01(1f - distance / explosionRadius), mode);
        }

        internal static void Simulate()
        {
            float dt = Time.deltaTime;
            foreach (var body in Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Rigidbody>()).ToList())
            {
                if (body.isKinematic || dt <= 0f)
                {
                    continue;
                }
                body.velocity += Vector3.down * (Gravity * dt);
                Vector3 p = body.transform.position + body.velocity * dt;
                if (p.y <= 0f)
                {
                    p.y = 0f;
                    var slide = new Vector3(body.velocity.x, 0f, body.velocity.z);
                    body.velocity = slide.normalized * Mathf.Max(0f, slide.magnitude - Friction * dt);
                }
                body.transform.position = p;
            }
        }
    }

    public class CharacterController : Component
    {
        public bool isGrounded { get; private set; }

        public void Move(Vector3 motion)
        {
            Vector3 p = transform.position + motion;
            isGrounded = p.y <= 0f;
            p.y = Mathf.Max(0f, p.y);
            transform.position = p;
        }
    }

    public static class LayerMask
    {
        private static readonly List<string> layers = new List<string> { "Default" };

        public static int NameToLayer(string layerName)
        {
            // An unknown name is added here as a new layer, whereas Unity returns -1 for it.
            if (!layers.Contains(layerName))
            {
                layers.Add(layerName);
            }
            return layers.IndexOf(layerName);
        }

        public static int GetMask(params string[] layerNames)
        {
            return layerNames.Aggregate(0, (mask, n) => mask | 1 << NameToLayer(n));
        }
    }

    public static class Physics
    {
        private static IEnumerable<Collider> Colliders(int layerMask)
        {
            return Engine.objects.SelectMany(g => g.components.OfType<Collider>()).Where(c => c.Live(layerMask)).ToList();
        }

        public static int OverlapBoxNonAlloc(Vector3 center, Vector3 halfExtents, Collider[] results, Quaternion orientation, int layerMask)
        {
            int count = 0;
            // orientation is ignored, so the boxes stay axis-aligned, unlike Unity, which rotates
            // the query box by it.
            foreach (var c in Colliders(layerMask).Where(c => c.Distance(center, halfExtents) == Vector3.zero).Take(results.Length))
            {
                results[count++] = c;
            }
            return count;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = -1)
        {
            return Colliders(layerMask).Where(c => c.Distance(position, Vector3.zero).sqrMagnitude <= radius * radius).ToArray();
        }
    }
}
