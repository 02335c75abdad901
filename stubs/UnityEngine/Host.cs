// Plain stand-in for the Unity engine: the frame loop that Unity runs, on a simulated clock, with
// the script messages, coroutines, Instantiate and Destroy. The host (example/) drives it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public sealed class WaitForEndOfFrame
    {
    }

    /// <summary>What the host calls: a fresh scene, prefabs, frames, and the printed lines.</summary>
    public static class Host
    {
        const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        sealed class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator steps;
            public object wait;
            public float until;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly List<(Object obj, float at)> doomed = new List<(Object, float)>();
        static readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Seconds since the scene began, on the simulated clock.</summary>
        public static float time { get; private set; }
        /// <summary>Set by Application.Quit.</summary>
        public static bool quit { get; internal set; }
        /// <summary>While true, new GameObjects are prefabs: kept out of the scene, never called or found, only cloned.</summary>
        public static bool makingPrefabs;
        public static Action<string> output = Console.WriteLine;

        public static void Log(string message) => output($"[{time,6:0.00}] {message}");

        /// <summary>Starts a fresh scene: every object of the old one is destroyed, the clock, input and screen reset.</summary>
        public static void NewScene()
        {
            foreach (GameObject gameObject in objects)
            {
                gameObject.destroyed = true;
                gameObject.components.ForEach(c => c.destroyed = true);
            }
            objects.Clear();
            routines.Clear();
            doomed.Clear();
            started.Clear();
            time = 0f;
            quit = false;
            makingPrefabs = false;
            Input.Reset();
            Screen.width = 1920;
            Screen.height = 1080;
            Random.generator = new System.Random(1);
        }

        /// <summary>One frame: Start, FixedUpdate and physics, Update, coroutines, LateUpdate, Destroys, end of frame.</summary>
        public static void Step()
        {
            time += Time.deltaTime;
            Input.NextFrame();
            foreach (MonoBehaviour script in Scripts().Where(s => started.Add(s)))
            {
                Call(script, "Start");
            }
            // FixedUpdate runs exactly once per frame here, followed by one physics step of
            // Time.deltaTime. Unity runs it zero or more times per frame on its own fixed
            // timestep.
            CallAll("FixedUpdate");
            foreach (Rigidbody2D body in objects.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Rigidbody2D>()).ToList())
            {
                body.Step(Time.deltaTime);
            }
            CallAll("Update");
            // Only yields of null, WaitForSeconds and WaitForEndOfFrame are ever resumed. A
            // coroutine that yields anything else, such as a nested IEnumerator, stays parked for
            // good, whereas Unity would run the nested routine and then continue.
            Resume(r => r.wait == null || r.wait is WaitForSeconds && time >= r.until - 0.0001f);
            CallAll("LateUpdate");
            List<(Object obj, float at)> due = doomed.Where(d => d.at <= time + 0.0001f).ToList();
            doomed.RemoveAll(d => d.at <= time + 0.0001f);
            due.ForEach(d => DestroyNow(d.obj));
            Resume(r => r.wait is WaitForEndOfFrame);
        }

        static List<MonoBehaviour> Scripts()
        {
            return objects.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<MonoBehaviour>()).Where(s => s.awoken).ToList();
        }

        static void CallAll(string message)
        {
            foreach (MonoBehaviour script in Scripts())
            {
                Call(script, message);
            }
        }

        /// <summary>Calls a message by name whatever its access; an IEnumerator result runs as a coroutine.</summary>
        internal static void Call(MonoBehaviour script, string message, object value = null)
        {
            if (!script || !script.gameObject.activeInHierarchy)
            {
                return;
            }
            Type type = script.GetType();
            if (!methods.TryGetValue((type, message), out MethodInfo method))
            {
                for (Type t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    method = t.GetMethods(AnyInstance | BindingFlags.DeclaredOnly).FirstOrDefault(m => m.Name == message);
                }
                methods[(type, message)] = method;
            }
            if (method == null)
            {
                return;
            }
            object result = method.Invoke(script, method.GetParameters().Length == 0 ? null : new[] { value });
            if (result is IEnumerator routine)
            {
                StartCoroutine(script, routine);
            }
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator steps)
        {
            Advance(new Routine { owner = owner, steps = steps });
        }

        static void Advance(Routine routine)
        {
            if (!routine.steps.MoveNext())
            {
                return;
            }
            routine.wait = routine.steps.Current;
            if (routine.wait is WaitForSeconds delay)
            {
                routine.until = time + delay.seconds;
            }
            routines.Add(routine);
        }

        static void Resume(Func<Routine, bool> due)
        {
            foreach (Routine routine in routines.Where(due).ToList())
            {
                routines.Remove(routine);
                // A coroutine ends with its script or its object.
                if (routine.owner && routine.owner.gameObject.activeInHierarchy)
                {
                    Advance(routine);
                }
            }
        }

        /// <summary>Awake for the scripts of this object and its descendants that are active for the first time.</summary>
        internal static void Wake(GameObject root)
        {
            foreach (MonoBehaviour script in Tree(root).Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<MonoBehaviour>()).ToList())
            {
                if (!script.awoken)
                {
                    script.awoken = true;
                    // Only Awake is sent. Unity follows it with OnEnable on each enabled script,
                    // which this stub never calls, here or in SetActive.
                    Call(script, "Awake");
                }
            }
        }

        internal static IEnumerable<GameObject> Tree(GameObject root)
        {
            return new[] { root }.Concat(root.transform.children.SelectMany(c => Tree(c.gameObject)));
        }

        internal static void Destroy(Object obj, float delay) => doomed.Add((obj, time + delay));

        static void DestroyNow(Object obj)
        {
            if (!obj)
            {
                return;
            }
            // Destroyed objects and components get no OnDisable or OnDestroy call here, unlike
            // Unity, which sends both to the scripts being destroyed.
            if (obj is GameObject gameObject)
            {
                foreach (GameObject part in Tree(gameObject).ToList())
                {
                    part.destroyed = true;
                    part.components.ForEach(c => c.destroyed = true);
                    objects.Remove(part);
                }
                gameObject.transform.SetParent(null);
            }
            else if (obj is Component component)
            {
                component.destroyed = true;
                component.gameObject.components.Remove(component);
            }
            Host.Log($"destroyed {(obj is GameObject ? obj.name : $"{obj.GetType().Name} of {obj.name}")}");
        }

        /// <summary>Instantiate: clones the hierarchy, copies each component's fields and points references inside it at the copies.</summary>
        internal static GameObject Clone(GameObject original, Vector3 position, Quaternion rotation, Transform parent)
        {
            bool wasMakingPrefabs = makingPrefabs;
            makingPrefabs = false;
            var copies = new Dictionary<object, object>();
            GameObject copy = CloneTree(original, copies);
            makingPrefabs = wasMakingPrefabs;
            foreach (KeyValuePair<object, object> pair in copies.Where(p => p.Key is Component).ToList())
            {
                for (Type type = pair.Key.GetType(); type != typeof(Component); type = type.BaseType)
                {
                    foreach (FieldInfo field in type.GetFields(AnyInstance | BindingFlags.DeclaredOnly))
                    {
                        // Unity copies what it serializes: a script's public fields; the stand-in's own state.
                        if (!field.IsNotSerialized && (field.IsPublic || type.Assembly == typeof(Host).Assembly))
                        {
                            // Private fields of game scripts are skipped even where Unity would
                            // serialize them through SerializeField, so a clone keeps their
                            // constructor defaults. Unity copies those fields as well.
                            field.SetValue(pair.Value, Remap(field.GetValue(pair.Key), copies));
                        }
                    }
                }
            }
            copy.name = original.name + "(Clone)";
            copy.transform.SetParent(parent);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            Wake(copy);
            return copy;
        }

        static GameObject CloneTree(GameObject original, Dictionary<object, object> copies)
        {
            var copy = new GameObject(original.name) { tag = original.tag, layer = original.layer };
            copy.activeSelf = original.activeSelf;
            copies[original] = copy;
            copies[original.transform] = copy.transform;
            foreach (Component component in original.components.Skip(1))
            {
                var clone = (Component)Activator.CreateInstance(component.GetType());
                clone.gameObject = copy;
                copy.components.Add(clone);
                copies[component] = clone;
            }
            foreach (Transform child in original.transform)
            {
                CloneTree(child.gameObject, copies).transform.SetParent(copy.transform);
            }
            return copy;
        }

        static object Remap(object value, Dictionary<object, object> copies)
        {
            if (value is Object obj)
            {
                return copies.TryGetValue(obj, out object copy) ? copy : obj;
            }
            if (value is IList list)
            {
                IList copyList = list is Array array ? Array.CreateInstance(array.GetType().GetElementType(), array.Length) : (IList)Activator.CreateInstance(list.GetType());
                for (int i = 0; i < list.Count; i++)
                {
                    object element = Remap(list[i], copies);
                    if (copyList is Array)
                    {
                        copyList[i] = element;
                    }
                    else
                    {
                        copyList.Add(element);
                    }
                }
                return copyList;
            }
            return value;
        }
    }
}
