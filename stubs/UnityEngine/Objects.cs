// Stand-in for the Unity engine: game objects, components, transforms, behaviours and their messages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
    public class Object {
        public string name;
        internal bool destroyed;
        public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
    }

    public class GameObject : Object {
        internal static List<GameObject> all = new List<GameObject>();
        internal List<Component> components = new List<Component>();
        private bool active = true;
        public int layer;
        public Transform transform { get; private set; }

        public GameObject(string name, params Type[] components) {
            this.name = name;
            all.Add(this);
            transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            transform.gameObject = this;
            this.components.Add(transform);
            foreach(Type type in components) {
                if(type != typeof(RectTransform)) AddComponent(type);
            }
        }

        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        public void SetActive(bool value) {
            List<Behaviour> before = Behaviour.Live().ToList();
            active = value;
            foreach(Behaviour behaviour in Behaviour.All()) {
                if(before.Contains(behaviour) != behaviour.isActiveAndEnabled) behaviour.Send(value ? "OnEnable" : "OnDisable");
            }
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type) {
            foreach(RequireComponent required in type.GetCustomAttributes<RequireComponent>(true)) {
                if(!GetComponent(required.type)) AddComponent(required.type);
            }
            Component component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            if(component is Behaviour behaviour) {
                // Awake is sent at once even when the object is inactive; Unity holds back Awake
                // for a component added to an inactive object until that object is first
                // activated.
                behaviour.Send("Awake");
                if(behaviour.isActiveAndEnabled) behaviour.Send("OnEnable");
            }
            return component;
        }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
        Component GetComponent(Type type) { return components.FirstOrDefault(type.IsInstanceOfType); }
    }

    public class Component : Object {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T GetComponentInParent<T>() {
            for(Transform t = transform; t != null; t = t.parent) {
                T found = t.GetComponent<T>();
                if(found != null) return found;
            }
            return default(T);
        }
    }

    public class Transform : Component {
        private Quaternion localRotation = new Quaternion(0, 0, 0, 1);
        private readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Transform parent { get; private set; }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }

        public void SetParent(Transform parent, bool worldPositionStays) {
            Vector3 position = this.position;
            Quaternion rotation = this.rotation;
            this.parent?.children.Remove(this);
            this.parent = parent;
            parent?.children.Add(this);
            // Keeps the world position and rotation but not the scale; in Unity, SetParent with
            // worldPositionStays also changes the local scale to keep the world scale.
            if(worldPositionStays) { this.position = position; this.rotation = rotation; }
        }

        public Quaternion rotation {
            get { return parent == null ? localRotation : parent.rotation * localRotation; }
            set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
        }
        public Vector3 position {
            get { return parent == null ? localPosition : parent.TransformPoint(localPosition); }
            set { localPosition = parent == null ? value : parent.InverseTransformPoint(value); }
        }
        public Vector3 forward { get { return rotation * new Vector3(0, 0, 1); } }
        public Vector3 right { get { return rotation * new Vector3(1, 0, 0); } }
        public Vector3 up { get { return rotation * new Vector3(0, 1, 0); } }

        internal Vector3 TransformPoint(Vector3 point) {
            Vector3 local = localPosition + localRotation * new Vector3(point.x * localScale.x, point.y * localScale.y, point.z * localScale.z);
            return parent == null ? local : parent.TransformPoint(local);
        }

        public Vector3 InverseTransformPoint(Vector3 point) {
            Vector3 local = Quaternion.Inverse(localRotation) * ((parent == null ? point : parent.InverseTransformPoint(point)) - localPosition);
            return new Vector3(local.x / localScale.x, local.y / localScale.y, local.z / localScale.z);
        }
    }

    public class RectTransform : Transform {
        public Vector2 sizeDelta;
        /// <summary>
        /// Always the sizeDelta box centred on the object's position; in Unity the rect also
        /// depends on the anchors and the pivot, and its size equals sizeDelta only when the
        /// anchors meet.
        /// </summary>
        public Rect rect { get { return new Rect(-sizeDelta.x / 2f, -sizeDelta.y / 2f, sizeDelta.x, sizeDelta.y); } }
    }

    public class Behaviour : Component {
        private bool isEnabled = true;
        internal bool started;
        public bool isActiveAndEnabled { get { return isEnabled && gameObject.activeInHierarchy; } }
        public bool enabled {
            get { return isEnabled; }
            set {
                if(value == isEnabled) return;
                isEnabled = value;
                if(gameObject.activeInHierarchy) Send(value ? "OnEnable" : "OnDisable");
            }
        }

        internal static IEnumerable<Behaviour> All() { return GameObject.all.SelectMany(o => o.components).OfType<Behaviour>().ToList(); }
        internal static IEnumerable<Behaviour> Live() { return All().Where(b => b.isActiveAndEnabled); }

        // Calls the script's own message method by name, public or not, as the engine does.
        internal void Send(string message) {
            GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)?.Invoke(this, null);
        }
    }

    public class MonoBehaviour : Behaviour {
        public void StartCoroutine(IEnumerator routine) { Host.StartCoroutine(this, routine); }
        public void StopCoroutine(IEnumerator routine) { Host.StopCoroutine(routine); }
    }

    public class Camera : Behaviour {
        public float orthographicSize = 5f;

        /// <summary>
        /// Always projects orthographically, with orthographicSize as half the screen height in
        /// world units; a Unity camera does this only when it is set to orthographic.
        /// </summary>
        public Vector3 WorldToScreenPoint(Vector3 position) {
            Vector3 local = transform.InverseTransformPoint(position);
            float pixels = Screen.height / 2f / orthographicSize;
            return new Vector3(Screen.width / 2f + local.x * pixels, Screen.height / 2f + local.y * pixels, local.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position) {
            float pixels = Screen.height / 2f / orthographicSize;
            return transform.TransformPoint(new Vector3((position.x - Screen.width / 2f) / pixels, (position.y - Screen.height / 2f) / pixels, position.z));
        }
    }

    public class Renderer : Component {
        public Material sharedMaterial;
    }

    public class Material : Object { }

    public class Animator : Behaviour {
        public readonly List<string> triggers = new List<string>();
        /// <summary>
        /// Only records each name; Unity's SetTrigger sets a parameter in the animator controller
        /// and keeps no such list.
        /// </summary>
        public void SetTrigger(string name) { triggers.Add(name); }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute {
        internal Type type;
        public RequireComponent(Type type) { this.type = type; }
    }

    public class ExecuteInEditMode : Attribute { }

    public class WaitForSeconds {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForEndOfFrame { }
}
