/*
 * Pairs raw message bytes with a connection id and a time.
 */
using UnityEngine;


namespace Mirror
{
    internal struct QueuedMessage
    {
        public int connectionId;
        public byte[] bytes;
        public double time;
    }
}
