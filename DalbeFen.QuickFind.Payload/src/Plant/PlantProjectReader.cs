/*
 * Reads the objects of the open Plant 3D project from the PnP database of each project part and
 * returns them as searchable objects together with a class tree. For each part it first loads the
 * drawings, the drawing links and the table hierarchy. It then reads the concrete, indexable
 * tables with the most derived ones first. A shared set of PnPID values lets the first table that
 * yields a row claim it, so later tables skip that row. Classes that produced objects are
 * collected through TableContext and then climbed up to their bases to form the tree. Failures of
 * the database API are caught per table, row or value and only shrink the result.
 */
using System.Globalization;
using Autodesk.ProcessPower.DataLinks;
using Autodesk.ProcessPower.DataObjects;
using Autodesk.ProcessPower.PlantInstance;
using Autodesk.ProcessPower.ProjectManager;
using DalbeFen.QuickFind.Core;

namespace DalbeFen.QuickFind.Plant;

/// <summary>
/// Liest die Objekte des geoeffneten Plant-3D-Projekts aus der PnP-Datenbank.
/// </summary>
public sealed class PlantProjectReader : IPlantProjectReader
{
    /// <summary>
    /// The row key of every PnP table; it identifies objects, drawings and the rows named in links
    /// and relationships.
    /// </summary>
    private const string RowIdColumn = "PnPID";
    private const string ClassNameColumn = "PnPClassName";
    private const string DrawingsTable = "PnPDrawings";
    private const string DataLinksTable = "PnPDataLinks";

    /// <summary>
    /// Read on each access, so a change of language takes effect on the next Read.
    /// </summary>
    private static string ClassFieldName => Sprachwahl.Texte.SuchfeldKlasse;

    public bool IsProjectOpen => PlantApplication.CurrentProject is not null;

    public ProjectContents Read()
    {
        PlantProject? project = PlantApplication.CurrentProject;

        // Without an open project the empty result is returned instead of null.
        if (project is null)
        {
            return ProjectContents.Empty;
        }

        // Both lists are shared by all project parts, so the result holds the objects and tree
        // roots of every part side by side.
        List<PlantObject> objects = [];
        List<ClassNode> classTree = [];

        foreach (Project projectBase in project.ProjectParts)
        {
            // The type pattern filters out null entries; any other element is already a Project.
            if (projectBase is Project projectPart)
            {
                ReadProjectPart(projectPart, objects, classTree);
            }
        }

        return new ProjectContents(objects, classTree);
    }

    private static void ReadProjectPart(
        Project projectPart,
        List<PlantObject> objects,
        List<ClassNode> classTree)
    {
        DataLinksManager? dataLinks = projectPart.DataLinksManager;

        // A part without a data links manager contributes neither objects nor classes.
        if (dataLinks is null)
        {
            return;
        }

        ProjectPartKind kind = ProjectParts.FromPartName(projectPart.PartName);
        PnPDatabase database = dataLinks.GetPnPDatabase();
        // Drawings are read first because their ids limit which drawing links are kept.
        Dictionary<int, DrawingInfo> drawings = ReadDrawings(database);
        DrawingLinks links = ReadDrawingLinks(database, drawings.Keys);
        Dictionary<string, string> baseTables = ReadClassHierarchy(database);
        HashSet<string> classesWithObjects = new(StringComparer.OrdinalIgnoreCase);
        // Row ids are only unique within one part's database, so this set starts empty for each
        // part.
        HashSet<long> seenRowIds = [];

        // Because of this order, a row that a subclass table returns is claimed there with its
        // specific class, and the base table skips it later.
        foreach (PnPTable table in OrderMostDerivedFirst(database, dataLinks, baseTables))
        {
            ReadTable(
                new TableContext(projectPart, kind, table, classesWithObjects),
                drawings,
                links,
                seenRowIds,
                objects);
        }

        classTree.AddRange(BuildClassTree(projectPart, kind, baseTables, classesWithObjects));
    }

