// Stand-in for the AutoCAD .NET API (Autodesk.AutoCAD.Geometry), which can't be had here:
// points, vectors and real 4x4 matrix math.
namespace Autodesk.AutoCAD.Geometry;

/// <summary>
/// These are value types for 2D and 3D points and vectors, plus a 4x4 matrix stored by rows, which
/// composes, inverts and builds rotation and plane transforms. Point3d.TransformBy hands the point
/// to the matrix's Apply, which treats it as a column vector whose fourth coordinate is 1, so the
/// bottom row is never read. For example, Displacement(1, 2, 3) takes the origin to (1, 2, 3).
/// </summary>
public readonly record struct Point2d(double X, double Y);

public readonly record struct Vector3d(double X, double Y, double Z)
{
    public double Length => Math.Sqrt(X * X + Y * Y + Z * Z);

    public Vector3d GetNormal() => new(X / Length, Y / Length, Z / Length);

    public Vector3d CrossProduct(Vector3d other) =>
        new(Y * other.Z - Z * other.Y, Z * other.X - X * other.Z, X * other.Y - Y * other.X);
}

/// <summary>
/// Equality here is the record's exact comparison of coordinates, while the library's Point3d
/// operator == compares within the global tolerance.
/// </summary>
public readonly record struct Point3d(double X, double Y, double Z)
{
    public static Point3d Origin { get; } = new(0, 0, 0);

    public static Vector3d operator -(Point3d left, Point3d right) =>
        new(left.X - right.X, left.Y - right.Y, left.Z - right.Z);

    public Point3d TransformBy(Matrix3d matrix) => matrix.Apply(this);
}

/// <summary>A 4x4 matrix in rows; points are column vectors, so A * B applies B first.</summary>
public readonly struct Matrix3d
{
    private readonly double[] cells;

    private Matrix3d(double[] cells) => this.cells = cells;

    private double this[int row, int column] => cells[row * 4 + column];

    public static Matrix3d Displacement(Vector3d vector) =>
        FromRows(1, 0, 0, vector.X, 0, 1, 0, vector.Y, 0, 0, 1, vector.Z, 0, 0, 0, 1);

    /// <summary>Rotation by the angle about the axis through the centre (Rodrigues).</summary>
    public static Matrix3d Rotation(double angle, Vector3d axis, Point3d center)
    {
        var (x, y, z) = axis.GetNormal();
        double c = Math.Cos(angle), s = Math.Sin(angle), t = 1 - c;
        var rotation = FromRows(
            t * x * x + c, t * x * y - s * z, t * x * z + s * y, 0,
            t * x * y + s * z, t * y * y + c, t * y * z - s * x, 0,
            t * x * z - s * y, t * y * z + s * x, t * z * z + c, 0,
            0, 0, 0, 1);
        var toCenter = center - Point3d.Origin;
        return Displacement(toCenter) * rotation * Displacement(new Vector3d(-toCenter.X, -toCenter.Y, -toCenter.Z));
    }

    /// <summary>
    /// From the plane with the given normal to the world, with the plane's x axis chosen by the
    /// arbitrary axis algorithm.
    /// </summary>
    public static Matrix3d PlaneToWorld(Vector3d normal)
    {
        var n = normal.GetNormal();
        var world = Math.Abs(n.X) < 1.0 / 64 && Math.Abs(n.Y) < 1.0 / 64 ? new Vector3d(0, 1, 0) : new Vector3d(0, 0, 1);
        var xAxis = world.CrossProduct(n).GetNormal();
        var yAxis = n.CrossProduct(xAxis).GetNormal();
        return FromRows(xAxis.X, yAxis.X, n.X, 0, xAxis.Y, yAxis.Y, n.Y, 0, xAxis.Z, yAxis.Z, n.Z, 0, 0, 0, 0, 1);
    }

    public static Matrix3d operator *(Matrix3d left, Matrix3d right)
    {
        var product = new double[16];
        for (var row = 0; row < 4; row++)
        {
            for (var column = 0; column < 4; column++)
            {
                for (var k = 0; k < 4; k++)
                {
                    product[row * 4 + column] += left[row, k] * right[k, column];
                }
            }
        }

        return new Matrix3d(product);
    }

    /// <summary>leftSide * this: the given transform is applied after this one.</summary>
    public Matrix3d PreMultiplyBy(Matrix3d leftSide) => leftSide * this;

    /// <summary>Gauss-Jordan elimination with partial pivoting.</summary>
    public Matrix3d Inverse()
    {
        var work = new double[4, 8];
        for (var row = 0; row < 4; row++)
        {
            for (var column = 0; column < 4; column++)
            {
                work[row, column] = this[row, column];
            }

            work[row, row + 4] = 1;
        }

        for (var column = 0; column < 4; column++)
        {
            var pivot = Enumerable.Range(column, 4 - column).MaxBy(row => Math.Abs(work[row, column]));
            if (Math.Abs(work[pivot, column]) < 1e-12)
            {
                throw new InvalidOperationException("The matrix is singular.");
            }

            for (var k = 0; k < 8; k++)
            {
                (work[column, k], work[pivot, k]) = (work[pivot, k], work[column, k]);
            }

            var divisor = work[column, column];
            for (var k = 0; k < 8; k++)
            {
                work[column, k] /= divisor;
            }

            for (var row = 0; row < 4; row++)
            {
                var factor = work[row, column];
                if (row != column && factor != 0)
                {
                    for (var k = 0; k < 8; k++)
                    {
                        work[row, k] -= factor * work[column, k];
                    }
                }
            }
        }

        var inverse = new double[16];
        for (var row = 0; row < 4; row++)
        {
            for (var column = 0; column < 4; column++)
            {
                inverse[row * 4 + column] = work[row, column + 4];
            }
        }

        return new Matrix3d(inverse);
    }

    internal Point3d Apply(Point3d point)
    {
        var coordinates = new double[3];
        for (var row = 0; row < 3; row++)
        {
            coordinates[row] = this[row, 0] * point.X + this[row, 1] * point.Y + this[row, 2] * point.Z + this[row, 3];
        }

        return new Point3d(coordinates[0], coordinates[1], coordinates[2]);
    }

    private static Matrix3d FromRows(params double[] cells) => new(cells);
}
