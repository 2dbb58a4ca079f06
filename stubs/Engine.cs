// Stand-in for the engine's player loop, the host's side of it: the build list of scenes, scene
// loading, the life-cycle messages, SendMessage's dispatch, coroutines and one frame of a given
// length. Physics and rendering are not simulated; the host says what happened.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public static class Engine
    {
        internal class Routine
        {
            public MonoBehaviour owner;
            public string name;
            public IEnumerator steps;
            public int frame;
            public double due;
        }

        /// <summary>The build list: each scene's name and the method that builds its objects.</summary>
        public static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();

        /// <summary>The objects of the scene, in the order they were made.</summary>
        public static readonly List<GameObject> objects = new List<GameObject>();

        internal static readonly List<Routine> routines = new List<Routine>();
        internal static int level, frame, pending = -1;
        internal static bool building;
        static double clock;

        /// <summary>Empties the build list and the scene, and sets time and input back to their start.</summary>
        public static void Reset()
        {
            scenes.Clear();
            foreach (GameObject g in objects.ToArray()) g.Destroy();
            routines.Clear();
            frame = 0;
            pending = -1;
            clock = Time.time = Time.deltaTime = 0;
            Input.touches = new Touch[0];
            Input.Clear();
        }

        /// <summary>Replaces the scene with the one at this build index, wakes it, then sends OnLevelWasLoaded.</summary>
        public static void Load(int index)
        {
            foreach (GameObject g in objects.ToArray()) g.Destroy();
            routines.Clear();
            level = index;
            building = true;
            try { scenes[index].build(); }
            finally { building = false; }
            foreach (GameObject g in objects.ToArray())
                if (!g.destroyed) Wake(g, false);
            foreach (GameObject g in objects.ToArray())
                if (!g.destroyed && g.activeInHierarchy)
                    g.SendMessage("OnLevelWasLoaded", index, SendMessageOptions.DontRequireReceiver);
        }

        /// <summary>One frame of dt seconds: Start and Update, then the coroutines that are due, then a pending load.</summary>
        public static void Frame(float dt)
        {
            frame++;
            clock += dt;
            Time.time = (float)clock;
            Time.deltaTime = dt;
            foreach (GameObject g in objects.ToArray())
                foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToArray())
                {
                    if (g.destroyed || !g.activeInHierarchy || !b.enabled) continue;
                    if (!b.started)
                    {
                        b.started = true;
                        Call(b, "Start", null);
                        if (!b.enabled) continue;
                    }
                    Call(b, "Update", null);
                }
            foreach (Routine r in routines.ToArray())
            {
                if (!routines.Contains(r)) continue;
                if (!r.owner || !r.owner.gameObject.activeInHierarchy) routines.Remove(r);
                else if (frame > r.frame && clock >= r.due - 1e-6) Step(r);
            }
            Input.Clear();
            if (pending >= 0)
            {
                int index = pending;
                pending = -1;
                Load(index);
            }
        }

        /// <summary>Awake (once) and OnEnable for the behaviours of this object, and of its children when deep, that are active now.</summary>
        internal static void Wake(GameObject g, bool deep = true)
        {
            foreach (GameObject o in deep ? g.Tree().ToArray() : new[] { g })
                foreach (MonoBehaviour b in o.components.OfType<MonoBehaviour>().ToArray())
                {
                    if (b.live || o.destroyed || !o.activeInHierarchy) continue;
                    b.live = true;
                    if (!b.awoken)
                    {
                        b.awoken = true;
                        Call(b, "Awake", null);
                    }
                    if (b.enabled) Call(b, "OnEnable", null);
                }
        }

        /// <summary>Calls the method of that name, with the value when it takes one; one that returns IEnumerator becomes a coroutine.</summary>
        internal static bool Call(MonoBehaviour b, string methodName, object value)
        {
            MethodInfo m = b.GetType().GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)
                .FirstOrDefault(x => x.Name == methodName && x.GetParameters().Length <= 1);
            if (m == null) return false;
            object result = null;
            try { result = m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { value }); }
            catch (TargetInvocationException e) { ExceptionDispatchInfo.Throw(e.InnerException); }
            if (result is IEnumerator steps) Start(b, null, steps);
            return true;
        }

        internal static void Start(MonoBehaviour owner, string name, IEnumerator steps)
        {
            var r = new Routine { owner = owner, name = name, steps = steps };
            routines.Add(r);
            Step(r);
        }

        static void Step(Routine r)
        {
            if (!r.steps.MoveNext())
            {
                routines.Remove(r);
                return;
            }
            r.frame = frame;
            r.due = clock + (r.steps.Current is WaitForSeconds w ? w.seconds : 0);
        }
    }
}
