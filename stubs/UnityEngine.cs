// Stand-in for the Unity engine (UnityEngine, .UI, .SceneManagement), not Unity: a plain host with the members
// that the scripts, the example and the tests call. It keeps the objects, runs frames and sends the scripts' messages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;

namespace UnityEngine
{
    public record struct Vector3(float x, float y, float z)
    {
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float k) => new Vector3(a.x * k, a.y * k, a.z * k);
    }

    public struct Quaternion { public static Quaternion identity; }

    public class Object
    {
        public string name;

        // An active clone with copies of the original's components, at the position given.
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var clone = new GameObject(original.name + "(Clone)") { tag = original.tag };
            // Only components are copied, not child objects, and the clone gets Awake on the next
            // Step; Unity copies the children too and calls Awake inside Instantiate.
            foreach (var c in original.components.Skip(1)) clone.Add((Component)c.MemberwiseClone());
            clone.transform.position = position;
            return clone;
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Component =>
            Instantiate(original.gameObject, position, rotation).GetComponent<T>();

        public static void Destroy(GameObject obj, float t = 0f) => Engine.doomed.Add((obj, Engine.time + t));

        public static void DontDestroyOnLoad(GameObject target) => target.kept = true;
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public readonly Transform transform;
        internal readonly List<Component> components = new();
        internal bool kept, gone;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public void SetActive(bool value) => activeSelf = value;
        public bool CompareTag(string tag) => this.tag == tag;
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            foreach (RequireComponent r in typeof(T).GetCustomAttributes(typeof(RequireComponent), true))
                if (!components.Any(r.type.IsInstanceOfType))
                    Add((Component)Activator.CreateInstance(r.type));
            return (T)Add(new T());
        }

        internal Component Add(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        /// <summary>
        /// A tag that nothing active carries gives null, even a tag never defined, where Unity
        /// throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => Engine.objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        public Vector3 position, eulerAngles, localScale = new Vector3(1, 1, 1);
        public Transform parent;
        /// <summary>
        /// Positions are stored as they are given, so moving a parent later leaves its children in
        /// place, while in Unity they move with it.
        /// </summary>
        public void SetParent(Transform p) => parent = p;
    }

    public class RectTransform : Transform { }

    public class MonoBehaviour : Component
    {
        public bool enabled = true;
        internal bool awoken, started;

        public void StartCoroutine(IEnumerator routine) => Engine.Resume(this, routine);

        internal void Send(string message, params object[] args) =>
            GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, args);
    }

    public class WaitForSeconds(float seconds) { internal readonly float seconds = seconds; }

    public class HideInInspector : Attribute { }

    public class RequireComponent(Type type) : Attribute { public readonly Type type = type; }

    public class Sprite : Object { }
    public class AudioClip : Object { }
    public class TextMesh : Component { public string text; }
    public class Collider2D : Component { }
    public class ParticleSystem : Component { }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public void Play() => Console.WriteLine("plays " + clip?.name);
        public void Stop() { }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public static class Input { public static bool GetMouseButtonDown(int button) => button == 0 && Engine.pressed; }

    public static class Random { public static float Range(float min, float max) => min + System.Random.Shared.NextSingle() * (max - min); }

    public static class Application
    {
        static string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "game");
        /// <summary>
        /// Here the path can be set and its folder is created on each read; in Unity it is
        /// read-only and given by the platform.
        /// </summary>
        public static string persistentDataPath { get => Directory.CreateDirectory(path).FullName; set => path = value; }
    }

    public static class JsonUtility
    {
        public static string ToJson(object obj) => JsonConvert.SerializeObject(obj);
        public static void FromJsonOverwrite(string json, object objectToOverwrite) => JsonConvert.PopulateObject(json, objectToOverwrite);
    }

    // The host's side, for the example and the tests: the objects, the build order, the frame step.
    public static class Engine
    {
        public const float frame = 1f / 60;
        public static readonly List<GameObject> objects = new();
        public static string[] scenes;
        public static Action<string> build;
        public static string scene;
        internal static string next;
        internal static float time;
        public static bool pressed; // the button is down during this frame
        internal static readonly List<(GameObject obj, float due)> doomed = new();
        static readonly List<(MonoBehaviour owner, IEnumerator routine, float due)> routines = new();

        public static void Reset()
        {
            objects.Clear();
            doomed.Clear();
            routines.Clear();
            DG.Tweening.DOTween.tweens.Clear();
            scene = next = null;
            time = 0;
        }

        public static void Run(float seconds)
        {
            for (int n = (int)Math.Round(seconds / frame); n > 0; n--) Step();
        }

        public static void Step()
        {
            time += frame;
            foreach (var b in Behaviours()) if (!b.awoken) { b.awoken = true; b.Send("Awake"); }
            foreach (var b in Behaviours()) if (b.enabled && !b.started) { b.started = true; b.Send("Start"); }
            foreach (var b in Behaviours()) if (b.enabled && b.started) b.Send("Update");
            DG.Tweening.DOTween.Tick(frame);
            foreach (var r in routines.Where(r => r.due <= time + 1e-4f).ToList())
            {
                routines.Remove(r);
                if (!r.owner.gameObject.gone) Resume(r.owner, r.routine);
            }
            var colliders = objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Collider2D>()).Where(c => c != null).ToList();
            // OnTriggerEnter2D goes to both sides on every frame that two boxes lie within 0.5 on
            // x and y, while Unity sends it once when contact begins and needs a Rigidbody2D.
            foreach (var a in colliders)
                foreach (var b in colliders)
                    if (a != b && Math.Abs(a.transform.position.x - b.transform.position.x) <= 0.5f && Math.Abs(a.transform.position.y - b.transform.position.y) <= 0.5f)
                        foreach (var m in a.gameObject.components.OfType<MonoBehaviour>().ToList()) m.Send("OnTriggerEnter2D", b);
            var gone = doomed.Where(d => d.due <= time + 1e-4f).Select(d => d.obj).ToList();
            doomed.RemoveAll(d => gone.Contains(d.obj));
            if (next != null) gone.AddRange(objects.Where(o => !o.kept));
            foreach (var o in gone)
            {
                o.gone = true;
                objects.Remove(o);
            }
            if (next != null)
            {
                scene = next;
                next = null;
                build(scene);
            }
            pressed = false;
        }

        internal static void Resume(MonoBehaviour owner, IEnumerator routine)
        {
            // Any yield but WaitForSeconds is due at once, so a routine started in Awake, Start or
            // Update goes on later in the same frame, where Unity waits for the next frame; a
            // routine also keeps running while its object is inactive, which Unity would stop.
            if (routine.MoveNext()) routines.Add((owner, routine, time + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
        }

        static List<MonoBehaviour> Behaviours() =>
            objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene { public string name; public int buildIndex; }

    // A load takes effect at the end of the frame: the objects not kept are destroyed, then the host builds the scene.
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Engine.next = sceneName;
        public static void LoadScene(int sceneBuildIndex) => Engine.next = Engine.scenes[sceneBuildIndex];
        public static Scene GetActiveScene() => new Scene { name = Engine.scene, buildIndex = Array.IndexOf(Engine.scenes, Engine.scene) };
    }
}

namespace UnityEngine.UI
{
    public class Text : Component { public string text; }
    public class Button : Component { public bool interactable = true; }
    public class Image : Component { public Sprite sprite; }
}
