// Stand-in for the Unity engine's player loop: frames, the scripts' life cycle, Invoke, coroutines,
// destruction and scene loading. Not a Unity API: the start program (Player) drives it.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        internal class Invocation
        {
            public MonoBehaviour target;
            public string method;
            public float due;
        }

        internal static List<GameObject> roots = new List<GameObject>();
        internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static List<Invocation> invokes = new List<Invocation>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<Action> every_update = new List<Action>();
        internal static List<KeyValuePair<Component, IDisposable>> owned = new List<KeyValuePair<Component, IDisposable>>();
        private static List<KeyValuePair<Object, float>> to_destroy = new List<KeyValuePair<Object, float>>();
        private static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

        internal static int active_scene;
        internal static int pending_scene = -1;

        // the start program: builds a scene by index, and runs before each frame (input)
        public static Dictionary<int, Action> scene_builders = new Dictionary<int, Action>();
        public static Action on_frame_start;

        public static void LoadFirstScene(int index)
        {
            active_scene = index;
            scene_builders[index]();
            Console.WriteLine("scene " + index + " started");
        }

        public static void RunFrame()
        {
            Time.time += Time.deltaTime;
            Input.BeginFrame();
            Guard(on_frame_start);
            // Only Start and Update are sent each frame; Unity also sends FixedUpdate, LateUpdate
            // and physics messages such as OnTriggerEnter, which here come only from Program's hit
            // command.
            for (int i = 0; i < behaviours.Count; i++)
            {
                MonoBehaviour mb = behaviours[i];
                if (!mb.is_started && mb.is_awake && mb.enabled && !mb.is_destroyed && mb.gameObject.activeInHierarchy)
                {
                    mb.is_started = true;
                    Call(mb, "Start");
                }
            }
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (mb.is_started && mb.enabled && !mb.is_destroyed && mb.gameObject.activeInHierarchy)
                    Call(mb, "Update");
            }
            foreach (Action a in every_update.ToArray())
            {
                if (every_update.Contains(a))
                    Guard(a);
            }
            DG.Tweening.DOTween.Update(Time.deltaTime);
            foreach (Invocation inv in invokes.ToArray())
            {
                if (inv.due <= Time.time + 0.0001f)
                {
                    invokes.Remove(inv);
                    if (!inv.target.is_destroyed)
                        Call(inv.target, inv.method);
                }
            }
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (!co.done && co.wait_until <= Time.time + 0.0001f)
                    Step(co);
            }
            coroutines.RemoveAll(c => c.done);
            foreach (KeyValuePair<Object, float> d in to_destroy.ToArray())
            {
                if (d.Value <= Time.time + 0.0001f)
                {
                    to_destroy.Remove(d);
                    DestroyNow(d.Key);
                }
            }
            if (pending_scene >= 0)
                LoadPendingScene();
        }

        internal static void Step(Coroutine co)
        {
            if (co.owner.is_destroyed || !co.owner.gameObject.activeInHierarchy)
            {
                co.done = true;
                return;
            }
            bool more;
            try
            {
                more = co.routine.MoveNext();
            }
            catch (Exception e)
            {
                Report(e);
                more = false;
            }
            if (!more)
            {
                co.done = true;
                return;
            }
            // Any yield but WaitForSeconds waits one frame; Unity also waits for a yielded
            // coroutine to finish, and honours WaitForEndOfFrame, WaitUntil and the like.
            WaitForSeconds w = co.routine.Current as WaitForSeconds;
            co.wait_until = Time.time + (w != null ? w.seconds : 0.0001f);
        }

        private static void LoadPendingScene()
        {
            int index = pending_scene;
            pending_scene = -1;
            foreach (GameObject go in roots.ToArray())
            {
                if (go.scene_index != -1)
                    DestroyNow(go);
            }
            active_scene = index;
            scene_builders[index]();
            Console.WriteLine("scene " + index + " started");
        }

        internal static void Destroy(Object obj, float t)
        {
            if (!(obj is null))
                to_destroy.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
        }

        private static void DestroyNow(Object obj)
        {
            if (obj.is_destroyed)
                return;
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy)
                    Deactivate(go);
                MarkDestroyed(go);
                if (go.transform.parent_transform != null)
                    go.transform.parent_transform.children.Remove(go.transform);
                roots.Remove(go);
            }
            else if (obj is Component c)
            {
                // A destroyed script gets only OnDisable here; Unity also sends OnDestroy to a
                // script that had woken.
                if (c is MonoBehaviour mb && mb.enabled && mb.is_awake && c.gameObject.activeInHierarchy)
                    Call(mb, "OnDisable");
                c.is_destroyed = true;
                c.gameObject.components.Remove(c);
                behaviours.Remove(c as MonoBehaviour);
            }
            else
            {
                obj.is_destroyed = true;
            }
            foreach (KeyValuePair<Component, IDisposable> p in owned.ToArray())
            {
                if (p.Key.is_destroyed)
                {
                    owned.Remove(p);
                    p.Value.Dispose();
                }
            }
        }

        private static void MarkDestroyed(GameObject go)
        {
            foreach (Transform child in go.transform.children.ToArray())
                MarkDestroyed(child.gameObject);
            foreach (Component c in go.components)
            {
                if (c is MonoBehaviour mb && mb.is_awake)
                    Call(mb, "OnDestroy");
                c.is_destroyed = true;
                behaviours.Remove(c as MonoBehaviour);
            }
            go.is_destroyed = true;
        }

        // Awake and OnEnable of the scripts of an object that became active, parents first
        internal static void Activate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb && !mb.is_destroyed && go.activeInHierarchy)
                    Awaken(mb);
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                if (child.gameObject.active_self)
                    Activate(child.gameObject);
            }
        }

        internal static void Awaken(MonoBehaviour mb)
        {
            if (!mb.is_awake)
            {
                mb.is_awake = true;
                Call(mb, "Awake");
            }
            if (mb.enabled && !mb.is_destroyed && mb.gameObject.activeInHierarchy)
                Call(mb, "OnEnable");
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (Transform child in go.transform.children.ToArray())
            {
                if (child.gameObject.active_self)
                    Deactivate(child.gameObject);
            }
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb && mb.is_awake && mb.enabled)
                    Call(mb, "OnDisable");
            }
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            string key = type.FullName + "." + name;
            if (!methods.TryGetValue(key, out MethodInfo m))
            {
                for (Type t = type; t != null && m == null; t = t.BaseType)
                    m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                methods[key] = m;
            }
            return m;
        }

        internal static void Call(MonoBehaviour mb, string name)
        {
            // A Start declared as IEnumerator is invoked and its enumerator dropped, so its body
            // never runs; Unity runs such a Start as a coroutine.
            MethodInfo m = FindMethod(mb.GetType(), name);
            if (m == null)
                return;
            try
            {
                m.Invoke(mb, null);
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException);
            }
        }

        internal static void Guard(Action a)
        {
            if (a == null)
                return;
            try
            {
                a();
            }
            catch (Exception e)
            {
                Report(e);
            }
        }

        // an exception in a script is logged and the frame goes on, as in Unity
        internal static void Report(Exception e)
        {
            string where = e.StackTrace == null ? "" : e.StackTrace.Split('\n')[0].Trim();
            Console.WriteLine("exception: " + e.GetType().Name + ": " + e.Message + " " + where);
        }

        // the game instantiates prefabs only: a copy of the GameObject, its components and children
        internal static Object Instantiate(Object original, Transform parent)
        {
            // Only a GameObject can be copied here; Unity's Instantiate also takes a component and
            // returns the matching component of the copy.
            GameObject src = (GameObject)original;
            GameObject go = Clone(src);
            go.name = src.name + "(Clone)";
            if (parent != null)
            {
                go.transform.parent_transform = parent;
                parent.children.Add(go.transform);
                go.scene_index = parent.gameObject.scene_index;
            }
            else
            {
                roots.Add(go);
            }
            if (go.activeInHierarchy)
                Activate(go);
            return go;
        }

        private static GameObject Clone(GameObject src)
        {
            GameObject go = new GameObject(src.name, false);
            go.tag = src.tag;
            go.active_self = src.active_self;
            go.transform.localPosition = src.transform.localPosition;
            go.transform.localScale = src.transform.localScale;
            go.transform.localEulerAngles = src.transform.localEulerAngles;
            foreach (Component c in src.components)
            {
                if (!(c is Transform))
                    go.Attach(c.CloneFor(go));
            }
            foreach (Transform child in src.transform.children)
            {
                GameObject copy = Clone(child.gameObject);
                copy.transform.parent_transform = go.transform;
                go.transform.children.Add(copy.transform);
            }
            return go;
        }

        // the object at a path of names from a scene root, without making anything
        public static GameObject FindPath(string path)
        {
            string[] parts = path.Split('/');
            foreach (GameObject root in roots)
            {
                if (root.name != parts[0] || root.is_destroyed)
                    continue;
                Transform t = root.transform;
                for (int i = 1; i < parts.Length && t != null; i++)
                    t = t.FindChild(parts[i]);
                if (t != null)
                    return t.gameObject;
            }
            return null;
        }

        public static string PathOf(Transform t)
        {
            return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
        }

        public static IEnumerable<GameObject> AllObjects()
        {
            foreach (GameObject root in roots.ToArray())
            {
                foreach (GameObject go in Walk(root))
                    yield return go;
            }
        }

        public static IEnumerable<GameObject> Walk(GameObject go)
        {
            yield return go;
            foreach (Transform child in go.transform.children.ToArray())
            {
                foreach (GameObject g in Walk(child.gameObject))
                    yield return g;
            }
        }
    }
}
