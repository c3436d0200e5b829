// Stand-in for the Unity engine (UnityEngine): objects, GameObjects, components and coroutines.
// Messages and the player loop are run by Engine (Engine.cs), which the host drives. Nothing here renders.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string objectName;
        internal bool destroyed;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        // Unity's null rule: a destroyed object equals null and is false
        public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = !a, bNull = !b;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return o is Object other ? this == other : o == null && !this; }
        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
        public override string ToString() { return name; }

        internal virtual void destroyNow() { destroyed = true; }

        public static void Destroy(Object o) { if (o) Engine.toDestroy.Add(o); }
        public static void DestroyImmediate(Object o) { if (o) o.destroyNow(); }

        public static T Instantiate<T>(T original) where T : Object
        {
            // With two components of the same type on the object, this returns the first of that
            // type on the clone, where Unity returns the copy of the very component passed in.
            if (original is Component c) return (T)(Object)Engine.clone(c.gameObject).GetComponent(c.GetType());
            return (T)(Object)Engine.clone((GameObject)(Object)original);
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            T[] all = FindObjectsOfType<T>();
            return all.Length > 0 ? all[0] : null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> found = new List<T>();
            foreach (GameObject g in Engine.objects.ToArray())
                if (g.inScene && g.activeInHierarchy)
                    foreach (Component c in g.components)
                        if (c is T t) found.Add(t);
            return found.ToArray();
        }
    }

    public enum PrimitiveType { Plane }

    public sealed class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool asset;
        internal string sceneName;
        bool active = true;

        public Transform transform { get; private set; }

        public GameObject() : this("New Game Object") { }

        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            transform = Array.IndexOf(types, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform();
            attach(transform);
            sceneName = Engine.loadingScene ?? "main";
            Engine.objects.Add(this);
            foreach (Type t in types)
                if (t != typeof(RectTransform)) AddComponent(t);
        }

        void attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
        }

        GameObject root { get { Transform t = transform; while (t.parent != null) t = t.parent; return t.gameObject; } }

        // a prefab the host built as an asset is outside the scene: no messages, not found
        internal bool inScene { get { return !destroyed && !root.asset; } }

        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        public void SetActive(bool value)
        {
            active = value;
            // Only Awake is sent when an object becomes active; OnEnable and OnDisable are never
            // sent here, unlike Unity.
            if (value && activeInHierarchy && inScene) Engine.wake(this);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            attach(c);
            if (activeInHierarchy && inScene) Engine.wake(this);
            return c;
        }

        internal Component addSilently(Type type)
        {
            if (type == transform.GetType()) return transform;
            Component c = (Component)Activator.CreateInstance(type, true);
            attach(c);
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T GetComponentInChildren<T>()
        {
            T[] all = GetComponentsInChildren<T>();
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>()
        {
            List<T> found = new List<T>();
            collect(found);
            return found.ToArray();
        }

        void collect<T>(List<T> found)
        {
            if (!activeInHierarchy) return;
            foreach (Component c in components)
                if (c is T t) found.Add(t);
            foreach (Transform child in transform.children.ToArray())
                child.gameObject.collect(found);
        }

        public void SendMessage(string methodName)
        {
            // A name that no behaviour has passes silently here, where Unity's default
            // SendMessageOptions.RequireReceiver logs an error.
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour b) Engine.send(b, methodName);
        }

        public static GameObject Find(string name)
        {
            foreach (GameObject g in Engine.objects)
                if (g.name == name && g.inScene && g.activeInHierarchy) return g;
            return null;
        }

        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            GameObject g = new GameObject(type.ToString());
            // Only a MeshRenderer is added, with no MeshFilter or collider, both of which Unity's
            // primitive carries.
            MeshRenderer r = g.AddComponent<MeshRenderer>();
            r.localBounds = new Bounds(Vector3.zero, new Vector3(10, 0, 10));
            r.sharedMaterials = new Material[] { new Material(Shader.Find("Standard")) };
            return g;
        }

        internal override void destroyNow()
        {
            if (destroyed) return;
            foreach (Transform child in transform.children.ToArray()) child.gameObject.destroyNow();
            foreach (Component c in components) c.destroyed = true;
            transform.SetParent(null, false);
            destroyed = true;
            Engine.objects.Remove(this);
        }
    }

    public class Component : Object
    {
        internal bool awoken;

        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }

        internal override void destroyNow()
        {
            destroyed = true;
            gameObject.components.Remove(this);
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            // This starts even when the owner's object is inactive and runs to the first yield,
            // where Unity refuses and logs an error; the next Frame then marks it done.
            Coroutine c = new Coroutine { owner = this };
            c.stack.Push(routine);
            Engine.coroutines.Add(c);
            c.step();
            return c;
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    // operations here end at once: a yield on one resumes the next frame
    public class AsyncOperation : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        object waitFor;
        float waitUntil;
        int waitFrame;

        internal bool ready
        {
            get
            {
                if (waitFor is WaitForSeconds) return Time.time >= waitUntil - 0.0001f;
                if (waitFor is Coroutine c) return c.done;
                return Time.frameCount > waitFrame;
            }
        }

        // runs the routine until it yields something to wait for; nested routines run inside it
        internal void step()
        {
            while (stack.Count > 0)
            {
                IEnumerator top = stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Engine.log(e); break; }
                if (!moved) { stack.Pop(); continue; }
                object y = top.Current;
                if (y is IEnumerator nested) { stack.Push(nested); continue; }
                if (y is Coroutine c && c.done) continue;
                waitFor = y;
                waitFrame = Time.frameCount;
                if (y is WaitForSeconds w) waitUntil = Time.time + w.seconds;
                return;
            }
            done = true;
        }
    }
}
