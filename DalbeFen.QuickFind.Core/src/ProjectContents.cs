namespace DalbeFen.QuickFind.Core;

/// <summary>
/// Eine geparste Projektinstanz: Objekte plus Klassenliste.
/// Trennt die Reader-Schicht sauber von der Such-/Anzeige-Schicht.
/// </summary>
public sealed record ProjectContents(
    IReadOnlyList<PlantObject> Objects,
    IReadOnlyList<ClassNode> Classes)
{
    /// <summary>
    /// Created once and shared. It holds no objects and no classes.
    /// </summary>
    public static ProjectContents Empty { get; } = new([], []);
}
