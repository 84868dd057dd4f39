/*
 * Models a rectangle from an origin, two perpendicular axes and the side lengths, and derives its
 * corners, edge midpoints, center and inward directions. Corners and edges run from Origin along
 * AxisX, then AxisY, then back toward Origin, so the fourth corner is Origin + AxisY. Edges
 * creates four new NX lines on every access, and VectorIn and VectorInFull delete the lines they
 * use.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TalvaZa.Extensions;

namespace TalvaZa.UFuncs.DrawDieCreator
{
    public class Rectangle
    {
        /// <summary>
        /// The last sum cancels AxisX and equals Origin + AxisY.
        /// </summary>
        public Snap.Position[] Corners => new[]
        {
            Origin,
            Origin + AxisX,
            Origin + AxisX + AxisY,
            Origin + AxisX + AxisY + -AxisX
        };

        /// <summary>
        /// The side lengths come from the magnitudes of the given vectors.
        /// </summary>
        public Rectangle(Snap.Position origin, Snap.Vector axisX, Snap.Vector axisY)
            : this(origin, axisX, axisY, axisX._MagnitudeLength(), axisY._MagnitudeLength())
        {
        }

        /// <summary>
        /// Negative lengths throw, and axes whose dot product exceeds 0.001 in size throw as not
        /// perpendicular. Only the directions are kept in Orientation, so AxisX and AxisY are
        /// rebuilt as X and Y times those directions.
        /// </summary>
        public Rectangle(Snap.Position origin, Snap.Vector axisX, Snap.Vector axisY, double xDistance,
            double yDistance)
        {
            if (xDistance < 0d)
                throw new ArgumentOutOfRangeException(nameof(xDistance));
            if (yDistance < 0d)
                throw new ArgumentOutOfRangeException(nameof(yDistance));
            X = xDistance;
            Y = yDistance;
            if (Math.Abs(axisX._DotProduct(axisY)) > 0.001)
                throw new Exception("Given vectors are not perpendicular.");
            Orientation = new Snap.Orientation(axisX, axisY);
            Origin = origin;
        }

        public bool IsCorner(Snap.Position position)
        {
            return Corners.Any(pos => position._IsEqualTo(pos));
        }

        /// <summary>
        /// Gives each corner a frame whose X runs along the edge leaving that corner and whose Y
        /// points into the rectangle; a position that is not a corner throws.
        /// </summary>
        public Snap.Orientation CornerOrientation(Snap.Position corner)
        {
            if (corner._IsEqualTo(Origin))
                return new Snap.Orientation(AxisX, AxisY);
            if (corner._IsEqualTo(Origin + AxisX))
                return new Snap.Orientation(AxisY, -AxisX);
            if (corner._IsEqualTo(Origin + AxisX + AxisY))
                return new Snap.Orientation(-AxisX, -AxisY);
            if (corner._IsEqualTo(Origin + AxisX + AxisY + -AxisX))
                return new Snap.Orientation(-AxisY, AxisX);
            throw new Exception("Given position is not a corner.");
        }

        public Snap.Orientation Orientation { get; }

        public Snap.Vector AxisX => X * Orientation.AxisX;

        public Snap.Vector AxisY => Y * Orientation.AxisY;

        public Snap.Position Origin { get; }

        public double X { get; }

        public double Y { get; }

        public Snap.Position[] Midpoints => Edges.Select(line => line.NXOpenICurve._MidPoint()).ToArray();

        /// <summary>
        /// Positions are compared with EqualityPos through a hash set built on each call.
        /// </summary>
        public bool IsPositionMidpoint(Snap.Position position)
        {
            return new HashSet<Snap.Position>(Midpoints, new Equality.EqualityPos()).Contains(position);
        }

        public Snap.NX.Line[] Edges => new[]
        {
            Snap.Create.Line(Origin, Origin + AxisX),
            Snap.Create.Line(Origin + AxisX, Origin + AxisX + AxisY),
            Snap.Create.Line(Origin + AxisX + AxisY, Origin + AxisX + AxisY + -AxisX),
            Snap.Create.Line(Origin + AxisX + AxisY + -AxisX, Origin + AxisX + AxisY + -AxisX + -AxisY)
        };

        /// <summary>
        /// Example: origin (0,0,0), X of 10 along x and Y of 4 along y give (5,2,0).
        /// </summary>
        public Snap.Position CenterPoint => Origin + 0.5 * AxisX + 0.5 * AxisY;

        /// <summary>
        /// Returns the Orientation direction pointing into the rectangle from the edge that holds
        /// the point, within 0.001. Edges are checked in order, so at a corner the first edge wins:
        /// Origin lies on the first edge and gets Orientation.AxisY.
        /// </summary>
        public Snap.Vector VectorIn(Snap.Position positionOnEdge)
        {
            // The four edge lines are made once and deleted again, so none is left in the part.
            var edges = Edges;
            try
            {
                if (edges[0].NXOpenICurve._PositionLiesOnLine(positionOnEdge, 0.001))
                    return Orientation.AxisY;
                if (edges[1].NXOpenICurve._PositionLiesOnLine(positionOnEdge, 0.001))
                    return -Orientation.AxisX;
                if (edges[2].NXOpenICurve._PositionLiesOnLine(positionOnEdge, 0.001))
                    return -Orientation.AxisY;
                if (edges[3].NXOpenICurve._PositionLiesOnLine(positionOnEdge, 0.001))
                    return Orientation.AxisX;
                throw new Exception("Could not find an edge.");
            }
            finally
            {
                foreach (var edge in edges) edge.Delete();
            }
        }

        /// <summary>
        /// Like VectorIn but scaled by the side length across, so position plus result lands on the
        /// opposite edge: with X 10 and Y 4, a point on the first edge gets 4 times
        /// Orientation.AxisY.
        /// </summary>
        public Snap.Vector VectorInFull(Snap.Position positionOnEdge)
        {
            // The four edge lines are made once and deleted again, so none is left in the part.
            var edges = Edges;
            try
            {
                if (edges[0].NXOpenICurve._PositionLiesOnLine(positionOnEdge, 0.001))
                    return Y * Orientation.AxisY;
                if (edges[1].NXOpenICurve._PositionLiesOnLine(positionOnEdge, 0.001))
                    return X * -Orientation.AxisX;
                if (edges[2].NXOpenICurve._PositionLiesOnLine(positionOnEdge, 0.001))
                    return Y * -Orientation.AxisY;
                if (edges[3].NXOpenICurve._PositionLiesOnLine(positionOnEdge, 0.001))
                    return X * Orientation.AxisX;
                throw new Exception("Could not find an edge.");
            }
            finally
            {
                foreach (var edge in edges) edge.Delete();
            }
        }
    }
}
