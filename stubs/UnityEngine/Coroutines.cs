// Part of the stand-in for the Unity engine: coroutines and what they can wait for.
using System;
using System.Collections;
using System.Linq;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done;
        internal object waitFor;
        internal int waitFrame;
        internal float waitUntil;
        internal Coroutine child;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }

    internal static class Coroutines
    {
        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner, routine = routine };
            World.coroutines.Add(c);
            Resume(c);
            return c;
        }

        internal static void Stop(Coroutine c)
        {
            c.done = true;
            World.coroutines.Remove(c);
            if (c.child != null && !c.child.done) Stop(c.child);
        }

        static void Resume(Coroutine c)
        {
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); more = false; }
            if (!more || c.done)
            {
                c.done = true;
                World.coroutines.Remove(c);
                // Whoever waits on this one goes on at once, as in Unity.
                foreach (Coroutine waiter in World.coroutines.Where(x => !x.done && (x.child == c || x.waitFor == c) && x.waitFrame < World.frame).ToList())
                    if (!waiter.owner.destroyed && waiter.owner.gameObject.Live) Resume(waiter);
                return;
            }
            object y = c.routine.Current;
            c.waitFor = y;
            c.waitFrame = World.frame;
            c.child = null;
            if (y is WaitForSeconds w) c.waitUntil = Time.time + w.seconds;
            else if (y is WaitForEndOfFrame && World.inEndOfFrame) c.waitFrame = World.frame + 1;
            else if (y is IEnumerator e && !(y is CustomYieldInstruction)) c.child = Start(c.owner, e);
        }

        static bool Ready(Coroutine c, bool endOfFrame)
        {
            object y = c.waitFor;
            if (y is WaitForEndOfFrame) return endOfFrame && World.frame >= c.waitFrame;
            if (endOfFrame || World.frame <= c.waitFrame) return false;
            switch (y)
            {
                case WaitForSeconds _: return Time.time + 1e-4f >= c.waitUntil;
                case CustomYieldInstruction cy: return !cy.keepWaiting;
                case AsyncOperation op: return op.isDone;
                case Coroutine other: return other.done;
                case IEnumerator _: return c.child == null || c.child.done;
                default: return true;
            }
        }

        internal static void Step(bool endOfFrame)
        {
            foreach (Coroutine c in World.coroutines.ToList())
            {
                if (c.done) continue;
                if (c.owner.destroyed || !c.owner.gameObject.Live) { Stop(c); continue; }
                if (Ready(c, endOfFrame)) Resume(c);
            }
        }
    }
}
