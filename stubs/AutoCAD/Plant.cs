// Stand-in for the Plant 3D .NET API (Autodesk.ProcessPower.PlantInstance, .ProjectManager,
// .DataLinks, .DataObjects), which can't be had here: the project with its parts, drawings and
// folders, and per part a PnP database and the data links into the drawings.
using System.IO;
using System.Collections;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.ProcessPower.DataLinks;
using Autodesk.ProcessPower.DataObjects;
using Autodesk.ProcessPower.ProjectManager;

namespace Autodesk.ProcessPower.PlantInstance
{
    public static class PlantApplication
    {
        /// <summary>Set-up: null while no project is open.</summary>
        public static PlantProject? CurrentProject { get; set; }
    }

    public sealed class PlantProject(string projectFolderPath)
    {
        public string ProjectFolderPath { get; } = projectFolderPath;

        public List<Project> ProjectParts { get; } = [];
    }
}

namespace Autodesk.ProcessPower.ProjectManager
{
    /// <summary>
    /// One part of the project (PnId, Piping, Iso, Ortho); its drawings are the rows of the
    /// PnPDrawings table, their paths relative to the project folder.
    /// </summary>
    public sealed class Project(PlantInstance.PlantProject project, string partName)
    {
        public string PartName { get; } = partName;

        public DataLinksManager? DataLinksManager { get; set; }

        public string ResolvedProjectDwgDirectory => Path.Combine(project.ProjectFolderPath, PartName);

        public PnPProjectDrawing? GetDwgFileByName(string name) =>
            DataLinksManager?.GetPnPDatabase().Tables["PnPDrawings"]?.Select()
                .Where(row => string.Equals(row["Dwg Name"] as string, name, StringComparison.OrdinalIgnoreCase))
                .Select(row => new PnPProjectDrawing((string)row["PnPRelativePath"]))
                .FirstOrDefault();

        public string GetLocalResolvedFilePath(PnPProjectDrawing drawing) =>
            Path.Combine(project.ProjectFolderPath, drawing.RelativeFileName);

        public string? GetClassDisplayName(string className) =>
            DataLinksManager?.GetPnPDatabase().Tables[className]?.DisplayName;

        public string? GetColumnDisplayName(PnPTable table, string columnName) =>
            table.AllColumns.FirstOrDefault(column => column.Name == columnName)?.DisplayName;
    }

    public sealed class PnPProjectDrawing(string relativeFileName)
    {
        public string RelativeFileName { get; } = relativeFileName;
    }
}

namespace Autodesk.ProcessPower.DataLinks
{
    /// <summary>
    /// Links rows of the part's database to objects in its drawings, kept as rows of the
    /// PnPDataLinks table (RowId, DwgId, DwgHandle).
    /// </summary>
    public sealed class DataLinksManager(PnPDatabase database)
    {
        public PnPDatabase GetPnPDatabase() => database;

        public bool IsSystemTable(string tableName) => database.Tables[tableName]?.IsSystem == true;

        /// <summary>Set-up: links the row to the object in the drawing of the given PnPDrawings row.</summary>
        public void Link(int rowId, int drawingRowId, ObjectId objectId) =>
            database.Tables["PnPDataLinks"]!.AddRow(("RowId", rowId), ("DwgId", drawingRowId), ("DwgHandle", objectId.Target!.Handle));

        public PpObjectIdArray FindAcPpObjectIds(int rowId) =>
            new(database.Tables["PnPDataLinks"]!.Select()
                .Where(row => (int)row["RowId"] == rowId)
                .Select(row => new PpObjectId((int)row["DwgId"], (long)row["DwgHandle"])));

        /// <summary>Throws when the link points into another drawing than the database's.</summary>
        public ObjectId MakeAcDbObjectId(PpObjectId id, Database drawing)
        {
            var name = database.Tables["PnPDrawings"]!.Select().First(row => row.RowId == id.DwgId)["Dwg Name"] as string;
            return string.Equals(Path.GetFileName(drawing.Filename), name, StringComparison.OrdinalIgnoreCase)
                ? drawing.GetObjectId(id.Handle)
                : throw new ArgumentException("eWrongDatabase", nameof(drawing));
        }
    }

    public sealed record PpObjectId(int DwgId, long Handle);

    public sealed class PpObjectIdArray(IEnumerable<PpObjectId> ids) : IEnumerable<PpObjectId>
    {
        private readonly List<PpObjectId> ids = ids.ToList();

        public int Count => ids.Count;

        public IEnumerator<PpObjectId> GetEnumerator() => ids.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}

namespace Autodesk.ProcessPower.DataObjects
{
    /// <summary>
    /// A part's database of class tables. A new one holds the system tables PnPDrawings and
    /// PnPDataLinks; every row gets the next PnPID and its table's name as PnPClassName.
    /// </summary>
    public sealed class PnPDatabase
    {
        private int lastRowId;

