/*
 * Holds a slug finder's result: the face, the finder's type, and the origin, orientation, P and W
 * that Main1 prints and the Add methods use for placement. All values are fixed at construction.
 */
using System;
using NXOpen;
using Orientation = Snap.Orientation;
using Position = Snap.Position;

namespace TalvaZa.UFuncs.PiercedData.Slugs
{
    public class SlugPW
    {
        public SlugPW(Face face, Type slugType, Position origin, Orientation orientation, double p, double w)
        {
            SlugType = slugType;
            Origin = origin;
            Orientation = orientation;
            P = p;
            W = w;
            Face = face;
        }

        public Face Face { get; }

        public Type SlugType { get; }

        public Position Origin { get; }

        public Orientation Orientation { get; }

        public double P { get; }

        public double W { get; }
    }
}
