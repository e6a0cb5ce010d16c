// Stand-in for UnityEngine's object model (Object, GameObject, Component, Behaviour, MonoBehaviour, Transform), its messages, Instantiate's copy rules and the frame loop: own code written from the project's calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    #region Attributes
    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    /// <summary>
    /// Header, Space and Tooltip drop their argument here, unlike Unity's attributes, which keep it
    /// in public header, height and tooltip fields.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class SpaceAttribute : Attribute { public SpaceAttribute(float height) { } }
    [AttributeUsage(AttributeTargets.Field)] public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public class RequireComponent : Attribute
    {
        public Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }
    #endregion

    public class Object
    {
        internal bool destroyed;
        string objectName = "";

        public virtual string name { get { return objectName; } set { objectName = value; } }

        #region Unity's null
        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
        public static bool operator ==(Object a, Object b) { return IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b); }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public override bool Equals(object other) { return other is Object o ? this == o : other == null && IsNull(this); }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name + " (" + GetType().Name + ")"; }
        #endregion

        #region Instantiate and Destroy
        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Engine.Copy(original, null);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Engine.Copy(original, parent);
        }

        public static void Destroy(Object obj)
        {
            Destroy(obj, 0f);
        }

        public static void Destroy(Object obj, float t)
        {
            if (obj) { Engine.ScheduleDestroy(obj, Time.time + t); }
        }

        public static void DestroyImmediate(Object obj)
        {
            if (obj) { Engine.DestroyNow(obj); }
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go) { go.transform.root.gameObject.dontDestroyOnLoad = true; }
        }
        #endregion
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfValue = true;
        internal bool isAsset;
        internal bool dontDestroyOnLoad;
        internal readonly long order;

        public string tag = "Untagged";

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            order = Engine.NextOrder();
            isAsset = Engine.buildingAsset > 0;
            bool rect = components.Contains(typeof(RectTransform));
            Transform t = rect ? new RectTransform() : new Transform();
            t.gameObject = this;
            this.components.Add(t);
            Engine.Register(this);
            foreach (Type type in components)
            {
                if (type != typeof(RectTransform) && type != typeof(Transform)) { AddComponent(type); }
            }
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return activeSelfValue; } }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    if (!t.gameObject.activeSelfValue) { return false; }
                }
                return !destroyed;
            }
        }

        public bool inScene { get { return !transform.root.gameObject.isAsset && !destroyed; } }

        public void SetActive(bool value)
        {
            if (activeSelfValue == value) { return; }
            activeSelfValue = value;
            Engine.Refresh(this);
        }

        public bool CompareTag(string value) { return tag == value; }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            if (type == typeof(RectTransform) || type == typeof(Transform))
            {
                if (type == typeof(RectTransform) && !(transform is RectTransform)) { Engine.SwapTransform(this, new RectTransform()); }
                return transform;
            }
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (req.m_Type0 != null && GetComponent(req.m_Type0) == null) { AddComponent(req.m_Type0); }
            }
            Component c = Engine.NewComponent(type, this);
            Engine.GiveDefaults(c, 0);
            Engine.Refresh(this, c);
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (type.IsInstanceOfType(c) && !c.destroyed) { return c; }
            }
            return null;
        }

        public T[] GetComponents<T>() { return components.Where(c => c is T && !c.destroyed).Cast<T>().ToArray(); }
    }

    public class Component : Object
    {
        internal GameObject owner;
        internal readonly long order = Engine.NextOrder();

        public GameObject gameObject { get { return owner; } internal set { owner = value; } }
        public Transform transform { get { return owner.transform; } }
        public override string name { get { return owner != null ? owner.name : base.name; } }
        public string tag { get { return owner.tag; } set { owner.tag = value; } }

        public T GetComponent<T>() { return owner.GetComponent<T>(); }
    }

    public class Behaviour : Component
    {
        [SerializeField] bool m_Enabled = true;
        [NonSerialized] internal bool awoken, live, started;
        [NonSerialized] internal int activatedFrame;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value) { return; }
                m_Enabled = value;
                Engine.Refresh(gameObject, this);
            }
        }

        public bool isActiveAndEnabled { get { return m_Enabled && owner != null && owner.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
    }

    public class Transform : Component, IEnumerable
    {
        [NonSerialized] internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        [SerializeField] Vector3 m_LocalPosition = Vector3.zero;
        [SerializeField] Quaternion m_LocalRotation = Quaternion.identity;
        [SerializeField] Vector3 m_LocalScale = Vector3.one;

        #region Hierarchy
        public Transform parent { get { return parentTransform; } }
        public Transform root { get { Transform t = this; while (t.parentTransform != null) { t = t.parentTransform; } return t; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }

        public void SetParent(Transform p) { SetParent(p, true); }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 pos = position;
            Quaternion rot = rotation;
            Vector3 scale = lossyScale;
            parentTransform?.children.Remove(this);
            parentTransform = p;
            p?.children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                Vector3 ps = p != null ? p.lossyScale : Vector3.one;
                m_LocalScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
            Engine.Refresh(gameObject);
        }

        static float Div(float a, float b) { return b == 0f ? a : a / b; }
        #endregion

        #region Local and world pose
        public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
        public Quaternion localRotation { get { return m_LocalRotation; } set { m_LocalRotation = value; } }
        public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }

        public Vector3 lossyScale
        {
            get
            {
                Vector3 s = m_LocalScale;
                for (Transform t = parentTransform; t != null; t = t.parentTransform) { s = Vector3.Scale(s, t.m_LocalScale); }
                return s;
            }
        }

        public Quaternion rotation
        {
            get { return parentTransform == null ? m_LocalRotation : parentTransform.rotation * m_LocalRotation; }
            set { m_LocalRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
        }

        public Vector3 position
        {
            get { return parentTransform == null ? m_LocalPosition : parentTransform.TransformPoint(m_LocalPosition); }
            set { m_LocalPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
        }

        public Vector3 forward { get { return rotation * Vector3.forward; } }

        /// <summary>
        /// The point is scaled by the product of the ancestors' local scales and then rotated once.
        /// Unity instead applies each ancestor's full matrix, so the two agree only when no rotated
        /// ancestor has non-uniform scale.
        /// </summary>
        public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 local = Quaternion.Inverse(rotation) * (p - position);
            Vector3 s = lossyScale;
            return new Vector3(Div(local.x, s.x), Div(local.y, s.y), Div(local.z, s.z));
        }

        public void Translate(Vector3 translation) { position += rotation * translation; }

        public void LookAt(Vector3 worldPosition)
        {
            Vector3 dir = worldPosition - position;
            if (dir != Vector3.zero) { rotation = Quaternion.LookRotation(dir); }
        }
        #endregion
    }

    /// <summary>The transform of a UI object.</summary>
    public class RectTransform : Transform
    {
        public Vector2 sizeDelta = new Vector2(100f, 100f);
    }

    public static class Debug
    {
        /// <summary>
        /// Messages go to standard error here, and LogError adds an "Error: " prefix. Unity writes
        /// them to its Console window and log file.
        /// </summary>
        public static void Log(object message) { Console.Error.WriteLine(message); }
        public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
        /// <summary>
        /// The DrawRay and DrawLine overloads do nothing in this stub, while Unity draws the line
        /// in the Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
    }

    public static class Gizmos
    {
        /// <summary>
        /// The color can only be set and the value is dropped, while Unity's Gizmos.color can also
        /// be read. DrawWireSphere draws nothing here, while Unity draws a wire sphere in the Scene
        /// view.
        /// </summary>
        public static Color color { set { } }
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
        public static float timeScale { get; set; } = 1f;
    }

    /// <summary>
    /// The engine's loop, as a host drives it: scenes registered by name, one call a frame.
    /// </summary>
    public static class Engine
    {
        static long orderCounter;
        internal static int buildingAsset;
        static bool loadingScene;
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<KeyValuePair<Object, float>> pendingDestroys = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly List<Action> nextFrame = new List<Action>();
        static readonly Dictionary<(Type, string, int), MethodInfo> messageCache = new Dictionary<(Type, string, int), MethodInfo>();
        internal static string pendingScene;
        internal static string activeScene = "";

        internal static long NextOrder() { return ++orderCounter; }
        internal static void Register(GameObject go) { objects.Add(go); }

        /// <summary>Runs the action at the start of the next frame, as a platform's answer arrives.</summary>
        internal static void NextFrame(Action action) { nextFrame.Add(action); }

        #region Host API
        /// <summary>Registers a scene's builder under its name, as a build's scene list does.</summary>
        public static void RegisterScene(string name, Action build) { scenes[name] = build; }

        /// <summary>Builds an asset outside the scene: objects made inside get no messages and are not found by searches.</summary>
        public static GameObject Prefab(string name, Action<GameObject> build)
        {
            buildingAsset++;
            try
            {
                GameObject go = new GameObject(name);
                build?.Invoke(go);
                return go;
            }
            finally { buildingAsset--; }
        }

        /// <summary>The live objects of the scene, in creation order.</summary>
        public static IEnumerable<GameObject> SceneObjects { get { return objects.Where(o => !o.destroyed && o.inScene).ToList(); } }

        /// <summary>Clears the scene, the clock, input, the scene registry and the player settings: a fresh start, as a new run of the program.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToList()) { go.destroyed = true; foreach (Component c in go.components) { c.destroyed = true; } }
            objects.Clear();
            pendingDestroys.Clear();
            nextFrame.Clear();
            scenes.Clear();
            pendingScene = null;
            activeScene = "";
            Time.time = 0f;
            Time.frameCount = 0;
            Time.timeScale = 1f;
            Input.Clear();
            Application.quitRequested = false;
            Application.targetFrameRate = -1;
            Application.openedURLs.Clear();
            Screen.SetResolution(Screen.currentResolution.width, Screen.currentResolution.height, true);
            QualitySettings.SetQualityLevel(1);
        }

        /// <summary>Runs one frame.</summary>
        public static void Frame()
        {
            Time.frameCount++;
            int rate = Application.targetFrameRate > 0 ? Application.targetFrameRate : 60;
            // deltaTime is a fixed step here. It is one over targetFrameRate, or over 60 when that
            // is not positive, times timeScale. For example, 1/60 ≈ 0.0167 s at scale 1, and 1/30
            // × 0.5 ≈ 0.0167 s at 30 fps and half speed. Unity instead measures the real time
            // between frames.
            Time.deltaTime = 1f / rate * Time.timeScale;
            Time.time += Time.deltaTime;

            List<Action> answers = nextFrame.ToList();
            nextFrame.Clear();
            foreach (Action answer in answers) { answer(); }
            Physics.Step();

            List<Behaviour> behaviours = LiveBehaviours();
            foreach (Behaviour b in behaviours)
            {
                if (!b.started && b.activatedFrame < Time.frameCount && IsLive(b))
                {
                    b.started = true;
                    Send(b, "Start");
                }
            }
            foreach (Behaviour b in behaviours)
            {
                if (b.started && IsLive(b)) { Send(b, "Update"); }
            }
            foreach (GameObject go in SceneObjects)
            {
                if (!go.activeInHierarchy) { continue; }
                foreach (Component c in go.components.ToList())
                {
                    if (c is IFrameTick t && !c.destroyed && (!(c is Behaviour b) || b.enabled)) { t.Tick(Time.deltaTime); }
                }
            }
            foreach (Behaviour b in behaviours)
            {
                if (b.started && IsLive(b)) { Send(b, "LateUpdate"); }
            }

            EndOfFrame();
            Input.EndFrame();
        }
        #endregion

        #region Messages
        static bool IsLive(Behaviour b) { return !b.destroyed && b.live; }

        static List<Behaviour> LiveBehaviours()
        {
            List<Behaviour> list = new List<Behaviour>();
            foreach (GameObject go in objects.ToList())
            {
                if (go.destroyed) { continue; }
                foreach (Component c in go.components)
                {
                    if (c is Behaviour b && b.live) { list.Add(b); }
                }
            }
            list.Sort((a, b) => a.order.CompareTo(b.order));
            return list;
        }

        /// <summary>Calls the message method (any access) that takes these arguments, if the target has one.</summary>
        internal static void Send(Object target, string message, params object[] args)
        {
            Type type = target.GetType();
            if (!messageCache.TryGetValue((type, message, args.Length), out MethodInfo method))
            {
                for (Type t = type; t != null && method == null; t = t.BaseType)
                {
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == message && m.GetParameters().Length == args.Length);
                }
                messageCache[(type, message, args.Length)] = method;
            }
            if (method == null) { return; }
            try
            {
                method.Invoke(target, args.Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                // As in the engine, an exception in a message is logged and the frame goes on.
                Debug.LogError(e.InnerException);
            }
        }

        internal static void Refresh(GameObject go)
        {
            Refresh(go, null);
        }

        /// <summary>
        /// Brings each behaviour of go (or only the one given) and of its children in line with
        /// whether it is active and enabled: Awake the first time, OnEnable, OnDisable.
        /// </summary>
        internal static void Refresh(GameObject go, Component only)
        {
            if (go == null || go.destroyed || loadingScene || !go.inScene) { return; }
            bool active = go.activeInHierarchy;
            foreach (Component c in go.components.ToList())
            {
                if (only != null && c != only) { continue; }
                if (!(c is Behaviour b) || b.destroyed) { continue; }
                if (active && !b.awoken)
                {
                    b.awoken = true;
                    Send(b, "Awake");
                }
                bool shouldLive = active && b.enabled && !b.destroyed && !go.destroyed;
                if (shouldLive && !b.live)
                {
                    b.live = true;
                    b.activatedFrame = Time.frameCount;
                    Send(b, "OnEnable");
                }
                else if (!shouldLive && b.live)
                {
                    b.live = false;
                    Send(b, "OnDisable");
                }
            }
            if (only != null) { return; }
            foreach (Transform child in go.transform.children.ToList()) { Refresh(child.gameObject, null); }
        }
        #endregion

        #region Components and serialized fields
        internal static Component NewComponent(Type type, GameObject go)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = go;
            go.components.Add(c);
            return c;
        }

        internal static void SwapTransform(GameObject go, Transform replacement)
        {
            Transform old = go.transform;
            replacement.gameObject = go;
            replacement.localPosition = old.localPosition;
            replacement.localRotation = old.localRotation;
            replacement.localScale = old.localScale;
            replacement.parentTransform = old.parentTransform;
            if (old.parentTransform != null) { old.parentTransform.children[old.parentTransform.children.IndexOf(old)] = replacement; }
            foreach (Transform child in old.children) { child.parentTransform = replacement; replacement.children.Add(child); }
            go.components[0] = replacement;
        }

        static bool IsSerializable(Type t)
        {
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) ||
                (t.IsValueType && t.Namespace == "UnityEngine") || IsSerializableClass(t) ||
                (t.IsArray && t.GetArrayRank() == 1 && IsSerializable(t.GetElementType())) ||
                (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) && IsSerializable(t.GetGenericArguments()[0]));
        }

        static bool IsSerializableClass(Type t)
        {
            return t.IsClass && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t) &&
                t.IsDefined(typeof(SerializableAttribute), false) && t.Namespace != "System" && !t.IsGenericType;
        }

        /// <summary>
        /// The fields the engine's serializer keeps: the project's public or [SerializeField] fields,
        /// not [NonSerialized], of a serializable type; every stored field of an engine component.
        /// </summary>
        static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
            {
                bool engine = t.Assembly == typeof(Engine).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || f.IsInitOnly) { continue; }
                    if (engine || (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && IsSerializable(f.FieldType)) { yield return f; }
                }
            }
        }

        /// <summary>Gives null strings, serializable classes, lists and arrays the values the engine's serializer gives them.</summary>
        internal static void GiveDefaults(object target, int depth)
        {
            if (depth > 7) { return; }
            foreach (FieldInfo f in SerializedFields(target.GetType()))
            {
                if (f.GetValue(target) != null) { continue; }
                Type t = f.FieldType;
                if (t == typeof(string)) { f.SetValue(target, ""); }
                else if (t.IsArray) { f.SetValue(target, Array.CreateInstance(t.GetElementType(), 0)); }
                else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) { f.SetValue(target, Activator.CreateInstance(t)); }
                else if (IsSerializableClass(t) && t.GetConstructor(Type.EmptyTypes) != null)
                {
                    object value = Activator.CreateInstance(t);
                    GiveDefaults(value, depth + 1);
                    f.SetValue(target, value);
                }
            }
        }
        #endregion

        #region Instantiate
        internal static Object Copy(Object original, Transform parent)
        {
            if (!original) { throw new ArgumentException("The Object you want to instantiate is null."); }
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            int saved = buildingAsset;
            buildingAsset = 0;
            GameObject copy;
            try
            {
                copy = CopyTree(source, map);
            }
            finally { buildingAsset = saved; }
            copy.name = source.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component from) { CopyFields(from, pair.Value, map, 0); }
            }
            Transform t = copy.transform;
            if (parent != null)
            {
                t.parentTransform = parent;
                parent.children.Add(t);
            }
            Refresh(copy);
            return map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name);
            copy.activeSelfValue = source.activeSelfValue;
            copy.tag = source.tag;
            map[source] = copy;
            if (source.transform is RectTransform) { SwapTransform(copy, new RectTransform()); }
            map[source.transform] = copy.transform;
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed) { continue; }
                map[c] = NewComponent(c.GetType(), copy);
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject childCopy = CopyTree(child.gameObject, map);
                childCopy.transform.parentTransform = copy.transform;
                copy.transform.children.Add(childCopy.transform);
            }
            return copy;
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth)
        {
            foreach (FieldInfo f in SerializedFields(from.GetType()))
            {
                if (CopyValue(f.GetValue(from), f.FieldType, map, depth, out object value)) { f.SetValue(to, value); }
            }
        }

        static bool CopyValue(object value, Type type, Dictionary<Object, Object> map, int depth, out object result)
        {
            result = value;
            if (value == null) { return true; }
            if (value is Object o)
            {
                if (map.TryGetValue(o, out Object mapped)) { result = mapped; }
                return true;
            }
            Type t = value.GetType();
            if (t.IsValueType || value is string) { return true; }
            if (t.IsArray)
            {
                Array source = (Array)value;
                Array array = Array.CreateInstance(t.GetElementType(), source.Length);
                for (int i = 0; i < source.Length; i++)
                {
                    CopyValue(source.GetValue(i), t.GetElementType(), map, depth, out object item);
                    array.SetValue(item, i);
                }
                result = array;
                return true;
            }
            if (value is IList list && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(t);
                foreach (object element in list)
                {
                    CopyValue(element, t.GetGenericArguments()[0], map, depth, out object item);
                    copy.Add(item);
                }
                result = copy;
                return true;
            }
            if (IsSerializableClass(t) && depth < 7)
            {
                object copy = t.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(t) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
                CopyFields(value, copy, map, depth + 1);
                result = copy;
                return true;
            }
            return false;
        }
        #endregion

        #region Destroy and scenes
        internal static void ScheduleDestroy(Object obj, float time)
        {
            pendingDestroys.Add(new KeyValuePair<Object, float>(obj, time));
        }

        internal static void DestroyNow(Object obj)
        {
            if (!obj) { return; }
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToList()) { DestroyNow(child.gameObject); }
                foreach (Component c in go.components.ToList()) { DestroyComponent(c); }
                go.transform.parentTransform?.children.Remove(go.transform);
                go.destroyed = true;
                objects.Remove(go);
            }
            else if (obj is Transform t)
            {
                DestroyNow(t.gameObject);
            }
            else if (obj is Component c)
            {
                DestroyComponent(c);
                c.gameObject.components.Remove(c);
            }
            else
            {
                obj.destroyed = true;
            }
        }

        static void DestroyComponent(Component c)
        {
            if (c is Behaviour b)
            {
                if (b.live) { b.live = false; Send(b, "OnDisable"); }
                if (b.awoken) { Send(b, "OnDestroy"); }
            }
            c.destroyed = true;
        }

        static void EndOfFrame()
        {
            foreach (KeyValuePair<Object, float> pair in pendingDestroys.ToList())
            {
                if (pair.Value <= Time.time + 1e-5f)
                {
                    pendingDestroys.Remove(pair);
                    DestroyNow(pair.Key);
                }
            }
            if (pendingScene != null)
            {
                string name = pendingScene;
                pendingScene = null;
                LoadNow(name);
            }
        }

        internal static void LoadNow(string name)
        {
            if (!scenes.TryGetValue(name, out Action build))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            foreach (GameObject go in objects.ToList())
            {
                if (!go.destroyed && go.inScene && go.transform.parentTransform == null && !go.dontDestroyOnLoad) { DestroyNow(go); }
            }
            activeScene = name;
            int first = objects.Count;
            loadingScene = true;
            try
            {
                build();
            }
            finally { loadingScene = false; }
            foreach (GameObject go in objects.Skip(first).ToList())
            {
                if (!go.destroyed && go.inScene && go.transform.parentTransform == null) { Refresh(go); }
            }
        }
        #endregion
    }
}
