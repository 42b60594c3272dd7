// Stands in for the Unity engine (not rebuilt): the open scene, the frame loop and scene loading
// that the engine runs for the game's scripts. Only the player calls these members.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>The builder of each scene, by build index.</summary>
        public static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> toDestroy = new List<Object>();
        internal static int sceneToLoad = -1;
        internal static int lastId;

        public static IEnumerable<GameObject> Roots => objects.Where(o => o.transform.parent == null).ToList();

        internal static IEnumerable<GameObject> Active() => objects.Where(o => o.activeInHierarchy).ToList();

        internal static GameObject Copy(GameObject prefab)
        {
            GameObject copy = new GameObject(prefab.name + "(Clone)");
            prefab.recipe(copy);
            return copy;
        }

        /// <summary>Destroys the open scene, builds scene `index` and runs its first frame.</summary>
        public static void Open(int index)
        {
            foreach (GameObject o in objects.ToList()) Remove(o);
            lastId = 0;
            scenes[index]();
            Step(null);
        }

        /// <summary>One frame: pending Starts, the input, every Update, then the Destroys and the scene load.</summary>
        public static void Step(Action input)
        {
            List<MonoBehaviour> pending;
            while ((pending = Behaviours().Where(b => !b.started).ToList()).Count > 0)
            {
                foreach (MonoBehaviour b in pending)
                {
                    b.started = true;
                    Call(b, "Start");
                }
            }
            Catch(input);
            foreach (MonoBehaviour b in Behaviours().Where(b => b.started)) Call(b, "Update");
            foreach (Object o in toDestroy.ToList()) Remove(o);
            toDestroy.Clear();
            Input.EndFrame();
            int load = sceneToLoad;
            sceneToLoad = -1;
            if (load >= 0) Open(load);
        }

        static List<MonoBehaviour> Behaviours() =>
            Active().SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(b => b.enabled).ToList();

        static void Remove(Object obj)
        {
            obj.destroyed = true;
            if (obj is Component c)
            {
                c.gameObject.components.Remove(c);
                return;
            }
            GameObject go = (GameObject)obj;
            for (int i = go.transform.childCount - 1; i >= 0; i--) Remove(go.transform.GetChild(i).gameObject);
            foreach (Component c2 in go.components) c2.destroyed = true;
            go.transform.SetParent(null);
            objects.Remove(go);
        }

        internal static void Call(MonoBehaviour b, string method)
        {
            MethodInfo m = b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
            if (m != null && !b.destroyed) Catch(() => m.Invoke(b, null));
        }

        /// <summary>An exception in a script is printed as a log line and the frame goes on.</summary>
        public static void Catch(Action action)
        {
            try
            {
                action?.Invoke();
            }
            catch (Exception e)
            {
                if (e is TargetInvocationException) e = e.InnerException;
                Debug.LogError(e.GetType().Name + ": " + e.Message);
            }
        }
    }
}
