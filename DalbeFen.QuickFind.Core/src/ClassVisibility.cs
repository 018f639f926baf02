namespace DalbeFen.QuickFind.Core;

/// <summary>
/// Die Standardregeln des Klassenfilters: welche Klassen eine Suche ausblendet, bis der
/// Nutzer sie einschaltet. Klassen ohne eigene Regel erben die ihrer Basisklasse.
/// </summary>
public static class ClassVisibility
{
    /// <summary>
    /// Fasteners (gaskets, bolt sets, welds) carry no tag of their own and would crowd the
    /// hit list of every 3D search.
    /// </summary>
    private static readonly Dictionary<(ProjectPartKind, string), bool> Rules =
        new(new QuickFindViewModel.ClassKeyComparer())
        {
            [(ProjectPartKind.Model, "Fasteners")] = false
        };

    /// <summary>Die Regel einer Klasse, null wenn sie keine eigene hat.</summary>
    public static bool? RuleFor(ProjectPartKind part, string className) =>
        Rules.TryGetValue((part, className), out var visible) ? visible : null;
}
