using System.Globalization;

namespace DalbeFen.QuickFind.Core;

/// <summary>
/// Findet heraus, welche Sprache die geöffnete Zeichnung verwendet.
/// </summary>
/// <remarks>
/// Geprüft wird die Sprachkennung am Ende des Produktschlüssels, etwa
/// <c>AutoCAD-2026:0x0409</c>. Fehlende oder unbekannte Kennungen ergeben
/// <see cref="Rueckfall"/>.
/// </remarks>
public static class Sprachermittlung
{
    /// <summary>
    /// Used for null, blank, colon-less, trailing-colon and unparseable keys, and for any LCID
    /// whose primary language is not listed in AusLcid.
    /// </summary>
    public const Sprache Rueckfall = Sprache.En;

    /// <summary>
    /// Die Kulturkennung zu einer Sprache.
    /// </summary>
    public static string Kultur(Sprache sprache) => sprache switch
    {
        Sprache.De => "de-DE",
        Sprache.Fr => "fr-FR",
        Sprache.Ru => "ru-RU",
        Sprache.Ja => "ja-JP",
        Sprache.Ko => "ko-KR",
        Sprache.ZhCn => "zh-CN",
        _ => "en-US"
    };

    /// <summary>
    /// Liest die Sprache aus einem Produktschlüssel wie <c>AutoCAD-2026:0x0409</c>.
    /// </summary>
    public static Sprache AusProduktschluessel(string produktschluessel)
    {
        // Null is caught here too, so the LastIndexOf below never sees a null string.
        if (string.IsNullOrWhiteSpace(produktschluessel)) return Rueckfall;

        // The last colon counts, so a product name with colons of its own still yields only the
        // final segment.
        var trennzeichen = produktschluessel.LastIndexOf(':');
        // A key ending in ':' would leave an empty segment; it is rejected here before parsing is
        // tried.
        if (trennzeichen < 0 || trennzeichen == produktschluessel.Length - 1) return Rueckfall;

        // HexNumber takes no "0x" prefix, so it is cut off first: "0x0409" and a bare "0409" both
        // parse as 0x409 and map to English through AusLcid.
        var kennung = produktschluessel[(trennzeichen + 1)..].Trim();
        return int.TryParse(kennung.StartsWith("0x", StringComparison.OrdinalIgnoreCase) ? kennung[2..] : kennung,
                NumberStyles.HexNumber, CultureInfo.InvariantCulture, out var lcid)
            ? AusLcid(lcid)
            : Rueckfall;
    }

    /// <summary>
    /// Ordnet eine Sprachkennung einer Sprache zu.
    /// </summary>
    public static Sprache AusLcid(int lcid)
    {
        // Chinesisch vorweg: nur China und Singapur gelten als vereinfachtes Chinesisch.
        if (lcid is 0x0804 or 0x1004) return Sprache.ZhCn;

        // The low 10 bits are the primary language, so 0x0407 and 0x0807 both give 0x07 and map to
        // German. Chinese is checked above because its primary 0x04 would not tell simplified from
        // traditional.
        return (lcid & 0x3FF) switch
        {
            0x07 => Sprache.De,
            0x09 => Sprache.En,
            0x0C => Sprache.Fr,
            0x11 => Sprache.Ja,
            0x12 => Sprache.Ko,
            0x19 => Sprache.Ru,
            _ => Rueckfall
        };
    }
}
