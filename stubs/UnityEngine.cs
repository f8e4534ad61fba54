// Stand-in for the Unity engine, not the engine: only the members that the scripts in src/ and the
// example call, written from those callers. It runs frames, coroutines, input and messages as Unity
// does, and prints a line for each thing a player would see or hear change.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// The host's part: the build's scenes, the objects of the loaded one, frames, keys and quitting.
    /// </summary>
    public static class Engine
    {
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        public static bool quit;
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Routine> routines = new List<Routine>();
        internal static HashSet<KeyCode> held = new HashSet<KeyCode>();
        internal static HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        internal static double now;

        public static void Reset()
        {
            scenes.Clear();
            objects.Clear();
            routines.Clear();
            held.Clear();
            pressed.Clear();
            quit = false;
            now = 0;
            Cursor.shown = true;
            Cursor.mode = CursorLockMode.None;
        }

        public static void Press(KeyCode key)
        {
            if (held.Add(key))
            {
                pressed.Add(key);
            }
        }

        public static void Release(KeyCode key)
        {
            held.Remove(key);
        }

        public static void Run(float seconds)
        {
            for (int frame = 0; frame < Math.Round(seconds / 0.02) && !quit; frame++)
            {
                Frame();
            }
        }

        /// <summary>
        /// Each frame calls Start, FixedUpdate and Update once here, then resumes coroutines.
        /// Awake, OnEnable and OnDisable are never called, and FixedUpdate never repeats or skips
        /// within a frame, whereas Unity calls those messages and may run FixedUpdate zero or
        /// several times a frame.
        /// </summary>
        public static void Frame()
        {
            Each("Start");
            Each("FixedUpdate");
            Each("Update");
            foreach (var routine in routines.ToArray())
            {
                if (!routine.owner.gameObject.activeSelf)
                {
                    routines.Remove(routine);
                }
                else if (routine.at <= now + 1e-6)
                {
                    Step(routine);
                }
            }
            pressed.Clear();
            now += 0.02;
        }

        static void Each(string message)
        {
            foreach (var gameObject in objects.ToArray())
            {
                foreach (var behaviour in gameObject.components.OfType<MonoBehaviour>().ToArray())
                {
                    if (gameObject.activeSelf && behaviour.enabled && behaviour.started == (message != "Start"))
                    {
                        behaviour.started = true;
                        Call(behaviour, message, null);
                    }
                }
            }
        }

        internal static void Call(MonoBehaviour behaviour, string method, object value)
        {
            var info = behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try
            {
                info?.Invoke(behaviour, info.GetParameters().Length == 0 ? null : new[] { value });
            }
            catch (TargetInvocationException e)
            {
                Print(behaviour.gameObject.name, e.InnerException.GetType().Name + ": " + e.InnerException.Message);
            }
        }

        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public double at;
        }

        internal static void Step(Routine routine)
        {
            try
            {
                if (routine.body.MoveNext())
                {
                    routine.at = now + ((routine.body.Current as WaitForSeconds)?.seconds ?? 0);
                    return;
                }
            }
            catch (Exception e)
            {
                Print(routine.owner.gameObject.name, e.GetType().Name + ": " + e.Message);
            }
            routines.Remove(routine);
        }

        internal static void Print(string who, string what)
        {
            Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0:0.00} {1}: {2}", now, who, what));
        }

        internal static string Text(object value)
        {
            return value is float number ? number.ToString("0.##", CultureInfo.InvariantCulture) : value.ToString();
        }

        internal static void Change<T>(ref T field, T value, string who, string what)
        {
            if (!EqualityComparer<T>.Default.Equals(field, value))
            {
                field = value;
                Print(who, what + " " + Text(value));
            }
        }

        internal static void Change(Dictionary<string, object> values, string key, object value, object unset, string who)
        {
            if (!value.Equals(values.TryGetValue(key, out var old) ? old : unset))
            {
                values[key] = value;
                Print(who, key + " " + Text(value));
            }
        }
    }

    public class Object
    {
        public string name;

        /// <summary>
        /// Only a null reference gives false here; in Unity, an object that has been destroyed also
        /// tests false.
        /// </summary>
        public static implicit operator bool(Object exists)
        {
            return exists is not null;
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name)
        {
            this.name = name;
            Engine.objects.Add(this);
        }

        public static GameObject Find(string name)
        {
            return Engine.objects.FirstOrDefault(found => found.activeSelf && found.name == name);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T();
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public void SetActive(bool value)
        {
            if (activeSelf != value)
            {
                activeSelf = value;
                Engine.Print(name, value ? "shown" : "hidden");
            }
        }

        /// <summary>
        /// A message that no component handles does nothing here, unlike Unity, whose default
        /// SendMessage logs an error when there is no receiver.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (var behaviour in components.OfType<MonoBehaviour>().ToArray())
            {
                Engine.Call(behaviour, methodName, value);
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
        bool on = true;
        public bool enabled { get => on; set => Engine.Change(ref on, value, gameObject.name, "enabled"); }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public void StartCoroutine(IEnumerator routine)
        {
            var running = new Engine.Routine { owner = this, body = routine };
            Engine.routines.Add(running);
            Engine.Step(running);
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class Collider2D : Behaviour
    {
        bool trigger;
        public bool isTrigger { get => trigger; set => Engine.Change(ref trigger, value, gameObject.name, "isTrigger"); }
    }

    public class BoxCollider2D : Collider2D
    {
    }

    public class Rigidbody2D : Component
    {
        Vector2 moving;
        float gravity = 1;
        public Vector2 velocity { get => moving; set => Engine.Change(ref moving, value, gameObject.name, "velocity"); }
        public float gravityScale { get => gravity; set => Engine.Change(ref gravity, value, gameObject.name, "gravityScale"); }
    }

    public class Animator : Behaviour
    {
        Dictionary<string, object> values = new Dictionary<string, object>();

        public void SetBool(string name, bool value)
        {
            Engine.Change(values, name, value, false, gameObject.name);
        }

        public void SetFloat(string name, float value)
        {
            Engine.Change(values, name, value, 0f, gameObject.name);
        }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        float level = 1;
        bool looping;
        public float volume { get => level; set => Engine.Change(ref level, value, gameObject.name, clip.name + " volume"); }
        public bool loop { get => looping; set => Engine.Change(ref looping, value, gameObject.name, clip.name + " loop"); }

        public void Play()
        {
            Engine.Print(gameObject.name, "plays " + clip.name);
        }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            Engine.Print(gameObject.name, "plays " + clip.name + " at " + Engine.Text(volumeScale));
        }
    }

    public class SpriteRenderer : Behaviour
    {
        public Vector2 size;
    }

    public class Texture2D : Object
    {
    }

    public struct Vector2
    {
        public float x;
        public float y;
        public static Vector2 zero => new Vector2(0, 0);

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 operator +(Vector2 a, Vector2 b)
        {
            return new Vector2(a.x + b.x, a.y + b.y);
        }

        public override string ToString()
        {
            return "(" + Engine.Text(x) + ", " + Engine.Text(y) + ")";
        }
    }

    public static class Mathf
    {
        public static float Lerp(float a, float b, float t)
        {
            return a + (b - a) * Math.Clamp(t, 0, 1);
        }

        public static float Log10(float f)
        {
            return (float)Math.Log10(f);
        }
    }

    public static class Time
    {
        public static float time => (float)Engine.now;
        /// <summary>
        /// Fixed at 0.02 here, matching the frame step; in Unity, deltaTime varies from frame to
        /// frame.
        /// </summary>
        public static float deltaTime => 0.02f;
    }

    public enum KeyCode
    {
        A, D, E, S, W, Escape
    }

    public static class Input
    {
        public static bool GetKey(KeyCode key)
        {
            return Engine.held.Contains(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return Engine.pressed.Contains(key);
        }

        /// <summary>
        /// Only D/A and W/S are read here; Unity's default axes also read the arrow keys and can be
        /// remapped in the input settings.
        /// </summary>
        public static float GetAxisRaw(string axisName)
        {
            return axisName == "Horizontal" ? Axis(KeyCode.D, KeyCode.A) : Axis(KeyCode.W, KeyCode.S);
        }

        static float Axis(KeyCode positive, KeyCode negative)
        {
            return (GetKey(positive) ? 1 : 0) - (GetKey(negative) ? 1 : 0);
        }
    }

    public enum CursorLockMode
    {
        None, Locked
    }

    public static class Cursor
    {
        internal static bool shown = true;
        internal static CursorLockMode mode;
        public static bool visible { get => shown; set => Engine.Change(ref shown, value, "Cursor", "visible"); }
        public static CursorLockMode lockState { get => mode; set => Engine.Change(ref mode, value, "Cursor", "lockState"); }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Engine.Print("Debug", message.ToString());
        }
    }

    public static class Application
    {
        public static void Quit()
        {
            Engine.quit = true;
            Engine.Print("Application", "quit");
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        UnityAction calls;

        public void AddListener(UnityAction call)
        {
            calls += call;
        }

        public void Invoke()
        {
            calls?.Invoke();
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// The scene loads at once here, clearing objects and coroutines within the calling frame;
        /// Unity completes LoadScene in the next frame.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            if (!Engine.scenes.TryGetValue(sceneName, out var build))
            {
                Engine.Print("SceneManager", "Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            Engine.objects.Clear();
            Engine.routines.Clear();
            build();
            Engine.Print("SceneManager", "scene " + sceneName + " loaded");
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        Dictionary<string, object> values = new Dictionary<string, object>();

        /// <summary>
        /// Always returns true here, even for a name never exposed; Unity returns false when the
        /// mixer has no exposed parameter of that name.
        /// </summary>
        public bool SetFloat(string name, float value)
        {
            Engine.Change(values, name, value, null, this.name);
            return true;
        }
    }
}

namespace UnityEngine.UI
{
    /// <summary>
    /// The scripts import this namespace and use none of it.
    /// </summary>
    internal class Unused
    {
    }
}
