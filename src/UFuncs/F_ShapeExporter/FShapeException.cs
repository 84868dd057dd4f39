/*
 * Signals that a duplicate-name check already reported and the run should stop.
 */
using System;

namespace TalvaZa.UFuncs.F_ShapeExporter
{
    public class FShapeException : Exception
    {
        public FShapeException() { }
    }
}
