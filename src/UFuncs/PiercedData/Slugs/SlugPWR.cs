/*
 * Extends SlugPW with a third size, R, which Main1 prints with two decimals when a finder returns
 * this type.
 */
using System;
using NXOpen;
using Orientation = Snap.Orientation;
using Position = Snap.Position;

namespace TalvaZa.UFuncs.PiercedData.Slugs
{
    public class SlugPWR : SlugPW
    {
        public SlugPWR(Face face, Type slugType, Position origin, Orientation orientation, double p, double w, double r)
            : base(face, slugType, origin, orientation, p, w)
        {
            R = r;
        }

        public double R { get; }
    }
}