    /// <summary>
    /// Haengt jede Basisklasse ein, zu der ein Objekt oder eine Unterklasse
    /// gehoert, unabhaengig davon, ob derzeit selbst Objekte vorhanden sind.
    /// Die Hierarchie definiert die PnP-Datenbank.
    /// </summary>
    private static List<ClassNode> BuildClassTree(
        Project projectPart,
        ProjectPartKind kind,
        Dictionary<string, string> baseTables,
        HashSet<string> classesWithObjects)
    {
        // Each class that has objects is walked up to its bases. The walk stops at a class that is
        // not indexable, at a root without a base, or at a class already added. The last case ends
        // cycles and avoids walking a shared ancestry twice. Example: Pump to Equipment to a root;
        // if Equipment was added earlier through another class, the walk for Pump stops there.
        HashSet<string> representedClasses = new(StringComparer.OrdinalIgnoreCase);

        foreach (string className in classesWithObjects)
        {
            string? current = className;

            while (current is not null
                && TablePolicy.IsIndexable(current)
                && representedClasses.Add(current))
            {
                current = baseTables.TryGetValue(current, out string? parent) ? parent : null;
            }
        }

        Dictionary<string, List<string>> childrenOf =
            new(StringComparer.OrdinalIgnoreCase);
        List<string> roots = [];

        foreach (string className in representedClasses)
        {
            // A class becomes a root when it has no base or when its base was not represented.
            // That happens, for example, when the base is not indexable, so the tree then starts
            // below it.
            if (baseTables.TryGetValue(className, out string? parent)
                && representedClasses.Contains(parent))
            {
                if (!childrenOf.TryGetValue(parent, out List<string>? children))
                {
                    children = [];
                    childrenOf[parent] = children;
                }

                children.Add(className);
            }
            else
            {
                roots.Add(className);
            }
        }

        // Builds each node with its subtree recursively. Siblings are sorted by display name in
        // the current culture, the same way the roots are sorted.
        ClassNode BuildNode(string className)
        {
            IReadOnlyList<ClassNode> children = childrenOf.TryGetValue(className, out List<string>? derived)
                ? derived.Select(BuildNode)
                    .OrderBy(node => node.DisplayName, StringComparer.CurrentCulture)
                    .ToList()
                : [];

            return new ClassNode(
                className,
                ResolveClassDisplayName(projectPart, className),
                kind,
                children);
        }

        return roots.Select(BuildNode)
            .OrderBy(node => node.DisplayName, StringComparer.CurrentCulture)
            .ToList();
    }

    /// <summary>
    /// Die vollstaendige Tabellen-Hierarchie der Datenbank, Kind-Tabelle jeweils
    /// auf ihre BaseTableName abgebildet. Wurzeln fehlen im Ergebnis.
    /// </summary>
    private static Dictionary<string, string> ReadClassHierarchy(PnPDatabase database)
    {
        // Names are compared case-insensitively. A second table whose name differs only in case
        // overwrites the first entry.
        Dictionary<string, string> map = new(StringComparer.OrdinalIgnoreCase);

        foreach (PnPTable table in database.Tables)
        {
            // A table whose name properties throw is left out, so its classes later look like
            // roots.
            try
            {
                if (!string.IsNullOrEmpty(table.Name) && !string.IsNullOrEmpty(table.BaseTableName))
                {
                    map[table.Name] = table.BaseTableName;
                }
            }
            catch (Exception)
            {
                continue;
            }
        }

        return map;
    }

