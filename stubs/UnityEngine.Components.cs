// Stand-in for UnityEngine's built-in components (Camera, Animator, AudioSource, renderers, particles, Canvas, colliders, CharacterController, Physics, PlayableDirector): own code written from the project's calls; rendering parts hold values only.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Playables;

namespace UnityEngine
{
    /// <summary>A component the frame loop advances after the updates.</summary>
    internal interface IFrameTick
    {
        void Tick(float deltaTime);
    }

    #region Camera
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;

        /// <summary>The enabled camera tagged MainCamera that is active in the scene.</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.SceneObjects)
                {
                    Camera cam = go.GetComponent<Camera>();
                    if (cam != null && go.CompareTag("MainCamera") && cam.isActiveAndEnabled) { return cam; }
                }
                return null;
            }
        }

        float HalfHeight(float distance) { return distance * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); }
        float Aspect { get { return (float)Screen.width / Screen.height; } }

        /// <summary>A screen point (pixels, with z the distance in front of the camera) in the world, through the perspective projection.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float h = HalfHeight(position.z);
            float x = (position.x / Screen.width * 2f - 1f) * h * Aspect;
            float y = (position.y / Screen.height * 2f - 1f) * h;
            return transform.position + transform.rotation * new Vector3(x, y, position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float h = HalfHeight(local.z);
            if (h == 0f) { return new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, local.z); }
            return new Vector3((local.x / (h * Aspect) + 1f) * 0.5f * Screen.width, (local.y / h + 1f) * 0.5f * Screen.height, local.z);
        }
    }

    public static class RectTransformUtility
    {
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint)
        {
            if (cam == null) { return new Vector2(worldPoint.x, worldPoint.y); }
            Vector3 p = cam.WorldToScreenPoint(worldPoint);
            return new Vector2(p.x, p.y);
        }
    }

    public enum RenderMode { ScreenSpaceOverlay, WorldSpace }

    public class Canvas : Behaviour
    {
        public RenderMode renderMode = RenderMode.ScreenSpaceOverlay;
    }
    #endregion

    #region Animation and sound
    public struct AnimatorStateInfo
    {
        public float normalizedTime;
    }

    /// <summary>Plays one state whose clip lasts clipLength seconds; parameters and triggers are stored.</summary>
    public class Animator : Behaviour, IFrameTick
    {
        public float clipLength = 1f;
        float stateTime;
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        readonly HashSet<string> triggers = new HashSet<string>();

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo { normalizedTime = clipLength > 0f ? stateTime / clipLength : 1f };
        }

        /// <summary>
        /// SetTrigger only records the name, and triggers stay set; no state changes and stateTime
        /// is never reset, unlike Unity, where a trigger can start a transition that the animator
        /// then consumes.
        /// </summary>
        void IFrameTick.Tick(float deltaTime) { stateTime += deltaTime; }

        public void SetBool(string name, bool value) { parameters[name] = value; }
        public void SetFloat(string name, float value) { parameters[name] = value; }
        public void SetTrigger(string name) { triggers.Add(name); }
        public bool IsTriggerSet(string name) { return triggers.Contains(name); }
    }

    /// <summary>A sound asset: a name and a length.</summary>
    public class AudioClip : Object
    {
        public float length { get; private set; }

        public AudioClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }
    }

    /// <summary>Plays its clip from Play until the clip's length has passed (or forever when looping), or Stop.</summary>
    public class AudioSource : Behaviour, IFrameTick
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        [NonSerialized] bool playing;
        [NonSerialized] float playTime;

        public bool isPlaying { get { return playing; } }
        public float time { get { return playTime; } }

        public void Play()
        {
            playing = true;
            playTime = 0f;
        }

        public void Stop()
        {
            playing = false;
            playTime = 0f;
        }

        void IFrameTick.Tick(float deltaTime)
        {
            if (!playing) { return; }
            playTime += deltaTime;
            float length = clip != null ? clip.length : 0f;
            if (playTime >= length)
            {
                if (loop && length > 0f) { playTime %= length; }
                else { playing = false; }
            }
        }
    }
    #endregion

    #region Rendering
    public class Material : Object
    {
        public Color color = Color.white;
        public Vector2 mainTextureScale = Vector2.one;
        public Vector2 mainTextureOffset = Vector2.zero;

        public Material(string name) { this.name = name; }
    }

    public class Renderer : Component
    {
        [NonSerialized] Material instance;

        /// <summary>The renderer's own material, made on first use.</summary>
        public Material material
        {
            get
            {
                if (instance == null) { instance = new Material("Default-Material (Instance)"); }
                return instance;
            }
        }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer { }

    public class ParticleSystemRenderer : Renderer
    {
        public float lengthScale = 2f;
    }

    public class TrailRenderer : Renderer
    {
        public Color startColor = Color.white;
        public Color endColor = Color.white;
    }

    /// <summary>The values a particle system is set up with; its modules write through to it.</summary>
    public class ParticleSystem : Component
    {
        public struct MinMaxGradient
        {
            public Color color;
            public Gradient gradient;

            public MinMaxGradient(Color color) { this.color = color; gradient = null; }
            public MinMaxGradient(Gradient gradient) { color = Color.white; this.gradient = gradient; }

            public static implicit operator MinMaxGradient(Color color) { return new MinMaxGradient(color); }
            public static implicit operator MinMaxGradient(Gradient gradient) { return new MinMaxGradient(gradient); }
        }

        public struct MainModule
        {
            readonly ParticleSystem system;
            internal MainModule(ParticleSystem system) { this.system = system; }
            public MinMaxGradient startColor { get { return system.startColorValue; } set { system.startColorValue = value; } }
            public float duration { get { return system.durationValue; } }
        }

        public struct EmissionModule
        {
            readonly ParticleSystem system;
            internal EmissionModule(ParticleSystem system) { this.system = system; }
            public bool enabled { get { return system.emissionEnabled; } set { system.emissionEnabled = value; } }
        }

        public struct ShapeModule
        {
            readonly ParticleSystem system;
            internal ShapeModule(ParticleSystem system) { this.system = system; }
            public SkinnedMeshRenderer skinnedMeshRenderer { set { system.shapeSkinnedMeshRenderer = value; } }
        }

        public struct ColorOverLifetimeModule
        {
            readonly ParticleSystem system;
            internal ColorOverLifetimeModule(ParticleSystem system) { this.system = system; }
            public MinMaxGradient color { set { system.colorOverLifetimeValue = value; } }
        }

        public MinMaxGradient startColorValue = new MinMaxGradient(Color.white);
        public float durationValue = 5f;
        public bool emissionEnabled = true;
        public SkinnedMeshRenderer shapeSkinnedMeshRenderer;
        public MinMaxGradient colorOverLifetimeValue = new MinMaxGradient(Color.white);

        public MainModule main { get { return new MainModule(this); } }
        public EmissionModule emission { get { return new EmissionModule(this); } }
        public ShapeModule shape { get { return new ShapeModule(this); } }
        public ColorOverLifetimeModule colorOverLifetime { get { return new ColorOverLifetimeModule(this); } }

        /// <summary>
        /// Play has an empty body in this stub, so no particles are emitted, unlike Unity, where
        /// Play starts the system emitting.
        /// </summary>
        public void Play() { }
    }
    #endregion

    #region Physics
    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public Vector3 normal;
        public Transform transform { get { return collider != null ? collider.transform : null; } }
    }

    /// <summary>A sphere of radius × the transform's largest scale around the transform's position.</summary>
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public float radius = 0.5f;

        public Vector3 center { get { return transform.position; } }

        public float worldRadius
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
            }
        }
    }

    public class SphereCollider : Collider { }

    public class CharacterController : Collider
    {
        public Vector3 velocity { get; private set; }
        public bool isGrounded { get; private set; }

        public void Move(Vector3 motion)
        {
            // The motion is applied in full, with nothing blocking it, unlike Unity's
            // CharacterController, which stops or slides along colliders in the way.
            transform.position += motion;
            velocity = Time.deltaTime > 0f ? motion / Time.deltaTime : Vector3.zero;
            // isGrounded comes from a short downward ray reaching just past the sphere's radius,
            // not from contacts made during the move as in Unity.
            isGrounded = Physics.Raycast(transform.position, Vector3.down, out RaycastHit hit, worldRadius + 0.1f);
        }
    }

    public static class Physics
    {
        static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        static IEnumerable<Collider> Colliders()
        {
            return Engine.SceneObjects.Where(go => go.activeInHierarchy).SelectMany(go => go.GetComponents<Collider>()).Where(c => c.enabled);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
        {
            return Raycast(origin, direction, out hitInfo, Mathf.Infinity);
        }

        /// <summary>The nearest sphere the ray enters within maxDistance; spheres holding the origin are not hit.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default(RaycastHit);
            Vector3 dir = direction.normalized;
            if (dir == Vector3.zero) { return false; }
            float best = maxDistance;
            bool found = false;
            foreach (Collider c in Colliders())
            {
                Vector3 oc = origin - c.center;
                float r = c.worldRadius;
                float cq = Vector3.Dot(oc, oc) - r * r;
                if (cq <= 0f) { continue; }
                float b = Vector3.Dot(oc, dir);
                float disc = b * b - cq;
                if (disc < 0f) { continue; }
                float t = -b - Mathf.Sqrt(disc);
                if (t < 0f || t > best) { continue; }
                best = t;
                found = true;
                Vector3 point = origin + dir * t;
                hitInfo = new RaycastHit { collider = c, point = point, normal = (point - c.center).normalized };
            }
            return found;
        }

        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo)
        {
            return Raycast(start, end - start, out hitInfo, Vector3.Distance(start, end));
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            return Colliders().Where(c => Vector3.Distance(c.center, position) <= c.worldRadius + radius).ToArray();
        }

        /// <summary>Sends OnTriggerEnter/OnTriggerExit for trigger pairs that started or stopped overlapping.</summary>
        internal static void Step()
        {
            List<Collider> all = Colliders().ToList();
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Count; i++)
            {
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider a = all[i], b = all[j];
                    // A pair counts once either collider is a trigger; unlike Unity, neither
                    // object needs a Rigidbody for the trigger messages to be sent.
                    if ((a.isTrigger || b.isTrigger) && a.gameObject != b.gameObject && Vector3.Distance(a.center, b.center) <= a.worldRadius + b.worldRadius)
                    {
                        now.Add(a.order < b.order ? (a, b) : (b, a));
                    }
                }
            }
            foreach ((Collider a, Collider b) in now.Where(p => !touching.Contains(p)).ToList()) { Tell(a, b, "OnTriggerEnter"); }
            foreach ((Collider a, Collider b) in touching.Where(p => !now.Contains(p)).ToList())
            {
                if (a && b) { Tell(a, b, "OnTriggerExit"); }
            }
            touching.Clear();
            touching.UnionWith(now);
        }

        static void Tell(Collider a, Collider b, string message)
        {
            foreach (MonoBehaviour m in a.gameObject.GetComponents<MonoBehaviour>()) { if (m.isActiveAndEnabled) { Engine.Send(m, message, b); } }
            foreach (MonoBehaviour m in b.gameObject.GetComponents<MonoBehaviour>()) { if (m.isActiveAndEnabled) { Engine.Send(m, message, a); } }
        }
    }
    #endregion
}

namespace UnityEngine.Playables
{
    public enum PlayState { Paused, Playing }

    /// <summary>Plays a timeline of a set duration on the frame clock.</summary>
    public class PlayableDirector : Behaviour, IFrameTick
    {
        public double duration = 1.0;
        public double time;
        [NonSerialized] PlayState playState = PlayState.Paused;

        public PlayState state { get { return playState; } }

        public void Play()
        {
            playState = PlayState.Playing;
            time = 0.0;
        }

        void IFrameTick.Tick(float deltaTime)
        {
            if (playState != PlayState.Playing) { return; }
            time += deltaTime;
            if (time >= duration) { time = duration; playState = PlayState.Paused; }
        }
    }
}
