// Stand-in for the host CAD system's Snap API (namespaces Snap, Snap.Geom): positions, vectors,
// orientations and transforms with their real arithmetic, the info window and the globals.
using System;
using System.Linq;
using NXOpen;

namespace Snap
{
    public static class InfoWindow
    {
        /// <summary>The info window is the host's listing window.</summary>
        public static void WriteLine(string text) => NXOpen.Session.GetSession().ListingWindow.WriteLine(text);
    }

    [Serializable]
    public struct Position
    {
        public double X, Y, Z;

        public Position(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public Position(double x, double y) : this(x, y, 0) { }

        public Position(double[] coordinates) : this(coordinates[0], coordinates[1], coordinates[2]) { }

        public Position(Point3d point) : this(point.X, point.Y, point.Z) { }

        public Position(NXOpen.Point point) : this(point.Coordinates) { }

        public static Position Origin => new Position(0, 0, 0);

        public double[] Array => new[] { X, Y, Z };

        public Position Copy(Geom.Transform transform) => transform.Apply(this);

        public static Position[] Copy(Geom.Transform transform, Position[] positions) => positions.Select(p => p.Copy(transform)).ToArray();

        public static Position operator +(Position p, Vector v) => new Position(p.X + v.X, p.Y + v.Y, p.Z + v.Z);
        public static Position operator -(Position p, Vector v) => new Position(p.X - v.X, p.Y - v.Y, p.Z - v.Z);
        public static Vector operator -(Position p, Position q) => new Vector(p.X - q.X, p.Y - q.Y, p.Z - q.Z);
        public static Position operator *(double s, Position p) => new Position(s * p.X, s * p.Y, s * p.Z);
        public static Position operator /(Position p, double s) => new Position(p.X / s, p.Y / s, p.Z / s);

        public static implicit operator Point3d(Position p) => new Point3d(p.X, p.Y, p.Z);
        public static implicit operator Position(Point3d p) => new Position(p.X, p.Y, p.Z);
        public static implicit operator Position(double[] a) => new Position(a);

        public override string ToString() => $"({X}, {Y}, {Z})";
    }

    [Serializable]
    public struct Vector
    {
        public double X, Y, Z;

        public Vector(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public Vector(double[] coordinates) : this(coordinates[0], coordinates[1], coordinates[2]) { }

        public Vector(Vector3d vector) : this(vector.X, vector.Y, vector.Z) { }

        public static Vector AxisX => new Vector(1, 0, 0);
        public static Vector AxisY => new Vector(0, 1, 0);
        public static Vector AxisZ => new Vector(0, 0, 1);

        public double[] Array => new[] { X, Y, Z };

        public static double Norm(Vector v) => Math.Sqrt(v * v);

        public Vector Unitize() => this / Norm(this);

        /// <summary>The angle between the vectors, in degrees.</summary>
        public static double Angle(Vector u, Vector v) =>
            Math.Acos(Math.Max(-1, Math.Min(1, u * v / (Norm(u) * Norm(v))))) * 180 / Math.PI;

        public static Vector Cross(Vector u, Vector v) => new Vector(u.Y * v.Z - u.Z * v.Y, u.Z * v.X - u.X * v.Z, u.X * v.Y - u.Y * v.X);

        public Vector Copy(Geom.Transform transform) => transform.Apply(this);

        public static Vector operator +(Vector u, Vector v) => new Vector(u.X + v.X, u.Y + v.Y, u.Z + v.Z);
        public static Vector operator -(Vector u, Vector v) => new Vector(u.X - v.X, u.Y - v.Y, u.Z - v.Z);
        public static Vector operator -(Vector v) => new Vector(-v.X, -v.Y, -v.Z);
        public static Vector operator *(double s, Vector v) => new Vector(s * v.X, s * v.Y, s * v.Z);
        public static Vector operator *(Vector v, double s) => s * v;
        public static Vector operator /(Vector v, double s) => new Vector(v.X / s, v.Y / s, v.Z / s);

        /// <summary>The dot product.</summary>
        public static double operator *(Vector u, Vector v) => u.X * v.X + u.Y * v.Y + u.Z * v.Z;

        public static implicit operator Vector3d(Vector v) => new Vector3d(v.X, v.Y, v.Z);
        public static implicit operator Vector(Vector3d v) => new Vector(v.X, v.Y, v.Z);

        public override string ToString() => $"({X}, {Y}, {Z})";
    }

    /// <summary>Three orthonormal axes; the rows of the host's matrix.</summary>
    [Serializable]
    public class Orientation
    {
        public Orientation(Vector axisX, Vector axisY, Vector axisZ)
        {
            AxisX = axisX;
            AxisY = axisY;
            AxisZ = axisZ;
        }

        /// <summary>X along the first vector, Z normal to both, Y completing a right-handed set.</summary>
        public Orientation(Vector axisX, Vector axisY)
        {
            AxisX = axisX.Unitize();
            AxisZ = Vector.Cross(AxisX, axisY).Unitize();
            AxisY = Vector.Cross(AxisZ, AxisX);
        }

        /// <summary>Z along the vector, X and Y some perpendicular pair.</summary>
        public Orientation(Vector axisZ)
        {
            AxisZ = axisZ.Unitize();
            Vector helper = Math.Abs(AxisZ.X) < 0.9 ? Vector.AxisX : Vector.AxisY;
            AxisX = (helper - (helper * AxisZ) * AxisZ).Unitize();
            AxisY = Vector.Cross(AxisZ, AxisX);
        }


        public Orientation(Matrix3x3 matrix) : this(new Vector(matrix.Xx, matrix.Xy, matrix.Xz), new Vector(matrix.Yx, matrix.Yy, matrix.Yz), new Vector(matrix.Zx, matrix.Zy, matrix.Zz)) { }

