// Stand-in for UnityEngine's object model: Object, GameObject, Component, Transform, Behaviour
// and MonoBehaviour. A destroyed object equals null, as in Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    public class Object
    {
        internal bool destroyed;
        string objectName;

        public virtual string name { get => objectName; set => objectName = value; }

        static bool Alive(Object o) => o is not null && !o.destroyed;

        public static implicit operator bool(Object o) => Alive(o);
        public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || (!Alive(a) && !Alive(b));
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && !Alive(this);
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>An asset, such as a texture or sprite, is released at once; null is ignored.</summary>
        public static void Destroy(Object obj, float t = 0f)
        {
            // A non-GameObject is only marked destroyed, at once: t is ignored and a component
            // stays in its GameObject's list. Unity removes a destroyed component from its
            // GameObject, after the current frame's updates.
            if (obj is not GameObject g)
            {
                if (obj is not null) obj.destroyed = true;
                return;
            }
            if (t <= 0) Engine.DestroyNow(g);
            else Engine.After(null, t, 0, () => Engine.DestroyNow(g));
        }

        /// <summary>
        /// In this stub a component passed here throws on the cast, whereas Unity keeps that
        /// component's GameObject.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) => ((GameObject)target).kept = true;

        /// <summary>Clones a prefab with its components' field values; the clone wakes as new.</summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var g = new GameObject(original.name + "(Clone)") { tag = original.tag };
            g.transform.position = position;
            g.transform.localScale = original.transform.localScale;
            // Only the root's own components are copied, shallowly, and rotation is unused. Unity
            // also clones the children, applies the rotation and points references inside the
            // copied hierarchy at the clones.
            foreach (var c in original.components.Skip(1))
            {
                var copy = (Component)c.MemberwiseClone();
                if (copy is MonoBehaviour b) b.awoken = b.started = false;
                g.Attach(copy);
            }
            return g;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new();
        internal bool active = true, kept, prefab;
        public string tag = "Untagged";

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Engine.objects.Add(this);
        }

        public Transform transform { get; }
        public bool activeSelf => active;
        public bool activeInHierarchy => active && !prefab && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        internal IEnumerable<GameObject> Tree() => transform.children.SelectMany(c => c.gameObject.Tree()).Prepend(this);

        /// <summary>Wakes and enables (or disables) the behaviours whose hierarchy state changes.</summary>
        public void SetActive(bool value)
        {
            var before = Tree().SelectMany(g => g.components.OfType<MonoBehaviour>()).Select(b => (b, b.gameObject.activeInHierarchy)).ToList();
            active = value;
            foreach (var (b, was) in before)
                if (was != b.gameObject.activeInHierarchy) Engine.Enable(b, !was);
        }

        public T AddComponent<T>() where T : Component, new() => (T)Attach(new T());

        internal Component Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour b && activeInHierarchy) Engine.Enable(b, true);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public T[] GetComponentsInChildren<T>(bool includeInactive) =>
            Tree().Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();

        public void SendMessage(string methodName, object value = null)
        {
            foreach (var b in components.OfType<MonoBehaviour>().ToList()) Engine.Call(b, methodName, value);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive) => gameObject.GetComponentsInChildren<T>(includeInactive);
        public void SendMessage(string methodName) => gameObject.SendMessage(methodName);
    }

    /// <summary>Position is the parent's position plus the local one; parents don't scale or turn.</summary>
    public sealed class Transform : Component
    {
        internal readonly List<Transform> children = new();
        Transform parentTransform;
        public Vector3 localPosition, localScale = new Vector3(1, 1, 1), eulerAngles;

        public Transform parent
        {
            get => parentTransform;
            set { parentTransform?.children.Remove(this); parentTransform = value; value?.children.Add(this); }
        }

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            var e = eulerAngles + new Vector3(xAngle, yAngle, zAngle);
            eulerAngles = new Vector3((e.x % 360 + 360) % 360, (e.y % 360 + 360) % 360, (e.z % 360 + 360) % 360);
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// This is a plain field here, so changing it calls nothing; Unity calls OnEnable or
        /// OnDisable on a MonoBehaviour.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public void StartCoroutine(IEnumerator routine) => Engine.StartRoutine(this, routine);
        public void Invoke(string methodName, float time) => Engine.After(this, time, 0, () => Engine.Call(this, methodName));
        public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.After(this, time, repeatRate, () => Engine.Call(this, methodName));
        public void CancelInvoke() => Engine.Cancel(this);
    }
}
