// Stand-in for the host CAD system's API (namespace NXOpen): curves, points, coordinate systems,
// datums, bodies, faces and edges as plain data. There is no modelling kernel: geometry is held
// only where its inputs define it plainly. An occurrence reads its prototype's geometry through
// the placement of its component. Written only from how src/ calls it.
using System;
using System.Collections.Generic;
using System.Linq;
using Snap;

namespace NXOpen
{
    /// <summary>
    /// Every placed accessor reads the stored values of the prototype and maps them through the
    /// component's Placement, so an occurrence keeps no geometry of its own. CopyMoved and Move
    /// transform only the stored, unplaced values.
    /// </summary>
    public interface IBaseCurve { }

    public interface ICurve : IBaseCurve { }

    public interface IParameterizedSurface { }

    [Serializable]
    public abstract class Curve : SmartObject, ICurve
    {
        /// <summary>The curve's geometry in its own part, before any placement.</summary>
        internal abstract Position StartOf { get; }
        internal abstract Position EndOf { get; }

        internal Position Start => Placement.Apply(((Curve)Prototype).StartOf);
        internal Position End => Placement.Apply(((Curve)Prototype).EndOf);

        /// <summary>A copy moved by the transform, in the same part.</summary>
        internal abstract Curve CopyMoved(Snap.Geom.Transform transform);

        internal abstract void Move(Snap.Geom.Transform transform);

        /// <summary>
        /// This stub gives every curve the straight distance between its placed ends. NX gives the
        /// length along the curve, so the two agree only for lines; for an arc, an ellipse, a
        /// spline or another conic, this returns the chord.
        /// </summary>
        public virtual double GetLength() => Vector.Norm(End - Start);
    }

    [Serializable]
    public class Line : Curve
    {
        private Position _start, _end;

        internal Line(Position start, Position end)
        {
            _start = start;
            _end = end;
        }

        internal override Position StartOf => _start;
        internal override Position EndOf => _end;

        public Point3d StartPoint => Start;
        public Point3d EndPoint => End;

        public void SetEndpoints(Point3d start, Point3d end)
        {
            _start = start;
            _end = end;
        }

        internal override Curve CopyMoved(Snap.Geom.Transform transform) => new Line(transform.Apply(_start), transform.Apply(_end));

        internal override void Move(Snap.Geom.Transform transform) => SetEndpoints(transform.Apply(_start), transform.Apply(_end));
    }

    [Serializable]
    public class NXMatrix : NXObject
    {
        internal NXMatrix(Matrix3x3 element) => Element = element;

        public Matrix3x3 Element { get; }
    }

    [Serializable]
    public abstract class CoordinateSystem : SmartObject
    {
        internal Position _origin;
        internal Matrix3x3 _matrix;

        internal CoordinateSystem(Position origin, Matrix3x3 matrix)
        {
            _origin = origin;
            _matrix = matrix;
        }

        public Point3d Origin => Placement.Apply(((CoordinateSystem)Prototype)._origin);

        internal Orientation PlacedOrientation
        {
            get
            {
                var o = new Orientation(((CoordinateSystem)Prototype)._matrix);
                return new Orientation(Placement.Apply(o.AxisX), Placement.Apply(o.AxisY), Placement.Apply(o.AxisZ));
            }
        }

        public NXMatrix Orientation => OwningPart.Add(new NXMatrix(PlacedOrientation));
    }

    [Serializable]
    public class CartesianCoordinateSystem : CoordinateSystem
    {
        internal CartesianCoordinateSystem(Position origin, Matrix3x3 matrix) : base(origin, matrix) { }
    }

    public enum Sense { Forward, Reverse }

    /// <summary>A conic in the plane of its matrix: X and Y are the rows of the matrix.</summary>
    [Serializable]
    public abstract class Conic : Curve
    {
        internal Position Center;
        internal Matrix3x3 Axes = Orientation.Identity;
        internal double Rotation;

        public Point3d CenterPoint => Placement.Apply(((Conic)Prototype).Center);

        public double RotationAngle => ((Conic)Prototype).Rotation;

        internal Orientation PlacedAxes => Placement.Apply(new Orientation(((Conic)Prototype).Axes));

        public NXMatrix Matrix => OwningPart.Add(new NXMatrix(PlacedAxes));

        public void GetOrientation(out Point3d center, out Vector3d axisX, out Vector3d axisY)
        {
            center = CenterPoint;
            axisX = PlacedAxes.AxisX;
            axisY = PlacedAxes.AxisY;
        }

        /// <summary>The point at local coordinates (x, y) in the conic's plane.</summary>
        internal Position At(double x, double y)
        {
            var axes = new Orientation(Axes);
            return Center + x * axes.AxisX + y * axes.AxisY;
        }

        internal T Moved<T>(T copy, Snap.Geom.Transform transform) where T : Conic
        {
            copy.Center = transform.Apply(Center);
            copy.Axes = transform.Apply(new Orientation(Axes));
            copy.Rotation = Rotation;
            return copy;
        }

