/*
 * Stores three palette settings as string properties in one subsection of the current AutoCAD user
 * profile, opening the profile again on every get and set. Reads give null when the subsection or
 * value is missing, empty or not a string, or when any exception occurs. Writes create the
 * subsection on demand and discard failures, and a null value is written as an empty string, which
 * later reads back as null.
 */
using Autodesk.AutoCAD.ApplicationServices;
using DalbeFen.QuickFind.Core;

namespace DalbeFen.QuickFind.Plant;

/// <summary>
/// Palette-Settings im AutoCAD-Profil. Persistenz ist absichtlich nicht in der DWG.
/// </summary>
public sealed class ProfilePaletteSettings : IPaletteSettings
{
    private const string SectionName = "QuickFind";
    private const string ZoomScaleProperty = "ZoomScale";
    private const string ClassFilterProperty = "ClassFilter";
    private const string ShortcutProperty = "Tastenkuerzel";

    public double? ZoomScale
    {
        get
        {
            var raw = Read(ZoomScaleProperty);
            // Parsing with the invariant culture means a stored "1.5" gives 1.5 under any locale;
            // text that does not parse yields null.
            return raw is not null
                && double.TryParse(raw, System.Globalization.NumberStyles.Float,
                    System.Globalization.CultureInfo.InvariantCulture, out var value)
                    ? value
                    : null;
        }
        // The invariant culture here matches the getter so the value round-trips.
        set => Write(ZoomScaleProperty,
            value?.ToString(System.Globalization.CultureInfo.InvariantCulture) ?? string.Empty);
    }

    public string? ClassFilter
    {
        get => Read(ClassFilterProperty);
        set => Write(ClassFilterProperty, value ?? string.Empty);
    }

    public string? Shortcut
    {
        get => Read(ShortcutProperty);
        set => Write(ShortcutProperty, value ?? string.Empty);
    }

    private static string? Read(string propertyName)
    {
        try
        {
            using var section = Application.UserConfigurationManager.OpenCurrentProfile();
            if (!section.ContainsSubsection(SectionName))
            {
                return null;
            }

            using var sub = section.OpenSubsection(SectionName);
            // A stored value that is not a string becomes null through the as cast.
            var value = sub.ReadProperty(propertyName, string.Empty) as string;
            return value is { Length: > 0 } ? value : null;
        }
        catch (Exception)
        {
            return null;
        }
    }

    private static void Write(string propertyName, string value)
    {
        try
        {
            using var section = Application.UserConfigurationManager.OpenCurrentProfile();
            // The first write creates the subsection.
            using var sub = section.ContainsSubsection(SectionName)
                ? section.OpenSubsection(SectionName)
                : section.CreateSubsection(SectionName);
            sub.WriteProperty(propertyName, value);
        }
        catch (Exception)
        {
        }
    }
}
