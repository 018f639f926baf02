/*
 * Keeps the palette command's keyboard shortcut in step with the CUIX file that holds it. Every
 * lookup starts from Kandidaten, which gathers the existing CUIX paths in a fixed order of
 * preference. Lesen fills the cached Current list from the first file that opens. Replace writes
 * the key into every writable candidate, reloads the menus once at least one write succeeded, and
 * then reads again so Current reflects the saved state. Ask only shows the host's key dialog and
 * returns the chosen key; it writes nothing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.Customization;
using Autodesk.AutoCAD.DatabaseServices;
using DalbeFen.QuickFind.Core;

namespace DalbeFen.QuickFind.Plant;

/// <summary>
/// Reads and replaces the keyboard shortcut of the palette command in the product's CUIX file. A
/// change is saved through <see cref="CustomizationSection.Save()"/> and followed by a menu reload.
/// </summary>
internal sealed partial class CuixShortcuts : IKeyboardShortcuts
{
    private const string CuixFileName = "DalbeFen.QuickFind.cuix";
    private const string BootstrapAssemblyName = "DalbeFen.QuickFind";
    /// <summary>
    /// Accelerators count as the palette's own only when their MacroID matches this value, compared
    /// without regard to case.
    /// </summary>
    private const string MacroId = "MM_QUICKFIND";

    /// <summary>
    /// Stays empty until Lesen finds a readable CUIX, and again when none can be opened.
    /// </summary>
    private IReadOnlyList<string> current = Array.Empty<string>();

    public CuixShortcuts()
    {
        Lesen();
    }

    public IReadOnlyList<string> Current => current;

    /// <summary>
    /// Returns null on success and otherwise a message text; the CUIX file name itself stands as
    /// the message when no file was found or no write succeeded without an exception.
    /// </summary>
    public string? Replace(string kuerzel)
    {
        // An empty key is returned unchanged and nothing is written.
        if (string.IsNullOrWhiteSpace(kuerzel))
        {
            return kuerzel;
        }

        var kandidaten = Kandidaten().ToArray();
        if (kandidaten.Length == 0)
        {
            return CuixFileName;
        }

        string? fehler = null;
        var geschrieben = false;

        // All candidates are written rather than only the first, so each copy that AutoCAD may
        // load carries the same key; only the last exception message is kept.
        foreach (var kandidat in kandidaten)
        {
            try
            {
                if (Schreiben(kandidat, kuerzel))
                {
                    geschrieben = true;
                }
            }
            catch (Exception exception)
            {
                fehler = exception.GetBaseException().Message;
            }
        }

        // Without a saved candidate there is nothing to reload, and the failure is reported.
        if (!geschrieben)
        {
            return fehler ?? CuixFileName;
        }

        try
        {
            Application.ReloadAllMenus();
        }
        catch (Exception exception)
        {
            return exception.GetBaseException().Message;
        }

        // Reads again after the reload, so Current shows what was actually saved.
        Lesen();
        return null;
    }

    public string? Ask()
    {
        try
        {
            // The key dialog is reached through reflection on the AcCustomize assembly, so a
            // missing type or method gives null instead of a failure.
            var plattform = System.Reflection.Assembly.Load("AcCustomize");
            var dialog = plattform.GetType("Autodesk.AutoCAD.Customization.KeysDialog");
            if (dialog is null)
            {
                return null;
            }

            // The dialog is given true, the palette view's title and the first current key, or an
            // empty string when there is none.
            var instanz = Activator.CreateInstance(dialog, true, Sprachwahl.Texte.PalettenAnsicht,
                                                   current.FirstOrDefault() ?? string.Empty);
            if (instanz is null)
            {
                return null;
            }

            var anwendung = typeof(Autodesk.AutoCAD.ApplicationServices.Application);
            var zeigen = anwendung.GetMethods(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static)
                .FirstOrDefault(x => x.Name == "ShowModalDialog" && x.GetParameters().Length == 1);
            if (zeigen is null)
            {
                return null;
            }

            var antwort = zeigen.Invoke(null, new object[] { instanz });
            // Anything other than an OK result, compared without case, counts as a cancel and
            // yields null.
            if (!string.Equals(antwort?.ToString(), "OK", StringComparison.OrdinalIgnoreCase))
            {
                return null;
            }

            var key = dialog.GetProperty("Key",
                        System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance
                        | System.Reflection.BindingFlags.NonPublic)?.GetValue(instanz) as string;

            return string.IsNullOrEmpty(key) ? null : key;
        }
        catch (Exception)
        {
            // A missing or failing dialog must not turn the palette's editor button into a crash.
            return null;
        }
    }

    private void Lesen()
    {
        foreach (var datei in Kandidaten())
        {
            try
            {
                var sektion = new CustomizationSection(datei);
                current = Eigene(sektion.MenuGroup)
                    .Select(x => x.AcceleratorShortcutKey)
                    .Where(x => !string.IsNullOrWhiteSpace(x))
                    .ToArray();
                // The first file that opens wins; later candidates are not read.
                return;
            }
            catch (Exception)
            {
                // A CUIX that cannot be opened is skipped; the next candidate is tried.
            }
        }

        current = Array.Empty<string>();
    }

    private static bool Schreiben(string datei, string kuerzel)
    {
        var sektion = new CustomizationSection(datei);
        // A read-only file is skipped without an error; Replace reports it only when no other
        // candidate was written.
        if (sektion.ReadOnly)
        {
            return false;
        }

        var gruppe = sektion.MenuGroup;
        var alt = Eigene(gruppe).ToArray();
        // Example: exactly one own accelerator already holding "ctrl+q" and the request "CTRL+Q"
        // counts as written, with no save and no change.
        if (alt.Length == 1 && string.Equals(alt[0].AcceleratorShortcutKey, kuerzel, StringComparison.OrdinalIgnoreCase))
        {
            return true;
        }

        // Without the macro the accelerator would have nothing to call.
        var makro = Makro(gruppe);
        if (makro is null)
        {
            return false;
        }

        // Every earlier own accelerator is removed, so at most the new one remains bound to the
        // macro.
        foreach (var fruehere in alt)
        {
            gruppe.Accelerators.Remove(fruehere);
        }

        // The record is added only if the group does not already hold it.
        var neu = new MenuAccelerator(makro, kuerzel, gruppe);
        if (!Enthalten(gruppe, neu))
        {
            gruppe.Accelerators.Add(neu);
        }

        sektion.Save();
        return true;
    }

    /// <summary>
    /// Compares by reference, so it finds only this same instance, not an equal record.
    /// </summary>
    private static bool Enthalten(MenuGroup gruppe, MenuAccelerator kuerzel)
    {
        foreach (var vorhanden in gruppe.Accelerators)
        {
            if (ReferenceEquals(vorhanden, kuerzel))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Lazy; the group's accelerator collection is read while the caller enumerates.
    /// </summary>
    private static IEnumerable<MenuAccelerator> Eigene(MenuGroup gruppe)
    {
        foreach (MenuAccelerator kuerzel in gruppe.Accelerators)
        {
            if (string.Equals(kuerzel.MacroID, MacroId, StringComparison.OrdinalIgnoreCase))
            {
                yield return kuerzel;
            }
        }
    }

    /// <summary>
    /// The order sets priority for Lesen. The support-path hit comes first, then, for each loaded
    /// bootstrap assembly, the current language's resource folder, the German default folder, the
    /// assembly folder and the sibling Windows folder.
    /// </summary>
    private static IEnumerable<string> Kandidaten()
    {
        var liste = new List<string>();

        try
        {
            // This path is added without an existence check.
            var gefunden = HostApplicationServices.Current.FindFile(CuixFileName, null, FindFileHint.Default);
            if (!string.IsNullOrWhiteSpace(gefunden))
            {
                liste.Add(Path.GetFullPath(gefunden));
            }
        }
        catch (Exception)
        {
            // An unlocatable support path must not throw into palette code.
        }

        foreach (var geladen in AppDomain.CurrentDomain.GetAssemblies())
        {
            if (!string.Equals(geladen.GetName().Name, BootstrapAssemblyName, StringComparison.OrdinalIgnoreCase))
            {
                continue;
            }

            string? datei;
            try
            {
                datei = geladen.Location;
            }
            catch (Exception)
            {
                continue;
            }

            if (string.IsNullOrEmpty(datei))
            {
                continue;
            }

            var basis = Path.GetDirectoryName(datei);
            var aktuelle = Sprachermittlung.Kultur(Sprachwahl.Aktuelle);
            var standard = Sprachermittlung.Kultur(Sprache.De);
            var ziele = new[]
            {
                Path.Combine(basis, "..", "Resources", aktuelle, CuixFileName),
                Path.Combine(basis, "..", "Resources", standard, CuixFileName),
                Path.Combine(basis, CuixFileName),
                Path.Combine(basis, "..", "Windows", CuixFileName),
            };

            foreach (var ziel in ziele)
            {
                if (File.Exists(ziel))
                {
                    var vollstaendig = Path.GetFullPath(ziel);
                    // Paths are compared in full form and without case, so when the current
                    // language is German its folder and the default folder give a single entry.
                    if (!liste.Contains(vollstaendig, StringComparer.OrdinalIgnoreCase))
                    {
                        liste.Add(vollstaendig);
                    }
                }
            }
        }

        return liste;
    }
}
