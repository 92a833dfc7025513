// Stand-in for Unity's engine (UnityEngine): objects, components and behaviours, with only the
// members that the game's scripts, the replacements and the start call. Not the Unity engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        string objectName;
        internal bool destroyed;

        public string name
        {
            get => this is Component c ? c.gameObject.name : objectName;
            set => objectName = value;
        }

        public static implicit operator bool(Object o) => o is not null && !o.destroyed;

        public static T Instantiate<T>(T original) where T : Object => Engine.instantiate(original);

        /// <summary>
        /// Destroying a component queues its whole GameObject here, unlike Unity, which removes
        /// only that component.
        /// </summary>
        public static void Destroy(Object o) => Engine.doomed.Add(o as GameObject ?? ((Component)o).gameObject);
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        internal readonly List<Component> components = new List<Component>();
        public Transform transform { get; }
        public bool activeSelf { get; internal set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name)
        {
            this.name = name;
            transform = add(new Transform());
            Engine.objects.Add(this);
        }

        internal T add<T>(T c) where T : Component
        {
            c.owner = this;
            components.Add(c);
            return c;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = add(new T());
            if (activeInHierarchy && c is MonoBehaviour b) Engine.wake(b);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public Component GetComponent(Type type) => components.Find(type.IsInstanceOfType);
        public bool CompareTag(string t) => tag == t;

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            activeSelf = value;
            if (!was && activeInHierarchy) Engine.activate(this);
        }

        public static GameObject Find(string name) => Engine.objects.Find(o => o.name == name && o.activeInHierarchy);

        public void SendMessage(string method, object argument = null)
        {
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour b) Engine.call(b, method, argument);
        }
    }

    public class Component : Object
    {
        internal GameObject owner;
        public GameObject gameObject => owner;
        public Transform transform => owner.transform;
        public T GetComponent<T>() => owner.GetComponent<T>();
        public Component GetComponent(Type type) => owner.GetComponent(type);
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field: changing it runs no OnEnable or OnDisable, unlike Unity's enabled
        /// property.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public void Invoke(string method, float time) => Engine.invokes.Add(new Engine.Call { owner = this, method = method, at = Engine.now + time, rate = -1 });
        public void InvokeRepeating(string method, float time, float rate)
        {
            // As in Unity: a rate of 0 calls once, and any other rate up to 0.00001 is refused.
            if (rate <= 0.00001f && rate != 0) throw new ArgumentException("Invoke repeat rate has to be larger than 0.00001F");
            Engine.invokes.Add(new Engine.Call { owner = this, method = method, at = Engine.now + time, rate = rate == 0 ? -1 : rate });
        }
        public void CancelInvoke() => Engine.invokes.RemoveAll(c => c.owner == this);
        public void CancelInvoke(string method) => Engine.invokes.RemoveAll(c => c.owner == this && c.method == method);

        public void StartCoroutine(IEnumerator routine)
        {
            var r = new Engine.Routine { owner = this, body = routine };
            Engine.routines.Add(r);
            Engine.step(r);
        }

        public static void print(object message) => Debug.Log(message);
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Quaternion rotation = Quaternion.identity;
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;
        Vector3 eulerAngles;

        public Transform parent => parentTransform;

        public Vector3 position
        {
            // The world position here is the sum of the local positions up the parents and ignores
            // their rotation and scale, which Unity applies.
            get => parentTransform == null ? localPosition : parentTransform.position + localPosition;
            set => localPosition = parentTransform == null ? value : value - parentTransform.position;
        }

        public void SetParent(Transform p)
        {
            Vector3 world = position;
            parentTransform?.children.Remove(this);
            parentTransform = p;
            p?.children.Add(this);
            position = world;
        }

        public Transform GetChild(int index) => children[index];
        public int childCount => children.Count;
        /// <summary>
        /// Only adds to the private eulerAngles sum and leaves rotation unchanged, unlike Unity,
        /// where Rotate turns the transform.
        /// </summary>
        public void Rotate(Vector3 angles) => eulerAngles = eulerAngles + angles;
    }
}
