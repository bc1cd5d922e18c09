// Stand-in for the Unity engine's services: time, random, screen, input, the application,
// the debug log, PlayerPrefs (a key=value file), Resources and the scene manager.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>
        /// A field fixed at 1/60 s here, whereas Unity's deltaTime is a read-only property measured
        /// each frame.
        /// </summary>
        public static float deltaTime = 1f / 60f;
        public static float time;
    }

    public static class Random
    {
        private static System.Random random = new System.Random();

        // int: max exclusive
        public static int Range(int min, int max)
        {
            return max <= min ? min : random.Next(min, max);
        }

        // float: max inclusive
        public static float Range(float min, float max)
        {
            return min + (float)random.NextDouble() * (max - min);
        }
    }

    public static class Screen
    {
        public static int width = 1080;
        public static int height = 1920;
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled,
    }

    public struct Touch
    {
        public int fingerId;
        public TouchPhase phase;
    }

    // one touch (finger 0), seen through both Unity's mouse and touch calls
    public static class Input
    {
        internal static bool is_down, is_held, is_up, over_ui;

        public static Vector3 mousePosition;

        /// <summary>
        /// Only button 0 is tracked here; other buttons always give false, while Unity reports
        /// them.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && is_down; }
        public static bool GetMouseButton(int button) { return button == 0 && is_held; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && is_up; }

        // the stand-in is a touch device: one touch while it is held and in the frame it comes up
        public static int touchCount
        {
            get { return is_held || is_up ? 1 : 0; }
        }

        public static Touch GetTouch(int index)
        {
            // The index is ignored here, and a held touch always reports Moved, never Stationary
            // as Unity does for a finger that has not moved.
            TouchPhase phase = is_down ? TouchPhase.Began : is_up ? TouchPhase.Ended : is_held ? TouchPhase.Moved : TouchPhase.Canceled;
            return new Touch { fingerId = 0, phase = phase };
        }

        // the start program, at the start of a frame: the touch goes down (on the UI or on the game view) or comes up
        public static void TouchDown(bool on_ui)
        {
            is_down = true;
            is_held = true;
            over_ui = on_ui;
        }

        public static void TouchUp()
        {
            is_up = is_held;
            is_held = false;
        }

        internal static void BeginFrame()
        {
            is_down = false;
            is_up = false;
        }
    }

    public static class Application
    {
        public static int targetFrameRate;

        public static string persistentDataPath
        {
            get
            {
                // Taken from the GAME_DATA environment variable or ./save, made absolute, instead
                // of Unity's per-platform folder.
                string dir = Environment.GetEnvironmentVariable("GAME_DATA");
                return Path.GetFullPath(string.IsNullOrEmpty(dir) ? "save" : dir);
            }
        }

        public static void OpenURL(string url)
        {
            Console.WriteLine("url: " + url);
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine("log: " + message); }
        public static void LogError(object message) { Console.WriteLine("error: " + message); }
    }

    // saved in <persistentDataPath>/PlayerPrefs.txt, one key=value a line, written at each change
    public static class PlayerPrefs
    {
        private static SortedDictionary<string, string> values;

        public static string file
        {
            get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); }
        }

        private static SortedDictionary<string, string> Values()
        {
            if (values == null)
            {
                values = new SortedDictionary<string, string>(StringComparer.Ordinal);
                if (File.Exists(file))
                {
                    foreach (string line in File.ReadAllLines(file))
                    {
                        int eq = line.IndexOf('=');
                        if (eq > 0)
                            values[line.Substring(0, eq)] = line.Substring(eq + 1);
                    }
                }
            }
            return values;
        }

        private static void Set(string key, string value)
        {
            Values()[key] = value;
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllLines(file, values.Select(p => p.Key + "=" + p.Value));
        }

        public static bool HasKey(string key) { return Values().ContainsKey(key); }
        public static void SetString(string key, string value) { Set(key, value); }

        /// <summary>
        /// Empty because every SetString already rewrites the file; in Unity, Save is what writes
        /// pending changes to disk.
        /// </summary>
        public static void Save()
        {
        }

        public static string GetString(string key, string default_value)
        {
            return Values().TryGetValue(key, out string v) ? v : default_value;
        }

        public static IEnumerable<string> Lines()
        {
            return Values().Select(p => p.Key + "=" + p.Value);
        }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class Material : Object
    {
        public Color color = Color.white;

        public Material(string name)
        {
            this.name = name;
        }
    }

    // Resources/<path>.* is a text asset; art that has no file is a blank placeholder named after the path;
    // a prefab is a blank GameObject carrying what the start declared for its path (or a folder of paths ending in '/')
    public static class Resources
    {
        public static Dictionary<string, Action<GameObject>> prefabs = new Dictionary<string, Action<GameObject>>();
        private static Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        public static string folder = Path.Combine(AppContext.BaseDirectory, "Assets", "Resources");

        public static Object Load(string path)
        {
            return Load(path, null);
        }

        public static Object Load(string path, Type type)
        {
            string key = path + "|" + type;
            if (loaded.TryGetValue(key, out Object found))
                return found;
            string last = path.Substring(path.LastIndexOf('/') + 1);
            Object asset = null;
            string dir = Path.Combine(folder, Path.GetDirectoryName(path) ?? "");
            string file = Directory.Exists(dir) ? Directory.GetFiles(dir, last + ".*").FirstOrDefault() : null;
            if (file != null && (type == null || type == typeof(TextAsset)))
                asset = new TextAsset { name = last, text = File.ReadAllText(file) };
            else if (type == typeof(Sprite))
                asset = new Sprite { name = last };
            else if (type == typeof(AudioClip))
                asset = new AudioClip { name = last };
            else if (type == typeof(Material) || (type == null && path.StartsWith("Materials/")))
                asset = new Material(last);
            else if (type == null || type == typeof(GameObject))
                asset = Prefab(path, last);
            loaded[key] = asset;
            return asset;
        }

        /// <summary>
        /// Any path with no declared prefab still gives a blank GameObject, whereas Unity's Load
        /// returns null for a missing asset.
        /// </summary>
        private static GameObject Prefab(string path, string last)
        {
            GameObject go = new GameObject(last, true);
            string best = null;
            foreach (string declared in prefabs.Keys)
            {
                if ((declared == path || (declared.EndsWith("/") && path.StartsWith(declared))) && (best == null || declared.Length > best.Length))
                    best = declared;
            }
            if (best != null)
                prefabs[best](go);
            return go;
        }
    }

    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                foreach (GameObject go in EngineHost.AllObjects())
                {
                    if (go.tag == "MainCamera" && go.activeInHierarchy)
                        return go.GetComponent<Camera>();
                }
                return null;
            }
        }

        public Vector3 ViewportToWorldPoint(Vector3 p)
        {
            // A fixed 10 by 18 unit view around the camera, with projection and rotation ignored:
            // (1, 1, 0) gives the camera position plus (5, 9, 0).
            return transform.position + new Vector3((p.x - 0.5f) * 10, (p.y - 0.5f) * 18, p.z);
        }
    }

    public class Renderer : Component
    {
        public Material material = new Material("Default-Material");
    }

    public class MeshRenderer : Renderer
    {
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class BoxCollider : Collider
    {
    }

    // a sound played or music turned on or off prints one line
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            Console.WriteLine("music on: " + (clip == null ? "" : clip.name));
        }

        public void Stop()
        {
            if (isPlaying)
                Console.WriteLine("music off");
            isPlaying = false;
        }

        public void PlayOneShot(AudioClip one_shot)
        {
            Console.WriteLine("sound: " + one_shot.name);
        }
    }
}

namespace UnityEngine
{
    public class AsyncOperation
    {
        internal int scene;
        private bool allow;

        // stays at 0.9 until activation is allowed, as Unity reports it
        public float progress
        {
            get { return allow ? 1f : 0.9f; }
        }

        public bool allowSceneActivation
        {
            get { return allow; }
            set
            {
                allow = value;
                if (value)
                    EngineHost.pending_scene = scene;
            }
        }
    }

}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(int index)
        {
            EngineHost.pending_scene = index;
        }

        /// <summary>
        /// allowSceneActivation starts false here, so the scene switches only once a caller sets it
        /// true; in Unity it starts true and the load completes on its own.
        /// </summary>
        public static AsyncOperation LoadSceneAsync(int index)
        {
            return new AsyncOperation { scene = index };
        }
    }
}