        internal override void Move(Snap.Geom.Transform transform) => Moved(this, transform);
    }

    [Serializable]
    public class Arc : Conic
    {
        internal Arc(Position center, Matrix3x3 axes, double radius, double startAngle, double endAngle)
        {
            Center = center;
            Axes = axes;
            Radius = radius;
            StartAngle = startAngle;
            EndAngle = endAngle;
        }

        public double Radius { get; }

        /// <summary>In radians, from the X axis of the matrix.</summary>
        public double StartAngle { get; }
        public double EndAngle { get; }

        internal override Position StartOf => At(Radius * Math.Cos(StartAngle), Radius * Math.Sin(StartAngle));
        internal override Position EndOf => At(Radius * Math.Cos(EndAngle), Radius * Math.Sin(EndAngle));

        internal override Curve CopyMoved(Snap.Geom.Transform transform) => Moved(new Arc(Center, Axes, Radius * transform.Scale, StartAngle, EndAngle), transform);
    }

    [Serializable]
    public class Ellipse : Conic
    {
        internal Ellipse(Position center, Matrix3x3 axes, double majorRadius, double minorRadius, double startAngle, double endAngle, double rotation)
        {
            Center = center;
            Axes = axes;
            MajorRadius = majorRadius;
            MinorRadius = minorRadius;
            StartAngle = startAngle;
            EndAngle = endAngle;
            Rotation = rotation;
        }

        public double MajorRadius { get; }
        public double MinorRadius { get; }
        public double StartAngle { get; }
        public double EndAngle { get; }

        private Position Point(double angle)
        {
            double x = MajorRadius * Math.Cos(angle), y = MinorRadius * Math.Sin(angle);
            return At(x * Math.Cos(Rotation) - y * Math.Sin(Rotation), x * Math.Sin(Rotation) + y * Math.Cos(Rotation));
        }

        internal override Position StartOf => Point(StartAngle);
        internal override Position EndOf => Point(EndAngle);

        internal override Curve CopyMoved(Snap.Geom.Transform transform) =>
            Moved(new Ellipse(Center, Axes, MajorRadius, MinorRadius, StartAngle, EndAngle, Rotation), transform);
    }

    /// <summary>x = y^2 / (4 focal length), for y from the minimum to the maximum DY.</summary>
    [Serializable]
    public class Parabola : Conic
    {
        internal Parabola(Position center, double focalLength, double minimumDY, double maximumDY, double rotation, Matrix3x3 axes)
        {
            Center = center;
            FocalLength = focalLength;
            MinimumDY = minimumDY;
            MaximumDY = maximumDY;
            Rotation = rotation;
            Axes = axes;
        }

        public double FocalLength { get; }
        public double MinimumDY { get; }
        public double MaximumDY { get; }

        private Position Point(double y)
        {
            double x = y * y / (4 * FocalLength);
            return At(x * Math.Cos(Rotation) - y * Math.Sin(Rotation), x * Math.Sin(Rotation) + y * Math.Cos(Rotation));
        }

        internal override Position StartOf => Point(MinimumDY);
        internal override Position EndOf => Point(MaximumDY);

        internal override Curve CopyMoved(Snap.Geom.Transform transform) =>
            Moved(new Parabola(Center, FocalLength, MinimumDY, MaximumDY, Rotation, Axes), transform);
    }

    /// <summary>x^2/a^2 - y^2/b^2 = 1 on the branch x > 0, for y from the minimum to the maximum DY.</summary>
    [Serializable]
    public class Hyperbola : Conic
    {
        internal Hyperbola(Position center, double semiTransverseLength, double semiConjugateLength, double minimumDY, double maximumDY, double rotation, Matrix3x3 axes)
        {
            Center = center;
            SemiTransverseLength = semiTransverseLength;
            SemiConjugateLength = semiConjugateLength;
            MinimumDY = minimumDY;
            MaximumDY = maximumDY;
            Rotation = rotation;
            Axes = axes;
        }

        public double SemiTransverseLength { get; }
        public double SemiConjugateLength { get; }
        public double MinimumDY { get; }
        public double MaximumDY { get; }

        private Position Point(double y)
        {
            double x = SemiTransverseLength * Math.Sqrt(1 + y * y / (SemiConjugateLength * SemiConjugateLength));
            return At(x * Math.Cos(Rotation) - y * Math.Sin(Rotation), x * Math.Sin(Rotation) + y * Math.Cos(Rotation));
        }

        internal override Position StartOf => Point(MinimumDY);
        internal override Position EndOf => Point(MaximumDY);

        internal override Curve CopyMoved(Snap.Geom.Transform transform) =>
            Moved(new Hyperbola(Center, SemiTransverseLength, SemiConjugateLength, MinimumDY, MaximumDY, Rotation, Axes), transform);
    }

