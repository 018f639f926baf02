namespace DalbeFen.QuickFind.Core;

/// <summary>
/// Ein gedachtes Objekt mit allem, was für die Suche, die Trefferliste und die
/// Navigation direkt zur passenden Zeile gebraucht wird.
///
/// Jedes Feld ist durchsuchbar (<see cref="SearchableFields"/>),
/// nicht nur Tag und Klassenname.
/// </summary>
public sealed record PlantObject(
    string Tag,
    string ClassDisplayName,
    ProjectPartKind Part,
    string? ClassName,
    string? DrawingName,
    string? Description,
    string? Size,
    IReadOnlyList<SearchableField> SearchableFields,
    IReadOnlyList<DrawingReference> Drawings,
    ObjectLocator Locator)
{
    /// <summary>Übersetzter Anzeigename des Projektteils aus der Sprachwahl.</summary>
    public string PartLabel => Sprachwahl.Texte.Projektteil(Part);
}