    private static IEnumerable<PnPTable> OrderMostDerivedFirst(
        PnPDatabase database,
        DataLinksManager dataLinks,
        Dictionary<string, string> baseTables)
    {
        List<PnPTable> tables = [];

        foreach (PnPTable table in database.Tables)
        {
            // Abstract, non-indexable and system tables are never read, so their rows only appear
            // through concrete tables.
            if (table.IsAbstract
                || !TablePolicy.IsIndexable(table.Name)
                || IsSystemTable(dataLinks, table))
            {
                continue;
            }

            tables.Add(table);
        }

        // OrderBy is stable, so tables keep their database order inside each group; leaf tables
        // are moved ahead of tables that have subclasses, and among those a table with more base
        // tables comes first, so an intermediate class is read before its own base.
        return tables.OrderBy(table => table.HasDerivedTables ? 1 : 0)
            .ThenByDescending(table => table.HasDerivedTables ? CountBaseTables(table.Name, baseTables) : 0);
    }

    private static int CountBaseTables(string className, Dictionary<string, string> baseTables)
    {
        // The walk stops at a class already passed, which ends any cycle in the hierarchy.
        HashSet<string> passed = new(StringComparer.OrdinalIgnoreCase);
        while (baseTables.TryGetValue(className, out string? parent) && passed.Add(className))
        {
            className = parent;
        }

        return passed.Count;
    }

    private static bool IsSystemTable(DataLinksManager dataLinks, PnPTable table)
    {
        // If the check fails, the table counts as a non-system table and is still read.
        try
        {
            return dataLinks.IsSystemTable(table.Name);
        }
        catch (Exception)
        {
            return false;
        }
    }

    private static void ReadTable(
        TableContext context,
        Dictionary<int, DrawingInfo> drawings,
        DrawingLinks links,
        HashSet<long> seenRowIds,
        List<PlantObject> objects)
    {
        PnPRow[] rows;
        List<SearchableColumn> columns;

        try
        {
            rows = context.Table.Select();

            // An empty table returns before its columns are collected, which saves the
            // display-name lookups.
            if (rows.Length == 0)
            {
                return;
            }

            columns = CollectSearchableColumns(context.ProjectPart, context.Table);
        }
        catch (Exception)
        {
            // Any failure in selecting rows or collecting columns drops only this table.
            return;
        }

        if (columns.Count == 0)
        {
            return;
        }

        foreach (PnPRow row in rows)
        {
            PlantObject? plantObject = BuildObject(context, row, columns, drawings, links, seenRowIds);

            if (plantObject is not null)
            {
                objects.Add(plantObject);
            }
        }
    }

