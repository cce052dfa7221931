// Stand-in for the networking library's transport and message batching, reduced to one process:
// whatever one side "sends" is queued and delivered, in order, as soon as the outermost networking
// call returns (or at once when nothing networking is running). So a reply sent from inside a
// handler arrives after that handler is done, as over a real connection.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Mirror
{
    internal static class NetLoop
    {
        static readonly Queue<Action> queue = new Queue<Action>();
        static int depth;
        static bool pumping;

        internal static void Run(Action action)
        {
            depth++;
            try { action(); }
            finally { depth--; }
            Kick();
        }

        internal static void NextFrame(Action step)
        {
            Action once = null;
            once = () => { EngineHost.FrameStart -= once; Run(step); };
            EngineHost.FrameStart += once;
        }

        internal static void Post(Action delivery)
        {
            queue.Enqueue(delivery);
            Kick();
        }

        static void Kick()
        {
            if (depth > 0 || pumping) return;
            pumping = true;
            try
            {
                while (queue.Count > 0) Safe(queue.Dequeue());
            }
            finally { pumping = false; }
        }

        internal static void Safe(Action call)
        {
            try { call(); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            catch (Exception e) { Debug.LogException(e); }
        }

        internal static void Reset()
        {
            queue.Clear();
        }
    }
}
