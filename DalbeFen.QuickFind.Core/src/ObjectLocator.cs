namespace DalbeFen.QuickFind.Core;

/// <summary>
/// Adressiert ein gedachtes Objekt in einer Zeichnung eines Projektteils.
/// <see cref="RowId"/> ist der Zeilenschlüssel des Objekts.
/// </summary>
public sealed record ObjectLocator(
    string ProjectPartName,
    string DrawingName,
    string DrawingRelativePath,
    long RowId,
    IReadOnlyList<long> StandInRowIds);
