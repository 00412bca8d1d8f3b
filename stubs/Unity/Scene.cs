// Stand-in for the Unity engine (not Unity's own code): the scene, its messages, coroutines and the
// frame loop, and EngineHost, the host program's part that runs frames and feeds input.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    internal static class Scene
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Object> pendingDestroy = new List<Object>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        internal static bool isBuilding;
        internal static int frameCount;

        internal static MethodInfo FindMethod(Type type, string name, int parameterCount)
        {
            if (methods.TryGetValue((type, name, parameterCount), out MethodInfo found))
            {
                return found;
            }
            for (Type t = type; t != null && found == null; t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameterCount);
            }
            methods[(type, name, parameterCount)] = found;
            return found;
        }

        /// <summary>Calls a message by name, whatever its access; an exception is logged and the caller goes on.</summary>
        internal static void Send(Component component, string message, params object[] args)
        {
            MethodInfo method = FindMethod(component.GetType(), message, args.Length);
            if (method == null)
            {
                return;
            }
            try
            {
                object result = method.Invoke(component, args);
                if (result is IEnumerator routine && component is MonoBehaviour behaviour)
                {
                    StartCoroutine(behaviour, routine, null);
                }
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        internal static IEnumerable<Component> ActiveComponents() =>
            objects.ToArray().Where(o => o.activeInHierarchy).SelectMany(o => o.components.ToArray());

        static IEnumerable<Behaviour> Running() =>
            ActiveComponents().OfType<Behaviour>().Where(b => b.started && b.isActiveAndEnabled && !b.isDestroyed);

        internal static void Wake(Component component)
        {
            if (!component.awoken)
            {
                component.awoken = true;
                Send(component, "Awake");
            }
            if (component is Behaviour behaviour && behaviour.enabled && !component.isDestroyed && component.gameObject.activeInHierarchy)
            {
                SetEnabledState(behaviour, true);
            }
        }

        internal static void SetEnabledState(Behaviour behaviour, bool value)
        {
            if (behaviour.enabledState == value)
            {
                return;
            }
            behaviour.enabledState = value;
            Send(behaviour, value ? "OnEnable" : "OnDisable");
        }

        internal static void Activate(GameObject root)
        {
            foreach (GameObject gameObject in root.SelfAndDescendants().Where(g => g.activeInHierarchy).ToArray())
            {
                foreach (Component component in gameObject.components.ToArray())
                {
                    Wake(component);
                }
            }
        }

        internal static void Deactivate(GameObject root)
        {
            foreach (GameObject gameObject in root.SelfAndDescendants().Where(g => g.activeInHierarchy).ToArray())
            {
                foreach (Component component in gameObject.components.ToArray())
                {
                    if (component is MonoBehaviour behaviour)
                    {
                        behaviour.StopAllCoroutines();
                    }
                    if (component is Behaviour b)
                    {
                        SetEnabledState(b, false);
                    }
                }
            }
        }

        internal static T Instantiate<T>(T original, Transform parent, Vector3? position, Quaternion? rotation) where T : Object
        {
            if (!(original is GameObject) && !(original is Component))
            {
                // The copy keeps the original's name unchanged. Unity adds "(Clone)" to the name
                // of any object it instantiates.
                return (T)original.CloneShallow();
            }
            GameObject source = original is Component c ? c.gameObject : (GameObject)(Object)original;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceComparer.Instance);
            bool wasBuilding = isBuilding;
            isBuilding = true;
            GameObject copy = CloneTree(source, map);
            isBuilding = wasBuilding;
            copy.name = source.name + "(Clone)";
            foreach (Component component in map.Values.OfType<Component>().Where(k => !(k is Transform)))
            {
                Remap(component, map);
            }
            if (parent != null)
            {
                copy.transform.SetParent(parent, false);
            }
            if (position.HasValue)
            {
                copy.transform.SetPositionAndRotation(position.Value, rotation.Value);
            }
            if (copy.activeInHierarchy && !isBuilding)
            {
                Activate(copy);
            }
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name);
            copy.layer = source.layer;
            if (source.transform.GetType() != typeof(Transform))
            {
                copy.AddComponent(source.transform.GetType());
            }
            copy.transform.CopyFrom(source.transform);
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component component in source.components.Where(k => !(k is Transform)))
            {
                // MemberwiseClone copies every field, serialized or not, and the copy shares
                // lists, arrays and other reference values with the original. Unity copies
                // serialized data deeply and gives non-serialized fields their default or initial
                // values.
                Component clone = (Component)component.CloneShallow();
                clone.awoken = clone.started = clone.enabledState = false;
                if (clone is MonoBehaviour behaviour)
                {
                    behaviour.coroutines = new List<Coroutine>();
                }
                clone.gameObject = copy;
                copy.components.Add(clone);
                map[component] = clone;
            }
            foreach (Transform child in source.transform.children.ToArray())
            {
                CloneTree(child.gameObject, map).transform.SetParent(copy.transform, false);
            }
            if (!source.activeSelf)
            {
                copy.SetActive(false);
            }
            return copy;
        }

        static void Remap(Component component, Dictionary<Object, Object> map)
        {
            for (Type t = component.GetType(); t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Only fields that directly hold an Object are pointed at the copy. References
                    // inside lists, arrays or nested serializable objects still point at the
                    // original, where Unity would remap those too.
                    if (typeof(Object).IsAssignableFrom(field.FieldType) && field.GetValue(component) is Object value && map.TryGetValue(value, out Object replacement))
                    {
                        field.SetValue(component, replacement);
                    }
                }
            }
        }

        internal static void Destroy(Object obj)
        {
            if (!(obj is null) && !pendingDestroy.Contains(obj))
            {
                pendingDestroy.Add(obj);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is null || obj.isDestroyed)
            {
                return;
            }
            if (obj is GameObject gameObject)
            {
                if (gameObject.activeInHierarchy)
                {
                    Deactivate(gameObject);
                }
                foreach (GameObject g in gameObject.SelfAndDescendants().ToArray())
                {
                    foreach (Component component in g.components.ToArray())
                    {
                        // OnDestroy goes to every component, including ones whose Awake never ran
                        // because their object was never active. Unity calls OnDestroy only on
                        // objects that have been active.
                        Send(component, "OnDestroy");
                        component.isDestroyed = true;
                    }
                    g.isDestroyed = true;
                    objects.Remove(g);
                }
                gameObject.transform.DetachFromParent();
            }
            else if (obj is Component component)
            {
                // Destroying a Transform quietly does nothing here. Unity logs an error that a
                // Transform cannot be destroyed.
                if (component is Transform)
                {
                    return;
                }
                if (component is Behaviour behaviour && component.gameObject != null)
                {
                    (behaviour as MonoBehaviour)?.StopAllCoroutines();
                    SetEnabledState(behaviour, false);
                }
                Send(component, "OnDestroy");
                component.gameObject?.Remove(component);
                component.isDestroyed = true;
            }
            else
            {
                obj.isDestroyed = true;
            }
        }

        internal static void FlushDestroyed()
        {
            while (pendingDestroy.Count > 0)
            {
                Object obj = pendingDestroy[0];
                pendingDestroy.RemoveAt(0);
                DestroyNow(obj);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            Coroutine coroutine = new Coroutine { methodName = methodName, lastStepFrame = frameCount };
            coroutine.routines.Push(routine);
            owner.coroutines.Add(coroutine);
            Step(coroutine);
            return coroutine;
        }

        static void Step(Coroutine coroutine)
        {
            try
            {
                while (!coroutine.done)
                {
                    IEnumerator top = coroutine.routines.Peek();
                    if (!top.MoveNext())
                    {
                        coroutine.routines.Pop();
                        coroutine.done = coroutine.routines.Count == 0;
                        continue;
                    }
                    if (top.Current is IEnumerator nested)
                    {
                        coroutine.routines.Push(nested);
                        continue;
                    }
                    // Any other yielded value, including null and a Coroutine, resumes on the next
                    // frame's coroutine pass. When a coroutine yields a Coroutine, Unity waits
                    // until that one has finished.
                    coroutine.resumeAt = top.Current is WaitForSeconds wait ? Time.timeAsDouble + wait.seconds : 0;
                    return;
                }
            }
            catch (Exception e)
            {
                coroutine.done = true;
                Debug.LogException(e);
            }
        }

        internal static void RunCoroutines()
        {
            foreach (MonoBehaviour behaviour in ActiveComponents().OfType<MonoBehaviour>())
            {
                foreach (Coroutine coroutine in behaviour.coroutines.ToArray())
                {
                    if (!coroutine.done && coroutine.lastStepFrame < frameCount && Time.timeAsDouble >= coroutine.resumeAt - 1e-9)
                    {
                        coroutine.lastStepFrame = frameCount;
                        Step(coroutine);
                    }
                }
                behaviour.coroutines.RemoveAll(c => c.done);
            }
        }

        internal static void RunStarts()
        {
            bool any = true;
            while (any)
            {
                any = false;
                foreach (Behaviour behaviour in ActiveComponents().OfType<Behaviour>().Where(b => !b.started && b.isActiveAndEnabled && b.awoken))
                {
                    behaviour.started = true;
                    any = true;
                    Send(behaviour, "Start");
                }
            }
        }

        internal static void Broadcast(string message)
        {
            foreach (Behaviour behaviour in Running())
            {
                if (behaviour.isActiveAndEnabled && !behaviour.isDestroyed)
                {
                    Send(behaviour, message);
                }
            }
        }

        internal static void SendToObject(GameObject gameObject, string message, params object[] args)
        {
            foreach (Behaviour behaviour in gameObject.components.OfType<Behaviour>().ToArray())
            {
                if (behaviour.isActiveAndEnabled)
                {
                    Send(behaviour, message, args);
                }
            }
        }

        sealed class ReferenceComparer : IEqualityComparer<Object>
        {
            internal static readonly ReferenceComparer Instance = new ReferenceComparer();
            public bool Equals(Object a, Object b) => ReferenceEquals(a, b);
            public int GetHashCode(Object o) => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(o);
        }
    }

    /// <summary>Runs queued await continuations on the frame thread, during frames, as Unity's context does.</summary>
    internal sealed class FrameSynchronizationContext : SynchronizationContext
    {
        readonly ConcurrentQueue<(SendOrPostCallback, object)> queue = new ConcurrentQueue<(SendOrPostCallback, object)>();

        public override void Post(SendOrPostCallback d, object state) => queue.Enqueue((d, state));
        public override void Send(SendOrPostCallback d, object state) => d(state);
        public override SynchronizationContext CreateCopy() => this;

        internal void Run()
        {
            for (int n = queue.Count; n > 0 && queue.TryDequeue(out (SendOrPostCallback callback, object state) work); n--)
            {
                try
                {
                    work.callback(work.state);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }

        internal void Clear() => queue.Clear();
    }

    /// <summary>
    /// The host program's part, not Unity API: builds and unloads the scene, runs frames at a fixed
    /// time step, and feeds the keyboard, the mouse and the pointer's place over the UI.
    /// </summary>
    public static class EngineHost
    {
        static readonly FrameSynchronizationContext context = new FrameSynchronizationContext();
        static Collider hovered, pressed;

        /// <summary>Seconds each frame advances Time.time by.</summary>
        public static float FixedStep = 1f / 60f;
        public static bool PointerOverUi;
        public static bool QuitRequested { get; internal set; }

        /// <summary>Builds a scene: objects made in the action get Awake and OnEnable after it, once their fields are set.</summary>
        public static void BuildScene(Action build)
        {
            Scene.isBuilding = true;
            try
            {
                build();
            }
            finally
            {
                Scene.isBuilding = false;
            }
            foreach (GameObject root in Scene.objects.ToArray().Where(o => o.transform.parent == null && o.activeInHierarchy))
            {
                Scene.Activate(root);
            }
        }

        /// <summary>A prefab: a game object outside the scene that Instantiate copies.</summary>
        public static GameObject NewPrefab(string name)
        {
            GameObject prefab = new GameObject(name);
            prefab.isAsset = true;
            Scene.objects.Remove(prefab);
            return prefab;
        }

        public static void Frame()
        {
            SynchronizationContext previous = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(context);
            try
            {
                Scene.frameCount++;
                Time.Advance(FixedStep);
                Scene.RunStarts();
                context.Run();
                // FixedUpdate runs exactly once a frame here. Unity runs it as many times as the
                // fixed time step fits into the time that passed, which can be zero or several.
                Scene.Broadcast("FixedUpdate");
                Physics.SendTriggerStays();
                SendMouseMessages();
                Scene.Broadcast("Update");
                Scene.RunCoroutines();
                Scene.Broadcast("LateUpdate");
                Scene.FlushDestroyed();
            }
            finally
            {
                Input.EndFrame();
                Screen.EndFrame();
                SynchronizationContext.SetSynchronizationContext(previous);
            }
        }

        public static void RunFrames(int count)
        {
            for (int i = 0; i < count; i++)
            {
                Frame();
            }
        }

        /// <summary>Runs frames until the condition holds, sleeping a millisecond a frame so timers can fire; false when it never does.</summary>
        public static bool RunUntil(Func<bool> condition, int maxFrames = 2000)
        {
            for (int i = 0; i < maxFrames; i++)
            {
                if (condition())
                {
                    return true;
                }
                Frame();
                Thread.Sleep(1);
            }
            return condition();
        }

        /// <summary>Destroys every object in the scene and resets the engine's state for the next scene.</summary>
        public static void UnloadScene()
        {
            foreach (GameObject root in Scene.objects.ToArray().Where(o => o.transform.parent == null))
            {
                Scene.DestroyNow(root);
            }
            Scene.FlushDestroyed();
            context.Clear();
            hovered = pressed = null;
            QuitRequested = false;
            PointerOverUi = false;
            Input.Reset();
            Screen.EndFrame();
            Cursor.visible = true;
            Cursor.lockState = CursorLockMode.None;
        }

        public static void PressKey(KeyCode key) => Input.Press(key);
        public static void ReleaseKey(KeyCode key) => Input.Release(key);
        public static void PressMouseButton(int button) => Input.Press(KeyCode.Mouse0 + button);
        public static void ReleaseMouseButton(int button) => Input.Release(KeyCode.Mouse0 + button);
        public static void SetMousePosition(Vector3 position) => Input.mousePosition = position;
        public static void Scroll(Vector2 delta) => Input.mouseScrollDelta = delta;

        internal static void Quit()
        {
            QuitRequested = true;
            Scene.Broadcast("OnApplicationQuit");
        }

        static void SendMouseMessages()
        {
            Camera camera = Camera.main;
            Collider over = null;
            // The ray uses only the main camera and tests all layers. For these messages Unity
            // skips objects on the Ignore Raycast layer.
            if (camera != null && Physics.Raycast(camera.ScreenPointToRay(Input.mousePosition), out RaycastHit hit, float.PositiveInfinity, Physics.AllLayers))
            {
                over = hit.collider;
            }
            if (over != hovered)
            {
                if (hovered != null)
                {
                    Scene.SendToObject(hovered.gameObject, "OnMouseExit");
                }
                if (over != null)
                {
                    Scene.SendToObject(over.gameObject, "OnMouseEnter");
                }
                hovered = over;
            }
            if (Input.GetMouseButtonDown(0) && hovered != null)
            {
                pressed = hovered;
                Scene.SendToObject(pressed.gameObject, "OnMouseDown");
            }
            else if (Input.GetMouseButton(0) && pressed != null)
            {
                Scene.SendToObject(pressed.gameObject, "OnMouseDrag");
            }
            // Letting go of the button only clears the pressed collider. No OnMouseUp or
            // OnMouseUpAsButton is sent, though Unity sends both, and OnMouseOver is never sent.
            if (!Input.GetMouseButton(0))
            {
                pressed = null;
            }
        }
    }
}
