// Plain stand-in for the Unity engine's object model, written for this project: objects, components,
// transforms, message dispatch, coroutines and the frame loop that the host drives (Engine).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        internal float destroyAt = -1f;
        public string name { get; set; }

        /// <summary>
        /// RuntimeHelpers.GetHashCode is not guaranteed to be unique, so two live objects can share
        /// an ID here, while Unity gives each object its own instance ID.
        /// </summary>
        public int GetInstanceID() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public override bool Equals(object o) { return o is Object other ? this == other : o == null && destroyed; }
        public override int GetHashCode() { return GetInstanceID(); }
        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        public static T Instantiate<T>(T original) where T : Object { return (T)Engine.Clone(original, null, null, null); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Engine.Clone(original, null, position, rotation); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Engine.Clone(original, null, position, rotation); }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj)) return;
            float at = Time.time + t;
            obj.destroyAt = obj.destroyAt < 0 ? at : Math.Min(obj.destroyAt, at);
            Engine.pendingDestroy.Add(obj);
        }
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            // The root of any object is marked here, so passing a child keeps its whole hierarchy
            // across loads. Unity only honours DontDestroyOnLoad for root objects or components on
            // them, and warns otherwise.
            if (go != null) go.transform.root.gameObject.keepOnLoad = true;
        }

        public static T FindObjectOfType<T>() where T : Object { return FindObjectsOfType<T>().FirstOrDefault(); }
        public static T[] FindObjectsOfType<T>() where T : Object { return FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }
        public static Object[] FindObjectsOfType(Type type)
        {
            var result = new List<Object>();
            foreach (GameObject go in Engine.objects.ToArray())
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                if (type.IsAssignableFrom(typeof(GameObject))) result.Add(go);
                foreach (Component c in go.components)
                    if (type.IsInstanceOfType(c) && (!(c is Behaviour b) || b.enabled)) result.Add(c);
            }
            return result.ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool isAsset;
        internal bool keepOnLoad;
        bool active = true;
        /// <summary>
        /// Any string is accepted as a tag here, and a lookup with an unknown tag just finds
        /// nothing. Unity throws for a tag that is not defined in the project's tag list, both when
        /// it is assigned and when it is searched for.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }

        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            isAsset = Engine.MakingAssets;
            bool rect = types.Any(t => t == typeof(RectTransform));
            components.Add(rect ? new RectTransform() : new Transform());
            components[0].gameObject = this;
            if (!isAsset) Engine.objects.Add(this);
            foreach (Type t in types) if (t != typeof(RectTransform) && t != typeof(Transform)) AddComponent(t);
            if (!isAsset && !Engine.loading) Engine.Awake(this);
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy
        {
            get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool was = activeInHierarchy;
            active = value;
            if (was && !activeInHierarchy) Engine.Deactivated(this);
            // Engine.Awake skips behaviours already in its awake set, so reactivating an object
            // that had been awake calls no OnEnable here. Unity calls OnEnable again on each
            // enabled behaviour when its object becomes active.
            if (!was && activeInHierarchy && !isAsset && !Engine.loading) Engine.Awake(this);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(req.m_Type0) == null) AddComponent(req.m_Type0);
            if (type == typeof(RectTransform) || typeof(UnityEngine.UI.Graphic).IsAssignableFrom(type)
                || typeof(UnityEngine.UI.Selectable).IsAssignableFrom(type) || type == typeof(CanvasGroup))
                Engine.MakeRect(this);
            if (type == typeof(RectTransform)) return transform;
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            if (!isAsset && !Engine.loading && activeInHierarchy) Engine.AwakeComponent(c);
            return c;
        }

        public Component GetComponent(Type type) { return components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed); }
        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public T[] GetComponents<T>() { return components.Where(c => c is T && !c.destroyed).Cast<T>().ToArray(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Engine.Walk(transform, go => { if (includeInactive || go.activeInHierarchy) list.AddRange(go.GetComponents<T>()); });
            return list.ToArray();
        }
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default(T);
        }

        public void SendMessage(string methodName) { SendMessage(methodName, null); }
        public void SendMessage(string methodName, object value)
        {
            bool received = false;
            foreach (Component c in components.ToArray())
            {
                MethodInfo m = Engine.FindMethod(c.GetType(), methodName);
                if (m == null || !(c is MonoBehaviour)) continue;
                received = true;
                var ps = m.GetParameters();
                Engine.Invoke(c, m, ps.Length == 0 ? null : new[] { value });
            }
            if (!received)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public static GameObject Find(string name)
        {
            if (name.Contains("/"))
            {
                string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
                foreach (GameObject go in Engine.Roots())
                    if (go.name == parts[0] && go.activeInHierarchy)
                    {
                        Transform t = go.transform.Find(parts[1]);
                        if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                    }
                return null;
            }
            return Engine.objects.FirstOrDefault(go => !go.destroyed && go.name == name && go.activeInHierarchy);
        }
        public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
        public static GameObject FindGameObjectWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Engine.objects.Where(go => !go.destroyed && go.tag == tag && go.activeInHierarchy).ToArray();
        }
    }

    public class Component : Object
    {
        GameObject owner;
        public GameObject gameObject { get { return owner; } internal set { owner = value; } }
        public Transform transform { get { return owner.transform; } }
        public new string name { get { return owner.name; } }
        public T GetComponent<T>() { return owner.GetComponent<T>(); }
        public T[] GetComponents<T>() { return owner.GetComponents<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return owner.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return owner.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return owner.GetComponentInParent<T>(); }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;
        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (value && gameObject != null && gameObject.activeInHierarchy && !gameObject.isAsset) Engine.Call(this, "OnEnable");
                if (!value && gameObject != null && gameObject.activeInHierarchy && !gameObject.isAsset) Engine.Call(this, "OnDisable");
            }
        }
    }

    public class YieldInstruction { }
    public class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed class Coroutine : YieldInstruction
    {
        internal IEnumerator routine;
        internal MonoBehaviour owner;
        internal float waitUntil = -1f;
        internal Coroutine waitFor;
        internal bool done;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var co = new Coroutine { routine = routine, owner = this };
            Engine.coroutines.Add(co);
            Engine.Advance(co);
            return co;
        }
        public void StopAllCoroutines() { foreach (Coroutine co in Engine.coroutines) if (co.owner == this) co.done = true; }
        public static void print(object message) { Debug.Log(message); }
    }

    public class Transform : Component, IEnumerable
    {
        Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        public Transform parent { get { return parentT; } }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 pos = position; Quaternion rot = rotation; Vector3 scale = lossyScale;
            parentT?.children.Remove(this);
            parentT = p;
            p?.children.Add(this);
            if (worldPositionStays)
            {
                position = pos; rotation = rot;
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
        }
        static float Div(float a, float b) { return b == 0 ? 0 : a / b; }

        public Transform root { get { return parentT == null ? this : parentT.root; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.gameObject.name == part && !c.destroyed);
                if (t == null) return null;
            }
            return t;
        }
        public Transform FindChild(string n) { return Find(n); }

        public Vector3 position
        {
            get { return parentT == null ? localPosition : parentT.TransformPoint(localPosition); }
            set { localPosition = parentT == null ? value : parentT.InverseTransformPoint(value); }
        }
        public Quaternion rotation
        {
            get { return parentT == null ? localRotation : parentT.rotation * localRotation; }
            set { localRotation = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
        }
        public Vector3 lossyScale
        {
            get { return parentT == null ? localScale : Vector3.Scale(parentT.lossyScale, localScale); }
        }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
        public Vector3 up { get { return rotation * Vector3.up; } set { rotation = Quaternion.FromToRotation(Vector3.up, value); } }
        public Vector3 right { get { return rotation * Vector3.right; } }
        public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 local = localPosition + localRotation * Vector3.Scale(localScale, p);
            return parentT == null ? local : parentT.TransformPoint(local);
        }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            if (parentT != null) p = parentT.InverseTransformPoint(p);
            Vector3 v = Quaternion.Inverse(localRotation) * (p - localPosition);
            return new Vector3(Div(v.x, localScale.x), Div(v.y, localScale.y), Div(v.z, localScale.z));
        }
        public Vector3 TransformDirection(Vector3 d) { return rotation * d; }
        public Vector3 InverseTransformDirection(Vector3 d) { return Quaternion.Inverse(rotation) * d; }

        public void LookAt(Transform target, Vector3 worldUp) { LookAt(target.position, worldUp); }
        public void LookAt(Vector3 worldPosition) { LookAt(worldPosition, Vector3.up); }
        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            Vector3 dir = worldPosition - position;
            if (dir != Vector3.zero) rotation = Quaternion.LookRotation(dir, worldUp);
        }
        public void Rotate(Vector3 eulers) { localRotation = localRotation * Quaternion.Euler(eulers); }
    }

    public sealed class RectTransform : Transform
    {
        public Vector2 anchorMin { get; set; }
        /// <summary>
        /// These defaults put the anchors at the corners, stretched over the parent. Unity gives a
        /// new RectTransform both anchors at the centre (0.5, 0.5).
        /// </summary>
        public Vector2 anchorMax { get; set; } = Vector2.one;
        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);
        /// <summary>
        /// offsetMin and offsetMax are plain stored values here, with no link to sizeDelta or the
        /// anchors. In Unity, setting one of them changes the others.
        /// </summary>
        public Vector2 offsetMin { get; set; }
        public Vector2 offsetMax { get; set; }
        /// <summary>
        /// rect is built from sizeDelta alone and centred on the origin. In Unity its size also
        /// depends on the anchors and the parent's rect, so the two agree only when both anchors
        /// coincide and the pivot is at the centre.
        /// </summary>
        public Rect rect { get { return new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y); } }
    }

    /// <summary>The host's side of the stand-in: scenes, assets, the frame loop.</summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly HashSet<Object> pendingDestroy = new HashSet<Object>();
        internal static readonly List<Behaviour> pendingStart = new List<Behaviour>();
        static readonly HashSet<Behaviour> awake = new HashSet<Behaviour>();
        static readonly Dictionary<(Type, string), MethodInfo> methodCache = new Dictionary<(Type, string), MethodInfo>();
        static readonly Dictionary<int, string> sceneNames = new Dictionary<int, string>();
        static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
        internal static bool loading;
        internal static object pendingScene;
        static float fixedTime;

        /// <summary>While true, new GameObjects are assets (prefabs): not in the scene, no messages.</summary>
        public static bool MakingAssets { get; set; }
        public static string SceneName { get; private set; }
        public static int SceneIndex { get; private set; } = -1;
        public static Action<string> Log = Console.WriteLine;
        public static float FrameTime = 1f / 60f;
        /// <summary>Every live scene object, in creation order.</summary>
        public static IEnumerable<GameObject> Objects { get { return objects.Where(o => !o.destroyed); } }

        public static void RegisterScene(int index, string name, Action build)
        {
            sceneNames[index] = name;
            sceneBuilders[name] = build;
        }

        /// <summary>Unloads the scene (all but DontDestroyOnLoad objects) and builds the named one now.</summary>
        public static void LoadScene(object scene)
        {
            string name = scene is int i ? sceneNames[i] : (string)scene;
            if (!sceneBuilders.ContainsKey(name)) { Debug.LogError("Scene '" + name + "' couldn't be loaded"); return; }
            foreach (GameObject go in Roots().ToList())
                if (!go.keepOnLoad) DestroyNow(go);
            SceneName = name;
            SceneIndex = sceneNames.First(p => p.Value == name).Key;
            Log("[scene] " + name);
            int first = objects.Count;
            loading = true;
            try { sceneBuilders[name](); }
            finally { loading = false; }
            foreach (GameObject go in objects.Skip(first).ToList())
                if (go.transform.parent == null) Awake(go);
        }

        public static IEnumerable<GameObject> Roots() { return objects.Where(o => !o.destroyed && o.transform.parent == null).ToList(); }

        /// <summary>Runs one frame: fixed steps, Start, Update, coroutines, LateUpdate, destroys, scene switch.</summary>
        public static void Step()
        {
            Time.frameCount++;
            Time.unscaledDeltaTime = FrameTime;
            Time.unscaledTime += FrameTime;
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.time += Time.deltaTime;
            Input.BeginFrame();
            while (fixedTime + Time.fixedDeltaTime <= Time.time + 1e-6f)
            {
                RunStarts();
                Broadcast("FixedUpdate");
                Physics.Step(Time.fixedDeltaTime);
                fixedTime += Time.fixedDeltaTime;
            }
            RunStarts();
            Broadcast("Update");
            foreach (Coroutine co in coroutines.ToList()) if (!co.done) Advance(co);
            coroutines.RemoveAll(c => c.done);
            Broadcast("LateUpdate");
            foreach (Object o in pendingDestroy.Where(o => o.destroyAt <= Time.time + 1e-6f).ToList())
            {
                pendingDestroy.Remove(o);
                DestroyNow(o);
            }
            Input.EndFrame();
            if (pendingScene != null)
            {
                object s = pendingScene;
                pendingScene = null;
                LoadScene(s);
            }
        }

        public static void Quit()
        {
            foreach (GameObject go in objects.ToList()) if (!go.destroyed) foreach (Component c in go.components.ToList()) if (c is MonoBehaviour mb) Call(mb, "OnApplicationQuit");
        }

        static void RunStarts()
        {
            Func<Behaviour, bool> ready = b => !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;
            for (int guard = 0; guard < 100 && pendingStart.Any(ready); guard++)
            {
                foreach (Behaviour b in pendingStart.Where(ready).ToList())
                {
                    pendingStart.Remove(b);
                    Call(b, "Start");
                }
            }
            pendingStart.RemoveAll(b => b.destroyed);
        }

        static void Broadcast(string message)
        {
            foreach (GameObject go in objects.ToList())
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                foreach (Component c in go.components.ToList())
                {
                    if (c is Behaviour b && b.enabled && !b.destroyed && awake.Contains(b) && !pendingStart.Contains(b) && go.activeInHierarchy)
                    {
                        MethodInfo m = FindMethod(c.GetType(), message);
                        if (m != null) Invoke(c, m, null);
                    }
                }
            }
        }

        internal static void Awake(GameObject go)
        {
            if (go.isAsset || !go.activeInHierarchy) return;
            var all = new List<GameObject>();
            Walk(go.transform, g => all.Add(g));
            foreach (GameObject g in all)
                if (g.activeInHierarchy)
                    foreach (Component c in g.components.ToList()) AwakeComponent(c);
        }

        internal static void AwakeComponent(Component c)
        {
            if (!(c is Behaviour b) || awake.Contains(b) || c.destroyed) return;
            awake.Add(b);
            if (b is MonoBehaviour || FindMethod(b.GetType(), "Start") != null) pendingStart.Add(b);
            Call(b, "Awake");
            if (b.enabled) Call(b, "OnEnable");
        }

        internal static void Deactivated(GameObject go)
        {
            Walk(go.transform, g =>
            {
                foreach (Coroutine co in coroutines) if (co.owner != null && co.owner.gameObject == g) co.done = true;
                foreach (Component c in g.components) if (c is Behaviour b && b.enabled && awake.Contains(b)) Call(b, "OnDisable");
            });
        }

        internal static void Walk(Transform t, Action<GameObject> action)
        {
            action(t.gameObject);
            foreach (Transform c in t.children.ToList()) Walk(c, action);
        }

        /// <summary>
        /// A Transform passed here falls to the last branch and is only flagged as destroyed,
        /// staying on its object. Unity refuses to destroy a Transform and logs an error instead.
        /// </summary>
        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed) return;
            if (obj is GameObject go)
            {
                var all = new List<GameObject>();
                Walk(go.transform, g => all.Add(g));
                // Only OnDestroy is sent here, both for a whole object and for a single behaviour
                // further down. Unity first sends OnDisable to each enabled behaviour on an active
                // object and then sends OnDestroy.
                foreach (GameObject g in all)
                    foreach (Component c in g.components.ToList())
                        if (c is Behaviour b && awake.Contains(b)) Call(b, "OnDestroy");
                foreach (GameObject g in all)
                {
                    foreach (Component c in g.components) { c.destroyed = true; if (c is Behaviour b) { awake.Remove(b); pendingStart.Remove(b); } }
                    foreach (Coroutine co in coroutines) if (co.owner != null && co.owner.gameObject == g) co.done = true;
                    g.destroyed = true;
                    objects.Remove(g);
                }
                go.transform.parent?.children.Remove(go.transform);
            }
            else if (obj is Component comp && !(comp is Transform))
            {
                if (comp is Behaviour b && awake.Contains(b)) Call(b, "OnDestroy");
                comp.destroyed = true;
                comp.gameObject.components.Remove(comp);
                if (comp is Behaviour b2) { awake.Remove(b2); pendingStart.Remove(b2); }
                foreach (Coroutine co in coroutines) if (co.owner == comp) co.done = true;
            }
            else obj.destroyed = true;
        }

        internal static void MakeRect(GameObject go)
        {
            if (go.transform is RectTransform) return;
            Transform old = go.transform;
            var rt = new RectTransform { localPosition = old.localPosition, localRotation = old.localRotation, localScale = old.localScale };
            rt.gameObject = go;
            Transform p = old.parent;
            int index = p == null ? -1 : p.children.IndexOf(old);
            go.components[0] = rt;
            if (p != null) { p.children[index] = rt; typeof(Transform).GetField("parentT", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(rt, p); }
            foreach (Transform c in old.children.ToList()) { rt.children.Add(c); typeof(Transform).GetField("parentT", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(c, rt); }
        }

        internal static void Advance(Coroutine co)
        {
            if (co.done) return;
            if (co.waitFor != null && !co.waitFor.done) return;
            if (co.waitUntil >= 0 && Time.time + 1e-6f < co.waitUntil) return;
            if (co.owner == null || co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) { co.done = true; return; }
            co.waitFor = null;
            co.waitUntil = -1f;
            bool more;
            try { more = co.routine.MoveNext(); }
            catch (Exception e) { co.done = true; Report(e); return; }
            if (!more) { co.done = true; return; }
            object y = co.routine.Current;
            if (y is WaitForSeconds w) co.waitUntil = Time.time + w.seconds;
            else if (y is Coroutine other) co.waitFor = other;
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (methodCache.TryGetValue((type, name), out MethodInfo found)) return found;
            MethodInfo m = null;
            for (Type t = type; t != null && t != typeof(Object) && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                     .FirstOrDefault(x => x.Name == name && !x.IsGenericMethod);
            methodCache[(type, name)] = m;
            return m;
        }

        internal static void Call(Component c, string message)
        {
            MethodInfo m = FindMethod(c.GetType(), message);
            if (m != null && m.GetParameters().Length == 0) Invoke(c, m, null);
        }

        /// <summary>Sends a message with one argument to every enabled behaviour on the object.</summary>
        public static void Send(GameObject go, string message, object arg)
        {
            foreach (Component c in go.components.ToList())
            {
                if (!(c is Behaviour b) || !b.enabled || !awake.Contains(b)) continue;
                MethodInfo m = FindMethod(c.GetType(), message);
                if (m != null && m.GetParameters().Length == 1) Invoke(c, m, new[] { arg });
            }
        }

        internal static void Invoke(Component c, MethodInfo m, object[] args)
        {
            try
            {
                object r = m.Invoke(c, args);
                if (r is IEnumerator e && c is MonoBehaviour mb && m.Name == "Start") mb.StartCoroutine(e);
            }
            catch (TargetInvocationException e) { Report(e.InnerException); }
        }

        static void Report(Exception e)
        {
            Log(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
            if (ThrowOnError) throw new Exception("Unhandled exception in game code", e);
        }
        /// <summary>Tests set this so that an exception inside game code fails them.</summary>
        public static bool ThrowOnError { get; set; }

        internal static Object Clone(Object original, Transform parent, Vector3? position, Quaternion? rotation)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            bool wasLoading = loading;
            loading = true;
            GameObject copy;
            try { copy = CopyTree(source, map); }
            finally { loading = wasLoading; }
            copy.name = source.name + "(Clone)";
            foreach (var pair in map.ToList()) if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, map);
            if (parent != null) copy.transform.SetParent(parent, position.HasValue);
            if (position.HasValue) { copy.transform.position = position.Value; copy.transform.rotation = rotation.Value; }
            else if (parent != null) { copy.transform.localPosition = source.transform.localPosition; copy.transform.localRotation = source.transform.localRotation; }
            if (!MakingAssets && !wasLoading) Awake(copy);
            return original is GameObject ? copy : map[original];
        }

        static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name, src.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
            go.tag = src.tag; go.layer = src.layer;
            go.SetActive(src.activeSelf);
            map[src] = go;
            map[src.transform] = go.transform;
            go.transform.localPosition = src.transform.localPosition;
            go.transform.localRotation = src.transform.localRotation;
            go.transform.localScale = src.transform.localScale;
            if (src.transform is RectTransform sr)
            {
                var dr = (RectTransform)go.transform;
                dr.anchorMin = sr.anchorMin; dr.anchorMax = sr.anchorMax; dr.sizeDelta = sr.sizeDelta;
            }
            foreach (Component c in src.components.Skip(1))
            {
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.gameObject = go;
                go.components.Add(n);
                map[c] = n;
            }
            foreach (Transform child in src.transform.children)
                CopyTree(child.gameObject, map).transform.SetParent(go.transform, false);
            return go;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            if (from is Behaviour fb) SetEnabledQuietly((Behaviour)to, fb.enabled);
            for (Type t = from.GetType(); t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                bool user = !t.Namespace?.StartsWith("UnityEngine") ?? true;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (user && !Serialized(f)) continue;
                    f.SetValue(to, Remap(f.GetValue(from), map));
                }
            }
        }

        static bool Serialized(FieldInfo f)
        {
            if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
            if (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) return true;
            return false;
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out Object m) ? m : o;
            if (value is Array a && !a.GetType().GetElementType().IsValueType)
            {
                var copy = (Array)a.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
                return copy;
            }
            if (value is Array av) return av.Clone();
            if (value is IList list && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(Remap(item, map));
                return copy;
            }
            // Any other reference value, such as an instance of a plain serializable class, ends
            // up shared between the original and the copy. Unity's Instantiate gives the copy its
            // own serialized copy of such fields.
            return value;
        }

        static void SetEnabledQuietly(Behaviour b, bool value)
        {
            typeof(Behaviour).GetField("isEnabled", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(b, value);
        }

        /// <summary>Clears every object, coroutine and clock, for a fresh start (tests).</summary>
        public static void Reset()
        {
            foreach (GameObject go in Roots().ToList()) DestroyNow(go);
            objects.Clear(); coroutines.Clear(); pendingDestroy.Clear(); pendingStart.Clear(); awake.Clear();
            pendingScene = null; fixedTime = 0; MakingAssets = false;
            Time.Reset();
            Input.Clear();
            Physics.Reset();
        }
    }
}
