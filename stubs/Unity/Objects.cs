// Stand-in for the Unity engine (not Unity's own code): objects, game objects, components and
// behaviours, with Unity's null rules for destroyed objects and its component lifecycle.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    public class Object
    {
        static int lastInstanceId;
        int instanceId = Interlocked.Increment(ref lastInstanceId);
        internal bool isDestroyed;
        string objectName = "";

        public virtual string name { get => objectName; set => objectName = value; }
        public int GetInstanceID() => instanceId;
        public override string ToString() => name + " (" + GetType().FullName + ")";

        static bool IsAlive(Object o) => !(o is null) && !o.isDestroyed;
        public static bool operator ==(Object a, Object b) => IsAlive(a) ? IsAlive(b) && ReferenceEquals(a, b) : !IsAlive(b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => IsAlive(o);
        public override bool Equals(object other) => other is Object o ? this == o : other is null && !IsAlive(this);
        public override int GetHashCode() => instanceId;

        internal Object CloneShallow()
        {
            Object copy = (Object)MemberwiseClone();
            copy.instanceId = Interlocked.Increment(ref lastInstanceId);
            copy.isDestroyed = false;
            return copy;
        }

        public static T Instantiate<T>(T original) where T : Object => Scene.Instantiate(original, null, null, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => Scene.Instantiate(original, parent, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => Scene.Instantiate(original, null, position, rotation);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => Scene.Instantiate(original, parent, position, rotation);
        public static void Destroy(Object obj) => Scene.Destroy(obj);
        /// <summary>
        /// This stub's body is empty, so UnloadScene destroys these objects too. In Unity,
        /// DontDestroyOnLoad keeps a root object alive across scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }
        public static T FindObjectOfType<T>() where T : Object => Scene.ActiveComponents().OfType<T>().FirstOrDefault();
    }

    public class ScriptableObject : Object
    {
        /// <summary>
        /// This stub only runs the parameterless constructor. Unity also calls Awake and OnEnable
        /// on a ScriptableObject it creates this way.
        /// </summary>
        public static T CreateInstance<T>() where T : ScriptableObject, new() => new T();
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        bool activeSelfValue = true;
        internal bool isAsset;

        public int layer;
        public Transform transform { get; private set; }
        public GameObject gameObject => this;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name, params Type[] componentTypes)
        {
            this.name = name;
            transform = new Transform();
            Attach(transform);
            Scene.objects.Add(this);
            foreach (Type type in componentTypes)
            {
                AddComponent(type);
            }
        }

        void Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
        }

        public bool activeSelf => activeSelfValue;
        public bool activeInHierarchy => !isDestroyed && !isAsset && activeSelfValue && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (value == activeSelfValue)
            {
                return;
            }
            bool wasActive = activeInHierarchy;
            if (!value && wasActive)
            {
                Scene.Deactivate(this);
            }
            activeSelfValue = value;
            if (value && activeInHierarchy)
            {
                Scene.Activate(this);
            }
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type))
            {
                Transform replacement = (Transform)Activator.CreateInstance(type);
                replacement.CopyFrom(transform);
                components[components.IndexOf(transform)] = replacement;
                replacement.gameObject = this;
                transform = replacement;
                return replacement;
            }
            Component component = (Component)Activator.CreateInstance(type);
            Attach(component);
            if (activeInHierarchy && !Scene.isBuilding)
            {
                Scene.Wake(component);
            }
            return component;
        }

        internal void Remove(Component component) => components.Remove(component);

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> found = new List<T>();
            Collect(this, found, includeInactive);
            return found.ToArray();
        }

        static void Collect<T>(GameObject gameObject, List<T> found, bool includeInactive)
        {
            if (!includeInactive && !gameObject.activeInHierarchy)
            {
                return;
            }
            found.AddRange(gameObject.components.OfType<T>());
            foreach (Transform child in gameObject.transform.children)
            {
                Collect(child.gameObject, found, includeInactive);
            }
        }

        internal IEnumerable<GameObject> SelfAndDescendants()
        {
            yield return this;
            foreach (Transform child in transform.children.ToArray())
            {
                foreach (GameObject descendant in child.gameObject.SelfAndDescendants())
                {
                    yield return descendant;
                }
            }
        }
    }

    public class Component : Object
    {
        internal bool awoken, started, enabledState;

        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public override string name
        {
            get => gameObject == null ? base.name : gameObject.name;
            set { if (gameObject == null) base.name = value; else gameObject.name = value; }
        }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => gameObject.GetComponentInChildren<T>(includeInactive);
    }

    public class Behaviour : Component
    {
        bool enabledValue = true;

        public bool enabled
        {
            get => enabledValue;
            set
            {
                if (value == enabledValue)
                {
                    return;
                }
                enabledValue = value;
                if (gameObject != null && gameObject.activeInHierarchy && awoken)
                {
                    Scene.SetEnabledState(this, value);
                }
            }
        }

        public bool isActiveAndEnabled => enabledValue && gameObject != null && gameObject.activeInHierarchy;
    }

    public sealed class Coroutine
    {
        internal readonly Stack<IEnumerator> routines = new Stack<IEnumerator>();
        internal string methodName;
        internal double resumeAt;
        internal int lastStepFrame;
        internal bool done;
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class MonoBehaviour : Behaviour
    {
        internal List<Coroutine> coroutines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine) => Scene.StartCoroutine(this, routine, null);

        public Coroutine StartCoroutine(string methodName)
        {
            MethodInfo method = Scene.FindMethod(GetType(), methodName, 0);
            // If the type has no parameterless method by that name, the method is null and the
            // Invoke call throws here. Unity logs an error that the coroutine could not be started
            // and goes on.
            return Scene.StartCoroutine(this, (IEnumerator)method.Invoke(this, null), methodName);
        }

        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine coroutine in coroutines.Where(c => c.methodName == methodName))
            {
                coroutine.done = true;
            }
        }

        public void StopAllCoroutines() => coroutines.ForEach(c => c.done = true);

        public static void print(object message) => Debug.Log(message);
    }
}
