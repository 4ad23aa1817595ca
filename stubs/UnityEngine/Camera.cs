// Stand-in for the Unity engine's cameras and physics: Camera (plain pixel projection), Physics.Raycast against
// BoxColliders, Collider, BoxCollider, RaycastHit, Renderer, Material.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        internal static readonly List<Camera> created = new List<Camera>();
        public int cullingMask = -1;
        public float farClipPlane = 1000f, fieldOfView = 60f;

        public static Camera[] allCameras
        {
            get { return created.Where(c => c.enabled && !c.destroyed && !c.gameObject.asset && c.gameObject.activeInHierarchy).ToArray(); }
        }

        // Screen (x, y) is world (x + camera x, y + camera y); screen z is the depth in front of the camera.
        public Vector3 ScreenToWorldPoint(Vector3 p) { return p + transform.position; }
        public Vector3 WorldToScreenPoint(Vector3 p) { return p - transform.position; }
        public Ray ScreenPointToRay(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Ray(new Vector3(p.x + c.x, p.y + c.y, c.z), Vector3.forward);
        }
    }

    public struct RaycastHit
    {
        internal Collider hitCollider;
        public Transform transform { get { return hitCollider == null ? null : hitCollider.transform; } }
    }

    public static class Physics
    {
        // Nearest box along the ray; on a tie the box whose centre lies nearest the ray.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
        {
            hitInfo = new RaycastHit();
            float best = float.MaxValue, bestOff = float.MaxValue;
            bool any = false;
            foreach (GameObject go in Engine.Objects)
            {
                if (!go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0) continue;
                foreach (BoxCollider box in go.GetComponents<BoxCollider>())
                {
                    if (!box.enabled) continue;
                    Vector3 s = box.transform.lossyScale;
                    Vector3 c = box.transform.position + Vector3.Scale(box.center, s);
                    Vector3 e = Vector3.Scale(box.size * 0.5f, s);
                    float t;
                    if (!Hit(ray, c, new Vector3(Math.Abs(e.x), Math.Abs(e.y), Math.Abs(e.z)), out t) || t > distance) continue;
                    Vector3 toC = c - ray.origin;
                    float off = (toC - ray.direction * Vector3.Dot(toC, ray.direction)).sqrMagnitude;
                    if (t < best - 1e-4f || Math.Abs(t - best) <= 1e-4f && off < bestOff)
                    {
                        best = t; bestOff = off; any = true;
                        hitInfo = new RaycastHit { hitCollider = box };
                    }
                }
            }
            return any;
        }

        static bool Hit(Ray ray, Vector3 c, Vector3 e, out float t)
        {
            float near = 0f, far = float.MaxValue;
            t = 0f;
            for (int i = 0; i < 3; i++)
            {
                float o = ray.origin[i], d = ray.direction[i], lo = c[i] - e[i], hi = c[i] + e[i];
                if (Math.Abs(d) < 1e-8f) { if (o < lo || o > hi) return false; continue; }
                float t1 = (lo - o) / d, t2 = (hi - o) / d;
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
                if (near > far) return false;
            }
            t = near;
            return true;
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero, size = Vector3.one;
        public Vector3 extents { get { return size * 0.5f; } set { size = value * 2f; } }
    }

    public class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        public Texture mainTexture;
        public Material() { }
        internal Material(Material source)
        {
            name = source.name;
            mainTexture = source.mainTexture;
            foreach (var kv in source.colors) colors[kv.Key] = kv.Value;
        }
        public Color color { get { Color c; return colors.TryGetValue("_Color", out c) ? c : Color.white; } set { SetColor("_Color", value); } }
        public void SetColor(string propertyName, Color value) { colors[propertyName] = value; }
    }

    // material gives this renderer its own copy of the shared material, as in Unity.
    public class Renderer : Component
    {
        Material sharedMaterial;
        [NonSerialized] Material own;
        public Material material
        {
            get
            {
                if (own == null) own = sharedMaterial = sharedMaterial == null ? new Material() : new Material(sharedMaterial);
                return own;
            }
            set { own = sharedMaterial = value; }
        }
    }

    public class MeshRenderer : Renderer { }
}