    /// <summary>
    /// Baut eine Suchobjekt-Zeile. Das Suchfeld Klasse wird nach Lokalisierung
    /// hier vorangestellt, nicht an der urspruenglichen Autodesk-Spaltenposition.
    /// </summary>
    private static PlantObject? BuildObject(
        TableContext context,
        PnPRow row,
        List<SearchableColumn> columns,
        Dictionary<int, DrawingInfo> drawings,
        DrawingLinks links,
        HashSet<long> seenRowIds)
    {
        // The id is claimed before the fields are checked. A row that yields no fields therefore
        // still blocks the same id in later base tables.
        if (!TryGetRowId(row, out long rowId) || !seenRowIds.Add(rowId))
        {
            return null;
        }

        List<SearchableField> fields = [];
        string? primary = null;
        string? description = null;
        string? size = null;
        // For name, description and size, the lowest non-negative priority among columns with a
        // value wins. Example: a column with priority 2 is read first and one with priority 0
        // later; the later value replaces the earlier one. Empty values are skipped, so the next
        // ranked column fills the slot.
        int primaryRank = int.MaxValue;
        int descriptionRank = int.MaxValue;
        int sizeRank = int.MaxValue;

        foreach (SearchableColumn column in columns)
        {
            string? value = FieldText.Normalize(ReadValue(row, column.Name));

            if (value is null)
            {
                continue;
            }

            fields.Add(new SearchableField(column.DisplayName, value, column.IsPrimary));

            if (column.PrimaryPriority >= 0 && column.PrimaryPriority < primaryRank)
            {
                primaryRank = column.PrimaryPriority;
                primary = value;
            }

            if (column.DescriptionPriority >= 0 && column.DescriptionPriority < descriptionRank)
            {
                descriptionRank = column.DescriptionPriority;
                description = value;
            }

            if (column.SizePriority >= 0 && column.SizePriority < sizeRank)
            {
                sizeRank = column.SizePriority;
                size = value;
            }
        }

        // A row without any searchable value produces no object, and its class is not noted for
        // the tree.
        if (fields.Count == 0)
        {
            return null;
        }

        // Without a class name in the row, the table's own name is used as the class.
        string className = FieldText.Normalize(ReadValue(row, ClassNameColumn)) ?? context.Table.Name;
        context.NoteClass(className);
        string classDisplayName = ResolveClassDisplayName(context.ProjectPart, className);
        // The class field goes to index 0 and is never marked as primary.
        fields.Insert(0, new SearchableField(ClassFieldName, classDisplayName, false));

        IReadOnlyList<DrawingInfo> resolvedDrawings = ResolveDrawings(rowId, drawings, links.DrawingsByRow);
        // Drawings are sorted, so the first one is stable. A row without drawings gets None, which
        // has an empty name and path.
        DrawingInfo drawing = resolvedDrawings.FirstOrDefault() ?? DrawingInfo.None;

        return new PlantObject(
            primary,
            classDisplayName,
            context.Kind,
            className,
            drawing.Name,
            description,
            size,
            fields,
            resolvedDrawings
                .Select(item => new DrawingReference(item.Name, item.RelativePath))
                .ToList(),
            new ObjectLocator(
                context.ProjectPart.PartName,
                drawing.Name,
                drawing.RelativePath,
                rowId,
                ResolveStandIns(rowId, links.StandInsByRow)));
    }

    /// <summary>
    /// Alle belegbaren Spalten der Klasse einschliesslich nach allen Basisklassen
    /// geerbter Felder. Die Spaltendomaene ordnet Name, Beschreibung und Groesse;
    /// audit-/system-/beziehungsbezogene Spalten bleiben unsichtbar.
    /// </summary>
    private static List<SearchableColumn> CollectSearchableColumns(
        Project projectPart,
        PnPTable table)
    {
        List<SearchableColumn> columns = [];

        // AllColumns includes inherited columns. Their order is kept, and it sets the order of the
        // fields.
        foreach (PnPColumn column in table.AllColumns)
        {
            if (!ColumnPolicy.IsSearchable(column.Name, column.IsSystem, column.ColumnType))
            {
                continue;
            }

            columns.Add(new SearchableColumn(
                column.Name,
                ResolveColumnDisplayName(projectPart, table, column.Name),
                ColumnPolicy.PrimaryPriority(column.Name),
                ColumnPolicy.DescriptionPriority(column.Name),
                ColumnPolicy.SizePriority(column.Name)));
        }

        return columns;
    }

    private static Dictionary<int, DrawingInfo> ReadDrawings(PnPDatabase database)
    {
        Dictionary<int, DrawingInfo> drawings = [];

        foreach (PnPRow row in SelectSafely(database, DrawingsTable))
        {
            if (!TryGetRowId(row, out long rowId))
            {
                continue;
            }

            // The first non-empty value of these three columns names the drawing. A drawing row
            // without any of them is left out, and links to it later resolve to nothing.
            string? name = FieldText.Normalize(ReadValue(row, "Dwg Name"))
                ?? FieldText.Normalize(ReadValue(row, "Title"))
                ?? FieldText.Normalize(ReadValue(row, "PnID"));

            if (name is null)
            {
                continue;
            }

            string path = FieldText.Normalize(ReadValue(row, "PnPRelativePath")) ?? string.Empty;
            // Drawings are keyed by int, as the link rows are, so the long row id is narrowed
            // here.
            drawings[(int)rowId] = new DrawingInfo(name, path);
        }

        return drawings;
    }

