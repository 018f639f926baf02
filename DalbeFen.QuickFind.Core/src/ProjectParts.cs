namespace DalbeFen.QuickFind.Core;

/// <summary>
/// Kennt die vier Projektteile eines Plant-3D-Projekts samt sonstiger Ordner:
/// woraus sie hervorgehen und in welcher festen Reihenfolge sie bearbeitet werden.
///
/// Die Reihenfolge:
///   PnId (P&amp;ID) → Piping (Model) → Iso → Ortho → Misc
/// </summary>
public static class ProjectParts
{
    /// <summary>Ordnername des P&amp;ID-Projektteils.</summary>
    public const string PidPartName = "PnId";

    // Groß-/Kleinschreibung soll nichts unterscheiden, kulturabhängige Vergleiche
    // sind für diese festen Ordnernamen aber nicht gewünscht.
    private static readonly Dictionary<string, ProjectPartKind> ByPartName =
        new(StringComparer.OrdinalIgnoreCase)
        {
            [PidPartName] = ProjectPartKind.Pid,
            ["Piping"] = ProjectPartKind.Model,
            ["Iso"] = ProjectPartKind.Iso,
            ["Ortho"] = ProjectPartKind.Ortho,
            ["Misc"] = ProjectPartKind.Misc
        };

    /// <summary>Die vier Kernarten samt sonstige, in der Reihenfolge der Bearbeitung.</summary>
    public static IReadOnlyList<ProjectPartKind> InOrder { get; } =
    [
        ProjectPartKind.Pid,
        ProjectPartKind.Model,
        ProjectPartKind.Iso,
        ProjectPartKind.Ortho,
        ProjectPartKind.Misc
    ];

    /// <summary>
    /// Leitet aus dem Namen eines Ordners seine Projektteil-Art ab; Unbekanntes gilt
    /// als <see cref="ProjectPartKind.Misc"/>.
    /// </summary>
    public static ProjectPartKind FromPartName(string? partName) =>
        partName is not null && ByPartName.TryGetValue(partName, out var kind)
            ? kind
            : ProjectPartKind.Misc;
}