        public static Orientation Identity => new Orientation(Vector.AxisX, Vector.AxisY, Vector.AxisZ);

        public Vector AxisX { get; }
        public Vector AxisY { get; }
        public Vector AxisZ { get; }

        public static implicit operator Matrix3x3(Orientation o) => new Matrix3x3
        {
            Xx = o.AxisX.X, Xy = o.AxisX.Y, Xz = o.AxisX.Z,
            Yx = o.AxisY.X, Yy = o.AxisY.Y, Yz = o.AxisY.Z,
            Zx = o.AxisZ.X, Zy = o.AxisZ.Y, Zz = o.AxisZ.Z
        };

        public static implicit operator Orientation(Matrix3x3 m) => new Orientation(m);

        public Matrix3x3 Element => this;
    }
}

namespace Snap.Geom
{
    /// <summary>An affine map: p -> Linear * (Scale * p) + Translation, the linear part given by its rows; directions take the linear part alone.</summary>
    public class Transform
    {
        internal readonly double[,] Linear;
        internal readonly Vector Translation;
        /// <summary>Positions (not directions) are scaled by this first: a change of units.</summary>
        internal readonly double Scale;

        internal Transform(double[,] linear, Vector translation, double scale = 1)
        {
            Linear = linear;
            Translation = translation;
            Scale = scale;
        }

        public static Transform CreateReflection(Surface.Plane plane)
        {
            Vector n = plane.Normal.Unitize();
            var linear = new double[3, 3];
            double[] a = n.Array;
            for (int i = 0; i < 3; i++)
                for (int j = 0; j < 3; j++)
                    linear[i, j] = (i == j ? 1 : 0) - 2 * a[i] * a[j];
            // A point p maps to p - 2((p - origin).n)n.
            return new Transform(linear, 2 * ((plane.Origin - Position.Origin) * n) * n);
        }

        public static Transform CreateTranslation(Vector vector) => new Transform(new double[,] { { 1, 0, 0 }, { 0, 1, 0 }, { 0, 0, 1 } }, vector);

        internal static Transform Identity => CreateTranslation(new Vector());

        internal static Transform Scaling(double scale) => new Transform(Identity.Linear, new Vector(), scale);

        /// <summary>From coordinates in a system with this origin and these axes to absolute ones.</summary>
        internal static Transform FromCsys(Position origin, Orientation orientation)
        {
            Vector[] axes = { orientation.AxisX, orientation.AxisY, orientation.AxisZ };
            var linear = new double[3, 3];
            for (int i = 0; i < 3; i++)
                for (int j = 0; j < 3; j++)
                    linear[i, j] = axes[j].Array[i];
            return new Transform(linear, origin - Position.Origin);
        }

        /// <summary>The inverse of a rigid placement (or reflection), with its change of units: its linear part is orthogonal.</summary>
        internal Transform Inverse()
        {
            var linear = new double[3, 3];
            for (int i = 0; i < 3; i++)
                for (int j = 0; j < 3; j++)
                    linear[i, j] = Linear[j, i];
            var inverse = new Transform(linear, new Vector());
            return new Transform(linear, -inverse.Apply(Translation) / Scale, 1 / Scale);
        }

        /// <summary>This transform after the other one.</summary>
        internal Transform After(Transform other)
        {
            var linear = new double[3, 3];
            for (int i = 0; i < 3; i++)
                for (int j = 0; j < 3; j++)
                    for (int k = 0; k < 3; k++)
                        linear[i, j] += Linear[i, k] * other.Linear[k, j];
            return new Transform(linear, Scale * Apply(other.Translation) + Translation, Scale * other.Scale);
        }

        internal Orientation Apply(Orientation orientation) => new Orientation(Apply(orientation.AxisX), Apply(orientation.AxisY), Apply(orientation.AxisZ));

        internal Vector Apply(Vector v) => new Vector(
            Linear[0, 0] * v.X + Linear[0, 1] * v.Y + Linear[0, 2] * v.Z,
            Linear[1, 0] * v.X + Linear[1, 1] * v.Y + Linear[1, 2] * v.Z,
            Linear[2, 0] * v.X + Linear[2, 1] * v.Y + Linear[2, 2] * v.Z);

        internal Position Apply(Position p) => Position.Origin + Scale * Apply(p - Position.Origin) + Translation;
    }

    [Serializable]
    public struct Box3d
    {
        public Box3d(Position min, Position max)
        {
            MinXYZ = min;
            MaxXYZ = max;
        }

        public Position MinXYZ { get; }
        public Position MaxXYZ { get; }
        public double MinX => MinXYZ.X;
        public double MinY => MinXYZ.Y;
        public double MinZ => MinXYZ.Z;
        public double MaxX => MaxXYZ.X;
        public double MaxY => MaxXYZ.Y;
        public double MaxZ => MaxXYZ.Z;

        internal static Box3d Of(Position[] positions) => new Box3d(
            new Position(positions.Min(p => p.X), positions.Min(p => p.Y), positions.Min(p => p.Z)),
            new Position(positions.Max(p => p.X), positions.Max(p => p.Y), positions.Max(p => p.Z)));

        public static Box3d Combine(params Box3d[] boxes) => Of(boxes.SelectMany(b => new[] { b.MinXYZ, b.MaxXYZ }).ToArray());
    }
}

namespace Snap.Geom.Surface
{
    [Serializable]
    public class Plane
    {
        public Plane(Position origin, Vector normal)
        {
            Origin = origin;
            Normal = normal;
        }

        public Position Origin { get; }
        public Vector Normal { get; }
    }
}