    private static DrawingLinks ReadDrawingLinks(
        PnPDatabase database,
        IEnumerable<int> drawingIds)
    {
        List<KeyValuePair<int, int>> links = [];
        HashSet<int> physicalRows = [];

        foreach (PnPRow row in SelectSafely(database, DataLinksTable))
        {
            // Only link rows with both an object row and a drawing id are used.
            if (TryGetInt(row, "RowId", out int objectRow)
                && TryGetInt(row, "DwgId", out int drawingId))
            {
                links.Add(new KeyValuePair<int, int>(objectRow, drawingId));
                physicalRows.Add(objectRow);
            }
        }

        List<IReadOnlyCollection<int>> relations = ReadRelations(database);
        Dictionary<int, HashSet<int>> standInsByRow = DrawingRelationResolver.ResolveStandIns(physicalRows, relations);

        return new DrawingLinks(
            DrawingRelationResolver.Resolve(links, standInsByRow, new HashSet<int>(drawingIds)),
            standInsByRow);
    }

    /// <summary>
    /// Liest alle Beziehungsinstanzen aller Beziehungstypen und liefert je Instanz
    /// die verknuepften Zeilennummern, sofern mindestens zwei beteiligt sind.
    /// </summary>
    private static List<IReadOnlyCollection<int>> ReadRelations(PnPDatabase database)
    {
        List<IReadOnlyCollection<int>> relations = [];
        List<PnPRelationshipType> types = [];

        // The relationship types are copied first, so a failure while enumerating them returns no
        // relations at all instead of a partial list.
        try
        {
            foreach (PnPRelationshipType type in database.RelationshipTypes)
            {
                types.Add(type);
            }
        }
        catch (Exception)
        {
            return relations;
        }

        foreach (PnPRelationshipType type in types)
        {
            List<string> roleNames = [];
            PnPRelationship[] instances;

            try
            {
                foreach (PnPRoleType role in type.RoleTypes)
                {
                    roleNames.Add(role.Name);
                }

                // A type whose roles or instances cannot be read is skipped, and the other types
                // continue.
                instances = type.Select();
            }
            catch (Exception)
            {
                continue;
            }

            foreach (PnPRelationship instance in instances)
            {
                List<int> participants = [];

                foreach (string roleName in roleNames)
                {
                    try
                    {
                        int rowId = instance[roleName];

                        // Missing or zero role values are ignored.
                        if (rowId > 0)
                        {
                            participants.Add(rowId);
                        }
                    }
                    catch (Exception)
                    {
                        continue;
                    }
                }

                // An instance that links fewer than two rows says nothing about a connection.
                // Example: role values 0 and 17 leave one participant, so the instance is dropped.
                if (participants.Count > 1)
                {
                    relations.Add(participants);
                }
            }
        }

        return relations;
    }

    private static PnPRow[] SelectSafely(PnPDatabase database, string tableName)
    {
        try
        {
            // A missing table or a failed select yields an empty array, so the caller simply finds
            // no rows.
            return database.Tables[tableName].Select();
        }
        catch (Exception)
        {
            return Array.Empty<PnPRow>();
        }
    }

    private static IReadOnlyList<DrawingInfo> ResolveDrawings(
        long rowId,
        Dictionary<int, DrawingInfo> drawings,
        Dictionary<int, HashSet<int>> drawingsByRow)
    {
        // The link maps use int keys, so a row id above int.MaxValue never has drawings.
        if (rowId <= int.MaxValue
            && drawingsByRow.TryGetValue((int)rowId, out HashSet<int>? drawingIds))
        {
            // Drawing ids without a known drawing are dropped. The rest are sorted
            // case-insensitively by name, then by path.
            return drawingIds
                .Select(drawingId => drawings.TryGetValue(drawingId, out DrawingInfo? drawing)
                    ? drawing
                    : null)
                .Where(drawing => drawing is not null)
                .Cast<DrawingInfo>()
                .OrderBy(drawing => drawing.Name, StringComparer.OrdinalIgnoreCase)
                .ThenBy(drawing => drawing.RelativePath, StringComparer.OrdinalIgnoreCase)
                .ToList();
        }

        return Array.Empty<DrawingInfo>();
    }

