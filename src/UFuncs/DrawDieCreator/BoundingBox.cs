/*
 * Describes a box aligned to the world axes, stored as a corner point plus three edge lengths. The
 * other corner, the center, the six face rectangles with their normals and midpoints, and the
 * twelve edge lines are all worked out from those four values on each access. Nothing is cached.
 * Scaling multiplies both the corner coordinates and the lengths, so boxes scale about the world
 * origin.
 */
using System;
using TalvaZa.Extensions;
using Snap;
using Snap.NX;
using static Snap.Create;

namespace TalvaZa.UFuncs.DrawDieCreator
{
    public class BoundingBox
    {
        public double X { get; }
        public double Y { get; }
        public double Z { get; }

        public Snap.Position Origin { get; }

        /// <summary>
        /// Corner diagonally across from Origin. For example, Origin (0,0,0) with X=2, Y=3, Z=4
        /// gives (2,3,4).
        /// </summary>
        public Snap.Position OppositeOrigin => Origin + AxisX + AxisY + AxisZ;
        public Snap.Vector AxisX => X * Orientation.AxisX;
        public Snap.Vector AxisY => Y * Orientation.AxisY;
        public Snap.Vector AxisZ => Z * Orientation.AxisZ;

        public Snap.Position CenterPoint => Origin._MidPoint(OppositeOrigin);

        public static implicit operator BoundingBox(Snap.Geom.Box3d box)
        {
            return new BoundingBox(box);
        }

        /// <summary>
        /// Lengths are max minus min on each axis. For example, MinX 1 and MaxX 4 give X=3.
        /// </summary>
        public BoundingBox(Snap.Geom.Box3d box) : this(box.MinXYZ, box.MaxX - box.MinX, box.MaxY - box.MinY, box.MaxZ - box.MinZ)
        {
        }

        /// <summary>
        /// No constructor assigns this, so it stays Identity and the axis vectors are X, Y and Z
        /// along the world axes.
        /// </summary>
        public Snap.Orientation Orientation { get; } = Snap.Orientation.Identity;

        public BoundingBox(Snap.Position origin, double x, double y, double z)
        {
            Origin = origin;
            X = x;
            Y = y;
            Z = z;
        }


        /// <summary>
        /// Bottom, Left and Back start at Origin. Top, Right and Front start at OppositeOrigin and
        /// use negated axes. For every side, the first vector crossed with the second points away
        /// from the box: for example, Bottom gives Y×X = -Z.
        /// </summary>
        public Rectangle FaceRectangle(Side side)
        {
            switch (side)
            {
                case Side.Top:
                    return new Rectangle(OppositeOrigin, -AxisX, -AxisY);
                case Side.Bottom:
                    return new Rectangle(Origin, AxisY, AxisX);
                case Side.Right:
                    return new Rectangle(OppositeOrigin, -AxisY, -AxisZ);
                case Side.Left:
                    return new Rectangle(Origin, AxisZ, AxisY);
                case Side.Front:
                    return new Rectangle(OppositeOrigin, -AxisZ, -AxisX);
                case Side.Back:
                    return new Rectangle(Origin, AxisX, AxisZ);

                default:
                    throw new ArgumentOutOfRangeException(nameof(side), side, null);
            }
        }

        /// <summary>
        /// Builds a new array on each access, always in the order Back, Bottom, Front, Left, Right,
        /// Top.
        /// </summary>
        public Rectangle[] Faces =>
            new[]
            {
                FaceRectangle(Side.Back),
                FaceRectangle(Side.Bottom),
                FaceRectangle(Side.Front),
                FaceRectangle(Side.Left),
                FaceRectangle(Side.Right),
                FaceRectangle(Side.Top)
            };

        public Snap.Vector FaceVector(Side side)
        {
            return FaceRectangle(side).Orientation.AxisZ;
        }

        public Snap.Position[] FaceMidpoints(Side side)
        {
            return FaceRectangle(side).Midpoints;
        }


        /// <summary>
        /// Three edges leave Origin, six join the three corners next to Origin, and three lead into
        /// OppositeOrigin. All twelve Line calls run again on each access.
        /// </summary>
        public Line[] LineEdges =>
            new[]
            {
                Line(Origin, Origin + AxisX),
                Line(Origin, Origin + AxisY),
                Line(Origin, Origin + AxisZ),
                Line(Origin + AxisX, Origin + AxisX + AxisY),
                Line(Origin + AxisX, Origin + AxisX + AxisZ),
                Line(Origin + AxisY, Origin + AxisY + AxisX),
                Line(Origin + AxisY, Origin + AxisY + AxisZ),
                Line(Origin + AxisZ, Origin + AxisZ + AxisX),
                Line(Origin + AxisZ, Origin + AxisZ + AxisY),
                Line(OppositeOrigin, OppositeOrigin - AxisX),
                Line(OppositeOrigin, OppositeOrigin - AxisY),
                Line(OppositeOrigin, OppositeOrigin - AxisZ)
            };

        /// <summary>
        /// Scales about the world origin. For example, Origin (1,2,3) with X=2, scaled by 2, gives
        /// Origin (2,4,6) with X=4.
        /// </summary>
        public static BoundingBox operator *(BoundingBox box, double scalar)
            => new BoundingBox(new Snap.Position(box.Origin.X * scalar, box.Origin.Y * scalar, box.Origin.Z * scalar), box.X * scalar, box.Y * scalar,
                box.Z * scalar);

        public static BoundingBox operator *(double scalar, BoundingBox boundingBox)
            => boundingBox * scalar;

        /// <summary>
        /// Multiplies by the reciprocal. A scalar of 0 gives infinite coordinates and lengths
        /// rather than an exception.
        /// </summary>
        public static BoundingBox operator /(BoundingBox boundingBox, double scalar)
            => 1 / scalar * boundingBox;
    }
}
