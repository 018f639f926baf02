namespace DalbeFen.QuickFind.Core;

/// <summary>
/// Welche Spalten einer Tabelle durchsucht werden, und welche Spalten Tag, Beschreibung und
/// Größe eines Objekts tragen.
/// </summary>
public static class ColumnPolicy
{
    /// <summary>System and audit columns (PnPID, PnPGuid, PnPTimestamp) share this prefix.</summary>
    private const string InfrastructurePrefix = "PnP";

    /// <summary>Columns that point to other rows, such as OwnerId or LineGuid.</summary>
    private static readonly string[] RelationSuffixes = ["Id", "Guid"];

    /// <summary>Each list is ordered best first; the position is the priority.</summary>
    private static readonly string[] PrimaryColumns = ["Tag", "LineNumberTag"];
    private static readonly string[] DescriptionColumns = ["Description", "PartSizeLongDesc"];
    private static readonly string[] SizeColumns = ["Size", "NominalSize"];

    /// <summary>Ob eine Spalte durchsucht wird: nur Textspalten, die ein Nutzer lesen würde.</summary>
    public static bool IsSearchable(string name, bool isSystem, Type columnType) =>
        !isSystem
        && columnType == typeof(string)
        && !string.IsNullOrWhiteSpace(name)
        && !name.StartsWith(InfrastructurePrefix, StringComparison.Ordinal)
        && !RelationSuffixes.Any(suffix => name.EndsWith(suffix, StringComparison.Ordinal));

    public static int PrimaryPriority(string name) => Priority(PrimaryColumns, name);

    public static int DescriptionPriority(string name) => Priority(DescriptionColumns, name);

    public static int SizePriority(string name) => Priority(SizeColumns, name);

    /// <summary>-1 where the column is not in the list.</summary>
    private static int Priority(string[] columns, string name) =>
        Array.FindIndex(columns, column => string.Equals(column, name, StringComparison.OrdinalIgnoreCase));
}
