// Stand-in for the Unity engine (not Unity itself): the player loop that the host drives. It runs
// the scripts' messages in Unity's order on a simulated clock, with coroutines, Invoke, deferred
// Destroy and scene loads that the host builds.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>Real seconds per frame, and scaled seconds per physics step.</summary>
        public const float FrameStep = 0.02f;
        public const float FixedStep = 0.02f;

        /// <summary>Builds the objects of a build index and returns the scene's name.</summary>
        public static Func<int, string> SceneBuilder;
        public static bool QuitRequested;
        public static int Frame;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Component> pendingLifecycle = new List<Component>();
        static readonly List<Object> pendingDestroy = new List<Object>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(MonoBehaviour owner, string method, float due)> invokes = new List<(MonoBehaviour, string, float)>();
        internal static readonly List<CanvasRenderer> fading = new List<CanvasRenderer>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static int building;
        static int pendingScene = -1;
        static float fixedTime;

        /// <summary>Destroys every object and starts the clock, the screen and the services afresh.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToList())
                if (go.transform.parent == null)
                    DestroyNow(go);
            objects.Clear();
            pendingLifecycle.Clear();
            pendingDestroy.Clear();
            coroutines.Clear();
            invokes.Clear();
            fading.Clear();
            pendingScene = -1;
            building = 0;
            Frame = 0;
            fixedTime = 0;
            QuitRequested = false;
            Time.Reset();
            Input.Reset();
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            Application.openedUrls.Clear();
            Advertisements.Advertisement.Reset();
            SceneManager.active = new Scene();
        }

        /// <summary>Loads a build index at once, as the player does with the first scene.</summary>
        public static void LoadScene(int index)
        {
            foreach (GameObject go in objects.ToList())
                if (go.transform.parent == null && !go.keepOnLoad && !go.destroyed)
                    DestroyNow(go);
            building++;
            string name = SceneBuilder?.Invoke(index) ?? "Scene" + index;
            SceneManager.active = new Scene(index, name);
            building--;
            FlushLifecycle();
        }

        /// <summary>Adds objects as a scene load does: their Awake and OnEnable run once all are made.</summary>
        public static void Build(Action build)
        {
            building++;
            try
            {
                build();
            }
            finally
            {
                building--;
            }
            FlushLifecycle();
        }

        internal static void RequestScene(int index)
        {
            pendingScene = index;
        }

        /// <summary>Runs frames until the given real seconds have passed or the game quits.</summary>
        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / FrameStep);
            for (int i = 0; i < frames && !QuitRequested; i++)
                Step();
        }

        /// <summary>One frame: Start, FixedUpdate and physics, Update, coroutines and Invoke,
        /// LateUpdate, UI fades, then the frame's destroys and scene load.</summary>
        public static void Step()
        {
            Frame++;
            Time.Advance(FrameStep);
            RunStarts();

            fixedTime += FrameStep * Time.timeScale;
            while (fixedTime >= FixedStep - 1e-5f)
            {
                fixedTime -= FixedStep;
                float delta = Time.deltaTime;
                Time.deltaTime = FixedStep;
                Broadcast("FixedUpdate");
                // Unity's physics also applies gravity and resolves collisions for a dynamic body.
                // Here a body that is not kinematic only moves by its velocity times the step,
                // with no gravity, drag or contacts.
                foreach (Rigidbody2D body in Live<Rigidbody2D>())
                    if (!body.isKinematic)
                        body.transform.position = body.transform.position + (Vector3)(body.velocity * FixedStep);
                Time.deltaTime = delta;
            }

            Advertisements.Advertisement.Deliver();
            Broadcast("Update");
            RunCoroutines();
            RunInvokes();
            Broadcast("LateUpdate");
            foreach (CanvasRenderer renderer in fading.ToList())
                renderer.Advance();

            foreach (Object obj in pendingDestroy.ToList())
                DestroyNow(obj);
            pendingDestroy.Clear();

            if (pendingScene >= 0)
            {
                int index = pendingScene;
                pendingScene = -1;
                LoadScene(index);
            }
        }

        /// <summary>Sends a message, as an inspector event or animation event would, to every script
        /// on the object with a method of that name; string arguments are converted to the method's
        /// parameter types. Returns how many scripts took it.</summary>
        public static int SendMessage(GameObject go, string method, params object[] args)
        {
            int taken = 0;
            foreach (Component c in go.components.ToList())
            {
                MethodInfo info = c is MonoBehaviour ? FindMethod(c.GetType(), method, args.Length) : null;
                if (info == null || c.destroyed)
                    continue;
                ParameterInfo[] parameters = info.GetParameters();
                object[] values = new object[args.Length];
                for (int i = 0; i < args.Length; i++)
                    values[i] = Convert(args[i], parameters[i].ParameterType);
                Invoke(c, info, values);
                taken++;
            }
            return taken;
        }

        static object Convert(object value, Type type)
        {
            if (value is string text && type != typeof(string))
            {
                if (type.IsEnum)
                    return Enum.Parse(type, text);
                return System.Convert.ChangeType(text, type, System.Globalization.CultureInfo.InvariantCulture);
            }
            return value;
        }

        /// <summary>The first active live object of a name, else an inactive one; "Parent/Child"
        /// finds a child under the named object.</summary>
        public static GameObject Find(string name)
        {
            int slash = name.IndexOf('/');
            if (slash > 0)
                return Find(name.Substring(0, slash))?.transform.Find(name.Substring(slash + 1))?.gameObject;
            // Unity's GameObject.Find returns only active objects. This one falls back to an
            // inactive object of that name when no active one exists.
            return objects.FirstOrDefault(o => !o.destroyed && o.name == name && o.activeInHierarchy)
                ?? objects.FirstOrDefault(o => !o.destroyed && o.name == name);
        }

        public static IEnumerable<GameObject> Objects => objects.Where(o => !o.destroyed).ToList();

        internal static void Register(GameObject go)
        {
            objects.Add(go);
        }

        internal static GameObject FindWithTag(string tag)
        {
            return objects.FirstOrDefault(o => !o.destroyed && o.tag == tag && o.activeInHierarchy);
        }

        static IEnumerable<T> Live<T>() where T : Component
        {
            foreach (GameObject go in objects.ToList())
                if (!go.destroyed && go.activeInHierarchy)
                    foreach (Component c in go.components.ToList())
                        if (c is T t && !c.destroyed && c.awoken)
                            yield return t;
        }

        static void Broadcast(string message)
        {
            foreach (MonoBehaviour mb in Live<MonoBehaviour>())
                if (mb.enabled && !mb.startPending && !mb.destroyed && mb.gameObject.activeInHierarchy)
                    Call(mb, message);
        }

        #region Lifecycle
        internal static void Added(Component component)
        {
            if (component is Transform)
                return;
            if (building > 0)
                pendingLifecycle.Add(component);
            else if (component.gameObject.activeInHierarchy)
                Awaken(component);
        }

        static void FlushLifecycle()
        {
            List<Component> pending = pendingLifecycle.ToList();
            pendingLifecycle.Clear();
            foreach (Component c in pending)
                if (!c.destroyed && !c.awoken && c.gameObject.activeInHierarchy)
                    Awaken(c);
        }

        static void Awaken(Component c)
        {
            c.awoken = true;
            if (!(c is MonoBehaviour mb))
                return;
            Call(mb, "Awake");
            if (mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy)
                Call(mb, "OnEnable");
            mb.startPending = true;
        }

        static void RunStarts()
        {
            foreach (GameObject go in objects.ToList())
                if (!go.destroyed && go.activeInHierarchy)
                    foreach (Component c in go.components.ToList())
                        if (c.startPending && c is MonoBehaviour mb && mb.enabled && !mb.destroyed)
                        {
                            mb.startPending = false;
                            Call(mb, "Start");
                        }
        }

        internal static void ActiveChanged(GameObject go, bool nowActive)
        {
            List<GameObject> affected = new List<GameObject>();
            Collect(go, affected);
            foreach (GameObject o in affected)
                foreach (Component c in o.components.ToList())
                {
                    if (c.destroyed || !(c is MonoBehaviour mb))
                        continue;
                    if (nowActive)
                    {
                        if (building > 0)
                        {
                            if (!pendingLifecycle.Contains(c)) pendingLifecycle.Add(c);
                        }
                        else if (!mb.awoken)
                            Awaken(mb);
                        else if (mb.enabled)
                            Call(mb, "OnEnable");
                    }
                    else if (mb.awoken)
                    {
                        if (mb.enabled)
                            Call(mb, "OnDisable");
                        coroutines.RemoveAll(r => r.owner == mb);
                    }
                }
        }

        static void Collect(GameObject go, List<GameObject> into)
        {
            into.Add(go);
            foreach (Transform child in go.transform.children.ToList())
                if (child.gameObject.activeSelf)
                    Collect(child.gameObject, into);
        }

        internal static void Destroy(Object obj)
        {
            if (obj is object && !obj.destroyed && !pendingDestroy.Contains(obj))
                pendingDestroy.Add(obj);
        }

        static void DestroyNow(Object obj)
        {
            if (obj is null || obj.destroyed)
                return;
            if (obj is Component component)
            {
                if (component is MonoBehaviour mb && mb.awoken)
                {
                    if (mb.enabled && mb.gameObject.activeInHierarchy)
                        Call(mb, "OnDisable");
                    Call(mb, "OnDestroy");
                }
                component.destroyed = true;
                component.gameObject.components.Remove(component);
                coroutines.RemoveAll(r => r.owner == component);
                return;
            }
            GameObject go = (GameObject)obj;
            foreach (Transform child in go.transform.children.ToList())
                DestroyNow(child.gameObject);
            bool active = go.activeInHierarchy;
            foreach (Component c in go.components.ToList())
                if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed)
                {
                    if (active && mb.enabled)
                        Call(mb, "OnDisable");
                    Call(mb, "OnDestroy");
                }
            foreach (Component c in go.components)
                c.destroyed = true;
            go.destroyed = true;
            go.transform.parent?.children.Remove(go.transform);
            objects.Remove(go);
            coroutines.RemoveAll(r => r.owner.gameObject == go);
            invokes.RemoveAll(i => i.owner.gameObject == go);
        }
        #endregion

        #region Messages
        internal static MethodInfo FindMethod(Type type, string name, int parameterCount)
        {
            if (methods.TryGetValue((type, name, parameterCount), out MethodInfo found))
                return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameterCount);
            methods[(type, name, parameterCount)] = found;
            return found;
        }

        /// <summary>Calls a message if the script has it; one that returns IEnumerator runs as a coroutine.</summary>
        internal static void Call(Component c, string message, params object[] args)
        {
            MethodInfo method = FindMethod(c.GetType(), message, args.Length);
            if (method != null)
                Invoke(c, method, args);
        }

        static void Invoke(Component c, MethodInfo method, object[] args)
        {
            object result;
            try
            {
                result = method.Invoke(c, args);
            }
            catch (TargetInvocationException e) when (e.InnerException != null)
            {
                // An exception thrown by a script leaves Step here and skips the rest of the
                // frame. Unity instead logs the exception and goes on with the other scripts.
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
            if (result is IEnumerator routine && c is MonoBehaviour mb)
                StartCoroutine(mb, routine, null);
        }
        #endregion

        #region Coroutines and Invoke
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            Coroutine coroutine = new Coroutine { owner = owner, name = name };
            coroutine.stack.Push(routine);
            // Unity refuses to start a coroutine on an inactive object and logs an error. Here the
            // coroutine is returned already done, with no step run and nothing logged.
            if (!owner.gameObject.activeInHierarchy)
            {
                coroutine.done = true;
                return coroutine;
            }
            coroutines.Add(coroutine);
            Advance(coroutine);
            return coroutine;
        }

        internal static void StopCoroutines(MonoBehaviour owner, string name)
        {
            foreach (Coroutine c in coroutines.Where(r => r.owner == owner && r.name == name).ToList())
            {
                c.done = true;
                coroutines.Remove(c);
            }
        }

        static void RunCoroutines()
        {
            foreach (Coroutine c in coroutines.ToList())
                if (!c.done && c.lastFrame != Frame && coroutines.Contains(c) && Ready(c))
                    Advance(c);
        }

        /// <summary>Each yield waits its own time: the end is kept on the coroutine, not on the
        /// WaitForSeconds, which a script may yield again from several coroutines.</summary>
        static bool Ready(Coroutine c)
        {
            switch (c.wait)
            {
                case WaitForSeconds _: return Time.time >= c.until - 1e-4f;
                case WaitForSecondsRealtime _: return Time.realtimeSinceStartup >= c.until - 1e-4f;
                case Coroutine other: return other.done;
                // Any other yield, null included, resumes in the next frame's coroutine pass after
                // Update. So a yielded WaitForEndOfFrame or WaitForFixedUpdate does not wait for
                // its own point in the frame, as it does in Unity.
                default: return true;
            }
        }

        static void Advance(Coroutine c)
        {
            c.lastFrame = Frame;
            while (c.stack.Count > 0)
            {
                IEnumerator top = c.stack.Peek();
                if (!top.MoveNext())
                {
                    c.stack.Pop();
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator nested)
                {
                    c.stack.Push(nested);
                    continue;
                }
                if (current is WaitForSeconds w)
                    c.until = Time.time + w.seconds;
                if (current is WaitForSecondsRealtime r)
                    c.until = Time.realtimeSinceStartup + r.seconds;
                c.wait = current;
                return;
            }
            c.done = true;
            coroutines.Remove(c);
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time)
        {
            invokes.Add((owner, method, Time.time + time));
        }

        static void RunInvokes()
        {
            foreach (var entry in invokes.ToList())
                if (Time.time >= entry.due - 1e-4f && invokes.Remove(entry) && !entry.owner.destroyed)
                    Call(entry.owner, entry.method);
        }
        #endregion

        #region Instantiate
        internal static T Instantiate<T>(T original) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            Dictionary<object, object> map = new Dictionary<object, object>();
            building++;
            GameObject copy = Clone(source, null, map);
            foreach (object clone in map.Values)
                if (clone is Component c && !(c is Transform))
                    foreach (FieldInfo field in Fields(c.GetType()))
                    {
                        object value = field.GetValue(c);
                        // Only a field that itself holds an object of the copied hierarchy is
                        // redirected to that object's copy. References kept inside an array or
                        // list still point at the originals, whereas Unity redirects those as
                        // well.
                        if (value != null && map.TryGetValue(value, out object mapped))
                            field.SetValue(c, mapped);
                    }
            building--;
            FlushLifecycle();
            return original is GameObject ? (T)(object)copy : (T)map[original];
        }

        static GameObject Clone(GameObject source, Transform parent, Dictionary<object, object> map)
        {
            GameObject copy = new GameObject(parent == null ? source.name + "(Clone)" : source.name);
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.tag = source.tag;
            copy.transform.parent = parent;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localScale = source.transform.localScale;
            copy.transform.rotation = source.transform.rotation;
            copy.SetActive(source.activeSelf);
            foreach (Component c in source.components)
            {
                if (c is Transform)
                    continue;
                Component made = copy.AddComponent(c.GetType());
                foreach (FieldInfo field in Fields(c.GetType()))
                    field.SetValue(made, Copy(field.GetValue(c)));
                map[c] = made;
            }
            foreach (Transform child in source.transform.children)
                Clone(child.gameObject, copy.transform, map);
            return copy;
        }

        static object Copy(object value)
        {
            switch (value)
            {
                case Array array: return array.Clone();
                case IList list when value.GetType().IsGenericType: return Activator.CreateInstance(value.GetType(), list);
                case IDictionary dict: return Activator.CreateInstance(value.GetType(), dict);
                default: return value;
            }
        }

        static IEnumerable<FieldInfo> Fields(Type type)
        {
            // Unity's Instantiate copies only serialized fields, so a private field without
            // SerializeField, or a dictionary, is not carried over. Here every instance field that
            // is neither readonly nor NonSerialized is copied.
            for (Type t = type; t != null && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!field.IsDefined(typeof(NonSerializedAttribute)) && !field.IsInitOnly)
                        yield return field;
        }
        #endregion
    }

    public class Coroutine
    {
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal MonoBehaviour owner;
        internal string name;
        internal object wait;
        internal float until;
        internal bool done;
        internal int lastFrame;
    }
}
