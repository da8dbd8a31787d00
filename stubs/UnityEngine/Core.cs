// Plain stand-in for Unity's core runtime (objects, components, transforms, coroutines, time, physics queries);
// Unity is the host and is not rebuilt here. Host.cs drives the frame loop and scenes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSaveInEditor = 4, NotEditable = 8, DontSaveInBuild = 16, DontUnloadUnusedAsset = 32, DontSave = 52, HideAndDontSave = 61 }
    public enum Space { World = 0, Self = 1 }
    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

    public class Object
    {
        internal bool destroyed;
        private string m_Name = "";
        public virtual string name { get => this.m_Name; set => this.m_Name = value; }
        public HideFlags hideFlags { get; set; }

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        public override bool Equals(object other) => other == null ? IsNull(this) : ReferenceEquals(this, other);
        public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);
        public override string ToString() => this.name + " (" + this.GetType().Name + ")";

        public static T Instantiate<T>(T original) where T : Object => (T)Host.Clone(original, null, null, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Host.Clone(original, parent, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Host.Clone(original, null, position, rotation);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)Host.Clone(original, parent, position, rotation);
        public static void Destroy(Object obj, float t = 0f) => Host.Destroy(obj, t);
        public static void DestroyImmediate(Object obj) => Host.DestroyNow(obj);
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            // The root is marked even when the object is a child; Unity honours this call only for
            // root objects and warns otherwise.
            if (go != null) go.transform.root.gameObject.persistent = true;
        }
        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
        /// <summary>
        /// Only components are searched, so asking for GameObject gives an empty array here, while
        /// Unity returns the active game objects.
        /// </summary>
        public static T[] FindObjectsOfType<T>() where T : Object =>
            Host.components.Where(c => !c.destroyed && c.gameObject.activeInHierarchy).OfType<T>().ToArray();
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfField = true;
        internal bool persistent, asset;
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public Transform transform { get; }
        public GameObject gameObject => this;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            Host.objects.Add(this);
            this.transform = (Transform)this.AddComponent(typeof(Transform));
            foreach (Type t in components) this.AddComponent(t);
        }

        public bool activeSelf => this.activeSelfField;
        public bool activeInHierarchy => !this.destroyed && this.activeSelfField && (this.transform?.parent == null || this.transform.parent.gameObject.activeInHierarchy);
        public bool CompareTag(string tag) => this.tag == tag;

        public void SetActive(bool value)
        {
            if (this.activeSelfField == value) return;
            bool parentActive = this.transform.parent == null || this.transform.parent.gameObject.activeInHierarchy;
            this.activeSelfField = value;
            if (parentActive && !this.destroyed) Host.ActivationChanged(this, value);
        }

        public T AddComponent<T>() where T : Component => (T)this.AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (Type req in new[] { r.m_Type0, r.m_Type1, r.m_Type2 })
                {
                    if (req != null && this.GetComponent(req) == null) this.AddComponent(req);
                }
            }
            var c = Host.Create(type);
            c.go = this;
            this.components.Add(c);
            Host.components.Add(c);
            Host.Added(c);
            return c;
        }

        public Component GetComponent(Type type) => this.components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));
        public T GetComponent<T>() => this.components.Where(c => !c.destroyed).OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => this.components.Where(c => !c.destroyed).OfType<T>().ToArray();
        public T GetComponentInChildren<T>(bool includeInactive = false) => this.GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) =>
            this.transform.SelfAndDescendants().Where(t => includeInactive || t.gameObject.activeInHierarchy).SelectMany(t => t.gameObject.GetComponents<T>()).ToArray();
        /// <summary>
        /// Inactive parents are searched too here; Unity's GetComponentInParent returns only
        /// components on active game objects by default.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (Transform t = this.transform; t != null; t = t.parent)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found != null) return found;
            }
            return default(T);
        }

        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
        /// <summary>
        /// A tag nobody defined gives an empty array here, where Unity throws a UnityException.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) => Host.objects.Where(g => g.activeInHierarchy && g.tag == tag).ToArray();
        /// <summary>
        /// A name with slashes is compared whole here; Unity reads it as a path through the
        /// hierarchy.
        /// </summary>
        public static GameObject Find(string name) => Host.objects.FirstOrDefault(g => g.activeInHierarchy && g.name == name);

        /// <summary>
        /// options is ignored here, so a message nobody handles passes silently, where Unity logs
        /// an error under RequireReceiver.
        /// </summary>
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            if (!this.activeInHierarchy) return;
            Host.Run(() =>
            {
                foreach (Component c in this.components.ToArray()) Host.Call(c, methodName, value);
            });
        }
    }

    public class Component : Object
    {
        internal GameObject go;
        internal bool awoken, started;
        public GameObject gameObject => this.go;
        public Transform transform => this.go.transform;
        public override string name { get => this.go.name; set => this.go.name = value; }
        public string tag { get => this.go.tag; set => this.go.tag = value; }
        public bool CompareTag(string tag) => this.go.tag == tag;
        public Component GetComponent(Type type) => this.go.GetComponent(type);
        public T GetComponent<T>() => this.go.GetComponent<T>();
        public T[] GetComponents<T>() => this.go.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => this.go.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => this.go.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => this.go.GetComponentInParent<T>();
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => this.go.SendMessage(methodName, value, options);
    }

    public class Behaviour : Component
    {
        [SerializeField]
        private bool m_Enabled = true;
        public bool enabled
        {
            get => this.m_Enabled;
            set
            {
                if (this.m_Enabled == value) return;
                this.m_Enabled = value;
                if (this.awoken && !this.destroyed && this.go.activeInHierarchy) Host.Run(() => Host.Call(this, value ? "OnEnable" : "OnDisable"));
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) => Host.StartCoroutine(this, routine, null);
        public Coroutine StartCoroutine(string methodName, object value = null) =>
            Host.StartCoroutine(this, (IEnumerator)Host.Method(this.GetType(), methodName, value == null ? 0 : 1).Invoke(this, value == null ? null : new[] { value }), methodName);
        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.stopped = true; }
        public void StopCoroutine(string methodName) { foreach (Coroutine c in Host.coroutines.Where(c => c.owner == this && c.methodName == methodName)) c.stopped = true; }
        public void StopCoroutine(IEnumerator routine) { foreach (Coroutine c in Host.coroutines.Where(c => c.owner == this && c.stack.Contains(routine))) c.stopped = true; }
        public void StopAllCoroutines() { foreach (Coroutine c in Host.coroutines.Where(c => c.owner == this)) c.stopped = true; }

        public void Invoke(string methodName, float time) => Host.invokes.Add(new Host.Invocation { owner = this, method = methodName, due = Time.time + time, rate = -1 });
        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            if (repeatRate <= 0.00001f) throw new UnityException("Invoke repeat rate has to be larger than 0.00001F");
            Host.invokes.Add(new Host.Invocation { owner = this, method = methodName, due = Time.time + time, rate = repeatRate });
        }
        public void CancelInvoke() => Host.invokes.RemoveAll(i => i.owner == this);
        public void CancelInvoke(string methodName) => Host.invokes.RemoveAll(i => i.owner == this && i.method == methodName);
    }

    public class YieldInstruction { }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => this.keepWaiting;
        public virtual void Reset() { }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        private readonly float until;
        public WaitForSecondsRealtime(float time) { this.until = Time.realtimeSinceStartup + time; }
        public override bool keepWaiting => Time.realtimeSinceStartup < this.until;
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal string methodName;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object waitingFor;
        internal int resumeFrame;
        internal float resumeTime;
        internal bool stopped, done;
    }

    public class Transform : Component
    {
        [SerializeField]
        private Vector3 m_LocalPosition;
        [SerializeField]
        private Quaternion m_LocalRotation = Quaternion.identity;
        [SerializeField]
        private Vector3 m_LocalScale = Vector3.one;
        private Transform m_Parent;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get => this.m_LocalPosition; set => this.m_LocalPosition = value; }
        public Quaternion localRotation { get => this.m_LocalRotation; set => this.m_LocalRotation = value; }
        public Vector3 localScale { get => this.m_LocalScale; set => this.m_LocalScale = value; }
        public Vector3 eulerAngles { get => this.rotation.eulerAngles; set => this.rotation = Quaternion.Euler(value); }
        public Vector3 position
        {
            get => this.m_Parent != null ? this.m_Parent.TransformPoint(this.m_LocalPosition) : this.m_LocalPosition;
            set => this.m_LocalPosition = this.m_Parent != null ? this.m_Parent.InverseTransformPoint(value) : value;
        }
        public Quaternion rotation
        {
            get => this.m_Parent != null ? this.m_Parent.rotation * this.m_LocalRotation : this.m_LocalRotation;
            set => this.m_LocalRotation = this.m_Parent != null ? Quaternion.Inverse(this.m_Parent.rotation) * value : value;
        }
        public Vector3 lossyScale => this.m_Parent != null ? Vector3.Scale(this.m_Parent.lossyScale, this.m_LocalScale) : this.m_LocalScale;
        public Vector3 forward { get => this.rotation * Vector3.forward; set => this.rotation = Quaternion.LookRotation(value); }
        public Vector3 right => this.rotation * Vector3.right;
        public Vector3 up => this.rotation * Vector3.up;

        public Vector3 TransformPoint(Vector3 p) => this.position + this.rotation * Vector3.Scale(this.lossyScale, p);
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 s = this.lossyScale, l = Quaternion.Inverse(this.rotation) * (p - this.position);
            return new Vector3(s.x == 0 ? 0 : l.x / s.x, s.y == 0 ? 0 : l.y / s.y, s.z == 0 ? 0 : l.z / s.z);
        }
        public Vector3 TransformDirection(Vector3 d) => this.rotation * d;

        public Transform parent { get => this.m_Parent; set => this.SetParent(value, true); }
        /// <summary>
        /// No cycle check here: putting a transform under one of its own descendants makes root and
        /// position recurse without end, where Unity refuses the change.
        /// </summary>
        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            Vector3 pos = this.position;
            Quaternion rot = this.rotation;
            Vector3 scale = this.lossyScale;
            this.m_Parent?.children.Remove(this);
            this.m_Parent = newParent;
            newParent?.children.Add(this);
            if (worldPositionStays)
            {
                this.position = pos;
                this.rotation = rot;
                Vector3 ps = newParent != null ? newParent.lossyScale : Vector3.one;
                this.m_LocalScale = new Vector3(ps.x == 0 ? 0 : scale.x / ps.x, ps.y == 0 ? 0 : scale.y / ps.y, ps.z == 0 ? 0 : scale.z / ps.z);
            }
        }
        public void DetachChildren()
        {
            foreach (Transform c in this.children.ToArray()) c.SetParent(null);
        }
        public Transform root => this.m_Parent != null ? this.m_Parent.root : this;
        /// <summary>
        /// Only direct children with exactly this name match; Unity also reads slashes as a path
        /// down the hierarchy.
        /// </summary>
        public Transform Find(string name) => this.children.FirstOrDefault(c => c.name == name);
        public bool IsChildOf(Transform p) => this == p || (this.m_Parent != null && this.m_Parent.IsChildOf(p));
        internal IEnumerable<Transform> SelfAndDescendants() => new[] { this }.Concat(this.children.SelectMany(c => c.SelfAndDescendants()));

        public void Translate(Vector3 translation, Space relativeTo = Space.Self) =>
            this.position += relativeTo == Space.World ? translation : this.TransformDirection(translation);
        public void Translate(float x, float y, float z, Space relativeTo = Space.Self) => this.Translate(new Vector3(x, y, z), relativeTo);
        public void Rotate(Vector3 eulers, Space relativeTo = Space.Self)
        {
            if (relativeTo == Space.Self) this.localRotation = this.localRotation * Quaternion.Euler(eulers);
            else this.rotation = Quaternion.Euler(eulers) * this.rotation;
        }
        public void Rotate(float x, float y, float z, Space relativeTo = Space.Self) => this.Rotate(new Vector3(x, y, z), relativeTo);
        public void Rotate(Vector3 axis, float angle, Space relativeTo = Space.Self)
        {
            if (relativeTo == Space.Self) this.localRotation = this.localRotation * Quaternion.AngleAxis(angle, axis);
            else this.rotation = Quaternion.AngleAxis(angle, axis) * this.rotation;
        }
        public void LookAt(Transform target) => this.LookAt(target.position, Vector3.up);
        public void LookAt(Transform target, Vector3 worldUp) => this.LookAt(target.position, worldUp);
        public void LookAt(Vector3 worldPosition) => this.LookAt(worldPosition, Vector3.up);
        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            Vector3 dir = worldPosition - this.position;
            if (dir != Vector3.zero) this.rotation = Quaternion.LookRotation(dir, worldUp);
        }
    }

    public class Collider : Component
    {
        [SerializeField]
        private bool m_Enabled = true;
        public bool enabled { get => this.m_Enabled; set => this.m_Enabled = value; }
        public virtual Bounds bounds => new Bounds(this.transform.position, Vector3.zero);
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        public override Bounds bounds
        {
            get
            {
                Vector3 s = this.transform.lossyScale;
                // The size ignores rotation here, so a box turned 45 degrees keeps its unturned
                // extents, where Unity's bounds enclose the turned box.
                return new Bounds(this.transform.TransformPoint(this.center), new Vector3(Mathf.Abs(s.x * this.size.x), Mathf.Abs(s.y * this.size.y), Mathf.Abs(s.z * this.size.z)));
            }
        }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider { get; set; }
        public Transform transform => this.collider != null ? this.collider.transform : null;
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~4;

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) =>
            Raycast(origin, direction, out RaycastHit _, maxDistance, layerMask);

        /// <summary>Axis-aligned test against enabled BoxColliders on active objects; a ray starting inside a box ignores it.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = default(RaycastHit);
            Vector3 dir = direction.normalized;
            bool found = false;
            // Only BoxColliders are tested, so other collider shapes are never hit here, unlike
            // Unity, which tests every collider.
            foreach (BoxCollider box in Host.components.OfType<BoxCollider>().ToArray())
            {
                if (box.destroyed || !box.enabled || !box.gameObject.activeInHierarchy || ((1 << box.gameObject.layer) & layerMask) == 0) continue;
                Bounds b = box.bounds;
                float tMin = float.NegativeInfinity, tMax = float.PositiveInfinity;
                int axis = -1;
                bool miss = false;
                for (int i = 0; i < 3 && !miss; i++)
                {
                    if (Mathf.Abs(dir[i]) < 1e-8f)
                    {
                        miss = origin[i] < b.min[i] || origin[i] > b.max[i];
                        continue;
                    }
                    float t1 = (b.min[i] - origin[i]) / dir[i], t2 = (b.max[i] - origin[i]) / dir[i];
                    if (t1 > t2) { float tmp = t1; t1 = t2; t2 = tmp; }
                    if (t1 > tMin) { tMin = t1; axis = i; }
                    tMax = Mathf.Min(tMax, t2);
                    miss = tMin > tMax;
                }
                if (miss || axis < 0 || tMin < 0 || tMin > maxDistance || (found && tMin >= hitInfo.distance)) continue;
                Vector3 normal = Vector3.zero;
                normal[axis] = dir[axis] > 0 ? -1 : 1;
                hitInfo = new RaycastHit { point = origin + dir * tMin, normal = normal, distance = tMin, collider = box };
                found = true;
            }
            return found;
        }
    }

    public static class Time
    {
        internal static float scaledDelta, fixedDelta = 0.02f;
        internal static bool inFixedStep;
        public static float time { get; internal set; }
        public static float deltaTime => inFixedStep ? fixedDelta : scaledDelta;
        public static float unscaledDeltaTime { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
        public static float fixedTime { get; internal set; }
        public static float fixedDeltaTime { get => fixedDelta; set => fixedDelta = value; }
        public static float timeScale { get; set; } = 1f;
        public static float maximumDeltaTime { get; set; } = 0.3333333f;
        public static int frameCount { get; internal set; }
    }
}
