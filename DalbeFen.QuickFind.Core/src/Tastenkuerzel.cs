namespace DalbeFen.QuickFind.Core;

/// <summary>
/// Tastenkuerzel als einheitliche Zeichenkette nach dem Schema der Plugins.
/// </summary>
public static class Tastenkuerzel
{
    /// <summary>Praefix, den alle Kuerzel der Plugins tragen.</summary>
    private const string Praefix = "JT_Key_";

    private const string Strg = "Ctrl";
    private const string Umschalt = "Shift";

    /// <summary>Kuerzel fuer Ctrl+F.</summary>
    public const string StrgF = "JT_Key_Ctrl+F";

    /// <summary>Kuerzel fuer Ctrl+Shift+F.</summary>
    public const string StrgUmschaltF = "JT_Key_Ctrl_Shift+F";

    /// <summary>Ob ein Kuerzel Ctrl+F ist.</summary>
    public static bool IstStrgF(string kuerzel) =>
        string.Equals(kuerzel, StrgF, StringComparison.OrdinalIgnoreCase);

    /// <summary>
    /// Das Kuerzel in lesbarer Schreibweise, mit den Tastennamen aus den Texten.
    /// </summary>
    public static string Lesbar(string kuerzel, Texte texte)
    {
        if (string.IsNullOrWhiteSpace(kuerzel))
        {
            return string.Empty;
        }

        // The prefix matches case-insensitively. Codes without it are parsed as they are.
        var ohnePraefix = kuerzel.StartsWith(Praefix, StringComparison.OrdinalIgnoreCase)
            ? kuerzel[Praefix.Length..]
            : kuerzel;

        // Only the first '+' splits, so any further '+' stays inside the key part.
        var trenner = ohnePraefix.IndexOf('+');
        // With no modifier or no key, the input is returned unchanged, prefix included.
        if (trenner <= 0 || trenner == ohnePraefix.Length - 1)
        {
            return kuerzel;
        }

        // Modifiers are separated by underscores before the first '+'. "JT_Key_Ctrl_Shift+F" gives
        // "Ctrl", "Shift" and "F", rendered as TasteStrg + TasteUmschalt + F.
        var modifizierer = ohnePraefix[..trenner].Split('_');
        var teile = modifizierer.Concat([ohnePraefix[(trenner + 1)..]])
            .Select(teil => teil.Equals(Strg, StringComparison.OrdinalIgnoreCase) ? texte.TasteStrg
                : teil.Equals(Umschalt, StringComparison.OrdinalIgnoreCase) ? texte.TasteUmschalt
                : teil);

        return string.Join(" + ", teile);
    }
}
