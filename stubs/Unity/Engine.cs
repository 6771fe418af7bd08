// Stand-in for the Unity engine's player loop and services: frames and game time, input, the camera,
// physics raycasts, audio, resources, the application and the log. Host is the side that the host
// program (example/) drives; there is no renderer, so nothing is drawn.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Host
    {
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Object> toDestroy = new List<Object>();
        static float fixedTime;

        /// <summary>While true, Awake and OnEnable wait, as while Unity loads a scene.</summary>
        public static bool Loading { get; private set; }
        public static bool QuitRequested { get; internal set; }
        /// <summary>Every exception that a script threw and the engine logged.</summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();

        /// <summary>Forgets the scene, the input and game time, for a new start in the same process.</summary>
        public static void Reset()
        {
            foreach (GameObject go in GameObject.all) go.destroyed = true;
            GameObject.all.Clear();
            coroutines.Clear();
            toDestroy.Clear();
            Exceptions.Clear();
            Time.time = fixedTime = 0;
            Time.frameCount = 0;
            QuitRequested = false;
            Input.Set(Vector3.zero, false);
            Input.touches = new Touch[0];
            Input.SetKeys();
            Input.Advance();
            PlayerPrefs.Load();
        }

        public static void BeginLoad() => Loading = true;

        /// <summary>The scene's root objects, in the order they were made.</summary>
        public static IEnumerable<GameObject> Roots => GameObject.all.Where(g => g.transform.parent == null).ToList();

        /// <summary>Ends the scene's loading: Awake and OnEnable of every active component.</summary>
        public static void EndLoad()
        {
            Loading = false;
            foreach (GameObject go in GameObject.all.ToList().Where(g => g.activeInHierarchy))
                foreach (Behaviour behaviour in go.components.OfType<Behaviour>().ToList())
                    if (!behaviour.awoken && go.activeInHierarchy) Lifecycle.Awaken(behaviour);
        }

        static IEnumerable<Behaviour> Running() => GameObject.all.ToList()
            .SelectMany(g => g.components.OfType<Behaviour>().ToList())
            .Where(b => !b.dead && b.enabled && b.gameObject.activeInHierarchy);

        /// <summary>One frame: Start, the fixed steps due, Update, the coroutines due, then the destroys.</summary>
        public static void Frame(float deltaTime)
        {
            Input.Advance();
            Time.frameCount++;
            Time.deltaTime = deltaTime;
            float frameTime = Time.time + deltaTime;
            StartNew();
            while (fixedTime + Time.fixedDeltaTime <= frameTime + 1e-5f)
            {
                Time.time = fixedTime += Time.fixedDeltaTime;
                foreach (Behaviour b in Running().Where(b => b.started)) Lifecycle.Call(b, "FixedUpdate");
            }
            Time.time = frameTime;
            foreach (Behaviour b in Running().Where(b => b.started)) Lifecycle.Call(b, "Update");
            foreach (Coroutine c in coroutines.ToList())
                if (!c.done && coroutines.Contains(c) && c.resumeAt <= Time.time + 1e-5f) c.Step();
            coroutines.RemoveAll(c => c.done);
            foreach (Object o in toDestroy.ToList()) DestroyNow(o);
            toDestroy.Clear();
        }

        static void StartNew()
        {
            for (int round = 0; round < 10; round++)
            {
                var fresh = Running().Where(b => !b.started).ToList();
                if (fresh.Count == 0) return;
                foreach (Behaviour b in fresh)
                {
                    if (b.started || !b.enabled || !b.gameObject.activeInHierarchy) continue;
                    b.started = true;
                    Lifecycle.Call(b, "Start");
                }
            }
        }

        static void DestroyNow(Object o)
        {
            if (!o) return;
            GameObject go = o as GameObject;
            if (go == null) { o.destroyed = true; return; }
            foreach (Transform child in go.transform) DestroyNow(child.gameObject);
            bool wasActive = go.activeInHierarchy;
            go.transform.SetParent(null, false);
            foreach (Behaviour b in go.components.OfType<Behaviour>())
            {
                coroutines.RemoveAll(c => c.owner == b);
                if (wasActive && b.awoken && b.enabled) Lifecycle.Call(b, "OnDisable");
                if (b.awoken) Lifecycle.Call(b, "OnDestroy");
            }
            go.destroyed = true;
            GameObject.all.Remove(go);
        }

        /// <summary>Quits as the player does: OnApplicationQuit everywhere, then the preferences are written.</summary>
        public static void Quit()
        {
            foreach (Behaviour b in GameObject.all.SelectMany(g => g.components.OfType<Behaviour>()).ToList())
                if (b.awoken) Lifecycle.Call(b, "OnApplicationQuit");
            PlayerPrefs.Save();
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float fixedDeltaTime => 0.02f;
        public static int frameCount { get; internal set; }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public TouchPhase phase;
    }

    public enum KeyCode { None, UpArrow, DownArrow }

    public static class Input
    {
        static Vector3 mouse, previousMouse, nextMouse;
        static bool pressed, wasPressed, nextPressed;
        internal static Touch[] touches = new Touch[0];

        public static Vector3 mousePosition => mouse;
        public static bool GetMouseButton(int button) => button == 0 && pressed;
        public static bool GetMouseButtonDown(int button) => button == 0 && pressed && !wasPressed;
        public static bool GetMouseButtonUp(int button) => button == 0 && !pressed && wasPressed;

        /// <summary>"Mouse X" and "Mouse Y": the mouse's movement this frame, at Unity's sensitivity of 0.1.</summary>
        public static float GetAxis(string axisName) =>
            axisName == "Mouse X" ? (mouse.x - previousMouse.x) * 0.1f : axisName == "Mouse Y" ? (mouse.y - previousMouse.y) * 0.1f : 0;

        public static int touchCount => touches.Length;
        public static Touch GetTouch(int index) => touches[index];
        static KeyCode[] keys = new KeyCode[0], nextKeys = new KeyCode[0];
        public static bool GetKey(KeyCode key) => Array.IndexOf(keys, key) >= 0;

        /// <summary>The host's side: the keys held in the next frame.</summary>
        public static void SetKeys(params KeyCode[] held) => nextKeys = held;

        /// <summary>The host's side: where the mouse is (in pixels, z 0 as in Unity) and whether button 0 is held in the next frame.</summary>
        public static void Set(Vector3 position, bool buttonHeld)
        {
            nextMouse = new Vector3(position.x, position.y, 0);
            nextPressed = buttonHeld;
        }

        /// <summary>The host's side: the touches of the next frame.</summary>
        public static void SetTouches(params Touch[] next) => touches = next;

        internal static void Advance()
        {
            previousMouse = mouse;
            wasPressed = pressed;
            mouse = nextMouse;
            pressed = nextPressed;
            keys = nextKeys;
        }
    }

    public static class Screen
    {
        public static int width => 1080;
        public static int height => 1920;
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;

        /// <summary>The active, enabled camera tagged MainCamera.</summary>
        public static Camera main => (Camera)Object.FindObjectsOfType(typeof(Camera)).FirstOrDefault(c => ((Camera)c).tag == "MainCamera");

        float tanHalf => (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
        float aspect => (float)Screen.width / Screen.height;

        public Ray ScreenPointToRay(Vector3 point)
        {
            float x = (point.x / Screen.width * 2 - 1) * tanHalf * aspect, y = (point.y / Screen.height * 2 - 1) * tanHalf;
            return new Ray(transform.position, transform.rotation * new Vector3(x, y, 1));
        }

        /// <summary>Pixels from the bottom left, and the distance in front of the camera as z.</summary>
        public Vector3 WorldToScreenPoint(Vector3 point)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (point - transform.position);
            return new Vector3((local.x / (local.z * tanHalf * aspect) + 1) / 2 * Screen.width,
                (local.y / (local.z * tanHalf) + 1) / 2 * Screen.height, local.z);
        }
    }

    public static class Physics
    {
        /// <summary>The nearest active collider whose bounds the ray meets.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = default;
            bool hit = false;
            foreach (Collider c in Object.FindObjectsOfType(typeof(Collider)))
            {
                if (c.bounds.IntersectRay(ray, out float distance) && (!hit || distance < hitInfo.distance))
                {
                    hitInfo = new RaycastHit { collider = c, distance = distance };
                    hit = true;
                }
            }
            return hit;
        }
    }

    public abstract class Collider : Behaviour
    {
        public abstract Bounds bounds { get; }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        public override Bounds bounds
        {
            get
            {
                Vector3 s = Vector3.Scale(transform.lossyScale, size);
                return new Bounds(transform.TransformPoint(center), new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)));
            }
        }
    }

    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    public class Rigidbody : Component
    {
        public float maxAngularVelocity = 7;
        public Vector3 angularVelocity;

        /// <summary>Adds a torque about the body's own axes to its spin (unit mass and inertia), up to maxAngularVelocity.</summary>
        public void AddRelativeTorque(Vector3 torque, ForceMode mode)
        {
            angularVelocity = angularVelocity + transform.rotation * torque;
            if (angularVelocity.magnitude > maxAngularVelocity) angularVelocity = angularVelocity.normalized * maxAngularVelocity;
        }
    }

    public class Material
    {
        public Color color = Color.white;
        readonly Dictionary<int, float> floats = new Dictionary<int, float>();
        public void SetFloat(int nameID, float value) => floats[nameID] = value;
        public float GetFloat(int nameID) => floats.TryGetValue(nameID, out float value) ? value : 0;
    }

    public class Renderer : Component
    {
        Material own;
        public Material material { get => own ??= new Material(); set => own = value; }
    }

    public class MeshRenderer : Renderer { }

    public class Light : Behaviour
    {
        public Color color = Color.white;
    }

    public static class Shader
    {
        static readonly Dictionary<string, int> ids = new Dictionary<string, int>();
        public static int PropertyToID(string name) => ids.TryGetValue(name, out int id) ? id : ids[name] = ids.Count + 1;
    }

    public class Canvas : Behaviour { }

    /// <summary>There is no sound device: playing only marks the source as playing.</summary>
    public class AudioSource : Behaviour
    {
        public float time;
        public bool isPlaying { get; private set; }
        public int timesPlayed { get; private set; }

        public void Play()
        {
            isPlaying = true;
            timesPlayed++;
        }

        public void Stop()
        {
            isPlaying = false;
            time = 0;
        }
    }

    /// <summary>Art is a blank placeholder: a sprite is its name.</summary>
    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    public class TextAsset : Object
    {
        public string text { get; }
        public TextAsset(string text) { this.text = text; }
    }

    public static class Resources
    {
        /// <summary>Reads Resources/&lt;path&gt;.json or .txt beside the program.</summary>
        public static T Load<T>(string path) where T : Object
        {
            string basePath = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            string file = new[] { ".json", ".txt", "" }.Select(e => basePath + e).FirstOrDefault(File.Exists);
            if (file == null || typeof(T) != typeof(TextAsset)) return null;
            return (T)(Object)new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
        }
    }

    public static class Application
    {
        public static void Quit() => Host.QuitRequested = true;
    }

    public static class QualitySettings
    {
        static int level = 1;
        public static void SetQualityLevel(int index) => level = index;
        /// <summary>Quality level 0 draws without anti-aliasing; the higher ones with 2 samples.</summary>
        public static int antiAliasing => level == 0 ? 0 : 2;
    }

    /// <summary>The log goes to standard error, so that standard output stays free for the screen.</summary>
    public static class Debug
    {
        public static TextWriter Output = Console.Error;
        public static void Log(object message) => Output.WriteLine(message);
        public static void LogWarning(object message) => Output.WriteLine("Warning: " + message);
        public static void LogError(object message) => Output.WriteLine("Error: " + message);

        public static void LogException(Exception exception)
        {
            Host.Exceptions.Add(exception);
            Output.WriteLine("Exception: " + exception);
        }
    }
}