        public PnPDatabase()
        {
            AddTable("PnPDrawings", isSystem: true).AddColumn("Dwg Name").AddColumn("PnPRelativePath");
            AddTable("PnPDataLinks", isSystem: true)
                .AddColumn("RowId", typeof(int)).AddColumn("DwgId", typeof(int)).AddColumn("DwgHandle", typeof(long));
        }

        public PnPTableCollection Tables { get; } = new();

        public List<PnPRelationshipType> RelationshipTypes { get; } = [];

        /// <summary>Set-up: a class table, derived from the named base table.</summary>
        public PnPTable AddTable(string name, string? baseTableName = null, bool isAbstract = false, bool isSystem = false)
        {
            var table = new PnPTable(this, name, baseTableName, isAbstract, isSystem);
            Tables.Add(table);
            return table;
        }

        internal int NextRowId() => ++lastRowId;
    }

    public sealed class PnPTableCollection : IEnumerable<PnPTable>
    {
        private readonly List<PnPTable> tables = [];

        /// <summary>Null where the database has no table of that name.</summary>
        public PnPTable? this[string name] =>
            tables.FirstOrDefault(table => string.Equals(table.Name, name, StringComparison.OrdinalIgnoreCase));

        internal void Add(PnPTable table) => tables.Add(table);

        public IEnumerator<PnPTable> GetEnumerator() => tables.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public sealed class PnPTable
    {
        private readonly PnPDatabase database;
        private readonly List<PnPColumn> columns = [];
        private readonly List<PnPRow> rows = [];

        internal PnPTable(PnPDatabase database, string name, string? baseTableName, bool isAbstract, bool isSystem)
        {
            this.database = database;
            Name = name;
            BaseTableName = baseTableName;
            IsAbstract = isAbstract;
            IsSystem = isSystem;
            DisplayName = name;
        }

        public string Name { get; }

        public string? BaseTableName { get; }

        public bool IsAbstract { get; }

        public bool IsSystem { get; }

        /// <summary>Set-up: the class's name as the user sees it.</summary>
        public string DisplayName { get; set; }

        public bool HasDerivedTables => Derived.Any();

        /// <summary>The base tables' columns first, then the table's own.</summary>
        public IEnumerable<PnPColumn> AllColumns =>
            (BaseTableName is null ? [] : database.Tables[BaseTableName]!.AllColumns).Concat(columns);

        private IEnumerable<PnPTable> Derived =>
            database.Tables.Where(table => string.Equals(table.BaseTableName, Name, StringComparison.OrdinalIgnoreCase));

        /// <summary>Set-up: a column; text unless another type is given.</summary>
        public PnPTable AddColumn(string name, Type? type = null, bool isSystem = false, string? displayName = null)
        {
            columns.Add(new PnPColumn(name, type ?? typeof(string), isSystem, displayName ?? name));
            return this;
        }

        /// <summary>Set-up: a row with the given values.</summary>
        public PnPRow AddRow(params (string Column, object Value)[] values)
        {
            var row = new PnPRow(database.NextRowId(), Name);
            foreach (var (column, value) in values)
            {
                row.Values[column] = value;
            }

            rows.Add(row);
            return row;
        }

        /// <summary>The table's rows and those of the tables derived from it.</summary>
        public PnPRow[] Select() => [.. rows, .. Derived.SelectMany(table => table.Select())];
    }

    public sealed record PnPColumn(string Name, Type ColumnType, bool IsSystem, string DisplayName);

    public sealed class PnPRow
    {
        internal PnPRow(int rowId, string className)
        {
            RowId = rowId;
            Values["PnPID"] = rowId;
            Values["PnPClassName"] = className;
        }

        public int RowId { get; }

        internal Dictionary<string, object> Values { get; } = new(StringComparer.OrdinalIgnoreCase);

        /// <summary>DBNull where the row holds no value.</summary>
        public object this[string column] => Values.TryGetValue(column, out var value) ? value : DBNull.Value;
    }

    public sealed class PnPRelationshipType(string name, params string[] roleNames)
    {
        private readonly List<PnPRelationship> instances = [];

        public string Name { get; } = name;

        public List<PnPRoleType> RoleTypes { get; } = [.. roleNames.Select(role => new PnPRoleType(role))];

        /// <summary>Set-up: relates the rows, one per role in order.</summary>
        public void Relate(params int[] rowIds) =>
            instances.Add(new PnPRelationship(RoleTypes.Zip(rowIds, (role, row) => (role.Name, row))
                .ToDictionary(pair => pair.Name, pair => pair.row)));

        public PnPRelationship[] Select() => [.. instances];
    }

    public sealed record PnPRoleType(string Name);

    public sealed class PnPRelationship(Dictionary<string, int> rowIdsByRole)
    {
        public int this[string roleName] => rowIdsByRole[roleName];
    }
}
