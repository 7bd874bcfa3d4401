// A plain stand-in for part of the Unity engine: objects, components and the transform hierarchy.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        [NonSerialized] internal bool destroyed;

        /// <summary>
        /// This stub copies only a GameObject, and any other Object fails the cast. Unity also
        /// accepts a component, cloning its whole object and returning the copy's component.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object => (T)(Object)Engine.Copy((GameObject)(Object)original);

        /// <summary>
        /// Takes effect at the end of the frame, or once t scaled seconds have passed.
        /// </summary>
        public static void Destroy(Object obj, float t = 0f) => Engine.Destroy(obj, t);

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (var found in Engine.Each<T>()) { return found; }
            return null;
        }

        // A destroyed object compares equal to null, as in the engine.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object o && this == o;
        public override int GetHashCode() => base.GetHashCode();
    }

    public class ScriptableObject : Object { }

    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> components = new List<Component>();
        [NonSerialized] internal bool active = true;
        public int layer;

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public Transform transform => (Transform)components[0];
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// This stub only sets the flag. Unity also calls OnEnable or OnDisable at once, while here
        /// a newly active script gets Awake and Start only at the next Engine.Step.
        /// </summary>
        public void SetActive(bool value) => active = value;

        /// <summary>
        /// Unity runs Awake inside AddComponent on an active object; this stub defers it to the
        /// next Engine.Step.
        /// </summary>
        public T AddComponent<T>() where T : Component, new() => (T)Attach(new T());

        internal Component Attach(Component component)
        {
            component.owner = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (var component in components)
            {
                if (component is T found) { return found; }
            }
            return default;
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject owner;

        public GameObject gameObject => owner;
        public Transform transform => owner.transform;
        public T GetComponent<T>() => owner.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain flag in this stub; Unity also calls OnEnable or OnDisable when it changes.
        /// </summary>
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken, started;
    }

    /// <summary>
    /// Keeps the local pose; euler angles are kept as set, normalised to [0, 360).
    /// </summary>
    public class Transform : Component
    {
        Vector3 localPos;
        Vector3 localEuler;
        Vector3 scale = Vector3.one;
        [NonSerialized] Transform parentTransform;
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();

        internal static Vector3 Normalize(Vector3 e) => new Vector3(Wrap(e.x), Wrap(e.y), Wrap(e.z));

        static float Wrap(float angle)
        {
            angle %= 360f;
            if (angle < 0f) { angle += 360f; }
            return angle >= 360f ? 0f : angle;
        }

        public Transform parent
        {
            get => parentTransform;
            set
            {
                // The world pose stays as it was.
                Vector3 worldPosition = position, worldScale = lossyScale;
                Quaternion worldRotation = rotation;
                bool hadParent = parentTransform != null;
                SetParentKeepingLocal(value);
                position = worldPosition;
                if (hadParent || value != null) { rotation = worldRotation; }
                localScale = value == null ? worldScale : new Vector3(worldScale.x / value.lossyScale.x, worldScale.y / value.lossyScale.y, worldScale.z / value.lossyScale.z);
            }
        }

        internal void SetParentKeepingLocal(Transform value)
        {
            parentTransform?.children.Remove(this);
            parentTransform = value;
            value?.children.Add(this);
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public Vector3 localPosition { get => localPos; set => localPos = value; }
        public Vector3 localScale { get => scale; set => scale = value; }
        public Vector3 localEulerAngles { get => localEuler; set => localEuler = Normalize(value); }
        public Quaternion localRotation => Quaternion.Euler(localEuler);
        public Vector3 lossyScale => parentTransform == null ? scale : Vector3.Scale(parentTransform.lossyScale, scale);

        public Vector3 position
        {
            get => parentTransform == null ? localPos : parentTransform.position + parentTransform.rotation * Vector3.Scale(parentTransform.lossyScale, localPos);
            set
            {
                if (parentTransform == null) { localPos = value; return; }
                Vector3 local = Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position);
                Vector3 s = parentTransform.lossyScale;
                localPos = new Vector3(local.x / s.x, local.y / s.y, local.z / s.z);
            }
        }

        public Quaternion rotation
        {
            get => parentTransform == null ? localRotation : parentTransform.rotation * localRotation;
            set => localEuler = (parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value).eulerAngles;
        }

        public Vector3 eulerAngles
        {
            get => parentTransform == null ? localEuler : rotation.eulerAngles;
            set
            {
                if (parentTransform == null) { localEulerAngles = value; }
                else { rotation = Quaternion.Euler(value); }
            }
        }

        /// <summary>
        /// Moves along the object's own axes.
        /// </summary>
        public void Translate(float x, float y, float z) => position += rotation * new Vector3(x, y, z);

        public void LookAt(Transform target) => LookAt(target.position);

        /// <summary>
        /// Turns +z toward the point, with world up.
        /// </summary>
        public void LookAt(Vector3 worldPosition)
        {
            Vector3 d = worldPosition - position;
            float length = d.magnitude;
            if (length == 0f) { return; }
            double pitch = -Math.Asin(d.y / length) * 180 / Math.PI;
            double yaw = Math.Atan2(d.x, d.z) * 180 / Math.PI;
            eulerAngles = new Vector3((float)pitch, (float)yaw, 0f);
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }
}
