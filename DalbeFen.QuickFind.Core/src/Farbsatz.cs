/*
 * Maps the four palette brush keys to red, green and blue byte values, in one list for the dark
 * scheme and one for the light. Both lists hold the same keys in the same order, so either scheme
 * can be applied entry by entry.
 */
namespace DalbeFen.QuickFind.Core;

/// <summary>
/// Die Pinselschlüssel der Palette und ihre Farben im hellen und im dunklen Farbschema.
/// </summary>
public static class Farbsatz
{
    public const string Hintergrund = "QuickFind.Hintergrund";
    public const string Vordergrund = "QuickFind.Vordergrund";
    public const string Eingabefeld = "QuickFind.Eingabefeld";
    public const string Rahmen = "QuickFind.Rahmen";

    public static IReadOnlyList<(string Key, byte R, byte G, byte B)> Fuer(bool dunkel) => dunkel
        ?
        [
            (Hintergrund, 0x3B, 0x44, 0x53),
            (Vordergrund, 0xF5, 0xF5, 0xF5),
            (Eingabefeld, 0x2A, 0x31, 0x3C),
            (Rahmen, 0x5C, 0x66, 0x75),
        ]
        :
        [
            (Hintergrund, 0xF0, 0xF0, 0xF0),
            (Vordergrund, 0x1E, 0x1E, 0x1E),
            (Eingabefeld, 0xFF, 0xFF, 0xFF),
            (Rahmen, 0xAB, 0xAD, 0xB3),
        ];
}
