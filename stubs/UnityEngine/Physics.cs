// Stand-in for the Unity engine (UnityEngine), written for this project: colliders with world bounds, trigger-enter checks, raycasts, Camera.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        [SerializeField] bool enabledFlag = true;
        public bool isTrigger;
        public bool enabled { get => enabledFlag; set => enabledFlag = value; }
        /// <summary>
        /// Unity's Collider.bounds follows the collider's actual shape, but this base stub gives an
        /// empty box at the transform position.
        /// </summary>
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
        internal Bounds Box(Vector3 center, Vector3 size)
        {
            Transform t = transform;
            var b = new Bounds(t.TransformPoint(center), Vector3.zero);
            for (int i = 0; i < 8; i++)
                b.Encapsulate(t.TransformPoint(center + Vector3.Scale(size * 0.5f, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1))));
            return b;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center, size = Vector3.one;
        public override Bounds bounds => Box(center, size);
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public override Bounds bounds
        {
            get { Vector3 s = transform.lossyScale; float r = radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z))); return new Bounds(transform.TransformPoint(center), Vector3.one * 2 * r); }
        }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f, height = 2f;
        public int direction = 1;
        public override Bounds bounds
        {
            get { Vector3 s = Vector3.one * 2 * radius; s[direction] = Mathf.Max(height, 2 * radius); return Box(center, s); }
        }
    }

    public class Collider2D : Behaviour { public bool isTrigger; public Vector2 offset; }
    public class BoxCollider2D : Collider2D { public Vector2 size = Vector2.one; }

    public struct RaycastHit
    {
        public Collider collider { get; set; }
    }

    public static class Physics
    {
        static IEnumerable<Collider> Live() => EngineLoop.specials.OfType<Collider>().Where(c => !c.destroyed && c.enabled && c.gameObject.activeInHierarchy);

        public static bool Raycast(Ray ray, out RaycastHit hit) => Raycast(ray, out hit, float.PositiveInfinity);
        /// <summary>
        /// Unlike Unity, which tests each collider's real shape, this stub hits its axis-aligned
        /// bounds, and the hit carries only the collider, with no point, normal or distance.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
        {
            hit = default;
            float best = maxDistance;
            bool found = false;
            foreach (Collider c in Live())
                if (c.bounds.IntersectRay(ray, out float d) && d <= best)
                {
                    best = d; found = true;
                    hit = new RaycastHit { collider = c };
                }
            return found;
        }
        public static bool Raycast(Ray ray, float maxDistance) => Raycast(ray, out _, maxDistance);

        // each frame: OnTriggerEnter(Collider other) on both objects when two enabled colliders start to overlap
        internal static void CheckTriggers(HashSet<(int, int)> touching)
        {
            // Unity sends OnTriggerEnter only when one collider is a trigger and a Rigidbody is
            // involved, but this stub ignores isTrigger and uses bounds overlap alone, and never
            // sends OnTriggerStay or OnTriggerExit.
            var cols = Live().Select(c => (c, b: c.bounds)).ToList();
            var now = new HashSet<(int, int)>();
            var enter = new List<(Collider, Collider)>();
            for (int i = 0; i < cols.Count; i++)
                for (int j = i + 1; j < cols.Count; j++)
                {
                    Collider a = cols[i].c, b = cols[j].c;
                    if (a.gameObject == b.gameObject || !cols[i].b.Intersects(cols[j].b)) continue;
                    int x = a.GetInstanceID(), y = b.GetInstanceID();
                    var key = x < y ? (x, y) : (y, x);
                    now.Add(key);
                    if (!touching.Contains(key)) enter.Add((a, b));
                }
            touching.Clear();
            touching.UnionWith(now);
            foreach (var (a, b) in enter)
            {
                Send(a, b);
                Send(b, a);
            }
        }
        static void Send(Collider to, Collider other)
        {
            if (to.destroyed || other.destroyed) return;
            foreach (MonoBehaviour mb in to.gameObject.GetComponents<MonoBehaviour>())
                if (!mb.destroyed && EngineLoop.Find(mb.GetType(), "OnTriggerEnter") != null) EngineLoop.Call(mb, "OnTriggerEnter", other, out _);
        }
    }


    public class Camera : Behaviour
    {
        public bool orthographic;
        public float orthographicSize = 5f, fieldOfView = 60f, depth;

        public static Camera main => EngineLoop.specials.OfType<Camera>().FirstOrDefault(c => !c.destroyed && c.enabled && c.gameObject.activeInHierarchy && c.gameObject.tag == "MainCamera");

        // screen pixels → world: orthographic cameras map straight, perspective ones through the field of view
        float Half => orthographic ? orthographicSize : Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
        public Ray ScreenPointToRay(Vector3 p)
        {
            Transform t = transform;
            float k = Half / (Screen.height * 0.5f);
            Vector3 off = t.right * (p.x - Screen.width * 0.5f) * k + t.up * (p.y - Screen.height * 0.5f) * k;
            return orthographic ? new Ray(t.position + off, t.forward) : new Ray(t.position, t.forward + off);
        }
    }
}
