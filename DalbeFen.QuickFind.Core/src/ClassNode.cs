namespace DalbeFen.QuickFind.Core;

/// <summary>
/// Eine Klasse des Klassenbaums, angezeigt als Knoten im Auswahlbaum.
/// </summary>
public sealed record ClassNode(
    string ClassName,
    string DisplayName,
    ProjectPartKind Part,
    IReadOnlyList<ClassNode> Children);
