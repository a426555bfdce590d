// Plain stand-in for the Unity engine, which does not run here: the object model (objects,
// game objects, components, behaviours, assets) doing the engine's work in its plainest form.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        private string objectName = "";
        internal bool destroyed;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.destroyed;
            bool bNull = (object)b == null || b.destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object o) { return !(o == null); }

        public override bool Equals(object other) { return ReferenceEquals(this, other); }

        public override int GetHashCode() { return base.GetHashCode(); }

        /// <summary>
        /// The copy keeps the source's name, while Unity appends "(Clone)" to it.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy = Copy(source, null, map);
            foreach (var pair in map)
            {
                if (pair.Key is Component from && !(from is Transform)) Serialization.CopyFields(from, pair.Value, map);
            }
            Scenes.AddRoot(copy);
            copy.AwakeTree();
            return (T)map[original];
        }

        /// <summary>
        /// The rotation argument is ignored here; Unity applies it to the copy.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            T copy = Instantiate(original);
            (copy as GameObject ?? ((Component)(Object)copy).gameObject).transform.position = position;
            return copy;
        }

        private static GameObject Copy(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name, source.transform.GetType(), false);
            copy.activeSelf = source.activeSelf;
            copy.tag = source.tag;
            copy.layer = source.layer;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.eulerAngles = source.transform.eulerAngles;
            copy.transform.parentTransform = parent;
            if (parent != null) parent.children.Add(copy.transform);
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component component in source.components.Skip(1))
            {
                map[component] = copy.CreateComponent(component.GetType());
            }
            foreach (Transform child in source.transform.children)
            {
                Copy(child.gameObject, copy.transform, map);
            }
            return copy;
        }

        public static void Destroy(Object obj)
        {
            if (obj == null) return;
            if (obj is GameObject go) go.MarkPendingDestroy();
            EngineLoop.destroyQueue.Add(obj);
        }

        /// <summary>
        /// The whole hierarchy of the object's root is kept here; Unity keeps only root objects and
        /// warns when given a child.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? ((Component)target).gameObject;
            go.transform.root.gameObject.keptOnLoad = true;
        }

        /// <summary>The components of that type on every object active in the hierarchy.</summary>
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return EngineLoop.Objects().SelectMany(go => go.components.OfType<T>()).ToArray();
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool keptOnLoad;
        internal bool pendingDestroy;

        public bool activeSelf { get; internal set; } = true;
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public Transform transform { get { return (Transform)components[0]; } }
        public GameObject gameObject { get { return this; } }

        public GameObject(string name) : this(name, typeof(Transform), true) { }

        public GameObject(string name, params Type[] types) : this(name, types.Contains(typeof(RectTransform)) ? typeof(RectTransform) : typeof(Transform), true)
        {
            foreach (Type type in types)
            {
                if (!typeof(Transform).IsAssignableFrom(type)) AddComponent(type);
            }
        }

        internal GameObject(string name, Type transformType, bool addRoot)
        {
            this.name = name;
            CreateComponent(transformType);
            if (addRoot) Scenes.AddRoot(this);
        }

        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        /// <summary>
        /// No OnEnable or OnDisable message is ever sent here, as Unity does when activity changes;
        /// becoming active only gives Awake to behaviours not yet awoken.
        /// </summary>
        public void SetActive(bool value)
        {
            bool wasActive = activeInHierarchy;
            activeSelf = value;
            if (!wasActive && activeInHierarchy) AwakeTree();
        }

        public bool CompareTag(string value) { return tag == value; }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        /// <summary>
        /// DisallowMultipleComponent is not checked here, so a second copy is always added.
        /// </summary>
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (GetComponent(require.m_Type) == null) AddComponent(require.m_Type);
            }
            Component component = CreateComponent(type);
            if (component is MonoBehaviour behaviour)
            {
                if (EngineLoop.building != null) EngineLoop.building.Add(behaviour);
                else if (activeInHierarchy) behaviour.Awaken();
            }
            return component;
        }

        internal Component CreateComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type);
            component.owner = this;
            Serialization.FillEmpty(component);
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            return components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed);
        }

        /// <summary>
        /// Inactive children are searched as well here, while Unity's default skips components on
        /// inactive objects.
        /// </summary>
        public T GetComponentInChildren<T>()
        {
            T found = GetComponent<T>();
            if (found != null) return found;
            foreach (Transform child in transform.children)
            {
                found = child.gameObject.GetComponentInChildren<T>();
                if (found != null) return found;
            }
            return default(T);
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found != null) return found;
            }
            return default(T);
        }

        internal IEnumerable<GameObject> Tree()
        {
            yield return this;
            foreach (Transform child in transform.children.ToList())
            {
                foreach (GameObject go in child.gameObject.Tree()) yield return go;
            }
        }

        internal void AwakeTree()
        {
            foreach (GameObject go in Tree().Where(g => g.activeInHierarchy).ToList())
            {
                foreach (MonoBehaviour behaviour in go.components.OfType<MonoBehaviour>().ToList()) behaviour.Awaken();
            }
        }

        internal void MarkPendingDestroy()
        {
            foreach (GameObject go in Tree()) go.pendingDestroy = true;
        }

        /// <summary>
        /// No OnDestroy message is sent here, unlike Unity.
        /// </summary>
        internal void DestroyNow()
        {
            foreach (GameObject go in Tree().ToList())
            {
                go.destroyed = true;
                foreach (Component component in go.components) component.destroyed = true;
            }
            Transform parent = transform.parent;
            if (parent != null) parent.children.Remove(transform);
            else Scenes.roots.Remove(this);
        }
    }

    public class Component : Object
    {
        internal GameObject owner;

        public GameObject gameObject { get { return owner; } }
        public Transform transform { get { return owner.transform; } }
        public string tag { get { return owner.tag; } set { owner.tag = value; } }
        public override string name { get { return owner.name; } set { owner.name = value; } }

        public T GetComponent<T>() { return owner.GetComponent<T>(); }
        public Component GetComponent(Type type) { return owner.GetComponent(type); }
        public T GetComponentInChildren<T>() { return owner.GetComponentInChildren<T>(); }
        public T GetComponentInParent<T>() { return owner.GetComponentInParent<T>(); }
        public bool CompareTag(string value) { return owner.CompareTag(value); }
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Vector3 eulerAngles { get; set; }
        public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }

        /// <summary>
        /// Parent rotation and scale are ignored: the world position is just the sum of local
        /// positions up the chain, unlike Unity.
        /// </summary>
        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
        }

        public Transform parent
        {
            get { return parentTransform; }
            set { SetParent(value, true); }
        }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Vector3 world = position;
            if (parentTransform != null) parentTransform.children.Remove(this);
            else Scenes.roots.Remove(gameObject);
            parentTransform = newParent;
            if (newParent != null) newParent.children.Add(this);
            else Scenes.AddRoot(gameObject);
            if (worldPositionStays) position = world;
        }

        public Transform GetChild(int index) { return children[index]; }

        /// <summary>
        /// Euler angles are added per axis and reduced with % 360, which keeps the sign: rotating 0
        /// by -90 about z gives -90, where Unity's eulerAngles would read 270.
        /// </summary>
        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            eulerAngles = new Vector3((eulerAngles.x + xAngle) % 360f, (eulerAngles.y + yAngle) % 360f, (eulerAngles.z + zAngle) % 360f);
        }

        public IEnumerator GetEnumerator() { return children.GetEnumerator(); }
    }

    public class RectTransform : Transform
    {
    }

    /// <summary>
    /// This Behaviour has no enabled flag, so a behaviour cannot be switched off apart from its
    /// object as in Unity.
    /// </summary>
    public class Behaviour : Component
    {
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        internal void Awaken()
        {
            if (awoken || destroyed) return;
            awoken = true;
            Messages.Send(this, "Awake");
        }

        public Coroutine StartCoroutine(IEnumerator routine) { return Coroutine.Start(this, routine, null); }

        public Coroutine StartCoroutine(string methodName)
        {
            MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            return Coroutine.Start(this, (IEnumerator)method.Invoke(this, null), methodName);
        }

        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine routine in Coroutine.running.Where(c => c.owner == this && c.methodName == methodName)) routine.stopped = true;
        }
    }

    public class ScriptableObject : Object
    {
        /// <summary>
        /// Only Awake is sent; Unity also sends OnEnable to a new ScriptableObject.
        /// </summary>
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            T asset = (T)Activator.CreateInstance(typeof(T));
            Serialization.FillEmpty(asset);
            Messages.Send(asset, "Awake");
            return asset;
        }
    }

    public interface ISerializationCallbackReceiver
    {
        void OnBeforeSerialize();
        void OnAfterDeserialize();
    }

    /// <summary>
    /// Calls a script's message method (Awake, Start, Update, triggers ...) by name, private ones
    /// included. An exception is logged and the frame goes on, as in the engine.
    /// </summary>
    internal static class Messages
    {
        private static readonly Dictionary<(Type, string, int), MethodInfo> cache = new Dictionary<(Type, string, int), MethodInfo>();

        internal static void Send(object target, string method, params object[] args)
        {
            var key = (target.GetType(), method, args.Length);
            if (!cache.TryGetValue(key, out MethodInfo info))
            {
                for (Type type = target.GetType(); type != null && info == null; type = type.BaseType)
                {
                    info = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == method && m.GetParameters().Length == args.Length);
                }
                cache[key] = info;
            }
            if (info == null) return;
            try
            {
                info.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }
    }
}
