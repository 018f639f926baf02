// Stand-in for the AutoCAD .NET API (Autodesk.AutoCAD.DatabaseServices), which can't be had here:
// databases of entities with extents, transactions, object ids, views and the host services.
using System.IO;
using Autodesk.AutoCAD.Geometry;

namespace Autodesk.AutoCAD.DatabaseServices;

public enum OpenMode
{
    ForRead,
}

public enum FindFileHint
{
    Default,
}

/// <summary>The host's product keys and its support file search.</summary>
public sealed class HostApplicationServices
{
    /// <summary>Set-up: the services of the running host.</summary>
    public static HostApplicationServices Current { get; set; } = new();

    public string MachineRegistryProductRootKey { get; set; } = string.Empty;

    public string UserRegistryProductRootKey { get; set; } = string.Empty;

    /// <summary>Set-up: the folders of the support file search path.</summary>
    public List<string> SupportFolders { get; } = [];

    public string FindFile(string fileName, Database? database, FindFileHint hint) =>
        SupportFolders.Select(folder => Path.Combine(folder, fileName)).FirstOrDefault(File.Exists)
        ?? throw new FileNotFoundException("eFileNotFound", fileName);
}

/// <summary>A drawing's objects, found by handle.</summary>
public sealed class Database
{
    /// <summary>The databases saved to a file, so that opening that file finds them again.</summary>
    private static readonly Dictionary<string, Database> Saved = new(StringComparer.OrdinalIgnoreCase);

    private readonly Dictionary<long, DBObject> objects = [];

    public string Filename { get; private set; } = "Drawing1.dwg";

    public TransactionManager TransactionManager { get; } = new();

    /// <summary>Set-up: adds an object and gives it the next handle.</summary>
    public ObjectId Add(DBObject dbObject)
    {
        dbObject.Handle = objects.Count + 1;
        objects[dbObject.Handle] = dbObject;
        return dbObject.ObjectId;
    }

    public ObjectId GetObjectId(long handle) =>
        objects.TryGetValue(handle, out var dbObject)
            ? dbObject.ObjectId
            : throw new ArgumentException("eUnknownHandle", nameof(handle));

    /// <summary>Set-up: writes the drawing file and remembers the database under its path.</summary>
    public void SaveAs(string fileName)
    {
        Filename = Path.GetFullPath(fileName);
        File.WriteAllText(Filename, "stand-in drawing");
        Saved[Filename] = this;
    }

    internal static Database Read(string fileName)
    {
        var path = Path.GetFullPath(fileName);
        return Saved.TryGetValue(path, out var database) ? database : new Database { Filename = path };
    }
}

public class DBObject
{
    public long Handle { get; internal set; }

    public bool IsErased { get; private set; }

    public ObjectId ObjectId => new(this);

    public void Erase() => IsErased = true;
}

/// <summary>A drawable object; without extents its GeometricExtents throw, as for an empty block.</summary>
public class Entity(Extents3d? extents = null) : DBObject
{
    public Extents3d GeometricExtents => extents ?? throw new InvalidOperationException("eNullExtents");
}

public readonly record struct ObjectId(DBObject? Target)
{
    public bool IsNull => Target is null;

    public bool IsValid => Target is not null;

    public bool IsErased => Target?.IsErased == true;
}

public struct Extents3d(Point3d minPoint, Point3d maxPoint)
{
    public Point3d MinPoint { get; private set; } = minPoint;

    public Point3d MaxPoint { get; private set; } = maxPoint;

    /// <summary>The box around the eight transformed corners.</summary>
    public void TransformBy(Matrix3d matrix)
    {
        var (min, max) = (MinPoint, MaxPoint);
        var corners = (from x in new[] { min.X, max.X }
                       from y in new[] { min.Y, max.Y }
                       from z in new[] { min.Z, max.Z }
                       select new Point3d(x, y, z).TransformBy(matrix)).ToList();
        MinPoint = new Point3d(corners.Min(p => p.X), corners.Min(p => p.Y), corners.Min(p => p.Z));
        MaxPoint = new Point3d(corners.Max(p => p.X), corners.Max(p => p.Y), corners.Max(p => p.Z));
    }
}

public sealed class TransactionManager
{
    public Transaction StartTransaction() => new();
}

public sealed class Transaction : IDisposable
{
    public DBObject GetObject(ObjectId id, OpenMode mode) =>
        id.Target is { IsErased: false } target ? target : throw new InvalidOperationException("eWasErased");

    public void Commit()
    {
    }

    public void Dispose()
    {
    }
}

/// <summary>A view: where it looks from, at what, how twisted, and how much it shows.</summary>
public sealed class ViewTableRecord : IDisposable
{
    public Vector3d ViewDirection { get; set; } = new(0, 0, 1);

    public Point3d Target { get; set; } = Point3d.Origin;

    public double ViewTwist { get; set; }

    public double Width { get; set; } = 100;

    public double Height { get; set; } = 100;

    public Point2d CenterPoint { get; set; }

    internal ViewTableRecord Copy() => (ViewTableRecord)MemberwiseClone();

    public void Dispose()
    {
    }
}
