// Stand-in for the engine's object model (UnityEngine.Object, GameObject, Component, Behaviour, MonoBehaviour,
// Transform, coroutines): a destroyed object reads as null; Instantiate copies a tree with its serialized fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    /// <summary>Implemented by serialized values that hold references to be redirected when copied.</summary>
    internal interface ICopied
    {
        object CopyWith(Func<object, object> remap);
    }

    public class Object
    {
        public string name;
        internal bool destroyed;

        public static implicit operator bool(Object o) => o is not null && !o.destroyed;
        /// <summary>
        /// Two distinct destroyed objects compare equal in this stub, because a destroyed left side
        /// only checks that the right side also reads as null; the engine compares their instance
        /// identity, so they are unequal there.
        /// </summary>
        public static bool operator ==(Object a, Object b) => a ? ReferenceEquals(a, b) : !b;
        public static bool operator !=(Object a, Object b) => !(a == b);

        /// <summary>Takes effect at the end of the frame; a GameObject goes with its children.</summary>
        public static void Destroy(Object obj)
        {
            if (obj)
                Engine.doomed.Add(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            // A child object gets its root kept in this stub; the engine accepts only root
            // objects, or components on them, and warns when given a child.
            GameObject go = target as GameObject ?? ((Component)target).gameObject;
            go.Root.keep = true;
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
            => Copy(original, parent, null, Quaternion.identity);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
            => Copy(original, null, position, rotation);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
            => Copy(original, parent, position, rotation);

        /// <summary>Every active component of type T in the running scenes.</summary>
        public static T[] FindObjectsOfType<T>() where T : Component
            => Engine.Live().SelectMany(go => go.components.OfType<T>()).ToArray();

        static T Copy<T>(T original, Transform parent, Vector3? position, Quaternion rotation) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(source, map);
            copy.name = source.name + "(Clone)";
            foreach (var pair in map)
                if (pair.Key is Component from && !(from is Transform))
                    foreach (FieldInfo f in Serialized(from.GetType()))
                        f.SetValue(pair.Value, Remap(f.GetValue(from), map));
            copy.asset = false;
            copy.transform.SetParent(parent, false);
            if (position.HasValue)
            {
                copy.transform.position = position.Value;
                copy.transform.rotation = rotation;
            }
            Engine.Enabled(copy);
            return (T)map[original];
        }

        /// <summary>The fields that the engine saves with a component: public ones and [SerializeField] ones.</summary>
        internal static IEnumerable<FieldInfo> Serialized(Type type)
        {
            for (Type t = type; t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && (f.IsPublic && !f.IsDefined(typeof(NonSerializedAttribute)) || f.IsDefined(typeof(SerializeField))))
                        yield return f;
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name, true) { tag = source.tag, active = source.active };
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            foreach (Component c in source.components)
                map[c] = copy.AddComponent(c.GetType());
            foreach (Transform child in source.transform.children)
                CopyTree(child.gameObject, map).transform.SetParent(copy.transform, false);
            return copy;
        }

        /// <summary>
        /// Only arrays are given new copies in this stub; a List or a serializable class instance
        /// held in a field stays shared between original and copy, whereas the engine serializes
        /// such values so the copy gets its own instances.
        /// </summary>
        static object Remap(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case Object o:
                    return map.TryGetValue(o, out Object copy) ? copy : o;
                case Array array:
                    var list = (Array)array.Clone();
                    for (int i = 0; i < list.Length; i++)
                        list.SetValue(Remap(list.GetValue(i), map), i);
                    return list;
                case ICopied copied:
                    return copied.CopyWith(v => Remap(v, map));
                default:
                    return value;
            }
        }
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        internal bool active = true, asset, keep;
        /// <summary>
        /// Holds every component but the Transform, which is kept apart, so GetComponent and
        /// GetComponents find no Transform in this stub, unlike the engine, where every GameObject
        /// carries its Transform as a component.
        /// </summary>
        internal List<Component> components = new List<Component>();
        public Transform transform { get; }

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, false) { }

        internal GameObject(string name, bool asset)
        {
            this.name = name;
            this.asset = asset;
            transform = new Transform(this);
            if (!asset)
                Engine.roots.Add(this);
        }

        internal GameObject Root => transform.parent ? transform.parent.gameObject.Root : this;
        internal bool Live => !destroyed && !Root.asset;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (!transform.parent || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            active = value;
            if (!was)
                Engine.Enabled(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            // As the engine's serializer leaves them: a saved array or string is empty, never null.
            foreach (FieldInfo f in Serialized(type))
                if (f.GetValue(c) == null && (f.FieldType == typeof(string) || f.FieldType.IsArray && !f.FieldType.GetElementType().IsArray))
                    f.SetValue(c, f.FieldType == typeof(string) ? "" : Array.CreateInstance(f.FieldType.GetElementType(), 0));
            components.Add(c);
            if (c is MonoBehaviour b && Live && activeInHierarchy)
                Engine.Send(b, "OnEnable");
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        /// <summary>Searches this object, then its active children depth first.</summary>
        public T GetComponentInChildren<T>()
        {
            if (!activeInHierarchy)
                return default;
            foreach (T c in components.OfType<T>())
                return c;
            foreach (Transform child in transform.children)
            {
                T c = child.gameObject.GetComponentInChildren<T>();
                if (c != null)
                    return c;
            }
            return default;
        }

        /// <summary>
        /// Inactive parents are searched too in this stub; the engine's default call skips
        /// components on inactive GameObjects.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            T c = GetComponent<T>();
            return c != null || !transform.parent ? c : transform.parent.gameObject.GetComponentInParent<T>();
        }
    }

    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject => go;
        public Transform transform => go.transform;
        public string tag => go.tag;
        public T GetComponent<T>() => go.GetComponent<T>();
        public T[] GetComponents<T>() => go.GetComponents<T>();
        public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>();
        public T GetComponentInParent<T>() => go.GetComponentInParent<T>();
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field in this stub, so setting it calls no OnEnable or OnDisable, unlike the
        /// engine's enabled property.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        /// <summary>Runs the routine at once up to its first yield; it stops with this behaviour.</summary>
        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);

        public static void print(object message) => Debug.Log(message);
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal int frame;
        internal float time;
        internal bool endOfFrame;
    }

    public sealed class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame { }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;
        Transform parentTransform;
        internal List<Transform> children = new List<Transform>();

        internal Transform(GameObject go) { this.go = go; }

        public Transform parent => parentTransform;

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            Vector3 p = position;
            Quaternion r = rotation;
            Engine.roots.Remove(go);
            parentTransform?.children.Remove(this);
            parentTransform = parent;
            if (parent)
                parent.children.Add(this);
            else if (!go.asset)
                Engine.roots.Add(go);
            if (worldPositionStays)
            {
                position = p;
                rotation = r;
            }
        }

        public Vector3 position
        {
            get => parent ? parent.TransformPoint(localPosition) : localPosition;
            set => localPosition = parent ? parent.InverseTransformPoint(value) : value;
        }

        public Quaternion rotation
        {
            get => parent ? parent.rotation * localRotation : localRotation;
            set => localRotation = parent ? Quaternion.Inverse(parent.rotation) * value : value;
        }

        internal Vector3 lossyScale => parent ? Vector3.Scale(parent.lossyScale, localScale) : localScale;

        public Vector3 TransformPoint(Vector3 point)
        {
            Vector3 p = localPosition + localRotation * Vector3.Scale(localScale, point);
            return parent ? parent.TransformPoint(p) : p;
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 p = Quaternion.Inverse(localRotation) * ((parent ? parent.InverseTransformPoint(point) : point) - localPosition);
            float Div(float a, float s) => s == 0 ? 0 : a / s;
            return new Vector3(Div(p.x, localScale.x), Div(p.y, localScale.y), Div(p.z, localScale.z));
        }

        /// <summary>Moves along this transform's own axes.</summary>
        public void Translate(float x, float y, float z) => position += rotation * new Vector3(x, y, z);

        public void Rotate(Vector3 eulers) => localRotation = localRotation * Quaternion.Euler(eulers);

        public void Rotate(float x, float y, float z) => Rotate(new Vector3(x, y, z));
    }
}
