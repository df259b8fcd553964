// Stand-in for the game engine's built-in components (UnityEngine): cameras, lights, audio,
// renderers and meshes, rigid bodies, box colliders with Physics.Raycast, reflection probes,
// terrain, text meshes and particles. Nothing is drawn or heard; the state is kept.
using System;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f, orthographicSize = 5f, farClipPlane = 1000f, nearClipPlane = 0.3f;
        public bool orthographic;
        public static Camera main => (Camera)Host.Find(typeof(Camera)).Cast<Camera>()
            .FirstOrDefault(c => c.enabled && c.tag == "MainCamera");
        /// <summary>
        /// Draws nothing and only counts the call in updateCount, unlike Unity, which renders the
        /// scene into the cubemap.
        /// </summary>
        public bool RenderToCubemap(Cubemap cubemap)
        {
            if (cubemap == null) return false;
            cubemap.updateCount++;
            return true;
        }
    }

    public class Light : Behaviour
    {
        public float intensity = 1f, range = 10f;
        public Color color = Color.white;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f, pitch = 1f;
        public bool loop, mute, playOnAwake = true;
        public bool isPlaying { get; private set; }
        public int playCount { get; private set; }
        public void Play() { isPlaying = clip != null; playCount++; }
        public void Stop() => isPlaying = false;
        public void Pause() => isPlaying = false;
    }

    public class AudioListener : Behaviour
    {
        public static bool pause { get; set; }
        public static float volume { get; set; } = 1f;
    }

    public class Mesh : Object
    {
        public Bounds bounds;
    }

    public class MeshFilter : Component
    {
        /// <summary>Stand-in for the mesh data: the size of the mesh, centred on its object.</summary>
        public Vector3 meshSize = Vector3.one;
        /// <summary>
        /// Returns a new Mesh on every read, unlike Unity, where sharedMesh gives the same asset
        /// each time.
        /// </summary>
        public Mesh sharedMesh => new Mesh { bounds = new Bounds(Vector3.zero, meshSize), name = name };
        public Mesh mesh => sharedMesh;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material[] sharedMaterials = new Material[1];
        bool instanced;

        public Material sharedMaterial
        {
            get => sharedMaterials.Length > 0 ? sharedMaterials[0] : null;
            set { if (sharedMaterials.Length == 0) sharedMaterials = new Material[1]; sharedMaterials[0] = value; instanced = false; }
        }
        /// <summary>The renderer's own copy of its first material, made on first use.</summary>
        public Material material
        {
            get
            {
                Material m = sharedMaterial;
                if (m != null && !instanced)
                {
                    sharedMaterial = new Material(m) { name = m.name + " (Instance)" };
                    instanced = true;
                }
                return sharedMaterial;
            }
            set => sharedMaterial = value;
        }
        public Material[] materials
        {
            // Returns the shared array itself, unlike Unity, whose materials getter makes
            // per-renderer copies.
            get => sharedMaterials;
            set { sharedMaterials = value; instanced = false; }
        }
        public Bounds bounds
        {
            get
            {
                MeshFilter f = GetComponent<MeshFilter>();
                return Collider.WorldBounds(transform, Vector3.zero, f != null ? f.meshSize : Vector3.zero);
            }
        }
    }
    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }

    public class Rigidbody : Component
    {
        public bool isKinematic, useGravity = true;
        public float mass = 1f, drag, angularDrag = 0.05f;
        public Vector3 velocity, angularVelocity;
    }

    public class Collider : Component
    {
        public bool enabled = true, isTrigger;

        internal static Bounds WorldBounds(Transform t, Vector3 center, Vector3 size)
        {
            Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), max = -min;
            for (int i = 0; i < 8; i++)
            {
                Vector3 corner = center + Vector3.Scale(size * 0.5f, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1));
                Vector3 w = t.TransformPoint(corner);
                min = new Vector3(Math.Min(min.x, w.x), Math.Min(min.y, w.y), Math.Min(min.z, w.z));
                max = new Vector3(Math.Max(max.x, w.x), Math.Max(max.y, w.y), Math.Max(max.z, w.z));
            }
            return new Bounds((min + max) * 0.5f, max - min);
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center, size = Vector3.one;
        internal override void OnAttached()
        {
            MeshFilter f = GetComponent<MeshFilter>();
            if (f != null) { size = f.meshSize; center = Vector3.zero; }
        }
        public Bounds bounds => WorldBounds(transform, center, size);
    }

    public class CircleCollider2D : Component
    {
        public float radius = 0.5f;
        internal override void OnAttached()
        {
            MeshFilter f = GetComponent<MeshFilter>();
            if (f != null) radius = Math.Max(f.meshSize.x, f.meshSize.y) / 2f;
        }
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask m) => m.value;
        public static implicit operator LayerMask(int v) => new LayerMask { value = v };
    }

    public struct RaycastHit
    {
        public Vector3 point, normal;
        public float distance;
        public Collider collider;
        public Transform transform => collider?.transform;
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = -5;

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit) =>
            Raycast(origin, direction, out hit, float.PositiveInfinity, DefaultRaycastLayers);
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance) =>
            Raycast(origin, direction, out hit, maxDistance, DefaultRaycastLayers);

        /// <summary>
        /// Nearest hit against the active box colliders on the mask's layers; a box that holds the
        /// origin is not hit.
        /// </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance, int layerMask)
        {
            hit = default;
            Vector3 d = direction.normalized;
            float best = maxDistance;
            bool found = false;
            foreach (BoxCollider box in Host.Find(typeof(BoxCollider)).Cast<BoxCollider>())
            {
                // Tests the world axis-aligned box around the collider, unlike Unity, which tests
                // the rotated box, so a turned box gets hit outside its real shape.
                Bounds b = box.bounds;
                if (!box.enabled || (layerMask & (1 << box.gameObject.layer)) == 0 || b.Contains(origin)) continue;
                float tmin = 0, tmax = best;
                bool miss = false;
                for (int axis = 0; axis < 3 && !miss; axis++)
                {
                    float o = origin[axis], dir = d[axis], lo = b.min[axis], hi = b.max[axis];
                    if (Math.Abs(dir) < 1e-8f) { miss = o < lo || o > hi; continue; }
                    float t1 = (lo - o) / dir, t2 = (hi - o) / dir;
                    tmin = Math.Max(tmin, Math.Min(t1, t2));
                    tmax = Math.Min(tmax, Math.Max(t1, t2));
                    miss = tmin > tmax;
                }
                if (miss || tmin > best) continue;
                best = tmin;
                found = true;
                // The normal is just the reversed ray direction, unlike Unity, which gives the
                // normal of the surface that was hit.
                hit = new RaycastHit { point = origin + d * tmin, distance = tmin, collider = box, normal = -d };
            }
            return found;
        }
    }

    public class ReflectionProbe : Behaviour
    {
    }

    public class Terrain : Behaviour
    {
        public float basemapDistance = 1000f;
        public static Terrain activeTerrain => (Terrain)Object.FindObjectOfType(typeof(Terrain));
    }

    public class TextMesh : Component
    {
        public string text = string.Empty;
        public Color color = Color.white;
    }

    public class ParticleSystem : Component
    {
        bool emissionEnabled = true;
        MinMaxCurve rate = new MinMaxCurve(10f);

        public EmissionModule emission => new EmissionModule(this);

        /// <summary>A handle onto its particle system: writes go through to it.</summary>
        public struct EmissionModule
        {
            readonly ParticleSystem system;
            internal EmissionModule(ParticleSystem system) { this.system = system; }
            public bool enabled { get => system.emissionEnabled; set => system.emissionEnabled = value; }
            public MinMaxCurve rate { get => system.rate; set => system.rate = value; }
            public MinMaxCurve rateOverTime { get => system.rate; set => system.rate = value; }
        }

        public struct MinMaxCurve
        {
            public float constantMin, constantMax;
            public MinMaxCurve(float constant) { constantMin = constantMax = constant; }
            public float constant { get => constantMax; set => constantMin = constantMax = value; }
        }
    }

    public class ParticleEmitter : Component
    {
        public bool emit = true;
        public float minEnergy = 1f, maxEnergy = 1f, minEmission = 10f, maxEmission = 10f;
    }
}
