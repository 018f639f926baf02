using System.IO;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.Customization;
using Autodesk.AutoCAD.DatabaseServices;
using DalbeFen.QuickFind.Core;

namespace DalbeFen.QuickFind.Bootstrap;

/// <summary>
/// Sorgt dafür, dass das Tastenkürzel der Palette im Host wirken kann: Die Anpassungsdatei mit
/// dem Makro MM_QUICKFIND, die CuixShortcuts liest und schreibt, wird neben dem Bootstrap
/// angelegt, wenn keine gefunden wird, und in die Menüs des Hosts geladen.
/// </summary>
internal static class ShortcutRegistration
{
    private const string CuixFileName = "DalbeFen.QuickFind.cuix";
    private const string MenuGroupName = "DALBEFEN_QUICKFIND";
    private const string MacroId = "MM_QUICKFIND";

    public static void Ensure(Document document)
    {
        var datei = Finden() ?? Anlegen();
        // The menugroup check runs in the host, so a file that is already loaded is not loaded
        // a second time.
        document.SendStringToExecute(
            $"(if (not (menugroup \"{MenuGroupName}\")) (command \"_.CUILOAD\" \"{datei.Replace('\\', '/')}\")) ",
            false, false, false);
    }

    private static string? Finden()
    {
        try
        {
            return HostApplicationServices.Current.FindFile(CuixFileName, null, FindFileHint.Default);
        }
        catch (Exception)
        {
            // Not on the support path; the copy beside the bootstrap is looked for next.
        }

        var daneben = Daneben();
        return File.Exists(daneben) ? daneben : null;
    }

    private static string Anlegen()
    {
        var texte = Starttexte.Aktuell;
        var sektion = new CustomizationSection { MenuGroupName = MenuGroupName };
        _ = new MenuMacro(new MacroGroup("DalbeFen", sektion.MenuGroup),
            texte.KnopfSuchen, "^C^C" + texte.BefehlName + " ", MacroId);
        var datei = Daneben();
        sektion.SaveAs(datei);
        return datei;
    }

    private static string Daneben() =>
        Path.Combine(Path.GetDirectoryName(typeof(ShortcutRegistration).Assembly.Location) ?? string.Empty, CuixFileName);
}
