// Stand-in for the Unity engine: objects, their components and behaviours, Instantiate and Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        // As in Unity, a destroyed object equals null.
        public static bool operator ==(Object a, Object b) => ReferenceEquals(Live(a), Live(b));
        public static bool operator !=(Object a, Object b) => !(a == b);
        static Object Live(Object o) => o is null || o.destroyed ? null : o;
        public override bool Equals(object other) => base.Equals(other);
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>Copies a GameObject with its children and components, and puts the copy under parent.</summary>
        public static Object Instantiate(Object original, Transform parent)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            // Only a GameObject can be copied in this stub: passing a Component throws
            // InvalidCastException, unlike Unity, which copies the component's GameObject and
            // returns the copied component.
            GameObject copy = ((GameObject)original).Copy(map);
            foreach (Object clone in map.Values) clone.Copied(map);
            copy.transform.parent = parent;
            return copy;
        }

        /// <summary>
        /// The object counts as destroyed at once here, while Unity waits until the end of the
        /// current frame.
        /// </summary>
        public static void Destroy(Object obj) => obj.Destroyed();

        public static void Destroy(Object obj, float t) => Engine.Schedule(null, null, obj.Destroyed, t);

        // There is only one scene, so every object stays.
        public static void DontDestroyOnLoad(Object target) { }

        internal Object Clone() => (Object)MemberwiseClone();

        // References into the copied hierarchy point at their copies, as a prefab's do.
        internal virtual void Copied(Dictionary<Object, Object> map)
        {
            // Every field is copied and remapped here, private ones included, whereas Unity copies
            // only serialized fields.
            for (Type t = GetType(); t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (f.GetValue(this) is Object o && map.TryGetValue(o, out Object copy)) f.SetValue(this, copy);
        }

        internal virtual void Destroyed() => destroyed = true;
    }

    public sealed class GameObject : Object
    {
        static readonly List<GameObject> all = new List<GameObject>();
        List<Component> components = new List<Component>();
        public Transform transform;

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            all.Add(this);
            transform = (Transform)Add(Array.Find(components, typeof(Transform).IsAssignableFrom) ?? typeof(Transform));
            foreach (Type t in components)
                if (!typeof(Transform).IsAssignableFrom(t)) Add(t);
        }

        public T AddComponent<T>() where T : Component => (T)Add(typeof(T));

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T found) return found;
            return default;
        }

        Component Add(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        List<GameObject> Children() => all.FindAll(g => ReferenceEquals(g.transform.parent, transform));

        internal GameObject Copy(Dictionary<Object, Object> map)
        {
            map[this] = Clone();
            foreach (Component c in components) map[c] = c.Clone();
            foreach (GameObject child in Children()) child.Copy(map);
            return (GameObject)map[this];
        }

        internal override void Copied(Dictionary<Object, Object> map)
        {
            base.Copied(map);
            components = components.ConvertAll(c => (Component)map[c]);
            all.Add(this);
        }

        internal override void Destroyed()
        {
            foreach (GameObject child in Children()) child.Destroyed();
            foreach (Component c in components) c.destroyed = true;
            all.Remove(this);
            base.Destroyed();
        }

        internal void Remove(Component c) => components.Remove(c);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal override void Destroyed()
        {
            gameObject.Remove(this);
            base.Destroyed();
        }
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Vector3 localEulerAngles;
        public Transform parent;
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
        public Rect rect => new Rect { width = sizeDelta.x };
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        public MonoBehaviour() => Engine.behaviours.Add(this);

        public void StartCoroutine(IEnumerator routine) => Engine.Step(this, routine);

        public void StopAllCoroutines() => Engine.Stop(this);

        public void Invoke(string methodName, float time) => Engine.Schedule(this, null, () => Engine.Call(this, methodName), time, methodName);

        public void CancelInvoke(string methodName) => Engine.Cancel(this, methodName);

        internal override void Copied(Dictionary<Object, Object> map)
        {
            base.Copied(map);
            started = false;
            Engine.behaviours.Add(this);
        }
    }
}
