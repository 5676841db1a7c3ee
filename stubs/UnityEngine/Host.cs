// A plain stand-in for the Unity engine: the host's part, beyond Unity's own API. It runs frames,
// starts from an empty world, sets the input state, makes prefabs and gives Resources their paths.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Host
    {
        public const float Step = 0.02f;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> routines = new List<Coroutine>();
        internal static readonly List<(Object, double)> pending = new List<(Object, double)>();

        internal static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e is TargetInvocationException ? e.InnerException : e);
            }
        }

        public static void Reset()
        {
            foreach (var go in objects.Where(g => g.transform.parent == null).ToList())
                Object.DestroyNow(go);
            objects.Clear();
            routines.Clear();
            pending.Clear();
            Resources.items.Clear();
            Physics2D.ignored.Clear();
            Input.held.Clear();
            Input.axes.Clear();
            Input.touches = new Touch[0];
            Input.mousePosition = Vector3.zero;
            EndInput();
            Time.timeScale = 1f;
            Time.clock = 0;
            SceneManager.Reset();
            Application.Reset();
        }

        public static void Frame(int count = 1)
        {
            for (int i = 0; i < count; i++)
            {
                Time.frameCount++;
                Time.deltaTime = Step * Time.timeScale;
                Time.clock += Time.deltaTime;
                Time.real += Step;
                Each("Start", b => !b.started, b => b.started = true);
                if (Time.timeScale > 0f)
                {
                    // FixedUpdate and body movement run exactly once per frame, and not at all
                    // while paused, unlike Unity's fixed-timestep loop, which can run zero or
                    // several times a frame.
                    Each("FixedUpdate", b => b.started);
                    foreach (var body in Object.FindObjectsOfType<Rigidbody2D>())
                        body.Move(Time.deltaTime);
                }
                Each("Update", b => b.started);
                foreach (var routine in routines.ToList())
                {
                    if (routine.owner == null || !routine.owner.gameObject.activeInHierarchy)
                        routines.Remove(routine);
                    else if (routine.frame < Time.frameCount && Time.clock >= routine.at)
                        routine.Step();
                }
                foreach (var due in pending.Where(p => p.Item2 <= Time.clock).ToList())
                {
                    pending.Remove(due);
                    Object.DestroyNow(due.Item1);
                }
                EndInput();
            }
        }

        static void Each(string message, Func<Behaviour, bool> when, Action<Behaviour> before = null)
        {
            foreach (var b in objects.SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(b => b.Has(message) || before != null).ToList())
            {
                if (b.onEnabled && !b.destroyed && b.gameObject.activeInHierarchy && when(b))
                {
                    before?.Invoke(b);
                    b.Call(message);
                }
            }
        }

        static void EndInput()
        {
            Input.down.Clear();
            Input.up.Clear();
        }

        public static GameObject Prefab(string name, params Type[] components) => new GameObject(name, false, components);

        public static void Resource(string path, Object item) => Resources.items[path] = item;

        public static void Key(KeyCode key, bool pressed) => Input.Set(key, pressed);

        public static void MouseButton(int button, bool pressed) => Input.Set(button, pressed);

        public static void Mouse(Vector3 position) => Input.mousePosition = position;

        public static void Axis(string name, float value) => Input.axes[name] = value;

        public static void Touches(params Touch[] touches) => Input.touches = touches;
    }
}
