// Stand-in for the Unity engine: the frame loop, time, input, scenes and the log (../shared/engine.md).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.AI;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>The engine's part that the start drives: one call to Frame runs one frame.</summary>
    public static class Engine
    {
        internal const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        internal static readonly List<(Object obj, float at)> destroys = new List<(Object, float)>();
        private static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        private static GameObject mouseTarget;

        /// <summary>Set by Application.Quit: the start's loop ends.</summary>
        public static bool quit { get; internal set; }

        /// <summary>Drops every object and starts time again, for a fresh run.</summary>
        public static void Reset()
        {
            foreach (GameObject g in GameObject.all.ToList()) g.Kill();
            destroys.Clear();
            Physics.touching.Clear();
            Time.time = Time.timeSinceLevelLoad = 0;
            quit = false;
            Input.Reset();
        }

        public static void Frame(float deltaTime = 1f / 30)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            Time.timeSinceLevelLoad += deltaTime;
            for (bool any = true; any;)
            {
                any = false;
                foreach (Behaviour b in Behaviours())
                    if (!b.started && Live(b))
                    {
                        b.started = any = true;
                        Send(b, "Start");
                    }
            }
            foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>())
                body.transform.position += body.velocity * deltaTime;
            foreach (NavMeshAgent agent in Object.FindObjectsOfType<NavMeshAgent>())
                if (agent.enabled) agent.Drive(deltaTime);
            Physics.Contacts();
            MouseMessages();
            foreach (Behaviour b in Behaviours())
                if (b.started && Live(b)) Send(b, "Update");
            foreach (var due in destroys.Where(d => d.at <= Time.time).ToList())
            {
                destroys.Remove(due);
                if (due.obj is GameObject g) g.Kill();
                else if (due.obj is Component c && !c.destroyed)
                {
                    c.destroyed = true;
                    c.gameObject.components.Remove(c);
                }
            }
            SceneManager.LoadPending();
            Input.EndFrame();
        }

        private static List<Behaviour> Behaviours() { return Object.FindObjectsOfType<Behaviour>().ToList(); }
        private static bool Live(Behaviour b) { return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy; }

        private static void MouseMessages()
        {
            if (Input.down)
            {
                Camera camera = Camera.main;
                mouseTarget = camera != null && Physics.Raycast(camera.ScreenPointToRay(Input.mousePosition), out RaycastHit hit)
                    ? hit.collider.gameObject : null;
                SendAll(mouseTarget, "OnMouseDown");
            }
            else if (Input.held) SendAll(mouseTarget, "OnMouseDrag");
            if (Input.up) SendAll(mouseTarget, "OnMouseUp");
        }

        /// <summary>The message to every live behaviour of the object.</summary>
        internal static void SendAll(GameObject target, string name, params object[] args)
        {
            if (target == null) return;
            foreach (Behaviour b in target.components.OfType<Behaviour>().ToList())
                if (Live(b)) Send(b, name, args);
        }

        /// <summary>Calls the method of that name on the component's class or a base class, private ones too.</summary>
        internal static void Send(Component target, string name, params object[] args)
        {
            var key = (target.GetType(), name);
            if (!messages.TryGetValue(key, out MethodInfo method))
            {
                for (Type t = key.Item1; method == null && t != typeof(Behaviour); t = t.BaseType)
                    method = t.GetMethods(Members | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args.Length);
                messages[key] = method;
            }
            try
            {
                method?.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Console.Error.WriteLine(e.InnerException);
            }
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float timeSinceLevelLoad { get; internal set; }
    }

    /// <summary>The player's mouse and keyboard, set by the start before a frame.</summary>
    public static class Input
    {
        private static Vector3 mouse, lastMouse;
        private static readonly HashSet<string> keys = new HashSet<string>();
        internal static bool down, up, held;

        /// <summary>Screen pixels, 800 x 600, origin bottom left.</summary>
        public static Vector3 mousePosition { get { return mouse; } set { mouse = value; } }
        /// <summary>
        /// Only the left button exists in this stub, so GetMouseButtonDown(1) is always false,
        /// unlike Unity.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
        public static bool GetKeyDown(string name) { return keys.Contains(name); }
        public static float GetAxis(string axisName)
        {
            // Mouse X and Mouse Y are the raw pixel change since the last frame here. Every other
            // axis, Horizontal and Vertical included, is 0, whereas Unity drives those from the
            // keyboard.
            return axisName == "Mouse X" ? mouse.x - lastMouse.x : axisName == "Mouse Y" ? mouse.y - lastMouse.y : 0f;
        }

        public static void SetMouseButton(bool pressed)
        {
            down = pressed && !held;
            up = !pressed && held;
            held = pressed;
        }
        public static void PressKey(string name) { keys.Add(name); }

        internal static void EndFrame()
        {
            down = up = false;
            keys.Clear();
            lastMouse = mouse;
        }
        internal static void Reset()
        {
            EndFrame();
            held = false;
            mouse = lastMouse = new Vector3(Camera.ScreenWidth / 2, Camera.ScreenHeight / 2, 0);
        }
    }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
    }

    public static class Application
    {
        /// <summary>
        /// In this stub it ends nothing by itself, unlike Unity, which closes the player; Program's
        /// loop stops on the flag.
        /// </summary>
        public static void Quit() { Engine.quit = true; }
    }

    public static class Debug
    {
        /// <summary>
        /// Writes to standard output, so log lines mix with what show prints; Unity writes to its
        /// console and log file.
        /// </summary>
        public static void Log(object message) { Console.WriteLine(message); }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        private static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        private static string pending;
        private static Scene active;

        /// <summary>The start registers how each scene is built.</summary>
        public static void Register(string name, Action build) { builders[name] = build; }

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void LoadScene(string sceneName) { pending = sceneName; }
        public static Scene GetActiveScene() { return active; }

        internal static void LoadPending()
        {
            if (pending == null) return;
            active = new Scene { name = pending };
            pending = null;
            foreach (GameObject g in GameObject.all.ToList())
                if (g.transform.parent == null && !g.keep) g.Kill();
            Time.timeSinceLevelLoad = 0;
            builders[active.name]();
        }
    }
}
