// Plain stand-in for Unity's runtime services, written for this project: time, input fed by the host,
// logging, scene loading, resources, and components (camera, renderers, audio, animator, particles,
// navigation) that only record what they are told.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class SerializeField : Attribute { }
    public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class TextAreaAttribute : Attribute { public TextAreaAttribute(int minLines, int maxLines) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; internal set; }
        internal static void Reset() { time = deltaTime = unscaledDeltaTime = unscaledTime = 0; timeScale = 1; frameCount = 0; }
    }

    public enum KeyCode
    {
        None, Return, Space, Minus,
        A, C, D, E, F, O, P, S, W,
        Keypad0, Keypad1, Keypad2, Keypad3,
        KeypadPlus, KeypadMinus, KeypadEnter, RightArrow, LeftArrow,
        UpArrow, DownArrow, Escape, Backspace,
    }

    /// <summary>Reads what the host holds this frame (Input.Hold), like the keyboard and input axes. A connected
    /// pad reads as a joystick: its buttons are keys, its D-pad and left stick move the Horizontal and Vertical
    /// axes, Start holds Pause, B holds Cancel, A is Submit.</summary>
    public static class Input
    {
        const float StickDeadZone = 0.5f;
        static HashSet<KeyCode> held = new HashSet<KeyCode>(), previous = new HashSet<KeyCode>(), next = new HashSet<KeyCode>();
        static Dictionary<string, float> axes = new Dictionary<string, float>(), nextAxes = new Dictionary<string, float>();
        static HashSet<string> padButtons = new HashSet<string>(), previousPadButtons = new HashSet<string>();

        /// <summary>The host: these keys and axes are held from the next frame on.</summary>
        public static void Hold(IEnumerable<KeyCode> keys, IDictionary<string, float> axisValues)
        {
            next = new HashSet<KeyCode>(keys);
            nextAxes = new Dictionary<string, float>(axisValues);
        }
        internal static void BeginFrame()
        {
            held = next;
            axes = nextAxes;
            padButtons = new HashSet<string>();
            foreach (XInputDotNetPure.PlayerIndex pad in Enum.GetValues(typeof(XInputDotNetPure.PlayerIndex)))
            {
                XInputDotNetPure.GamePadButtons b = XInputDotNetPure.GamePad.GetState(pad).Buttons;
                var pressed = new[] { ("A", b.A), ("B", b.B), ("X", b.X), ("Y", b.Y), ("Back", b.Back), ("Start", b.Start), ("LeftStick", b.LeftStick),
                    ("RightStick", b.RightStick), ("LeftShoulder", b.LeftShoulder), ("RightShoulder", b.RightShoulder) };
                foreach (var button in pressed)
                    if (button.Item2 == XInputDotNetPure.ButtonState.Pressed) padButtons.Add(pad + ":" + button.Item1);
            }
        }
        internal static void EndFrame() { previous = held; previousPadButtons = padButtons; }
        internal static void Clear()
        {
            held.Clear(); previous.Clear(); next = new HashSet<KeyCode>(); axes.Clear(); nextAxes = new Dictionary<string, float>();
            padButtons.Clear(); previousPadButtons.Clear();
        }

        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return held.Contains(key) && !previous.Contains(key); }
        public static bool anyKeyDown { get { return held.Any(k => !previous.Contains(k)) || padButtons.Any(b => !previousPadButtons.Contains(b)); } }
        public static float GetAxisRaw(string axisName)
        {
            switch (axisName)
            {
                case "Pause": return HeldAxis(axisName, KeyCode.Escape, "Start");
                case "Cancel": return HeldAxis(axisName, KeyCode.Backspace, "B");
                case "Horizontal": return Direction(KeyCode.LeftArrow, KeyCode.RightArrow, s => s.DPad.Left, s => s.DPad.Right, s => s.ThumbSticks.Left.X);
                case "Vertical": return Direction(KeyCode.DownArrow, KeyCode.UpArrow, s => s.DPad.Down, s => s.DPad.Up, s => s.ThumbSticks.Left.Y);
            }
            // An axis the host never set reads 0 here; Unity throws an ArgumentException for an
            // axis not defined in the input settings.
            return axes.TryGetValue(axisName, out float v) ? v : 0f;
        }

        /// <summary>Submit's button went down this frame: Return, keypad Enter, Space, or A on any pad.</summary>
        internal static bool SubmitDown
        {
            get { return GetKeyDown(KeyCode.Return) || GetKeyDown(KeyCode.KeypadEnter) || GetKeyDown(KeyCode.Space) || padButtons.Any(b => b.EndsWith(":A") && !previousPadButtons.Contains(b)); }
        }

        static float HeldAxis(string axisName, KeyCode key, string padButton)
        {
            bool pad = padButtons.Any(b => b.EndsWith(":" + padButton));
            return GetKey(key) || pad ? 1f : axes.TryGetValue(axisName, out float v) ? v : 0f;
        }

        static float Direction(KeyCode negative, KeyCode positive, Func<XInputDotNetPure.GamePadState, XInputDotNetPure.ButtonState> padNegative,
            Func<XInputDotNetPure.GamePadState, XInputDotNetPure.ButtonState> padPositive, Func<XInputDotNetPure.GamePadState, float> stick)
        {
            if (GetKey(negative) != GetKey(positive)) return GetKey(positive) ? 1f : -1f;
            foreach (XInputDotNetPure.PlayerIndex pad in Enum.GetValues(typeof(XInputDotNetPure.PlayerIndex)))
            {
                XInputDotNetPure.GamePadState s = XInputDotNetPure.GamePad.GetState(pad);
                if (!s.IsConnected) continue;
                if (padNegative(s) != padPositive(s)) return padPositive(s) == XInputDotNetPure.ButtonState.Pressed ? 1f : -1f;
                if (Mathf.Abs(stick(s)) > StickDeadZone) return stick(s);
            }
            return 0f;
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Engine.Log(message == null ? "Null" : message.ToString()); }
        public static void LogWarning(object message) { Engine.Log("Warning: " + message); }
        public static void LogError(object message) { Engine.Log("Error: " + message); }
        /// <summary>
        /// Draws nothing; Unity draws the line in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
    }

    public static class Application
    {
        public static int loadedLevel { get { return Engine.SceneIndex; } }
        public static void LoadLevel(int index) { Engine.pendingScene = index; }
        public static void LoadLevel(string name) { Engine.pendingScene = name; }
    }

    /// <summary>Returns what the host registered under a path (Resources.Add).</summary>
    public static class Resources
    {
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        public static void Add(string path, Object asset) { assets[path] = asset; }
        public static Object Load(string path) { return assets.TryGetValue(path, out Object o) ? o : null; }
        public static Object Load(string path, Type systemTypeInstance)
        {
            Object o = Load(path);
            return systemTypeInstance.IsInstanceOfType(o) ? o : null;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed defaults the host may set; Unity reports the real screen or window size.
        /// </summary>
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;
    }

    public enum CursorLockMode { None, Locked }
    public static class Cursor
    {
        /// <summary>
        /// Only stored; setting these changes no real cursor, unlike Unity.
        /// </summary>
        public static bool visible { get; set; } = true;
        public static CursorLockMode lockState { get; set; }
    }

    public static class Gizmos
    {
        public static Color color { get; set; }
        /// <summary>
        /// Both draw nothing here; Unity draws them in the Scene view.
        /// </summary>
        public static void DrawWireSphere(Vector3 center, float radius) { }
        public static void DrawWireMesh(Mesh mesh, Vector3 position, Quaternion rotation, Vector3 scale) { }
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask mask) { return mask.value; }
        public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }
    }

    public struct Rect
    {
        public float x, y, width, height;
        public float yMin { get { return y; } }
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
        public override string ToString() { return "(x:" + x + ", y:" + y + ", width:" + width + ", height:" + height + ")"; }
    }

    public class Sprite : Object { }
    public class Mesh : Object { }
    public class AudioClip : Object { }

    public class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        internal Renderer owner;
        public Material() { }
        public Material(Material source) { name = source.name; foreach (var p in source.colors) colors[p.Key] = p.Value; }
        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public void SetColor(string propertyName, Color value) { colors[propertyName] = value; }
        public Color GetColor(string propertyName) { return colors.TryGetValue(propertyName, out Color c) ? c : Color.white; }
    }

    public static class RenderSettings
    {
        public static Material skybox { get; set; } = new Material();
    }

    public class Renderer : Component
    {
        Material[] mats = { new Material() };
        // As in Unity, material gives this renderer its own copy of the shared material the first time it is read.
        public Material material
        {
            get
            {
                if (mats.Length > 0 && mats[0] != null && mats[0].owner != this) mats[0] = new Material(mats[0]) { owner = this };
                return mats.Length > 0 ? mats[0] : null;
            }
            set { if (mats.Length == 0) mats = new Material[1]; mats[0] = value; }
        }
        /// <summary>
        /// Returns the shared array itself, with no per-renderer copies; Unity's getter gives a new
        /// array of this renderer's own material copies.
        /// </summary>
        public Material[] materials { get { return mats; } set { mats = value; } }
    }
    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
    }

    public static class AudioListener
    {
        public static float volume { get; set; } = 1f;
    }

    public sealed class Camera : Behaviour
    {
        public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
    }

    public class CanvasGroup : Component
    {
        public float alpha { get; set; } = 1f;
    }

    /// <summary>Records what it is told to play; nothing is heard.</summary>
    public sealed class AudioSource : Behaviour
    {
        public static readonly List<string> Played = new List<string>();
        public AudioClip clip { get; set; }
        /// <summary>
        /// Stays true after Play until Pause is called; in Unity it turns false when the clip
        /// finishes.
        /// </summary>
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; Played.Add(clip?.name); }
        public void Pause() { isPlaying = false; }
        public void UnPause() { isPlaying = true; }
        public void PlayOneShot(AudioClip c, float volumeScale) { Played.Add(c?.name); }
        public static void PlayClipAtPoint(AudioClip c, Vector3 position) { Played.Add(c?.name); }
    }

    public enum AvatarIKGoal { RightHand }

    /// <summary>Keeps the parameters it is given; plays no animation.</summary>
    public sealed class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        public bool logWarnings { get; set; } = true;
        public void SetBool(string name, bool value) { parameters[name] = value; }
        public void SetFloat(string name, float value) { parameters[name] = value; }
        public void SetInteger(string name, int value) { parameters[name] = value; }
        /// <summary>
        /// The trigger stays set until overwritten; Unity consumes a trigger when a transition uses
        /// it.
        /// </summary>
        public void SetTrigger(string name) { parameters[name] = true; }
        public bool GetBool(string name) { return parameters.TryGetValue(name, out object v) && v is bool b && b; }
        public float GetFloat(string name) { return parameters.TryGetValue(name, out object v) && v is float f ? f : 0f; }
        public int GetInteger(string name) { return parameters.TryGetValue(name, out object v) && v is int i ? i : 0; }
        readonly Dictionary<(AvatarIKGoal, string), object> ik = new Dictionary<(AvatarIKGoal, string), object>();
        public void SetIKPositionWeight(AvatarIKGoal goal, float value) { ik[(goal, "pw")] = value; }
        public void SetIKPosition(AvatarIKGoal goal, Vector3 goalPosition) { ik[(goal, "p")] = goalPosition; }
        public void SetIKRotationWeight(AvatarIKGoal goal, float value) { ik[(goal, "rw")] = value; }
        public void SetIKRotation(AvatarIKGoal goal, Quaternion goalRotation) { ik[(goal, "r")] = goalRotation; }
        public float GetIKPositionWeight(AvatarIKGoal goal) { return ik.TryGetValue((goal, "pw"), out object v) ? (float)v : 0f; }
        public Vector3 GetIKPosition(AvatarIKGoal goal) { return ik.TryGetValue((goal, "p"), out object v) ? (Vector3)v : Vector3.zero; }
        public Quaternion GetIKRotation(AvatarIKGoal goal) { return ik.TryGetValue((goal, "r"), out object v) ? (Quaternion)v : Quaternion.identity; }
    }

    public struct Particle
    {
    }

    public sealed class ParticleSystem : Component
    {
        public struct MinMaxCurve
        {
            public float constantMax;
            public MinMaxCurve(float constant) { constantMax = constant; }
        }
        public struct EmissionModule
        {
            internal ParticleSystem system;
            public MinMaxCurve rate { get { return system.rate; } set { system.rate = value; } }
        }
        MinMaxCurve rate = new MinMaxCurve(10f);
        public EmissionModule emission { get { return new EmissionModule { system = this }; } }
        public Vector3 startRotation3D { get; set; }
    }

    /// <summary>Walks its object straight toward the destination at its speed; no navigation mesh.</summary>
    public sealed class NavMeshAgent : Behaviour
    {
        public float speed { get; set; } = 3.5f;
        public Vector3 destination { get; set; }
        bool hasPath;
        public bool SetDestination(Vector3 target) { destination = target; hasPath = true; return true; }
        void Update()
        {
            // Moves at constant speed with no acceleration or turning, unlike Unity's agent.
            if (hasPath) transform.position = Vector3.MoveTowards(transform.position, destination, speed * Time.deltaTime);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) { Engine.pendingScene = sceneName; }
        public static void LoadScene(int sceneBuildIndex) { Engine.pendingScene = sceneBuildIndex; }
    }
}
