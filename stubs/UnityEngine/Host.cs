// Stand-in for the Unity engine's host side: layers, prefabs, input, scene loading, the player loop and 2D triggers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        public static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        public static int frame { get; private set; }

        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<GameObject> destroyQueue = new List<GameObject>();
        internal static List<(MonoBehaviour target, string method, float due)> invokes = new List<(MonoBehaviour, string, float)>();
        internal static string[] layers = new string[32];
        internal static int pendingScene = -1;
        static bool building;
        static HashSet<(CircleCollider2D, CircleCollider2D)> contacts = new HashSet<(CircleCollider2D, CircleCollider2D)>();
        static Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        public static void NameLayers(params string[] userLayers)
        {
            layers[0] = "Default";
            userLayers.CopyTo(layers, 8);
        }

        public static GameObject Prefab(string name)
        {
            GameObject prefab = new GameObject(name);
            objects.Remove(prefab);
            prefab.prefab = true;
            return prefab;
        }

        public static void SetAxis(string axisName, float value) { Input.axes[axisName] = value; }
        public static void SetTouches(params Touch[] touches) { Input.touches = touches; }
        public static void SetDpi(float dpi) { Screen.dpi = dpi; }

        public static void Reset()
        {
            destroyQueue.AddRange(objects);
            FlushDestroys();
            invokes.Clear();
            Input.axes.Clear();
            frame = 0;
            Time.time = 0;
            pendingScene = -1;
        }

        public static void LoadScene(int index)
        {
            foreach (GameObject go in objects)
                if (go.transform.parent == null && !go.persistent)
                    destroyQueue.Add(go);
            FlushDestroys();
            building = true;
            scenes[index]();
            building = false;
            foreach (GameObject go in objects.ToArray())
                Wake(go);
            FlushDestroys();
        }

        public static void Step()
        {
            frame++;
            Time.time += Time.deltaTime;
            foreach (MonoBehaviour behaviour in Live<MonoBehaviour>())
                if (!behaviour.started && Alive(behaviour))
                {
                    behaviour.started = true;
                    Send(behaviour, "Start");
                }
            // Physics runs exactly once per Step with a fixed 0.02 s delta, unlike Unity, where
            // FixedUpdate and physics may run zero or several times in a frame.
            Call("FixedUpdate");
            Physics();
            Call("Update");
            foreach (MonoBehaviour behaviour in Live<MonoBehaviour>())
                foreach (IEnumerator routine in behaviour.coroutines.ToArray())
                    if (Alive(behaviour) && !routine.MoveNext())
                        behaviour.coroutines.Remove(routine);
            foreach (var call in invokes.ToArray())
                if (call.due <= Time.time)
                {
                    invokes.Remove(call);
                    if (call.target != null)
                        Send(call.target, call.method);
                }
            Call("LateUpdate");
            FlushDestroys();
            Input.touches = new Touch[0];
            if (pendingScene >= 0)
            {
                int index = pendingScene;
                pendingScene = -1;
                LoadScene(index);
            }
        }

        internal static List<T> Live<T>()
        {
            List<T> found = new List<T>();
            foreach (GameObject go in objects)
                if (go.activeInHierarchy)
                    foreach (Component component in go.components)
                        if (component is T t)
                            found.Add(t);
            return found;
        }

        static bool Alive(Component component)
        {
            return !component.destroyed && component.gameObject.activeInHierarchy;
        }

        internal static void Wake(GameObject go)
        {
            if (building || go.prefab || !go.activeInHierarchy)
                return;
            foreach (Component component in go.components.ToArray())
                if (component is MonoBehaviour behaviour && !behaviour.awoken)
                {
                    behaviour.awoken = true;
                    Send(behaviour, "Awake");
                }
            foreach (Transform child in go.transform.children.ToArray())
                Wake(child.gameObject);
        }

        static void Call(string message)
        {
            foreach (MonoBehaviour behaviour in Live<MonoBehaviour>())
                if (behaviour.started && Alive(behaviour))
                    Send(behaviour, message);
        }

        static void SendAll(GameObject go, string message, object argument, bool inactive = false)
        {
            foreach (Component component in go.components.ToArray())
                if (component is MonoBehaviour behaviour && (Alive(behaviour) || inactive && !behaviour.destroyed))
                    Send(behaviour, message, argument);
        }

        static void Send(MonoBehaviour behaviour, string message, params object[] arguments)
        {
            var key = (behaviour.GetType(), message);
            if (!messages.TryGetValue(key, out MethodInfo method))
                messages[key] = method = key.Item1.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            method?.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, arguments, null);
        }

        static void Physics()
        {
            foreach (Rigidbody2D body in Live<Rigidbody2D>())
            {
                body.velocity = (body.velocity + body.force / body.mass * Time.deltaTime) / (1 + body.drag * Time.deltaTime);
                body.force = Vector2.zero;
                body.transform.position = body.transform.position + (Vector3)(body.velocity * Time.deltaTime);
            }
            List<CircleCollider2D> colliders = Live<CircleCollider2D>();
            bool[] moving = colliders.ConvertAll(HasBody).ToArray();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    CircleCollider2D a = colliders[i], b = colliders[j];
                    if (!moving[i] && !moving[j] || !Alive(a) || !Alive(b))
                        continue;
                    // The reach uses only each collider's own localScale.x, unlike Unity, which
                    // sizes a circle collider by its world scale.
                    float reach = a.radius * a.transform.localScale.x + b.radius * b.transform.localScale.x;
                    bool touching = Vector2.Distance(a.transform.position, b.transform.position) < reach;
                    if (touching == contacts.Contains((a, b)))
                        continue;
                    if (touching)
                        contacts.Add((a, b));
                    else
                        contacts.Remove((a, b));
                    // Every overlapping circle pair gets trigger messages and no collision
                    // response. In Unity only pairs with a trigger collider get OnTriggerEnter2D,
                    // and the others get collision messages and push apart.
                    string message = touching ? "OnTriggerEnter2D" : "OnTriggerExit2D";
                    SendAll(a.gameObject, message, b);
                    SendAll(b.gameObject, message, a);
                }
        }

        static bool HasBody(Component component)
        {
            for (Transform t = component.transform; t != null; t = t.parent)
                if (t.GetComponent<Rigidbody2D>() != null)
                    return true;
            return false;
        }

        internal static void DropContacts(bool exit = false)
        {
            foreach (var pair in contacts.ToArray())
                if ((!Alive(pair.Item1) || !Alive(pair.Item2)) && contacts.Remove(pair) && exit)
                {
                    SendAll(pair.Item1.gameObject, "OnTriggerExit2D", pair.Item2, true);
                    SendAll(pair.Item2.gameObject, "OnTriggerExit2D", pair.Item1, true);
                }
        }

        static void FlushDestroys()
        {
            while (destroyQueue.Count > 0)
            {
                GameObject go = destroyQueue[0];
                destroyQueue.RemoveAt(0);
                if (!go.destroyed)
                    DestroyNow(go);
            }
            DropContacts();
        }

        static void DestroyNow(GameObject go)
        {
            foreach (Transform child in go.transform.children.ToArray())
                DestroyNow(child.gameObject);
            foreach (Component component in go.components)
                if (component is MonoBehaviour behaviour && behaviour.awoken)
                    Send(behaviour, "OnDestroy");
            foreach (Component component in go.components)
                component.destroyed = true;
            go.destroyed = true;
            objects.Remove(go);
        }

        internal static GameObject Clone(GameObject original)
        {
            Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
            GameObject clone = Copy(original, copies);
            foreach (var pair in copies)
                if (pair.Key is Component)
                    for (Type type = pair.Key.GetType(); type != typeof(Object); type = type.BaseType)
                        foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                            if (!field.IsDefined(typeof(NonSerializedAttribute)))
                            {
                                object value = field.GetValue(pair.Key);
                                field.SetValue(pair.Value, value is Object source && copies.TryGetValue(source, out Object copy) ? copy : value);
                            }
            Wake(clone);
            return clone;
        }

        static GameObject Copy(GameObject original, Dictionary<Object, Object> copies)
        {
            GameObject go = new GameObject(original.name + "(Clone)") { layer = original.layer, activeSelf = original.activeSelf };
            copies[original] = go;
            foreach (Component component in original.components)
            {
                Component copy = (Component)Activator.CreateInstance(component.GetType());
                go.Add(copy);
                copies[component] = copy;
            }
            foreach (Transform child in original.transform.children)
                Copy(child.gameObject, copies).transform.parent = go.transform;
            return go;
        }
    }
}
