// Stand-in for the Unity engine: runs the frames that Unity's player would (Start and Update found by
// name, coroutines, Invoke, delayed Destroy), driven by a host through Frame and RunUntilIdle.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Pending> pending = new List<Pending>();
        static int frame;
        static float time;

        class Pending
        {
            public MonoBehaviour owner;
            public IEnumerator routine;
            public string method;
            public Action action;
            public float at;
            public int frame;
        }

        /// <summary>One frame, with the characters typed and the keys pressed during it.</summary>
        public static void Frame(string typed, params KeyCode[] keys)
        {
            frame++;
            time += Time.deltaTime;
            Input.inputString = typed;
            Input.keys = keys;
            behaviours.RemoveAll(b => b.destroyed);
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (!b.started && !b.destroyed)
                {
                    b.started = true;
                    Call(b, "Start");
                }
            }
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (!b.destroyed) Call(b, "Update");
            }
            foreach (Pending p in pending.ToArray())
            {
                if (p.frame < frame && p.at <= time + 0.0001f && pending.Remove(p) && (p.owner is null || !p.owner.destroyed))
                {
                    if (p.routine != null) Step(p.owner, p.routine);
                    else Catch(p.action);
                }
            }
            Input.inputString = "";
            Input.keys = new KeyCode[0];
        }

        /// <summary>Runs frames until no coroutine, Invoke or delayed Destroy is left.</summary>
        public static void RunUntilIdle()
        {
            while (pending.Count > 0) Frame("");
        }

        internal static void Schedule(MonoBehaviour owner, IEnumerator routine, Action action, float delay, string method = null)
        {
            pending.Add(new Pending { owner = owner, routine = routine, action = action, at = time + delay, frame = frame, method = method });
        }

        internal static void Cancel(MonoBehaviour owner, string method)
        {
            pending.RemoveAll(p => ReferenceEquals(p.owner, owner) && p.method == method);
        }

        internal static void Stop(MonoBehaviour owner)
        {
            pending.RemoveAll(p => ReferenceEquals(p.owner, owner) && p.routine != null);
        }

        // Runs a coroutine up to its next yield, and resumes it next frame or once its WaitForSeconds has passed.
        internal static void Step(MonoBehaviour owner, IEnumerator routine)
        {
            bool more = false;
            Catch(() => more = routine.MoveNext());
            if (more) Schedule(owner, routine, null, routine.Current is WaitForSeconds w ? w.seconds : 0f);
        }

        internal static void Call(MonoBehaviour b, string method)
        {
            MethodInfo m = b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (m != null) Catch(() => m.Invoke(b, null));
        }

        // As in Unity, a script's exception is written to the console and the frame goes on.
        static void Catch(Action action)
        {
            try { action(); }
            catch (Exception e) { Console.Error.WriteLine(e is TargetInvocationException ? e.InnerException : e); }
        }
    }
}
