namespace DalbeFen.QuickFind.Core;

/// <summary>
/// Verbindbarer Fehler entlang der Navigationskette (ausbleibende Treffer,
/// gesperrte Dokumente, fehlende Klassendefinition). Ein Client fängt genau
/// diese Art, um den Nutzer verständlich aufzufangen – nicht alles darunter.
/// </summary>
public sealed class NavigationException : Exception
{
    /// <summary>
    /// Both constructors only pass through to Exception, so clients can catch this one type.
    /// </summary>
    public NavigationException(string message) : base(message)
    {
    }

    /// <summary>
    /// The underlying failure stays available as InnerException.
    /// </summary>
    public NavigationException(string message, Exception innerException)
        : base(message, innerException)
    {
    }
}
