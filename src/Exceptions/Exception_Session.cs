/*
 * Parameterless marker exceptions, carrying no message, that let callers catch display-part and
 * work-part problems by type.
 */
using System;

namespace TalvaZa.Exceptions
{
    public class InvalidDisplayPartException : Exception
    {
        public InvalidDisplayPartException() { }
    }

    public class NoDisplayPartException : Exception
    {
        public NoDisplayPartException() { }
    }

    public class NoWorkPartException : Exception
    {
        public NoWorkPartException() { }
    }
}
