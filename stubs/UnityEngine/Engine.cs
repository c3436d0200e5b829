// Stand-in for the Unity engine's player loop (not a Unity type): the host calls Frame() once per frame,
// Reset() for a new empty world, and Prefab() to build an asset outside the scene.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<Object> toDestroy = new List<Object>();
        internal static string loadingScene;
        static Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        // exceptions thrown by the scripts, logged as Unity logs them
        public static List<Exception> exceptions = new List<Exception>();

        public static void Reset()
        {
            foreach (GameObject g in objects.ToArray()) g.destroyNow();
            objects.Clear(); behaviours.Clear(); coroutines.Clear(); toDestroy.Clear(); exceptions.Clear();
            SceneManagement.SceneManager.sceneLoaded = null;
            loadingScene = null;
            Time.time = 0; Time.frameCount = 0;
        }

        public static GameObject Prefab(string name, bool rectTransform = false)
        {
            GameObject g = rectTransform ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
            g.asset = true;
            return g;
        }

        public static void Frame()
        {
            Time.frameCount++;
            // Each frame adds exactly fixedDeltaTime, 0.02, to time, so 50 frames make one second
            // however long they really take, where Unity's frame time follows the real clock.
            Time.time += Time.fixedDeltaTime;
            Time.deltaTime = Time.fixedDeltaTime;
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (!b.started && live(b)) { b.started = true; send(b, "Start"); }
            // FixedUpdate runs exactly once per frame, after any pending Start, where Unity runs
            // it zero or more times per frame to keep a fixed rate.
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (b.started && live(b)) send(b, "FixedUpdate");
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (b.started && live(b)) send(b, "Update");
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.done) continue;
                if (!c.owner || !c.owner.gameObject.activeInHierarchy) c.done = true;
                else if (c.ready) c.step();
            }
            coroutines.RemoveAll(c => c.done);
            behaviours.RemoveAll(b => !b);
            foreach (Object o in toDestroy.ToArray()) o.destroyNow();
            toDestroy.Clear();
        }

        static bool live(MonoBehaviour b) { return b && b.enabled && b.gameObject.activeInHierarchy; }

        // Awake on every component of the subtree that is active and not awake yet
        internal static void wake(GameObject g)
        {
            if (!g.activeInHierarchy) return;
            foreach (Component c in g.components.ToArray())
            {
                if (c.awoken) continue;
                c.awoken = true;
                if (c is MonoBehaviour b) { behaviours.Add(b); send(b, "Awake"); }
            }
            foreach (Transform child in g.transform.children.ToArray()) wake(child.gameObject);
        }

        internal static void send(MonoBehaviour b, string message)
        {
            MethodInfo m = findMessage(b.GetType(), message);
            if (m == null) return;
            try { m.Invoke(b, null); }
            catch (TargetInvocationException e) { log(e.InnerException); }
        }

        static MethodInfo findMessage(Type type, string message)
        {
            if (messages.TryGetValue((type, message), out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
                found = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            messages[(type, message)] = found;
            return found;
        }

        internal static void log(Exception e)
        {
            exceptions.Add(e);
            Console.WriteLine("Exception: " + e);
        }

        // Instantiate: a deep copy of the object and its children; references inside the copy point at the copies
        internal static GameObject clone(GameObject original)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copy = copyTree(original, map);
            copy.name = original.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map)
                if (pair.Key is Component c) copyFields(c, (Component)pair.Value, map);
            wake(copy);
            return copy;
        }

        static GameObject copyTree(GameObject original, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(original.name, original.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
            copy.SetActive(original.activeSelf);
            map[original] = copy;
            foreach (Component c in original.components) map[c] = copy.addSilently(c.GetType());
            copy.transform.copyFrom(original.transform);
            foreach (Transform child in original.transform.children)
                copyTree(child.gameObject, map).transform.SetParent(copy.transform, false);
            return copy;
        }

        static void copyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            // Only public fields are copied here: a private field marked SerializeField keeps its
            // default in the copy, and a List is shared with the original rather than copied,
            // where Unity's Instantiate copies both.
            for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
                    f.SetValue(to, remap(f.GetValue(from), map));
        }

        static object remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o && map.TryGetValue(o, out Object copy)) return copy;
            if (value is Array a)
            {
                Array b = (Array)a.Clone();
                for (int i = 0; i < b.Length; i++) b.SetValue(remap(b.GetValue(i), map), i);
                return b;
            }
            return value;
        }
    }
}
