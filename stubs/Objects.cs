// Stand-in for the engine's object model (Object, GameObject, Component, Transform, Behaviour,
// MonoBehaviour): only the members that the scripts, the example and the tests call. The engine
// itself is not rebuilt.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Imitates the engine's object model in memory: each new GameObject adds itself to
    /// Engine.objects, Destroy removes its whole tree at once, and behaviours are woken through
    /// Engine.Wake.
    /// </summary>
    public class Object
    {
        string objectName;
        internal bool destroyed;

        public virtual string name { get => objectName; set => objectName = value; }

        internal virtual bool Gone => destroyed;

        static bool IsNull(Object o) => o is null || o.Gone;

        public static implicit operator bool(Object o) => !IsNull(o);

        public static bool operator ==(Object a, Object b) =>
            IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);

        public static bool operator !=(Object a, Object b) => !(a == b);

        public override string ToString() => name + " (" + GetType().Name + ")";

        /// <summary>
        /// Destroys at once, not at the end of the frame as Unity does, and only GameObjects: a
        /// component fails the cast, where Unity removes just that component.
        /// </summary>
        public static void Destroy(Object obj) => ((GameObject)obj).Destroy();

        /// <summary>
        /// Only GameObjects can be copied here; Unity also accepts a component.
        /// </summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = ((GameObject)original).Copy(null);
            copy.name = original.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            Engine.Wake(copy);
            return copy;
        }

        internal Object Clone() => (Object)MemberwiseClone();
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public string tag = "Untagged";

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Engine.objects.Add(this);
        }

        public Transform transform { get; }

        public bool activeSelf { get; private set; } = true;

        public bool activeInHierarchy => activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (value == activeSelf) return;
            activeSelf = value;
            // Deactivating calls no OnDisable here, unlike Unity.
            if (value)
                Engine.Wake(this);
            else
                foreach (MonoBehaviour b in Tree().SelectMany(g => g.components).OfType<MonoBehaviour>())
                    b.live = false;
        }

        /// <summary>This object and all its children, inactive ones too, parents first.</summary>
        internal IEnumerable<GameObject> Tree() =>
            new[] { this }.Concat(transform.children.ToArray().SelectMany(c => c.gameObject.Tree()));

        IEnumerable<GameObject> ActiveTree() =>
            new[] { this }.Concat(transform.children.Where(c => c.gameObject.activeSelf).SelectMany(c => c.gameObject.ActiveTree()));

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour && !Engine.building)
                Engine.Wake(this);
            return c;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);

        public T GetComponent<T>() where T : Component => (T)GetComponent(typeof(T));

        public T GetComponentInChildren<T>() where T : Component => GetComponentsInChildren<T>().FirstOrDefault();

        public T[] GetComponentsInChildren<T>() where T : Component =>
            ActiveTree().SelectMany(g => g.components.OfType<T>()).ToArray();

        public void SendMessage(string methodName) => SendMessage(methodName, null, SendMessageOptions.RequireReceiver);

        public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);

        public void SendMessage(string methodName, object value) => SendMessage(methodName, value, SendMessageOptions.RequireReceiver);

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToArray())
                received |= Engine.Call(b, methodName, value);
            // Throws here; Unity only logs an error.
            if (!received && options == SendMessageOptions.RequireReceiver)
                throw new MissingMethodException(name + " has no receiver for " + methodName);
        }

        /// <summary>
        /// options is ignored; every object is sent DontRequireReceiver.
        /// </summary>
        public void BroadcastMessage(string methodName, SendMessageOptions options)
        {
            foreach (GameObject g in ActiveTree().ToArray())
                g.SendMessage(methodName, null, SendMessageOptions.DontRequireReceiver);
        }

        /// <summary>
        /// An undefined tag gives null here, where Unity throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) =>
            Engine.objects.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);

        internal void Destroy()
        {
            transform.parent?.children.Remove(transform);
            foreach (GameObject g in Tree())
            {
                g.destroyed = true;
                Engine.objects.Remove(g);
            }
        }

        /// <summary>Copies this object, its components and its children, with no behaviour woken.</summary>
        internal GameObject Copy(Transform parent)
        {
            var copy = new GameObject(name) { tag = tag, activeSelf = activeSelf };
            copy.transform.parent = parent;
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localRotation = transform.localRotation;
            copy.transform.localScale = transform.localScale;
            foreach (Component c in components.Skip(1))
            {
                var clone = (Component)c.Clone();
                clone.gameObject = copy;
                if (clone is MonoBehaviour b)
                    b.awoken = b.live = b.started = false;
                copy.components.Add(clone);
            }
            foreach (Transform child in transform.children.ToArray())
                child.gameObject.Copy(copy.transform);
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public override string name { get => gameObject.name; set => gameObject.name = value; }

        internal override bool Gone => destroyed || gameObject.destroyed;

        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();

        public T GetComponentInChildren<T>() where T : Component => gameObject.GetComponentInChildren<T>();

        public T[] GetComponentsInChildren<T>() where T : Component => gameObject.GetComponentsInChildren<T>();

        public T GetComponentInParent<T>() where T : Component
        {
            for (Transform t = transform; t is not null; t = t.parent)
                if (t.GetComponent<T>() is T found)
                    return found;
            return null;
        }
    }

    public class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);

        /// <summary>Set to another parent or to null, the world position and rotation stay.</summary>
        public Transform parent
        {
            get => parentTransform;
            set
            {
                Vector3 p = position;
                Quaternion r = rotation;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = p;
                rotation = r;
            }
        }

        public Transform root => parentTransform is null ? this : parentTransform.root;

        public Vector3 position
        {
            get => parentTransform is null ? localPosition : parentTransform.localToWorldMatrix.MultiplyPoint(localPosition);
            set => localPosition = parentTransform is null ? value : parentTransform.worldToLocalMatrix.MultiplyPoint(value);
        }

        public Quaternion rotation
        {
            get => parentTransform is null ? localRotation : parentTransform.rotation * localRotation;
            set => localRotation = parentTransform is null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
        }

        internal Matrix4x4 localToWorldMatrix =>
            (parentTransform is null ? Matrix4x4.identity : parentTransform.localToWorldMatrix) * Matrix4x4.TRS(localPosition, localRotation, localScale);

        public Matrix4x4 worldToLocalMatrix =>
            Matrix4x4.TRS(new Vector3(), Quaternion.identity, new Vector3(1 / localScale.x, 1 / localScale.y, 1 / localScale.z))
            * Matrix4x4.TRS(new Vector3(), Quaternion.Inverse(localRotation), new Vector3(1, 1, 1))
            * Matrix4x4.TRS(localPosition * -1, Quaternion.identity, new Vector3(1, 1, 1))
            * (parentTransform is null ? Matrix4x4.identity : parentTransform.worldToLocalMatrix);

        /// <summary>Children by name, a path such as "a/b" going down; inactive ones count.</summary>
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
                if ((t = t.children.FirstOrDefault(c => c.name == part)) is null)
                    return null;
            return t;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, live, started;

        /// <summary>
        /// GetMethod finds only public methods here; Unity also starts private ones.
        /// </summary>
        public void StartCoroutine(string methodName) =>
            Engine.Start(this, methodName, (IEnumerator)GetType().GetMethod(methodName).Invoke(this, null));

        public void StartCoroutine(IEnumerator routine) => Engine.Start(this, null, routine);

        public void StopCoroutine(string methodName) => Engine.routines.RemoveAll(r => r.owner == this && r.name == methodName);

        public static void print(object message) => Console.WriteLine(message);
    }
}
