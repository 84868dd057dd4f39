/*
 * Parameterless marker exception with no message, distinguished by its type alone.
 */
using System;

namespace TalvaZa.Exceptions
{
    public class UnloadedComponentException : Exception
    {
        public UnloadedComponentException() { }
    }
}
