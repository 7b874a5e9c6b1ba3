// Stand-in for the Unity engine's other modules the scripts call: time, input, camera, resources,
// scenes, 2D physics callbacks' arguments, renderers, audio and the UI slider. A console plays
// what it can: Debug.Log prints, AudioSource counts its plays.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get { return 0.02f; } }
        public static float time { get { return PlayerLoop.frame * deltaTime; } }
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public enum KeyCode { Space = 32 }

    public static class Input
    {
        /// <summary>
        /// In screen pixels; the host sets it.
        /// </summary>
        public static Vector3 mousePosition;
        static HashSet<KeyCode> pressed = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();

        /// <summary>
        /// The key counts as pressed down in the next step only.
        /// </summary>
        public static void Press(KeyCode key)
        {
            pressed.Add(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return down.Contains(key);
        }

        internal static void NextStep()
        {
            down = pressed;
            pressed = new HashSet<KeyCode>();
        }
    }

    /// <summary>
    /// An orthographic camera on a screen of 1000 x 640 pixels, 16 units from its centre to the top.
    /// </summary>
    public class Camera : Behaviour
    {
        public const float pixelWidth = 1000, pixelHeight = 640, orthographicSize = 16;

        public static Camera main
        {
            get
            {
                Object[] cameras = FindObjectsOfType(typeof(Camera));
                return cameras.Length > 0 ? (Camera)cameras[0] : null;
            }
        }

        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            return new Vector3(position.x / pixelWidth, position.y / pixelHeight, position.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float unit = 2 * orthographicSize / pixelHeight;
            return new Vector3(transform.position.x + (position.x - pixelWidth / 2) * unit,
                               transform.position.y + (position.y - pixelHeight / 2) * unit, position.z);
        }
    }

    public static class Resources
    {
        static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

        /// <summary>
        /// Registers the object as the prefab at that path; it leaves the scene.
        /// </summary>
        public static void Add(string path, GameObject prefab)
        {
            PlayerLoop.live.Remove(prefab);
            prefabs[path] = prefab;
        }

        public static Object Load(string path)
        {
            return prefabs.TryGetValue(path, out GameObject prefab) ? prefab : null;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public static class Application
    {
        public static void LoadLevel(string name)
        {
            SceneManagement.SceneManager.LoadScene(name);
        }
    }

    public class SpriteRenderer : Component
    {
        public Color color;
    }

    public class TextMesh : Component
    {
        public string text;
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public int timesPlayed;

        public void Play()
        {
            timesPlayed++;
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    public class Collision2D
    {
        public GameObject gameObject { get; internal set; }
    }
}

namespace UnityEngine.UI
{
    public class Slider : Behaviour
    {
        public float value;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static string pending;

        public static void AddScene(string name, Action build)
        {
            scenes[name] = build;
        }

        /// <summary>
        /// Loads at the end of the step: every live object is destroyed, then the scene is built.
        /// A load asked for during that teardown is the same load.
        /// </summary>
        public static void LoadScene(string name)
        {
            pending = name;
        }

        internal static void LoadPending()
        {
            string name = pending;
            if (name == null) return;
            PlayerLoop.live.ForEach(Object.Destroy);
            PlayerLoop.DestroyDoomed();
            pending = null;
            scenes[name]();
        }
    }
}
