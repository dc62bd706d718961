// Stand-in for the Unity engine: objects, components and the transform hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.destroyed;
            bool bNull = (object)b == null || b.destroyed;
            return aNull || bNull ? aNull == bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object other) { return base.Equals(other); }
        public override int GetHashCode() { return base.GetHashCode(); }

        /// <summary>
        /// Only GameObjects can be cloned here; anything else throws an invalid cast. Unity also
        /// instantiates components and other objects.
        /// </summary>
        public static Object Instantiate(Object original) { return Host.Clone((GameObject)original); }
        /// <summary>
        /// Passing a component throws an invalid cast, unlike Unity, which destroys just that
        /// component.
        /// </summary>
        public static void Destroy(Object obj) { Host.destroyQueue.Add((GameObject)obj); }

        public static void DontDestroyOnLoad(Object target)
        {
            Transform root = (target as GameObject ?? ((Component)target).gameObject).transform;
            while (root.parent != null)
                root = root.parent;
            root.gameObject.persistent = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            T[] found = FindObjectsOfType<T>();
            return found.Length > 0 ? found[0] : null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Host.Live<T>().ToArray();
        }
    }

    public class GameObject : Object
    {
        public int layer;
        internal List<Component> components = new List<Component>();
        internal bool activeSelf = true, persistent, prefab;

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
            Host.objects.Add(this);
        }

        public Transform transform { get; private set; }
        public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            Add(component);
            Host.Wake(this);
            return component;
        }

        internal void Add(Component component)
        {
            component.gameObject = this;
            if (component is Transform)
            {
                components.Remove(transform);
                transform = (Transform)component;
            }
            components.Add(component);
        }

        public T GetComponent<T>()
        {
            foreach (Component component in components)
                if (component is T found)
                    return found;
            return default(T);
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
            if (value)
                Host.Wake(this);
            else
                Host.DropContacts(true);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
    }

    public class MonoBehaviour : Component
    {
        [NonSerialized] internal bool awoken, started;
        [NonSerialized] internal List<IEnumerator> coroutines = new List<IEnumerator>();

        public static void print(object message) { Debug.Log(message); }
        public void Invoke(string methodName, float time) { Host.invokes.Add((this, methodName, Time.time + time)); }

        public void StartCoroutine(IEnumerator routine)
        {
            // Later steps run once per frame after Update whatever the routine yields, unlike
            // Unity, which honours waits such as WaitForSeconds.
            if (routine.MoveNext())
                coroutines.Add(routine);
        }
    }

    public class Transform : Component
    {
        public Vector3 localPosition, localEulerAngles;
        public Vector3 localScale = new Vector3(1, 1, 1);
        [NonSerialized] Transform parentTransform;
        [NonSerialized] internal List<Transform> children = new List<Transform>();

        public Vector3 position
        {
            // Adds only the parent's position, ignoring the rotation and scale that Unity applies.
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public Transform Find(string path)
        {
            Transform found = this;
            foreach (string name in path.Split('/'))
                found = found?.children.Find(child => child.gameObject.name == name);
            return found;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta, anchoredPosition;
    }
}
