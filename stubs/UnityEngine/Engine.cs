// Stand-in for the Unity engine: the player loop, scenes and the messages it sends (not Unity's API;
// what the Unity player does between frames, driven by the host and the tests).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>
        /// Game code runs on the loop's thread: continuations are posted here and run by Frame.
        /// </summary>
        sealed class LoopContext : SynchronizationContext
        {
            internal readonly Queue<(SendOrPostCallback, object)> queue = new();
            public override void Post(SendOrPostCallback d, object state)
            {
                lock (queue) queue.Enqueue((d, state));
            }
            public override void Send(SendOrPostCallback d, object state) => d(state);
        }

        internal static readonly List<GameObject> _objects = new();
        static readonly List<Object> _toDestroy = new();
        static readonly Dictionary<string, Action> _scenes = new();
        static readonly Dictionary<(Type, string), MethodInfo> _methods = new();
        static readonly LoopContext _context = new();
        static List<MonoBehaviour> _sceneBuilt;
        internal static readonly Stopwatch _watch = new();
        internal static int _frame;

        public static void RegisterScene(string name, Action build) => _scenes[name] = build;

        /// <summary>
        /// Clears the world, then runs the assembly's RuntimeInitializeOnLoadMethod methods,
        /// BeforeSceneLoad first.
        /// </summary>
        public static void Boot(Assembly game)
        {
            Run(() =>
            {
                _objects.Clear();
                _toDestroy.Clear();
                lock (_context.queue) _context.queue.Clear();
                UniTaskLoop.Clear();
                TweenLoop.Clear();
                PlayerPrefs._data = null;
                Time.time = Time.deltaTime = 0;
                _watch.Restart();
                var methods = game.GetTypes().SelectMany(t => t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                    .Select(m => (m, a: m.GetCustomAttribute<RuntimeInitializeOnLoadMethodAttribute>())).Where(x => x.a != null)
                    .OrderBy(x => x.a.loadType == RuntimeInitializeLoadType.BeforeSceneLoad ? 0 : 1);
                foreach (var (m, _) in methods)
                    Invoke(() => m.Invoke(null, null));
            });
        }

        public static void Frame(float deltaTime)
        {
            Run(() =>
            {
                _frame++;
                Time.deltaTime = deltaTime;
                Time.time += deltaTime;
                Pump();
                foreach (var b in Behaviours().Where(b => !b._started))
                {
                    b._started = true;
                    Call(b, "Start");
                }
                // Only Start and Update run each frame; Unity also calls FixedUpdate and
                // LateUpdate, which no behaviour receives here.
                foreach (var b in Behaviours().Where(b => b._started))
                    Call(b, "Update");
                UniTaskLoop.Step();
                Pump();
                TweenLoop.Step(deltaTime);
                while (_toDestroy.Count > 0)
                {
                    var list = _toDestroy.ToList();
                    _toDestroy.Clear();
                    list.ForEach(DestroyNow);
                }
            });
        }

        public static void Quit() => Run(() => All().Where(b => b._awoken).ToList().ForEach(b => Call(b, "OnApplicationQuit")));

        /// <summary>
        /// Sends a message (a pointer or physics event) to every behaviour on the target.
        /// </summary>
        public static void Send(GameObject target, string message, object arg)
        {
            Run(() => target._components.OfType<MonoBehaviour>().ToList().ForEach(b => Call(b, message, new[] { arg })));
        }

        public static void Touch(GameObject target, GameObject other)
        {
            // Both the collision and the trigger message go to the target, while Unity sends only
            // the one matching whether the collider is a trigger; OnTriggerEnter2D gets null when
            // other has no Collider2D.
            Send(target, "OnCollisionEnter2D", new Collision2D { gameObject = other, contacts = new[] { new ContactPoint2D { point = other.transform.position } } });
            Send(target, "OnTriggerEnter2D", other.GetComponent<Collider2D>());
        }

        public static void SetMouse(Vector3 screenPos, bool held)
        {
            if (held && !Input._held) Input._downFrame = _frame + 1;
            Input._held = held;
            Input.mousePosition = screenPos;
        }

        public static void SetScroll(float y)
        {
            Input._scroll = y;
            Input._scrollFrame = _frame + 1;
        }

        internal static void LoadScene(string name)
        {
            Run(() =>
            {
                foreach (var g in _objects.Where(g => g.transform.parent == null && !g._keep && !g._destroyed).ToList())
                    DestroyNow(g);
                var built = _sceneBuilt = new List<MonoBehaviour>();
                try
                {
                    _scenes[name]();
                }
                finally
                {
                    _sceneBuilt = null;
                }
                Wake(built.Select(b => b.gameObject).Distinct().ToList());
            });
        }

        static void Run(Action action)
        {
            var old = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(_context);
            try
            {
                action();
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(old);
            }
        }

        static void Pump()
        {
            while (true)
            {
                (SendOrPostCallback d, object state) item;
                lock (_context.queue)
                {
                    if (_context.queue.Count == 0) return;
                    item = _context.queue.Dequeue();
                }
                Invoke(() => item.d(item.state));
            }
        }

        static void Invoke(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Debug.LogException(e is TargetInvocationException t ? t.InnerException : e);
            }
        }

        static IEnumerable<MonoBehaviour> All() => _objects.Where(g => !g._destroyed).SelectMany(g => g._components).OfType<MonoBehaviour>().ToList();

        static IEnumerable<MonoBehaviour> Behaviours() => All().Where(b => b._awoken && b.enabled && b.gameObject.activeInHierarchy).ToList();

        static void Call(MonoBehaviour b, string message, params object[] args)
        {
            if (b._destroyed) return;
            var type = b.GetType();
            if (!_methods.TryGetValue((type, message), out var m))
            {
                for (var t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == message);
                _methods[(type, message)] = m;
            }
            if (m != null)
                Invoke(() => m.Invoke(b, m.GetParameters().Length == 0 ? null : args));
        }

        internal static void Wake(Component c) => Wake(new List<GameObject> { c.gameObject });

        /// <summary>
        /// Awake then OnEnable on the behaviours of these objects that are active; during a scene
        /// build this waits until the build returns.
        /// </summary>
        internal static void Wake(List<GameObject> objects)
        {
            var list = objects.SelectMany(g => g._components).OfType<MonoBehaviour>().ToList();
            if (_sceneBuilt != null)
            {
                _sceneBuilt.AddRange(list);
                return;
            }
            list = list.Where(b => b.gameObject.activeInHierarchy).ToList();
            foreach (var b in list.Where(b => !b._awoken))
            {
                b._awoken = true;
                Call(b, "Awake");
            }
            foreach (var b in list.Where(b => b.enabled && !b._onEnabled && !b._destroyed))
            {
                b._onEnabled = true;
                Call(b, "OnEnable");
            }
        }

        internal static void ActiveChanged(GameObject g, bool active)
        {
            var subtree = g.transform.Walk().Select(t => t.gameObject).ToList();
            if (active)
            {
                Wake(subtree);
                return;
            }
            foreach (var b in subtree.SelectMany(x => x._components).OfType<MonoBehaviour>().Where(b => b._onEnabled))
            {
                b._onEnabled = false;
                Call(b, "OnDisable");
            }
        }

        internal static void MarkDestroy(Object obj)
        {
            if (!_toDestroy.Contains(obj)) _toDestroy.Add(obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            var go = obj as GameObject;
            var components = go != null ? go.transform.Walk().SelectMany(t => t.gameObject._components).ToList() : new List<Component> { (Component)obj };
            foreach (var b in components.OfType<MonoBehaviour>())
            {
                if (b._onEnabled) Call(b, "OnDisable");
                if (b._awoken) Call(b, "OnDestroy");
            }
            components.ForEach(c => c._destroyed = true);
            if (go == null)
            {
                obj._destroyed = true;
                ((Component)obj).gameObject._components.Remove((Component)obj);
                return;
            }
            go.transform._parent?._children.Remove(go.transform);
            foreach (var t in go.transform.Walk().ToList())
            {
                t.gameObject._destroyed = true;
                _objects.Remove(t.gameObject);
            }
        }
    }
}
