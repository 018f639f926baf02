namespace DalbeFen.QuickFind.Core;

/// <summary>
/// Ein Verweis auf eine Zeichnung im Projekt, nicht auf ihren Inhalt.
/// </summary>
public sealed record DrawingReference(string Name, string RelativePath);
