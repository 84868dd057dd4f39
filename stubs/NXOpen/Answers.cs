// Stand-in for the person at the host CAD system: the answers a test or try gives before it runs
// a command (selections, screen positions, message-box buttons), taken in order.
using System.Collections.Generic;

namespace NXOpen
{
    public static class Answers
    {
        private static readonly Queue<object> Queue = new Queue<object>();

        public static void Give(params object[] answers)
        {
            foreach (object answer in answers) Queue.Enqueue(answer);
        }

        /// <summary>The next answer; an empty queue answers Cancel (null).</summary>
        internal static object Next() => Queue.Count == 0 ? null : Queue.Dequeue();
    }
}
