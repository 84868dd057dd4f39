/*
 * Creates a new part file through the UF session and returns it as a Part. Only inches and
 * millimetres are accepted, each passed to the UF call as its own code.
 */
using System;
using NXOpen;
using NXOpen.UF;
using Session = NXOpen.Session;

namespace TalvaZa.Extensions
{
    public static class Extensions_UFSession
    {
        public static Part _CreateNewPart(this UFSession ufSession, string partPath, BasePart.Units unit)
        {
            Tag partTag;
            switch (unit)
            {
                case BasePart.Units.Inches:
                    // Inches are passed as code 2 and millimetres as code 1. Any other unit throws
                    // before the UF call.
                    ufSession.Part.New(partPath, 2, out partTag);
                    break;
                case BasePart.Units.Millimeters:
                    ufSession.Part.New(partPath, 1, out partTag);
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(unit));
            }

            // A null tag after the call is reported as InvalidOperationException rather than
            // returning null.
            if (partTag == Tag.Null) throw new InvalidOperationException("Unable to create part.");

            return (Part) Session.GetSession().GetObjectManager().GetTaggedObject(partTag);
        }
    }
}