    /// <summary>Held by its poles; it starts at the first and ends at the last.</summary>
    [Serializable]
    public class Spline : Curve
    {
        internal Position[] Poles;

        internal Spline(Position[] poles) => Poles = poles;

        internal override Position StartOf => Poles[0];
        internal override Position EndOf => Poles[Poles.Length - 1];

        internal override Curve CopyMoved(Snap.Geom.Transform transform) => new Spline(Poles.Select(transform.Apply).ToArray());

        internal override void Move(Snap.Geom.Transform transform) => Poles = Poles.Select(transform.Apply).ToArray();
    }

    [Serializable]
    public class Point : SmartObject
    {
        private readonly Position _coordinates;

        internal Point(Position coordinates) => _coordinates = coordinates;

        public Point3d Coordinates => Placement.Apply(((Point)Prototype)._coordinates);
    }

    [Serializable]
    public class Direction : SmartObject
    {
        private readonly Position _origin;
        private readonly Vector _vector;

        internal Direction(Position origin, Vector vector)
        {
            _origin = origin;
            _vector = vector;
        }

        public Point3d Origin => Placement.Apply(((Direction)Prototype)._origin);

        public Vector3d Vector => Placement.Apply(((Direction)Prototype)._vector);
    }

    /// <summary>A plane given outright, or at the distance of its expression from the plane it is given (method Distance).</summary>
    [Serializable]
    public class Plane : SmartObject
    {
        private PlaneTypes.MethodType _method;
        private NXObject[] _geometry = new NXObject[0];
        private bool _flip;

        internal Plane(Position origin, Vector normal)
        {
            Origin = origin;
            Normal = normal;
        }

        public Point3d Origin { get; set; }

        public Vector3d Normal { get; set; }

        /// <summary>
        /// This stub builds the matrix from the normal alone, and the setter keeps only the Z axis
        /// it is given. In NX, the plane keeps the full orientation that is set.
        /// </summary>
        public Matrix3x3 Matrix
        {
            get => new Orientation((Vector)Normal);
            set => Normal = new Orientation(value).AxisZ;
        }

        public Expression Expression { get; } = new Expression();

        public void SetUpdateOption(UpdateOption option) { }

        public void SetMethod(PlaneTypes.MethodType method) => _method = method;

        public void SetGeometry(NXObject[] geometry) => _geometry = geometry;

        public void SetFlip(bool flip) => _flip = flip;

        /// <summary>
        /// SetReverseSide, SetAlternate and RemoveOffsetData do nothing in this stub, so they never
        /// change the plane. In NX, each of them changes how the plane is defined.
        /// </summary>
        public void SetReverseSide(bool reverseSide) { }

        public void SetAlternate(PlaneTypes.AlternateType alternate) { }

        public void RemoveOffsetData() { }

        /// <summary>
        /// This stub computes a result only for the Distance method with at least one reference.
        /// Any other method leaves Origin and Normal as they are, whereas NX evaluates every method
        /// it supports.
        /// </summary>
        public void Evaluate()
        {
            if (_method != PlaneTypes.MethodType.Distance || _geometry.Length == 0) return;
            Position origin;
            Vector normal;
            switch (_geometry[0])
            {
                case DatumPlane datumPlane: origin = datumPlane.Origin; normal = datumPlane.Normal; break;
                case Face face: origin = face.PlanePoint; normal = face.Normal; break;
                case Plane plane: origin = plane.Origin; normal = plane.Normal; break;
                default: throw NXException.Create(3520016);
            }
            normal = normal.Unitize() * (_flip ? -1 : 1);
            Origin = origin + Expression.Value * normal;
            Normal = normal;
        }
    }

    [Serializable]
    public class DatumPlane : DisplayableObject
    {
        private readonly Position _origin;
        private readonly Vector _normal;

        internal DatumPlane(Position origin, Vector normal)
        {
            _origin = origin;
            _normal = normal;
        }

        public Point3d Origin => Placement.Apply(((DatumPlane)Prototype)._origin);

        public Vector3d Normal => Placement.Apply(((DatumPlane)Prototype)._normal);
    }

    [Serializable]
    public class DatumAxis : DisplayableObject
    {
        private readonly Position _origin;
        private readonly Vector _direction;

        internal DatumAxis(Position origin, Vector direction)
        {
            _origin = origin;
            _direction = direction;
        }

        public Point3d Origin => Placement.Apply(((DatumAxis)Prototype)._origin);

        public Vector3d Direction => Placement.Apply(((DatumAxis)Prototype)._direction);
    }

    [Serializable]
    public class View : DisplayableObject
    {
        public enum RenderingStyleType { Wireframe, Shaded, ShadedWithEdges }

        /// <summary>Display only: kept, nothing is drawn.</summary>
        public RenderingStyleType RenderingStyle { get; set; }

        /// <summary>Display only: nothing is drawn here.</summary>
        public void Fit() { }
    }

    [Serializable]
    public class ModelingView : View { }
}
