namespace DalbeFen.QuickFind.Core;

/// <summary>
/// Der Text eines Datenbankfelds, wie ihn Index und Anzeige verwenden.
/// </summary>
public static class FieldText
{
    /// <summary>Trimmed text, or null when the field is blank.</summary>
    public static string? Normalize(string? value) =>
        string.IsNullOrWhiteSpace(value) ? null : value.Trim();
}
