namespace DalbeFen.QuickFind.Core;

/// <summary>
/// Welche Datenbanktabellen in den lokalen Index aufgenommen werden, und welche nicht.
/// </summary>
public static class TablePolicy
{
    /// <summary>
    /// Tabellen mit diesem Praefix gehoeren zur Infrastruktur und kommen fuer den Index
    /// nicht in Frage.
    /// </summary>
    private const string InfrastructurePrefix = "PnP";

    /// <summary>Ob eine Tabelle in den Such-Index gehoert.</summary>
    public static bool IsIndexable(string tableName)
    {
        // Null, empty or whitespace-only names are never indexable.
        if (string.IsNullOrWhiteSpace(tableName))
        {
            return false;
        }

        // The prefix check is ordinal and case-sensitive, so a table named "pnpData" or "PNPData"
        // is still indexed.
        return !tableName.StartsWith(InfrastructurePrefix, StringComparison.Ordinal);
    }
}
