/*
 * ArgumentNullException for a null NXOpen tag; the shorter constructors fill in a placeholder
 * parameter name and a default message.
 */
using System;

namespace TalvaZa.Exceptions
{
    public class NullTagException : ArgumentNullException
    {
        public NullTagException()
            : this("{No Parameter}") { }

        public NullTagException(string paramName)
            : this(paramName, "NXOpen.Tag was null.") { }

        public NullTagException(string paramName, string message)
            : base(paramName, message) { }
    }
}
