// Stand-in for the Unity engine (not Unity itself): the frame loop, Invoke, coroutines, scene loads,
// time, input, screen, application and log. Engine is the one host-facing class.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>The engine's host side: steps frames, feeds input and runs calls on the loop.</summary>
    public static class Engine
    {
        internal class InvokeEntry { public MonoBehaviour target; public string method; public float due, repeat; }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Behaviour> pendingStarts = new List<Behaviour>();
        static readonly List<(Object obj, float at)> pendingDestroys = new List<(Object, float)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static readonly LoopScheduler scheduler = new LoopScheduler();
        internal static int deferSync;
        internal static bool inFixedStep;
        internal static float time, unscaledDelta, scaledDelta, realtime, levelTime, fixedAccumulator;
        internal static int frame;
        internal static Touch[] touches = new Touch[0];
        internal static readonly HashSet<KeyCode> keysUp = new HashSet<KeyCode>();
        internal static string pendingScene;
        internal static AsyncOperation pendingOperation;

        public static bool QuitRequested { get; internal set; }
        public static bool EchoLog { get; set; } = true;
        public static readonly List<string> OpenedUrls = new List<string>();

        /// <summary>Drops every object, timer and queued call and reloads PlayerPrefs from disk, as a new start does.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToList())
            {
                go.destroyed = true;
                go.components.ForEach(c => c.destroyed = true);
            }
            objects.Clear(); behaviours.Clear(); invokes.Clear(); coroutines.Clear();
            pendingStarts.Clear(); pendingDestroys.Clear(); keysUp.Clear(); OpenedUrls.Clear();
            touches = new Touch[0];
            time = unscaledDelta = scaledDelta = realtime = levelTime = fixedAccumulator = 0;
            frame = 0;
            Time.timeScale = 1;
            QuitRequested = false;
            pendingScene = null;
            Physics2D.Reset();
            PlayerPrefs.Reload();
            Screen.width = 1920; Screen.height = 1080;
            SceneManager.activeScene = default;
        }

        /// <summary>Runs one frame of the given real length.</summary>
        public static void Step(float seconds = 1f / 60f) => scheduler.Run(() => Frame(seconds));

        /// <summary>Runs host code (a button, an animation event) on the loop, as the engine would.</summary>
        public static void Run(Action action) => scheduler.Run(action);

        /// <summary>Sets the touches of the next frame.</summary>
        public static void SetTouches(params Touch[] next) => touches = next;

        /// <summary>Sets the device's screen size.</summary>
        public static void SetScreen(int width, int height)
        {
            Screen.width = width;
            Screen.height = height;
        }

        /// <summary>Releases a key in the next frame.</summary>
        public static void ReleaseKey(KeyCode key) => keysUp.Add(key);

        /// <summary>Marks a hierarchy as an asset (a prefab): it gets no callbacks and is only copied.</summary>
        public static GameObject MakeAsset(GameObject go)
        {
            go.asset = true;
            return go;
        }

        /// <summary>Finds a live object by name, active or not, scene objects first.</summary>
        public static GameObject FindAny(string name) =>
            All.Where(o => o.name == name).OrderBy(o => o.activeInHierarchy ? 0 : 1).FirstOrDefault();

        /// <summary>Every live scene object, prefabs left out.</summary>
        public static IEnumerable<GameObject> All => objects.Where(o => !o.transform.root.gameObject.asset && !o.destroyed).ToList();

        static void Frame(float seconds)
        {
            frame++;
            unscaledDelta = seconds;
            realtime += seconds;
            scaledDelta = seconds * Time.timeScale;
            time += scaledDelta;
            levelTime += scaledDelta;
            if (pendingScene != null) LoadPendingScene();
            RunStarts();
            fixedAccumulator += scaledDelta;
            while (fixedAccumulator >= Time.fixedDeltaTime)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                inFixedStep = true;
                foreach (MonoBehaviour b in behaviours.ToList())
                    if (b.live && b.started) Send(b, "FixedUpdate");
                Physics2D.Step(Time.fixedDeltaTime);
                inFixedStep = false;
            }
            foreach (MonoBehaviour b in behaviours.ToList())
                if (b.live && b.started) Send(b, "Update");
            RunInvokes();
            RunCoroutines(false);
            scheduler.Drain();
            RunCoroutines(true);
            foreach (UI.Graphic graphic in objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<UI.Graphic>()).ToList())
                if (graphic.dirty && graphic.live) graphic.Rebuild();
            foreach (var d in pendingDestroys.Where(d => d.at <= time).ToList())
            {
                pendingDestroys.Remove(d);
                DestroyNow(d.obj);
            }
            behaviours.RemoveAll(b => b.destroyed);
            touches = new Touch[0];
            keysUp.Clear();
        }

        static void RunStarts()
        {
            while (pendingStarts.Count > 0)
            {
                var starts = pendingStarts.ToList();
                pendingStarts.Clear();
                foreach (Behaviour b in starts)
                    if (b.live && !b.started)
                    {
                        b.started = true;
                        Send(b, "Start");
                    }
            }
        }

        static void RunInvokes()
        {
            foreach (InvokeEntry entry in invokes.Where(i => i.due <= time).OrderBy(i => i.due).ToList())
            {
                if (!invokes.Contains(entry)) continue;
                if (entry.target.destroyed) { invokes.Remove(entry); continue; }
                if (entry.repeat > 0) entry.due += entry.repeat;
                else invokes.Remove(entry);
                Send(entry.target, entry.method);
            }
        }

        internal static void AddInvoke(MonoBehaviour target, string method, float delay, float repeat) =>
            invokes.Add(new InvokeEntry { target = target, method = method, due = time + Math.Max(0, delay), repeat = repeat });

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        static void Advance(Coroutine c)
        {
            c.lastFrame = frame;
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); more = false; }
            if (!more) { c.done = true; coroutines.Remove(c); return; }
            c.endOfFrame = c.routine.Current is WaitForEndOfFrame;
            c.resumeAt = c.routine.Current is WaitForSeconds w ? time + w.seconds : 0;
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in coroutines.ToList())
            {
                if (c.done || c.owner.destroyed) { coroutines.Remove(c); continue; }
                if (c.endOfFrame != endOfFrame || (!endOfFrame && c.lastFrame == frame) || c.resumeAt > time) continue;
                Advance(c);
            }
        }

        internal static void Destroy(Object obj, float delay)
        {
            if (obj is null) return;
            pendingDestroys.Add((obj, time + delay));
        }

        static void DestroyNow(Object obj)
        {
            if (obj is null || obj.destroyed) return;
            if (obj is GameObject go)
            {
                bool wasAsset = go.asset;
                go.activeField = false;
                Sync(go);
                foreach (GameObject g in Subtree(go))
                {
                    foreach (Component c in g.components.ToList())
                    {
                        if (c is MonoBehaviour && c.awoken && !wasAsset) Send(c, "OnDestroy");
                        c.destroyed = true;
                    }
                    g.destroyed = true;
                    objects.Remove(g);
                }
                go.transform.parentTransform?.children.Remove(go.transform);
            }
            else if (obj is Component comp)
            {
                comp.destroyed = true;
                // Removing a single component sends only OnDisable, whereas Unity also sends
                // OnDestroy to a destroyed MonoBehaviour.
                if (comp is Behaviour b && b.live) { b.live = false; Send(b, "OnDisable"); }
                comp.gameObject.components.Remove(comp);
            }
            else obj.destroyed = true;
        }

        public static List<GameObject> Subtree(GameObject root)
        {
            var list = new List<GameObject> { root };
            for (int i = 0; i < list.Count; i++)
                list.AddRange(list[i].transform.children.Select(t => t.gameObject));
            return list;
        }

        /// <summary>Brings Awake, OnEnable and OnDisable up to date for a hierarchy after a change.</summary>
        internal static void Sync(GameObject root)
        {
            if (deferSync > 0) return;
            foreach (GameObject go in Subtree(root))
                foreach (Component c in go.components.ToList())
                    SyncComponent(c);
        }

        internal static void SyncComponent(Component c)
        {
            if (deferSync > 0 || c.destroyed) return;
            GameObject go = c.gameObject;
            if (!c.awoken && go.activeInHierarchy)
            {
                c.awoken = true;
                if (c is MonoBehaviour) Send(c, "Awake");
            }
            if (!(c is Behaviour b)) return;
            bool should = b.enabled && go.activeInHierarchy && !b.destroyed;
            if (should != b.live)
            {
                b.live = should;
                if (should)
                {
                    Send(b, "OnEnable");
                    if (!b.started) pendingStarts.Add(b);
                }
                else Send(b, "OnDisable");
            }
            if (!go.activeInHierarchy)
                foreach (Coroutine co in coroutines.Where(co => co.owner == b)) co.done = true;
        }

        /// <summary>Calls a script method by name, as the engine's messages, Invoke and animation events do.</summary>
        public static void Send(Component target, string method, params object[] args)
        {
            Type type = target.GetType();
            if (type.Assembly == typeof(Engine).Assembly) return;
            if (!methods.TryGetValue((type, method + args.Length), out MethodInfo info))
            {
                for (Type t = type; t != null && info == null; t = t.BaseType)
                    info = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == method && m.GetParameters().Length == args.Length);
                methods[(type, method + args.Length)] = info;
            }
            if (info == null) return;
            try { info.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }

        static void LoadPendingScene()
        {
            string name = pendingScene;
            pendingScene = null;
            foreach (GameObject go in objects.Where(o => o.transform.parentTransform == null && !o.persistent).ToList())
                DestroyNow(go);
            foreach (var d in pendingDestroys.Where(d => d.obj.destroyed).ToList()) pendingDestroys.Remove(d);
            invokes.RemoveAll(i => i.target.destroyed);
            levelTime = 0;
            SceneManager.activeScene = new Scene(name);
            // Sync is held off while sceneLoaded handlers run, so objects they create get Awake
            // and OnEnable only afterwards, whereas Unity runs Awake for an active object during
            // Instantiate.
            deferSync++;
            try { SceneManager.RaiseLoaded(); }
            finally { deferSync--; }
            foreach (GameObject go in objects.Where(o => o.transform.parentTransform == null).ToList()) Sync(go);
            AsyncOperation op = pendingOperation;
            pendingOperation = null;
            op?.Complete();
        }

        /// <summary>Runs script callbacks on the loop's thread; task continuations queue here and run each frame.</summary>
        sealed class LoopScheduler : TaskScheduler
        {
            readonly Queue<Task> queue = new Queue<Task>();
            Thread loopThread;

            protected override void QueueTask(Task task) { lock (queue) queue.Enqueue(task); }

            protected override bool TryExecuteTaskInline(Task task, bool previouslyQueued) =>
                Thread.CurrentThread == loopThread && TryExecuteTask(task);

            protected override IEnumerable<Task> GetScheduledTasks() { lock (queue) return queue.ToArray(); }

            public void Run(Action action)
            {
                loopThread = Thread.CurrentThread;
                var task = new Task(action);
                task.RunSynchronously(this);
                if (task.IsFaulted) ExceptionDispatchInfo.Capture(task.Exception.InnerException).Throw();
            }

            public void Drain()
            {
                while (true)
                {
                    Task next;
                    lock (queue)
                    {
                        if (queue.Count == 0) return;
                        next = queue.Dequeue();
                    }
                    TryExecuteTask(next);
                }
            }
        }
    }

    public static class Time
    {
        public static float timeScale { get; set; } = 1;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float deltaTime => Engine.inFixedStep ? fixedDeltaTime : Engine.scaledDelta;
        /// <summary>Inside FixedUpdate, the unscaled length of the fixed step.</summary>
        public static float unscaledDeltaTime => Engine.inFixedStep ? fixedDeltaTime / timeScale : Engine.unscaledDelta;
        /// <summary>
        /// Inside FixedUpdate this still returns the frame's time, whereas Unity returns
        /// Time.fixedTime there.
        /// </summary>
        public static float time => Engine.time;
        public static float timeSinceLevelLoad => Engine.levelTime;
        public static float realtimeSinceStartup => Engine.realtime;
    }

    public enum TouchPhase { Began }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum KeyCode { Escape = 27 }

    public static class Input
    {
        public static int touchCount => Engine.touches.Length;
        public static Touch GetTouch(int index) => Engine.touches[index];
        public static bool GetKeyUp(KeyCode key) => Engine.keysUp.Contains(key);
    }

    public static class Screen
    {
        public static int width { get; internal set; } = 1920;
        public static int height { get; internal set; } = 1080;

        public static void SetResolution(int width, int height, bool fullscreen, int preferredRefreshRate)
        {
            // The stub applies the size at once and ignores fullscreen and preferredRefreshRate,
            // whereas Unity switches resolution only when the current frame ends.
            Screen.width = width;
            Screen.height = height;
        }
    }

    /// <summary>
    /// The order differs from Unity's LogType (Error, Assert, Warning, Log, Exception), so the
    /// numeric values here are not Unity's and Assert and Warning do not exist.
    /// </summary>
    public enum LogType { Error, Log, Exception }

    public delegate void LogCallback(string condition, string stackTrace, LogType type);

    public static class Application
    {
        public static event LogCallback logMessageReceived;
        /// <summary>
        /// The stub always returns false, whereas Unity returns true while its splash screen is
        /// showing.
        /// </summary>
        public static bool isShowingSplashScreen => false;
        /// <summary>
        /// The value is only stored and nothing throttles frames; frames run only when the host
        /// calls Engine.Step.
        /// </summary>
        public static int targetFrameRate { get; set; } = -1;
        /// <summary>
        /// The stub always returns this fixed name, whereas Unity returns the product name set in
        /// the player settings.
        /// </summary>
        public static string productName => "Runner";

        public static void OpenURL(string url)
        {
            // Nothing is opened: the stub records the URL and logs it, whereas Unity hands the URL
            // to the operating system.
            Engine.OpenedUrls.Add(url);
            Debug.Log("OpenURL: " + url);
        }

        public static void Quit()
        {
            // The stub only sets a flag for the host and logs, whereas Unity shuts down the
            // player.
            Engine.QuitRequested = true;
            Debug.Log("Application.Quit");
        }

        internal static void Log(string message, string stack, LogType type)
        {
            if (Engine.EchoLog) Console.WriteLine(type == LogType.Log ? message : type + ": " + message);
            logMessageReceived?.Invoke(message, stack, type);
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Application.Log(message?.ToString() ?? "Null", "", LogType.Log);
        public static void LogError(object message) => Application.Log(message?.ToString() ?? "Null", "", LogType.Error);
        public static void LogException(Exception e) => Application.Log(e.GetType().Name + ": " + e.Message, e.StackTrace, LogType.Exception);
        /// <summary>
        /// The stub only writes a log line, whereas Unity pauses the editor.
        /// </summary>
        public static void Break() => Log("Debug.Break");
    }

    public class AsyncOperation : YieldInstruction
    {
        public event Action<AsyncOperation> completed;

        internal void Complete() => completed?.Invoke(this);
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public Scene(string name) { this.name = name; }
        public string name { get; }
    }

    public enum LoadSceneMode { Single }

    public static class SceneManager
    {
        internal static Scene activeScene;

        /// <summary>Raised when a scene loads; the host creates that scene's objects here.</summary>
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() => activeScene;

        public static void LoadScene(string sceneName) => LoadSceneAsync(sceneName);

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            // A second call before the next frame replaces the first request, so the earlier scene
            // never loads and its operation's completed event never fires, whereas Unity loads
            // each requested scene.
            Engine.pendingScene = sceneName;
            Engine.pendingOperation = new AsyncOperation();
            return Engine.pendingOperation;
        }

        internal static void RaiseLoaded() => sceneLoaded?.Invoke(activeScene, LoadSceneMode.Single);
    }
}
