// Stand-in for the Unity engine (UnityEngine): objects, game objects, components and the scene graph.
// Only the members the game's scripts call. The life cycle itself runs in EngineHost.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        private string own_name;
        internal bool is_destroyed;

        public virtual string name
        {
            get { return own_name; }
            set { own_name = value; }
        }

        // Unity's "fake null": a destroyed object equals null
        public static bool operator ==(Object a, Object b)
        {
            bool a_null = a is null || a.is_destroyed;
            bool b_null = b is null || b.is_destroyed;
            if (a_null || b_null)
                return a_null && b_null;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return other is Object o ? this == o : other == null && is_destroyed;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public static void Destroy(Object obj)
        {
            EngineHost.Destroy(obj, 0);
        }

        public static void Destroy(Object obj, float t)
        {
            EngineHost.Destroy(obj, t);
        }

        public static void DontDestroyOnLoad(Object obj)
        {
            GameObject go = obj is Component c ? c.gameObject : obj as GameObject;
            go.transform.root.gameObject.scene_index = -1;
        }

        public static Object Instantiate(Object original)
        {
            return EngineHost.Instantiate(original, null);
        }

        public static Object Instantiate(Object original, Transform parent)
        {
            return EngineHost.Instantiate(original, parent);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)EngineHost.Instantiate(original, null);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)EngineHost.Instantiate(original, parent);
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool active_self = true;
        internal bool is_prefab;
        internal int scene_index;

        public string tag = "Untagged";
        public Transform transform { get; private set; }

        public GameObject(string name) : this(name, false)
        {
            EngineHost.roots.Add(this);
        }

        internal GameObject(string name, bool prefab)
        {
            this.name = name;
            is_prefab = prefab;
            scene_index = EngineHost.active_scene;
            // Every object gets a RectTransform here; Unity gives non-UI objects a plain
            // Transform.
            transform = new RectTransform();
            transform.game_object = this;
            components.Add(transform);
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return active_self; }
        }

        public bool activeInHierarchy
        {
            get { return !is_prefab && active_self && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (active_self == value)
                return;
            bool was = activeInHierarchy;
            active_self = value;
            if (!was && activeInHierarchy)
                EngineHost.Activate(this);
            else if (was && !activeInHierarchy)
                EngineHost.Deactivate(this);
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (type.IsInstanceOfType(c) && !c.is_destroyed)
                    return c;
            }
            // a built-in engine component that the scene file would hold is added on first use
            if (type.Assembly == typeof(GameObject).Assembly && !type.IsAbstract && !typeof(MonoBehaviour).IsAssignableFrom(type))
                return AddComponent(type);
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> found = new List<T>();
            foreach (Component c in components)
            {
                if (c is T t && !c.is_destroyed)
                    found.Add(t);
            }
            return found.ToArray();
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type);
            Attach(c);
            if (c is MonoBehaviour mb && activeInHierarchy)
                EngineHost.Awaken(mb);
            return c;
        }

        internal void Attach(Component c)
        {
            c.game_object = this;
            components.Add(c);
            if (c is MonoBehaviour mb && !is_prefab)
                EngineHost.behaviours.Add(mb);
        }
    }

    public class Component : Object
    {
        internal GameObject game_object;

        public GameObject gameObject
        {
            get { return game_object; }
        }

        public Transform transform
        {
            get { return game_object.transform; }
        }

        public override string name
        {
            get { return game_object.name; }
            set { game_object.name = value; }
        }

        public string tag
        {
            get { return game_object.tag; }
            set { game_object.tag = value; }
        }

        public T GetComponent<T>()
        {
            return game_object.GetComponent<T>();
        }

        internal virtual Component CloneFor(GameObject go)
        {
            Component c = (Component)MemberwiseClone();
            c.game_object = go;
            return c;
        }
    }

    public class Behaviour : Component
    {
        private bool is_enabled = true;

        public bool enabled
        {
            get { return is_enabled; }
            set
            {
                if (is_enabled == value)
                    return;
                is_enabled = value;
                if (this is MonoBehaviour mb && game_object.activeInHierarchy && mb.is_awake)
                    EngineHost.Call(mb, value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool is_awake;
        internal bool is_started;

        public void Invoke(string method_name, float time)
        {
            EngineHost.invokes.Add(new EngineHost.Invocation { target = this, method = method_name, due = Time.time + time });
        }

        public Coroutine StartCoroutine(string method_name)
        {
            IEnumerator routine = (IEnumerator)EngineHost.FindMethod(GetType(), method_name).Invoke(this, null);
            return StartCoroutine(routine);
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine co = new Coroutine { owner = this, routine = routine };
            EngineHost.coroutines.Add(co);
            EngineHost.Step(co);
            return co;
        }

        internal override Component CloneFor(GameObject go)
        {
            MonoBehaviour mb = (MonoBehaviour)base.CloneFor(go);
            mb.is_awake = false;
            mb.is_started = false;
            return mb;
        }
    }

    public class MissingReferenceException : Exception
    {
        public MissingReferenceException(string message) : base(message) { }
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform parent_transform;
        internal List<Transform> children = new List<Transform>();

        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Vector3 localEulerAngles;

        public Transform parent
        {
            get { return parent_transform; }
            set { SetParent(value); }
        }

        public Transform root
        {
            get { return parent_transform == null ? this : parent_transform.root; }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public void SetParent(Transform new_parent)
        {
            SetParent(new_parent, true);
        }

        public void SetParent(Transform new_parent, bool world_position_stays)
        {
            Vector3 world = position;
            bool was = game_object.activeInHierarchy;
            if (parent_transform != null)
                parent_transform.children.Remove(this);
            else
                EngineHost.roots.Remove(game_object);
            parent_transform = new_parent;
            if (new_parent != null)
            {
                new_parent.children.Add(this);
                game_object.scene_index = new_parent.game_object.scene_index;
            }
            else if (!game_object.is_prefab)
            {
                EngineHost.roots.Add(game_object);
            }
            if (world_position_stays)
                position = world;
            bool now = game_object.activeInHierarchy;
            if (!was && now)
                EngineHost.Activate(game_object);
            else if (was && !now)
                EngineHost.Deactivate(game_object);
        }

        public Vector3 lossyScale
        {
            get { return parent_transform == null ? localScale : Vector3.Scale(parent_transform.lossyScale, localScale); }
        }

        // positions compose by offset and scale (the stand-in does not turn child positions with a parent's rotation)
        public Vector3 position
        {
            get
            {
                if (is_destroyed)
                    throw new MissingReferenceException("The object of type 'Transform' has been destroyed but you are still trying to access it.");
                return parent_transform == null ? localPosition : parent_transform.position + Vector3.Scale(parent_transform.lossyScale, localPosition);
            }
            set
            {
                if (parent_transform == null)
                {
                    localPosition = value;
                    return;
                }
                Vector3 s = parent_transform.lossyScale;
                Vector3 d = value - parent_transform.position;
                localPosition = new Vector3(s.x == 0 ? 0 : d.x / s.x, s.y == 0 ? 0 : d.y / s.y, s.z == 0 ? 0 : d.z / s.z);
            }
        }

        public Vector3 eulerAngles
        {
            // World angles are the plain sum of the parent's angles and the local ones here, while
            // Unity composes the two rotations.
            get { return parent_transform == null ? localEulerAngles : parent_transform.eulerAngles + localEulerAngles; }
            set { localEulerAngles = parent_transform == null ? value : value - parent_transform.eulerAngles; }
        }

        public Quaternion localRotation
        {
            get { return Quaternion.Euler(localEulerAngles); }
            set { localEulerAngles = value.eulerAngles; }
        }

        public Quaternion rotation
        {
            get { return Quaternion.Euler(eulerAngles); }
            set { eulerAngles = value.eulerAngles; }
        }

        public void Rotate(Vector3 eulers)
        {
            // Adds the angles component by component instead of composing rotations as Unity does;
            // the two agree only while a single axis is ever turned.
            localEulerAngles += eulers;
        }

        // the scene files are not written: a child that is looked up and missing is made on first lookup
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                Transform next = t.FindChild(part);
                if (next == null)
                {
                    GameObject go = new GameObject(part, game_object.is_prefab);
                    go.transform.parent_transform = t;
                    go.scene_index = t.game_object.scene_index;
                    t.children.Add(go.transform);
                    next = go.transform;
                }
                t = next;
            }
            return t;
        }

        internal Transform FindChild(string child_name)
        {
            foreach (Transform c in children)
            {
                if (c.game_object.name == child_name && !c.is_destroyed)
                    return c;
            }
            return null;
        }

        public IEnumerator GetEnumerator()
        {
            return new List<Transform>(children).GetEnumerator();
        }

        internal override Component CloneFor(GameObject go)
        {
            Transform t = (Transform)base.CloneFor(go);
            t.parent_transform = null;
            t.children = new List<Transform>();
            return t;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal float wait_until;
        internal bool done;
    }

    public class YieldInstruction
    {
    }

    public class WaitForSeconds : YieldInstruction
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class WaitForEndOfFrame : YieldInstruction
    {
    }
}
