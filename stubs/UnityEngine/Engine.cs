// Stand-in for the Unity engine: the frame loop that the player drives (Start, OnMouseDown, Update,
// coroutines, Invoke, deferred Destroy and scene loads).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        private static List<GameObject> _objects = new List<GameObject>();
        private static List<MonoBehaviour> _behaviours = new List<MonoBehaviour>();
        private static List<Coroutine> _coroutines = new List<Coroutine>();
        private static List<Tuple<MonoBehaviour, string, float>> _invokes = new List<Tuple<MonoBehaviour, string, float>>();
        private static List<Object> _destroy = new List<Object>();
        private static int _frame;

        // Forgets every scene object and registration, for a new start of the player.
        public static void Reset()
        {
            foreach (GameObject o in _objects)
                o._destroyed = true;
            _objects = new List<GameObject>();
            _behaviours = new List<MonoBehaviour>();
            _coroutines = new List<Coroutine>();
            _invokes = new List<Tuple<MonoBehaviour, string, float>>();
            _destroy = new List<Object>();
            _frame = 0;
            Time.time = 0f;
            Input.Reset();
            LayerMask.Reset();
            Resources.Reset();
            SceneManager.Reset();
            Application.Reset();
        }

        // Runs one frame.
        public static void Step()
        {
            _frame++;
            Time.time += Time.deltaTime;

            foreach (MonoBehaviour b in _behaviours.ToArray())
                if (!b._started && !b._destroyed && b.isActiveAndEnabled)
                {
                    b._started = true;
                    Call(b, "Start");
                }

            RaycastHit hit;
            if (Input.GetMouseButtonDown(0) && Camera.main != null
                && Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, Mathf.Infinity))
                foreach (Component c in hit.collider.gameObject._components.ToArray())
                    if (c is MonoBehaviour b && b._started && b.isActiveAndEnabled)
                        Call(b, "OnMouseDown");

            foreach (MonoBehaviour b in _behaviours.ToArray())
                if (b._started && !b._destroyed && b.isActiveAndEnabled)
                    Call(b, "Update");

            foreach (Coroutine c in _coroutines.ToArray())
            {
                if (c.owner._destroyed || !c.owner.gameObject.activeInHierarchy)
                    _coroutines.Remove(c);
                else if (_frame >= c.resumeFrame && Time.time >= c.resumeAt)
                    Resume(c);
            }

            foreach (var i in _invokes.ToArray())
                if (Time.time >= i.Item3)
                {
                    _invokes.Remove(i);
                    if (!i.Item1._destroyed)
                        Call(i.Item1, i.Item2);
                }

            foreach (Object o in _destroy.ToArray())
                Remove(o);
            _destroy.Clear();

            SceneManager.LoadPending();
            Input.EndFrame();
        }

        // The scene's objects in creation order.
        public static List<GameObject> Objects() { return _objects; }

        internal static void Add(GameObject o)
        {
            o._inScene = true;
            _objects.Add(o);
        }

        internal static void Add(Component c)
        {
            if (c is MonoBehaviour b)
                _behaviours.Add(b);
        }

        // Takes a hierarchy out of the scene (a prefab).
        internal static void TakeOutOfScene(GameObject o)
        {
            o._inScene = false;
            _objects.Remove(o);
            foreach (Component c in o._components)
                if (c is MonoBehaviour b)
                    _behaviours.Remove(b);
            foreach (Transform child in o.transform.Children())
                TakeOutOfScene(child.gameObject);
        }

        internal static void Destroy(Object o)
        {
            _destroy.Add(o);
        }

        // Destroys everything in the scene now.
        internal static void Clear()
        {
            foreach (GameObject o in _objects.ToArray())
                if (o.transform.parent == null)
                    Remove(o);
            _coroutines.Clear();
            _invokes.Clear();
        }

        private static void Remove(Object o)
        {
            if (o is GameObject g)
            {
                foreach (Transform child in g.transform.Children())
                    Remove(child.gameObject);
                foreach (Component c in g._components.ToArray())
                    Remove(c);
                if (g.transform.parent != null && !g.transform.parent._destroyed)
                    g.transform.SetParent(null, false);
                _objects.Remove(g);
            }
            else if (o is Component c)
            {
                c.gameObject._components.Remove(c);
                if (c is MonoBehaviour b)
                    _behaviours.Remove(b);
            }
            o._destroyed = true;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine { owner = owner, routine = routine };
            _coroutines.Add(c);
            Resume(c);
            return c;
        }

        private static void Resume(Coroutine c)
        {
            bool more;
            try
            {
                more = c.routine.MoveNext();
            }
            catch (Exception e)
            {
                Report(e);
                more = false;
            }
            if (!more)
            {
                _coroutines.Remove(c);
                return;
            }
            // Only WaitForSeconds delays a coroutine in this stub. Any other yielded value,
            // including an IEnumerator or Coroutine that Unity would wait for, resumes it on the
            // next frame.
            WaitForSeconds wait = c.routine.Current as WaitForSeconds;
            c.resumeFrame = _frame + 1;
            c.resumeAt = wait == null ? 0f : Time.time + wait.seconds;
        }

        internal static void Invoke(MonoBehaviour owner, string method, float delay)
        {
            _invokes.Add(Tuple.Create(owner, method, Time.time + delay));
        }

        // Calls a message method by name, as Unity does, printing what it throws.
        private static void Call(MonoBehaviour b, string method)
        {
            for (Type t = b.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo m = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (m == null)
                    continue;
                try
                {
                    m.Invoke(b, null);
                }
                catch (TargetInvocationException e)
                {
                    Report(e.InnerException);
                }
                return;
            }
        }

        private static void Report(Exception e)
        {
            Console.WriteLine(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
        }
    }
}