    private static IReadOnlyList<long> ResolveStandIns(
        long rowId,
        Dictionary<int, HashSet<int>> standInsByRow)
    {
        // The same int-key guard applies as in ResolveDrawings; the ids are widened back to long
        // for the locator.
        if (rowId <= int.MaxValue
            && standInsByRow.TryGetValue((int)rowId, out HashSet<int>? standIns))
        {
            return standIns.Select(id => (long)id).ToList();
        }

        return Array.Empty<long>();
    }

    private static string ResolveClassDisplayName(Project projectPart, string className)
    {
        try
        {
            // Falls back to the internal class name when the display name normalizes to null or
            // the lookup throws.
            return FieldText.Normalize(projectPart.GetClassDisplayName(className)) ?? className;
        }
        catch (Exception)
        {
            return className;
        }
    }

    private static string ResolveColumnDisplayName(
        Project projectPart,
        PnPTable table,
        string columnName)
    {
        try
        {
            // Falls back to the internal column name in the same way.
            return FieldText.Normalize(projectPart.GetColumnDisplayName(table, columnName)) ?? columnName;
        }
        catch (Exception)
        {
            return columnName;
        }
    }

    private static bool TryGetInt(PnPRow row, string column, out int value)
    {
        value = 0;

        try
        {
            object? raw = row[column];

            // Null or DBNull returns false with value 0, as does a value that cannot be converted.
            if (raw is null or DBNull)
            {
                return false;
            }

            value = Convert.ToInt32(raw, CultureInfo.InvariantCulture);
            return true;
        }
        catch (Exception)
        {
            return false;
        }
    }

    private static bool TryGetRowId(PnPRow row, out long rowId)
    {
        rowId = 0;

        try
        {
            object? raw = row[RowIdColumn];

            if (raw is null or DBNull)
            {
                return false;
            }

            // A missing, null or non-convertible PnPID makes the row unusable, and callers skip
            // it.
            rowId = Convert.ToInt64(raw);
            return true;
        }
        catch (Exception)
        {
            return false;
        }
    }

    private static string? ReadValue(PnPRow row, string columnName)
    {
        try
        {
            // Only values stored as strings come through. Any other type, and any failed lookup,
            // yields null.
            return row[columnName] as string;
        }
        catch (Exception)
        {
            return null;
        }
    }

    private sealed record DrawingInfo(string Name, string RelativePath)
    {
        /// <summary>
        /// Used when an object has no resolved drawing, so the name and path are empty strings.
        /// </summary>
        public static DrawingInfo None { get; } = new(string.Empty, string.Empty);
    }

    private sealed record DrawingLinks(
        Dictionary<int, HashSet<int>> DrawingsByRow,
        Dictionary<int, HashSet<int>> StandInsByRow);

    private sealed record SearchableColumn(
        string Name,
        string DisplayName,
        int PrimaryPriority,
        int DescriptionPriority,
        int SizePriority)
    {
        /// <summary>
        /// A negative priority marks a column that is not a name candidate; otherwise its field is
        /// flagged as primary.
        /// </summary>
        public bool IsPrimary => PrimaryPriority >= 0;
    }

    /// <summary>
    /// ClassesWithObjects is the same set for all tables of one project part, and BuildClassTree
    /// reads it afterwards.
    /// </summary>
    private sealed record TableContext(
        Project ProjectPart,
        ProjectPartKind Kind,
        PnPTable Table,
        HashSet<string> ClassesWithObjects)
    {
        public void NoteClass(string className)
        {
            ClassesWithObjects.Add(className);
        }
    }
}
