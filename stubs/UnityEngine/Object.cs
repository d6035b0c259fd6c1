// Stand-in for the Unity engine's object model (Object, GameObject, Component, Transform, MonoBehaviour):
// the members the game's scripts call, with Unity's life cycle run by Host. Not the engine itself.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        // Like Unity, a destroyed object compares equal to null and converts to false.
        internal static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static implicit operator bool(Object o) => !IsNull(o);
        public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => base.GetHashCode();

        public static T Instantiate<T>(T original) where T : Object => Host.Clone(original);
        public static void Destroy(Object obj) => Host.Destroy(obj);
        public static T[] FindObjectsOfType<T>() where T : Object => Host.Live().OfType<T>().ToArray();
    }

    public class GameObject : Object
    {
        public int layer;
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();
        internal bool isPrefab;

        /// <summary>
        /// With no name given, this stub names the object "GameObject"; Unity names it "New Game
        /// Object".
        /// </summary>
        public GameObject(string name = "GameObject")
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            Host.objects.Add(this);
        }

        public bool activeSelf { get; internal set; } = true;
        public bool activeInHierarchy => activeSelf && !destroyed && (transform.parent == null ? !isPrefab : transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            activeSelf = value;
            Host.Refresh(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            Host.Refresh(this);
            return component;
        }

        /// <summary>
        /// The Transform is never put in components, so GetComponent&lt;Transform&gt;() gives null
        /// here; Unity returns the object's Transform.
        /// </summary>
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    /// <summary>Position only: world position is the parent's plus localPosition; rotation is kept as set.</summary>
    public class Transform : Component
    {
        public Vector3 localPosition;
        public Quaternion localRotation;
        internal readonly List<Transform> children = new List<Transform>();

        public Transform parent { get; private set; }

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public Vector3 InverseTransformPoint(Vector3 point) => point - position;

        public void SetParent(Transform newParent)
        {
            Link(newParent);
            Host.Refresh(gameObject);
        }

        internal void Link(Transform newParent)
        {
            Vector3 world = position;
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
            position = world;
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, enabledState, started;

        public Coroutine StartCoroutine(IEnumerator routine) => Host.StartCoroutine(this, routine);
        public Coroutine StartCoroutine(string methodName) => StartCoroutine((IEnumerator)Host.Send(this, methodName));
        public static void print(object message) => Debug.Log(message);
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal float resumeAt;
        internal bool endOfFrame;
        internal int steppedFrame;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForEndOfFrame
    {
    }
}
