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

        /// <summary>Runs a networking entry point; queued deliveries follow when the outermost one returns.</summary>
        internal static void Run(Action action)
        {
            depth++;
            try { action(); }
            finally { depth--; }
            Kick();
        }

        /// <summary>Runs a networking step at the start of the next frame, as a transport event would arrive.</summary>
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

        /// <summary>Calls game code; an exception is logged, as the engine does, and the networking goes on.</summary>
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
