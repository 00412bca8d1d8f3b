// Stand-in for the Unity engine (not Unity's own code): transforms, colliders and raycasts,
// triggers, cameras, renderers, animators and audio sources.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;

        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get => parentTransform; set => SetParent(value); }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public Vector3 position
        {
            get => parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition);
            set => localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => parentTransform == null ? localRotation : parentTransform.rotation * localRotation;
            set => localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
        }

        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 lossyScale => parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale);
        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 up => rotation * Vector3.up;

        public Vector3 TransformPoint(Vector3 point)
        {
            Vector3 inParent = localPosition + localRotation * Vector3.Scale(localScale, point);
            return parentTransform == null ? inParent : parentTransform.TransformPoint(inParent);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 inParent = parentTransform == null ? point : parentTransform.InverseTransformPoint(point);
            Vector3 local = Quaternion.Inverse(localRotation) * (inParent - localPosition);
            return new Vector3(local.x / localScale.x, local.y / localScale.y, local.z / localScale.z);
        }

        public void SetParent(Transform newParent) => SetParent(newParent, true);

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            bool wasActive = gameObject.activeInHierarchy;
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            Vector3 worldScale = lossyScale;
            DetachFromParent();
            parentTransform = newParent;
            newParent?.children.Add(this);
            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
                Vector3 parentScale = newParent == null ? Vector3.one : newParent.lossyScale;
                localScale = new Vector3(worldScale.x / parentScale.x, worldScale.y / parentScale.y, worldScale.z / parentScale.z);
            }
            if (wasActive && !gameObject.activeInHierarchy)
            {
                Scene.Deactivate(gameObject);
            }
            else if (!wasActive && gameObject.activeInHierarchy && !Scene.isBuilding)
            {
                Scene.Activate(gameObject);
            }
        }

        internal void DetachFromParent()
        {
            parentTransform?.children.Remove(this);
            parentTransform = null;
        }

        internal void CopyFrom(Transform other)
        {
            localPosition = other.localPosition;
            localRotation = other.localRotation;
            localScale = other.localScale;
            if (other.gameObject == gameObject)
            {
                parentTransform = other.parentTransform;
                children.AddRange(other.children);
                if (parentTransform != null)
                {
                    parentTransform.children[parentTransform.children.IndexOf(other)] = this;
                }
                children.ForEach(c => c.parentTransform = this);
            }
        }

        public void SetPositionAndRotation(Vector3 newPosition, Quaternion newRotation)
        {
            position = newPosition;
            rotation = newRotation;
        }

        public void Rotate(Vector3 axis, float angle) => localRotation = localRotation * Quaternion.AngleAxis(angle, axis);
        public void LookAt(Vector3 worldPosition, Vector3 worldUp) => rotation = Quaternion.LookRotation(worldPosition - position, worldUp);
    }

    /// <summary>
    /// anchoredPosition here is just the local x and y. Unity measures it from the rectangle's
    /// anchors and pivot.
    /// </summary>
    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition
        {
            get => localPosition;
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }
    }

    public static class RectTransformUtility
    {
        /// <summary>Overlay canvases (no camera): the screen point in the rectangle's local space.</summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            Vector3 world = cam == null ? (Vector3)screenPoint : cam.ScreenToWorldPoint(new Vector3(screenPoint.x, screenPoint.y, Vector3.Distance(cam.transform.position, rect.position)));
            localPoint = rect.InverseTransformPoint(world);
            return true;
        }
    }

    /// <summary>An axis-aligned box from the object's position and scale.</summary>
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        internal Vector3 Min => transform.position - Abs(transform.lossyScale) * 0.5f;
        internal Vector3 Max => transform.position + Abs(transform.lossyScale) * 0.5f;

        static Vector3 Abs(Vector3 v) => new Vector3(Math.Abs(v.x), Math.Abs(v.y), Math.Abs(v.z));

        internal bool Overlaps(Collider other)
        {
            Vector3 a0 = Min, a1 = Max, b0 = other.Min, b1 = other.Max;
            return a0.x <= b1.x && b0.x <= a1.x && a0.y <= b1.y && b0.y <= a1.y && a0.z <= b1.z && b0.z <= a1.z;
        }

        /// <summary>
        /// The origin counts as a hit at distance 0 when it lies inside the box. Unity's raycasts
        /// skip a collider whose inside the ray starts from.
        /// </summary>
        internal bool Intersect(Ray ray, out float distance)
        {
            double near = 0, far = double.PositiveInfinity;
            Vector3 min = Min, max = Max, o = ray.origin, d = ray.direction;
            float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, mins = { min.x, min.y, min.z }, maxs = { max.x, max.y, max.z };
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(ds[i]) < 1e-9)
                {
                    if (os[i] < mins[i] || os[i] > maxs[i])
                    {
                        distance = 0;
                        return false;
                    }
                    continue;
                }
                double t1 = (mins[i] - os[i]) / ds[i], t2 = (maxs[i] - os[i]) / ds[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            distance = (float)near;
            return near <= far;
        }
    }

    /// <summary>
    /// No center or size of its own and no rotation: the box is only the transform's position and
    /// scale. Unity's BoxCollider has both and turns with the object.
    /// </summary>
    public class BoxCollider : Collider { }

    /// <summary>Moves by Move; the ground is the plane y = 0.</summary>
    public class CharacterController : Collider
    {
        public bool isGrounded { get; private set; }

        /// <summary>
        /// Only the plane y = 0 stops the motion; every collider is passed through. Unity's
        /// CharacterController collides and slides against scene colliders.
        /// </summary>
        public void Move(Vector3 motion)
        {
            Vector3 target = transform.position + motion;
            isGrounded = target.y <= 0;
            if (isGrounded)
            {
                target.y = 0;
            }
            transform.position = target;
        }
    }

    public static class Physics
    {
        public const int AllLayers = -1;
        public const int DefaultRaycastLayers = -5;

        static IEnumerable<Collider> Colliders() =>
            Scene.ActiveComponents().OfType<Collider>().Where(c => c.enabled && !c.isDestroyed);

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) =>
            Raycast(new Ray(origin, direction), out hitInfo, float.PositiveInfinity, DefaultRaycastLayers);

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            bool found = false;
            foreach (Collider collider in Colliders().Where(c => ((1 << c.gameObject.layer) & layerMask) != 0))
            {
                if (collider.Intersect(ray, out float distance) && distance <= maxDistance && (!found || distance < hitInfo.distance))
                {
                    found = true;
                    hitInfo = new RaycastHit { point = ray.GetPoint(distance), distance = distance, collider = collider };
                }
            }
            return found;
        }

        /// <summary>
        /// Only the trigger's object gets OnTriggerStay, and no Rigidbody is needed. Unity sends it
        /// to both objects, and only when one of them has a Rigidbody.
        /// </summary>
        internal static void SendTriggerStays()
        {
            Collider[] colliders = Colliders().ToArray();
            foreach (Collider trigger in colliders.Where(c => c.isTrigger))
            {
                foreach (Collider other in colliders.Where(c => c != trigger && c.gameObject != trigger.gameObject && c.Overlaps(trigger)))
                {
                    Scene.SendToObject(trigger.gameObject, "OnTriggerStay", other);
                }
            }
        }
    }

    /// <summary>A plain perspective camera over the Screen's size.</summary>
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;

        /// <summary>
        /// The first enabled camera is taken whatever its tag. Unity's Camera.main looks for a
        /// camera tagged MainCamera.
        /// </summary>
        public static Camera main => Scene.ActiveComponents().OfType<Camera>().FirstOrDefault(c => c.enabled);

        float TanHalf => (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
        float Aspect => (float)Screen.width / Screen.height;

        public Ray ScreenPointToRay(Vector3 pos)
        {
            Vector3 local = new Vector3((2 * pos.x / Screen.width - 1) * TanHalf * Aspect, (2 * pos.y / Screen.height - 1) * TanHalf, 1);
            return new Ray(transform.position, transform.rotation * local);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            return new Vector3((local.x / (local.z * TanHalf * Aspect) + 1) / 2 * Screen.width, (local.y / (local.z * TanHalf) + 1) / 2 * Screen.height, local.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 local = new Vector3((2 * position.x / Screen.width - 1) * TanHalf * Aspect * position.z, (2 * position.y / Screen.height - 1) * TanHalf * position.z, position.z);
            return transform.position + transform.rotation * local;
        }
    }

    public class Material : Object
    {
        public Color color = Color.white;
    }

    public class Renderer : Component
    {
        Material instance;
        /// <summary>
        /// The first read gives a new white Material. Unity instead returns a per-renderer copy of
        /// the shared material.
        /// </summary>
        public Material material { get => instance ??= new Material(); set => instance = value; }
    }

    public class MeshRenderer : Renderer { }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        /// <summary>
        /// The value is only stored and no state machine runs, unlike Unity's Animator, which feeds
        /// it to its animation graph.
        /// </summary>
        public void SetFloat(string name, float value) => floats[name] = value;
    }

    public class AudioSource : Behaviour
    {
        float volumeValue = 1;
        public float volume { get => volumeValue; set => volumeValue = Mathf.Clamp01(value); }
    }
}
