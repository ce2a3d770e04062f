// Stand-in for the Unity engine (UnityEngine.CoreModule): objects, components and GameObjects,
// with the lifetime rules of Unity; Host runs their messages frame by frame.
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

        public virtual string name { get { return objectName; } set { objectName = value; } }

        // A destroyed object compares equal to null, as in Unity.
        static bool IsNull(Object o) { return o is null || o.destroyed; }

        public static implicit operator bool(Object o) { return !IsNull(o); }

        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public override bool Equals(object o) { return o is Object other ? this == other : IsNull(this) && o == null; }

        public override int GetHashCode() { return base.GetHashCode(); }

        public override string ToString() { return name; }

        internal Object ShallowCopy() { return (Object)MemberwiseClone(); }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Host.Clone(original, position, rotation);
        }

        public static void Destroy(Object obj, float t = 0f) { Host.Destroy(obj, t); }

        public static void DestroyImmediate(Object obj) { Host.DestroyNow(obj); }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.keepOnLoad = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return FindObjectsOfType<T>().FirstOrDefault();
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> found = new List<T>();
            foreach (GameObject go in Host.objects.ToList())
            {
                if (!go || !go.activeInHierarchy) continue;
                if (go is T g) found.Add(g);
                found.AddRange(go.components.OfType<T>().Where(c => c));
            }
            return found.ToArray();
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
        public T[] GetComponentsInChildren<T>() { return owner.GetComponentsInChildren<T>(); }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (owner != null && owner.activeInHierarchy && !Host.loading) Host.Send(this, value ? "OnEnable" : "OnDisable");
            }
        }

        public bool isActiveAndEnabled { get { return isEnabled && owner.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) { return Host.StartCoroutine(this, routine); }

        public void StopAllCoroutines() { Host.StopCoroutines(this); }

        public void Invoke(string methodName, float time) { Host.Invoke(this, methodName, time); }

        public static void print(object message) { Debug.Log(message); }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool keepOnLoad;
        bool selfActive = true;

        public string tag = "Untagged";

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            Add(new Transform());
            Host.objects.Add(this);
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return selfActive; } }
        public bool activeInHierarchy { get { return selfActive && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        internal Component Add(Component c)
        {
            c.owner = this;
            components.Add(c);
            return c;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = (T)Add(new T());
            if (activeInHierarchy && !Host.loading) Host.Wake(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T t && c) return t;
            }
            return default(T);
        }

        public T[] GetComponents<T>()
        {
            return components.OfType<T>().ToArray();
        }

        // Active children only, this object first, in hierarchy order, as Unity returns them.
        public T[] GetComponentsInChildren<T>()
        {
            List<T> found = new List<T>();
            Collect(this, found);
            return found.ToArray();
        }

        static void Collect<T>(GameObject go, List<T> found)
        {
            if (!go.activeInHierarchy) return;
            foreach (Component c in go.components)
            {
                if (c is T t && c) found.Add(t);
            }
            for (int i = 0; i < go.transform.childCount; i++) Collect(go.transform.GetChild(i).gameObject, found);
        }

        public void SetActive(bool value)
        {
            if (selfActive == value) return;
            bool wasActive = activeInHierarchy;
            if (wasActive) Host.Broadcast(this, "OnDisable");
            selfActive = value;
            if (!wasActive && activeInHierarchy && !Host.loading) Host.Activate(this);
            if (wasActive && !activeInHierarchy) Host.StopInactiveCoroutines();
        }
    }

    public sealed class Coroutine
    {
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
}
