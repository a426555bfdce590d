// Plain stand-in for the Unity engine, which does not run here: the frame loop that the host
// calls, scenes, time, input, coroutines, the console and the application.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// What the engine does each frame: Start for new objects, physics messages, Update,
    /// coroutines, then destroys and a pending scene load.
    /// </summary>
    public static class EngineLoop
    {
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static List<MonoBehaviour> building;

        internal static int frameCount;

        public static void Frame()
        {
            frameCount++;
            Time.time += Time.deltaTime;
            Input.BeginFrame();
            foreach (MonoBehaviour behaviour in Behaviours().Where(b => b.awoken && !b.started))
            {
                behaviour.started = true;
                Messages.Send(behaviour, "Start");
            }
            // Physics steps once per frame and only Start and Update are sent; there is no
            // FixedUpdate or LateUpdate pass as in Unity.
            Physics2D.Step();
            foreach (MonoBehaviour behaviour in Behaviours().Where(b => b.started))
            {
                if (!behaviour.destroyed) Messages.Send(behaviour, "Update");
            }
            Coroutine.Step();
            Input.EndFrame();
            DestroyPending();
            if (Scenes.pending >= 0)
            {
                Scenes.Load();
                DestroyPending();
            }
        }

        /// <summary>Runs frames for that much game time.</summary>
        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / Time.deltaTime);
            for (int i = 0; i < frames && !Application.quitting; i++) Frame();
        }

        /// <summary>Drops every object, kept ones included, so the host can start over.</summary>
        public static void Reset()
        {
            foreach (GameObject root in Scenes.roots.ToList()) root.DestroyNow();
            destroyQueue.Clear();
            Coroutine.running.Clear();
            Scenes.pending = -1;
            Application.quitting = false;
            Time.time = 0f;
        }

        /// <summary>Every object active in the hierarchy, in hierarchy order.</summary>
        public static IEnumerable<GameObject> Objects()
        {
            return Scenes.roots.ToList().SelectMany(root => root.Tree()).Where(go => go.activeInHierarchy).ToList();
        }

        private static List<MonoBehaviour> Behaviours()
        {
            return Objects().SelectMany(go => go.components.OfType<MonoBehaviour>()).ToList();
        }

        private static void DestroyPending()
        {
            foreach (Object obj in destroyQueue.ToList())
            {
                if (obj is GameObject go) go.DestroyNow();
                else if (obj is Component component)
                {
                    component.destroyed = true;
                    component.gameObject.components.Remove(component);
                }
                else obj.destroyed = true;
            }
            destroyQueue.Clear();
        }
    }

    public struct Scene
    {
        public int buildIndex { get; internal set; }
    }

    namespace SceneManagement
    {
        public static class SceneManager
        {
            public static void LoadScene(int sceneBuildIndex) { UnityEngine.Scenes.pending = sceneBuildIndex; }

            public static Scene GetActiveScene() { return new Scene { buildIndex = UnityEngine.Scenes.active }; }

            /// <summary>The host registers what a build index loads, as the build settings list scenes.</summary>
            public static void RegisterBuilder(int sceneBuildIndex, Action build) { UnityEngine.Scenes.builders[sceneBuildIndex] = build; }
        }
    }

    internal static class Scenes
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly Dictionary<int, Action> builders = new Dictionary<int, Action>();
        internal static int pending = -1;
        internal static int active = -1;

        internal static void AddRoot(GameObject go) { roots.Add(go); }

        /// <summary>
        /// Destroys every root that DontDestroyOnLoad does not keep, runs the scene's builder, then
        /// gives its objects OnValidate and Awake.
        /// </summary>
        internal static void Load()
        {
            int index = pending;
            pending = -1;
            foreach (GameObject root in roots.Where(r => !r.keptOnLoad).ToList()) root.DestroyNow();
            active = index;
            EngineLoop.building = new List<MonoBehaviour>();
            builders[index]();
            List<MonoBehaviour> built = EngineLoop.building;
            EngineLoop.building = null;
            foreach (MonoBehaviour behaviour in built) Messages.Send(behaviour, "OnValidate");
            foreach (MonoBehaviour behaviour in built.Where(b => b.gameObject.activeInHierarchy)) behaviour.Awaken();
        }
    }

    public static class Time
    {
        /// <summary>
        /// Every frame lasts a fixed 0.02 seconds here, so Time.time grows by exactly that much per
        /// Frame; Unity's deltaTime is the measured length of the last frame.
        /// </summary>
        public static float deltaTime { get { return 0.02f; } }
        public static float time { get; internal set; }
    }

    /// <summary>
    /// Only three keys exist, and their numeric values are not the ones Unity's KeyCode uses.
    /// </summary>
    public enum KeyCode
    {
        None,
        E,
        Mouse0,
    }

    public static class Input
    {
        private static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        private static readonly Dictionary<string, float> heldAxes = new Dictionary<string, float>();
        private static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }

        /// <summary>
        /// An axis name that was never held gives 0 here, where Unity throws an ArgumentException
        /// for an axis not set up in its input settings.
        /// </summary>
        public static float GetAxisRaw(string axisName) { return axes.TryGetValue(axisName, out float value) ? value : 0f; }

        /// <summary>The host presses a key for the next frame.</summary>
        public static void PressKey(KeyCode key) { pressed.Add(key); }

        /// <summary>The host holds an axis (-1, 0, 1) for the next frame.</summary>
        public static void HoldAxis(string axisName, float value) { heldAxes[axisName] = value; }

        internal static void BeginFrame()
        {
            down.UnionWith(pressed);
            pressed.Clear();
            foreach (var axis in heldAxes) axes[axis.Key] = axis.Value;
            heldAxes.Clear();
        }

        internal static void EndFrame()
        {
            down.Clear();
            axes.Clear();
        }
    }

    public sealed class Coroutine
    {
        internal static readonly List<Coroutine> running = new List<Coroutine>();

        internal MonoBehaviour owner;
        internal string methodName;
        internal bool stopped;
        private readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        private int resumeFrame;
        private float resumeTime;

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            var coroutine = new Coroutine { owner = owner, methodName = methodName };
            coroutine.stack.Push(routine);
            running.Add(coroutine);
            coroutine.Advance();
            return coroutine;
        }

        internal static void Step()
        {
            foreach (Coroutine coroutine in running.ToList())
            {
                if (coroutine.owner.destroyed || !coroutine.owner.gameObject.activeInHierarchy) coroutine.stopped = true;
                if (!coroutine.stopped && EngineLoop.frameCount >= coroutine.resumeFrame && Time.time >= coroutine.resumeTime) coroutine.Advance();
            }
            running.RemoveAll(c => c.stopped);
        }

        /// <summary>Runs to the next yield; a yielded IEnumerator runs to its end before the outer one goes on.</summary>
        private void Advance()
        {
            while (stack.Count > 0 && !stopped)
            {
                bool more;
                try
                {
                    more = stack.Peek().MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    break;
                }
                if (!more)
                {
                    stack.Pop();
                    continue;
                }
                object current = stack.Peek().Current;
                if (current is IEnumerator nested)
                {
                    stack.Push(nested);
                    continue;
                }
                // A yielded Coroutine is neither IEnumerator nor WaitForSeconds here, so the
                // routine waits just one frame, whereas Unity waits until that coroutine ends.
                resumeFrame = EngineLoop.frameCount + 1;
                resumeTime = current is WaitForSeconds wait ? Time.time + wait.seconds : 0f;
                return;
            }
            stopped = true;
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }

        public static void LogException(Exception exception) { Console.Error.WriteLine(exception); }
    }

    public static class Application
    {
        private static string dataPath;
        internal static bool quitting;

        /// <summary>A folder under the user's local application data; tests may point it elsewhere.</summary>
        public static string persistentDataPath
        {
            get
            {
                if (dataPath == null)
                {
                    dataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), AppDomain.CurrentDomain.FriendlyName);
                    Directory.CreateDirectory(dataPath);
                }
                return dataPath;
            }
            // Unity's persistentDataPath cannot be set; this setter lets a host choose the folder.
            set { dataPath = value; }
        }

        /// <summary>True once Quit has run; the host ends then.</summary>
        public static bool isQuitting { get { return quitting; } }

        public static void Quit()
        {
            foreach (MonoBehaviour behaviour in Scenes.roots.ToList().SelectMany(r => r.Tree()).SelectMany(go => go.components.OfType<MonoBehaviour>()).ToList())
            {
                Messages.Send(behaviour, "OnApplicationQuit");
            }
            quitting = true;
        }
    }
}
