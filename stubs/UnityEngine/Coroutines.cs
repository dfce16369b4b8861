// Stand-in for the game engine's API (UnityEngine), not the real engine: coroutines and their scheduler.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public sealed class Coroutine
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal readonly int startFrame;
        internal bool finished;        // ended, threw, or stopped with its owner
        internal int lastFrame;        // frame of the last MoveNext
        internal double resumeAt;      // after WaitForSeconds: scaled time to resume at
        internal bool waitsForSeconds;
        internal Coroutine waitsFor;   // after yielding an unfinished Coroutine

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
            startFrame = lastFrame = Time.frameCount;
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public static partial class Engine
    {
        static readonly List<Coroutine> routines = new List<Coroutine>(); // in start order

        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine, string what)
        {
            var c = new Coroutine(owner, routine);
            if (owner.destroyed || owner.dying || owner.gameObject is null || !owner.gameObject.ActiveInScene)
            {
                // As in the engine: nothing runs on an object that is not active in the scene.
                Debug.LogWarning(what + " couldn't be started because the game object '" + owner.name + "' is inactive.");
                c.finished = true;
                return c;
            }
            routines.Add(c);
            Step(c);
            return c;
        }

        internal static IEnumerator InvokeAfter(MonoBehaviour target, MethodInfo method, float time)
        {
            yield return new WaitForSeconds(time);
            Call(target, method);
        }

        internal static void StopRoutines(MonoBehaviour owner)
        {
            for (int i = routines.Count - 1; i >= 0; i--)
            {
                if (!ReferenceEquals(routines[i].owner, owner)) continue;
                routines[i].finished = true;
                routines.RemoveAt(i);
            }
        }

        static void Finish(Coroutine c)
        {
            c.finished = true;
            routines.Remove(c);
        }

        // Runs the routine to its next yield and records what it waits for.
        static void Step(Coroutine c)
        {
            c.lastFrame = Time.frameCount;
            c.waitsForSeconds = false;
            c.waitsFor = null;
            bool more;
            try
            {
                more = c.routine.MoveNext();
            }
            catch
            {
                Finish(c);
                throw;
            }
            if (c.finished) return; // stopped by its own code
            if (!more)
            {
                Finish(c);
                return;
            }
            object yielded = c.routine.Current;
            if (yielded is WaitForSeconds wait)
            {
                c.waitsForSeconds = true;
                c.resumeAt = clock + wait.seconds;
            }
            else if (yielded is Coroutine other && !other.finished && !ReferenceEquals(other, c))
            {
                c.waitsFor = other;
            }
            // anything else, including an already finished Coroutine: the next frame
        }

        static bool Due(Coroutine c)
        {
            if (c.finished || c.startFrame == Time.frameCount) return false;
            if (c.waitsFor != null) return c.waitsFor.finished; // may wake again in the same frame
            if (c.lastFrame == Time.frameCount) return false;
            return !c.waitsForSeconds || Reached(c.resumeAt);
        }

        // Passes in start order until nothing more is due: a routine that ends can wake its waiter in the same frame.
        static void ResumeDue(List<Exception> errors)
        {
            bool any = true;
            while (any)
            {
                any = false;
                foreach (Coroutine c in routines.ToArray())
                {
                    if (!Due(c)) continue;
                    any = true;
                    try { Step(c); }
                    catch (Exception e) { errors.Add(e); }
                }
            }
        }
    }
}
