using System;
using System.Windows;
using System.Windows.Media;
using DalbeFen.QuickFind.Core;
using Application = Autodesk.AutoCAD.ApplicationServices.Core.Application;

namespace DalbeFen.QuickFind.Ui;

/// <summary>
/// Reads the AutoCAD colour theme system variable and applies a matching brush set, because the palette
/// is a WPF surface and is not styled by the host.
/// </summary>
internal static class PaletteTheme
{
    public const string ColorThemeVariable = "COLORTHEME";

    public static void Apply(ResourceDictionary resources)
    {
        Apply(resources, IsDark());
    }

    /// <summary>
    /// Applies the brush set for an explicitly given theme.
    /// </summary>
    public static void Apply(ResourceDictionary resources, bool dunkel)
    {
        if (resources is null)
        {
            throw new ArgumentNullException(nameof(resources));
        }

        foreach (var (key, r, g, b) in Farbsatz.Fuer(dunkel))
        {
            var brush = new SolidColorBrush(Color.FromRgb(r, g, b));
            // A frozen brush cannot be modified later. Each call replaces the previous entries by
            // key instead of changing existing brushes.
            brush.Freeze();
            resources[key] = brush;
        }
    }

    /// <summary>
    /// Falls back to the dark palette when the theme cannot be read.
    /// </summary>
    private static bool IsDark()
    {
        try
        {
            // A COLORTHEME value of 0 counts as dark and any other number as light.
            return Convert.ToInt32(Application.GetSystemVariable(ColorThemeVariable)) == 0;
        }
        catch (Exception)
        {
            // A missing or non-numeric value ends here and is treated as dark.
            return true;
        }
    }
}
