// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component,
// Behaviour, MonoBehaviour, Transform): just the members the game calls, driven by Host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        private string _name;
        internal bool destroyed;
        public virtual string name { get => _name; set => _name = value; }

        public static implicit operator bool(Object o) => o is not null && !o.destroyed;
        public static bool operator ==(Object a, Object b)
        {
            bool an = !a, bn = !b;
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => ReferenceEquals(this, o);
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name;

        internal Object Copy() => (Object)MemberwiseClone();

        public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);
        public static Object Instantiate(Object original)
        {
            if (original is GameObject go) return go.Clone(null);
            // A component is copied alone and stays on the same GameObject, whereas Unity clones
            // the whole object and returns the copy's component.
            return original.Copy();
        }
        public static void Destroy(Object obj, float t = 0f) => Host.DestroyLater(obj, t);
        public static void DontDestroyOnLoad(Object obj)
        {
            var go = obj as GameObject ?? (obj as Component)?.gameObject;
            if (go != null) go.keep = true;
        }
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        private bool active = true;
        internal bool keep, asset;
        internal readonly List<Component> components = new List<Component>();
        public readonly Transform transform;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            Host.roots.Add(this);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && !asset && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        /// <summary>
        /// An undefined tag simply gives false here, where Unity reports an error.
        /// </summary>
        public bool CompareTag(string t) => tag == t;

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool was = activeInHierarchy;
            active = value;
            if (was && !activeInHierarchy) Host.SendAll(this, "OnDisable");
            // OnEnable is never sent here; Unity sends it on activation.
            if (!was && activeInHierarchy) Host.Wake(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            if (activeInHierarchy) Host.Awake(c);
            return c;
        }
        public T GetComponent<T>() => components.Where(c => !c.destroyed).OfType<T>().FirstOrDefault();
        public Component[] GetComponents() => components.Where(c => !c.destroyed).ToArray();

        /// <summary>
        /// A message that no script handles passes silently, unlike Unity's default, which logs an
        /// error.
        /// </summary>
        public void SendMessage(string method) => Host.Send(this, method, null);

        /// <summary>"a/b" finds child b under root a, among active objects.</summary>
        public static GameObject Find(string path)
        {
            var parts = path.Trim('/').Split('/');
            foreach (var root in Host.roots.ToList())
            {
                if (root.name != parts[0] || !root.activeInHierarchy) continue;
                Transform t = root.transform;
                for (int i = 1; i < parts.Length && t != null; i++)
                    t = t.children.FirstOrDefault(c => c.gameObject.name == parts[i] && c.gameObject.activeSelf);
                if (t != null) return t.gameObject;
            }
            return Host.AllObjects().FirstOrDefault(g => g.name == path && g.activeInHierarchy);
        }

        /// <summary>Copies the object, its children and its components (fields copied), then
        /// wakes the copy.</summary>
        internal GameObject Clone(Transform parent)
        {
            var copy = new GameObject(parent != null ? name : name + "(Clone)") { tag = tag, active = active, asset = true };
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localScale = transform.localScale;
            copy.transform.localEulerAngles = transform.localEulerAngles;
            if (parent != null) copy.transform.SetParent(parent, false);
            foreach (var c in components.Where(c => !c.destroyed))
            {
                // Fields are copied shallowly, so references to objects inside the original
                // hierarchy still point there, unlike Unity, which remaps them to the copies.
                var cc = (Component)c.Copy();
                cc.gameObject = copy;
                cc.awoken = cc.started = false;
                copy.components.Add(cc);
            }
            foreach (var child in transform.children) child.gameObject.Clone(copy.transform);
            if (parent == null)
            {
                foreach (var g in copy.SelfAndDescendants()) g.asset = false;
                if (copy.activeInHierarchy) Host.Wake(copy);
            }
            return copy;
        }

        internal IEnumerable<GameObject> SelfAndDescendants()
        {
            yield return this;
            foreach (var c in transform.children.ToList())
                foreach (var g in c.gameObject.SelfAndDescendants()) yield return g;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        internal bool awoken, started;
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public bool CompareTag(string t) => gameObject.tag == t;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field: changing it sends no OnEnable or OnDisable, as Unity would.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public void Invoke(string method, float time) => Host.Schedule(this, method, time, -1);
        public void InvokeRepeating(string method, float time, float repeatRate) => Host.Schedule(this, method, time, repeatRate);
        public Coroutine StartCoroutine(string method) => StartCoroutine((IEnumerator)Host.Call(this, method, null));
        public Coroutine StartCoroutine(IEnumerator routine) => Host.StartCoroutine(this, routine);
    }

    public class Coroutine { }

    public enum Space { World, Self }

    public class Transform : Component
    {
        internal Transform _parent;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Vector3 localEulerAngles;

        public Transform parent { get => _parent; set => SetParent(value); }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public Vector3 position
        {
            // Parent rotation and scale are ignored: world position is the sum of local positions,
            // where Unity applies them.
            get => _parent == null ? localPosition : _parent.position + localPosition;
            set => localPosition = _parent == null ? value : value - _parent.position;
        }
        public Vector3 lossyScale => _parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale);

        public void Rotate(Vector3 eulers) => localEulerAngles += eulers;
        /// <summary>
        /// The Space argument is ignored and angles are simply added, so World and Self rotations
        /// act alike, unlike Unity.
        /// </summary>
        public void Rotate(Vector3 eulers, Space relativeTo) => localEulerAngles += eulers;

        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            var world = position;
            bool was = gameObject.activeInHierarchy;
            if (_parent != null) _parent.children.Remove(this); else Host.roots.Remove(gameObject);
            _parent = p;
            if (p != null) p.children.Add(this); else Host.roots.Add(gameObject);
            if (worldPositionStays) position = world;
            if (!was && gameObject.activeInHierarchy) Host.Wake(gameObject);
        }
    }
}
