namespace DalbeFen.QuickFind.Core;

/// <summary>
/// Die Tastenkürzel, wenn keine übergeben werden: kein Kürzel, keine Auswahl, und ein
/// Kürzel lässt sich nicht setzen.
/// </summary>
public sealed class NoKeyboardShortcuts : IKeyboardShortcuts
{
    public static NoKeyboardShortcuts Instance { get; } = new();

    private NoKeyboardShortcuts()
    {
    }

    public IReadOnlyList<string> Current => [];

    /// <summary>The shortcut itself is returned as the reason it could not be set.</summary>
    public string Replace(string kuerzel) => kuerzel;

    public string? Ask() => null;
}
