/*
 * Contract for objects that can be suppressed, unsuppressed and queried for that state.
 */
using System;

namespace TalvaZa.Interfaces
{
    public interface ISuppressable
    {
        Boolean IsSuppressed { get; }
        void Suppress();
        void Unsuppress();
    }
}
