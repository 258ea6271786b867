// Stand-in for the Unity engine's player loop, the part of the engine that runs a scene: it wakes
// components, calls their messages by name, runs fixed steps, physics, Invoke, coroutines and
// tweens, and applies Destroy at the end of each frame. Engine.Run is the one entry point that
// the example and the tests use to let a scene play for a given time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        /// <summary>
        /// Every frame lasts exactly frameLength times timeScale in this stub, unlike Unity, where
        /// deltaTime follows the real time each frame took.
        /// </summary>
        public static float deltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = 0.02f;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public static class Engine
    {
        /// <summary>Length of one frame in seconds.</summary>
        public static float frameLength = 0.02f;
        static int frameCount;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<(MonoBehaviour owner, MethodInfo method, float due, float repeat)> invokes =
            new List<(MonoBehaviour, MethodInfo, float, float)>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(Object obj, float due)> destroys = new List<(Object, float)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static float fixedTimeLeft;

        /// <summary>Clears the scene, time, devices and services, for a new scene.</summary>
        public static void Reset()
        {
            objects.Clear();
            behaviours.Clear();
            invokes.Clear();
            coroutines.Clear();
            destroys.Clear();
            frameCount = 0;
            fixedTimeLeft = 0;
            Time.time = 0;
            Time.deltaTime = 0;
            Time.timeScale = 1;
            // Each Reset wipes PlayerPrefs, unlike Unity, which keeps them between runs.
            PlayerPrefs.DeleteAll();
            Input.Reset();
            Physics.Reset();
            Handheld.Reset();
            Gizmos.Reset();
            SceneManagement.SceneManager.Reset();
            DG.Tweening.TweenManager.Reset();
            ControlFreak2.CF2Input.Reset();
            ZalrefenSdk.Reset();
            FracturedChunk.counter = 0;
        }

        /// <summary>Runs frames of frameLength until the given time has passed.</summary>
        public static void Run(float seconds)
        {
            int frames = Math.Max(1, (int)Math.Round(seconds / frameLength));
            for (int i = 0; i < frames; i++)
            {
                Frame();
            }
        }

        /// <summary>Runs one frame.</summary>
        public static void Frame()
        {
            float dt = frameLength * Time.timeScale;
            if (frameCount > 0)
            {
                Time.time += dt;
            }
            Time.deltaTime = dt;
            WakePending();
            StartReady();
            fixedTimeLeft += dt;
            while (fixedTimeLeft >= Time.fixedDeltaTime - 1e-5f)
            {
                fixedTimeLeft -= Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                CallAll("FixedUpdate");
                Physics.Step();
            }
            Time.deltaTime = dt;
            StartReady();
            // Unlike Unity's loop, which calls LateUpdate after Update each frame, this loop sends
            // no LateUpdate message.
            CallAll("Update");
            RunInvokes();
            RunCoroutines();
            DG.Tweening.TweenManager.Update(dt);
            SceneManagement.SceneManager.Update();
            ApplyDestroys();
            Input.EndFrame();
            frameCount++;
        }

        internal static void AddBehaviour(MonoBehaviour b, bool pending)
        {
            b.pending = pending;
            behaviours.Add(b);
        }

        static void WakePending()
        {
            foreach (MonoBehaviour b in behaviours.Where(b => b.pending).ToList())
            {
                b.pending = false;
                if (!b.destroyed && b.gameObject.activeInHierarchy)
                {
                    Activate(b);
                }
            }
        }

        static void Activate(MonoBehaviour b)
        {
            if (!b.awoken)
            {
                b.awoken = true;
                Call(b, "Awake");
            }
            if (b.enabled && !b.enableCalled && !b.destroyed && b.gameObject.activeInHierarchy)
            {
                b.enableCalled = true;
                Call(b, "OnEnable");
            }
        }

        static void Deactivate(MonoBehaviour b)
        {
            if (b.enableCalled)
            {
                b.enableCalled = false;
                Call(b, "OnDisable");
            }
        }

        internal static void ActivationChanged(GameObject go, bool active)
        {
            foreach (Component c in go.components.ToList())
            {
                if (c is MonoBehaviour b && !b.pending && !b.destroyed)
                {
                    if (active)
                    {
                        Activate(b);
                    }
                    else
                    {
                        coroutines.RemoveAll(r => r.owner == b);
                        Deactivate(b);
                    }
                }
            }
            foreach (Transform child in go.transform.children.ToList())
            {
                if (child.gameObject.activeSelf)
                {
                    ActivationChanged(child.gameObject, active);
                }
            }
        }

        internal static void EnabledChanged(MonoBehaviour b)
        {
            if (b.pending || b.destroyed || !b.gameObject.activeInHierarchy)
            {
                return;
            }
            if (b.enabled)
            {
                Activate(b);
            }
            else
            {
                Deactivate(b);
            }
        }

        static bool Running(MonoBehaviour b) =>
            !b.destroyed && b.awoken && b.enabled && b.gameObject.activeInHierarchy;

        static void StartReady()
        {
            foreach (MonoBehaviour b in behaviours.ToList())
            {
                if (!b.started && Running(b))
                {
                    b.started = true;
                    Call(b, "Start");
                }
            }
        }

        static void CallAll(string message)
        {
            foreach (MonoBehaviour b in behaviours.ToList())
            {
                if (b.started && Running(b))
                {
                    Call(b, message);
                }
            }
        }

        static MethodInfo Find(Type type, string name)
        {
            if (!methods.TryGetValue((type, name), out MethodInfo m))
            {
                for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(x => x.Name == name && x.GetParameters().Length <= 1)
                        .OrderByDescending(x => x.GetParameters().Length).FirstOrDefault();
                }
                methods[(type, name)] = m;
            }
            return m;
        }

        /// <summary>Calls a message by name, as the engine does; returns whether the component has it.</summary>
        internal static bool Call(MonoBehaviour b, string name, object arg = null)
        {
            MethodInfo m = Find(b.GetType(), name);
            if (m == null)
            {
                return false;
            }
            Invoke(b, m, arg);
            return true;
        }

        static void Invoke(MonoBehaviour b, MethodInfo m, object arg)
        {
            try
            {
                object result = m.Invoke(b, m.GetParameters().Length == 1 ? new[] { arg } : null);
                if (result is IEnumerator routine)
                {
                    StartCoroutine(b, routine);
                }
            }
            catch (TargetInvocationException e)
            {
                Console.WriteLine("Exception in " + b.GetType().Name + "." + m.Name + ": " + e.InnerException);
            }
        }

        /// <summary>Sends a message to every script on the object, as physics and SendMessage do.</summary>
        public static bool SendMessage(GameObject go, string name, object arg)
        {
            bool received = false;
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList())
            {
                if (!b.destroyed)
                {
                    received |= Call(b, name, arg);
                }
            }
            return received;
        }

        internal static void Invoke(MonoBehaviour b, string name, float time, float repeat)
        {
            MethodInfo m = Find(b.GetType(), name);
            if (m == null || m.GetParameters().Length > 0)
            {
                Debug.LogError("Trying to Invoke method: " + b.GetType().Name + "." + name + " couldn't be called.");
                return;
            }
            invokes.Add((b, m, Time.time + time, repeat));
        }

        static void RunInvokes()
        {
            for (int i = 0; i < invokes.Count; i++)
            {
                var inv = invokes[i];
                if (inv.owner.destroyed)
                {
                    invokes.RemoveAt(i--);
                }
                else if (Time.time >= inv.due - 1e-4f)
                {
                    if (inv.repeat > 0)
                    {
                        invokes[i] = (inv.owner, inv.method, inv.due + inv.repeat, inv.repeat);
                    }
                    else
                    {
                        invokes.RemoveAt(i--);
                    }
                    Invoke(inv.owner, inv.method, null);
                }
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour b, IEnumerator routine)
        {
            Coroutine c = new Coroutine(b, routine);
            coroutines.Add(c);
            Step(c);
            return c;
        }

        static void RunCoroutines()
        {
            foreach (Coroutine c in coroutines.ToList())
            {
                if (c.done || !coroutines.Contains(c))
                {
                    continue;
                }
                bool wait = c.waitFor switch
                {
                    WaitForSeconds _ => Time.time < c.resumeTime - 1e-4f,
                    Coroutine other => !other.done && coroutines.Contains(other),
                    CustomYieldInstruction custom => custom.keepWaiting,
                    _ => frameCount < c.resumeFrame,
                };
                if (!wait)
                {
                    Step(c);
                }
            }
        }

        static void Step(Coroutine c)
        {
            while (c.stack.Count > 0)
            {
                IEnumerator top = c.stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Console.WriteLine("Exception in coroutine of " + c.owner.GetType().Name + ": " + e);
                    more = false;
                    c.stack.Clear();
                    break;
                }
                if (!more)
                {
                    c.stack.Pop();
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested && !(y is CustomYieldInstruction))
                {
                    c.stack.Push(nested);
                    continue;
                }
                c.waitFor = y;
                c.resumeFrame = frameCount + 1;
                if (y is WaitForSeconds w)
                {
                    c.resumeTime = Time.time + w.seconds;
                }
                return;
            }
            c.done = true;
            coroutines.Remove(c);
        }

        internal static void Destroy(Object obj, float t)
        {
            if (obj)
            {
                destroys.Add((obj, Time.time + t));
            }
        }

        static void ApplyDestroys()
        {
            foreach (var d in destroys.ToList())
            {
                if (Time.time >= d.due - 1e-4f)
                {
                    destroys.Remove(d);
                    if (d.obj is GameObject go)
                    {
                        DestroyObject(go);
                    }
                    else if (d.obj is Component c && !c.destroyed && !(c is Transform))
                    {
                        DestroyComponent(c);
                    }
                }
            }
        }

        static void DestroyObject(GameObject go)
        {
            if (go.destroyed)
            {
                return;
            }
            foreach (Transform child in go.transform.children.ToList())
            {
                DestroyObject(child.gameObject);
            }
            foreach (Component c in go.components.ToList())
            {
                DestroyComponent(c);
            }
            go.transform.parent?.children.Remove(go.transform);
            go.destroyed = true;
            objects.Remove(go);
        }

        static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour b)
            {
                Deactivate(b);
                if (b.awoken)
                {
                    Call(b, "OnDestroy");
                }
                behaviours.Remove(b);
                coroutines.RemoveAll(r => r.owner == b);
            }
            c.destroyed = true;
            c.gameObject.components.Remove(c);
        }

        internal static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject clone = Clone(original, null, map);
            clone.name = original.name + "(Clone)";
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            foreach (Component c in map.Values.OfType<Component>())
            {
                Remap(c, map);
            }
            foreach (MonoBehaviour b in map.Values.OfType<MonoBehaviour>().ToList())
            {
                if (b.gameObject.activeInHierarchy)
                {
                    Activate(b);
                }
            }
            return clone;
        }

        static GameObject Clone(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(src.name, src.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
            go.tag = src.tag;
            go.isStatic = src.isStatic;
            go.SetActive(src.activeSelf);
            go.transform.SetParent(parent, false);
            go.transform.CopyPose(src.transform);
            map[src] = go;
            map[src.transform] = go.transform;
            foreach (Component c in src.components.Where(c => !(c is Transform)))
            {
                Component copy = c.CloneComponent();
                copy.gameObject = go;
                if (copy is MonoBehaviour b)
                {
                    b.awoken = b.started = b.enableCalled = false;
                    if (b.GetType().Assembly != typeof(Engine).Assembly)
                    {
                        object fresh = Activator.CreateInstance(b.GetType(), true);
                        foreach (FieldInfo f in Fields(b.GetType()).Where(f => !Serialized(f)))
                        {
                            f.SetValue(b, f.GetValue(fresh));
                        }
                    }
                    AddBehaviour(b, false);
                }
                go.components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in src.transform.children)
            {
                Clone(child.gameObject, go.transform, map);
            }
            return go;
        }

        static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    yield return f;
                }
            }
        }

        static bool Serialized(FieldInfo f) =>
            f.IsPublic || f.IsDefined(typeof(SerializeField));

        /// <summary>Points a clone's references into its own copy, as the engine does for prefabs.</summary>
        static void Remap(Component c, Dictionary<Object, Object> map)
        {
            // Only direct fields and arrays are remapped in this stub. References inside lists or
            // nested serializable classes still point at the original, whereas Unity remaps those
            // as well.
            foreach (FieldInfo f in Fields(c.GetType()))
            {
                object v = f.GetValue(c);
                if (v is Object o && map.TryGetValue(o, out Object mapped))
                {
                    f.SetValue(c, mapped);
                }
                else if (v is Array array && typeof(Object).IsAssignableFrom(array.GetType().GetElementType()))
                {
                    Array copy = (Array)array.Clone();
                    for (int i = 0; i < copy.Length; i++)
                    {
                        if (copy.GetValue(i) is Object e && map.TryGetValue(e, out Object m))
                        {
                            copy.SetValue(m, i);
                        }
                    }
                    f.SetValue(c, copy);
                }
            }
        }

        /// <summary>Serialized UnityEvents, arrays, lists and strings are never null, as in a scene.</summary>
        internal static void FillSerializedDefaults(Component c)
        {
            // A null field of a serializable class type stays null in this stub, unlike Unity,
            // which creates an instance for it when it loads a scene.
            foreach (FieldInfo f in Fields(c.GetType()).Where(Serialized))
            {
                if (f.GetValue(c) != null)
                {
                    continue;
                }
                Type t = f.FieldType;
                if (t == typeof(string))
                {
                    f.SetValue(c, "");
                }
                else if (t.IsArray)
                {
                    f.SetValue(c, Array.CreateInstance(t.GetElementType(), 0));
                }
                else if (typeof(Events.UnityEvent).IsAssignableFrom(t) || t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
                {
                    f.SetValue(c, Activator.CreateInstance(t));
                }
            }
        }
    }
}
