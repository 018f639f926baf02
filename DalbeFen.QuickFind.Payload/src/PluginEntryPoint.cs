using System;
using Autodesk.AutoCAD.ApplicationServices;
using DalbeFen.QuickFind.Core;
using DalbeFen.QuickFind.Plant;
using DalbeFen.QuickFind.Ui;

namespace DalbeFen.QuickFind;

/// <summary>
/// Command entry point, kept separate from the AutoCAD command registration.
/// </summary>
public static class PluginEntryPoint
{
    public static void Run()
    {
        var document = Application.DocumentManager.MdiActiveDocument;
        if (document is null)
        {
            // No drawing is open, so there is nothing to search and the command does nothing.
            return;
        }

        // The host language is settled before the palette is built, so the palette title and view
        // name are created in that language.
        HostSprache.Uebernehmen();

        try
        {
            QuickFindPalette.Show();
        }
        catch (Exception exception)
        {
            // Any failure to open the palette ends as a command-line message instead of escaping
            // the command; the innermost exception's message is shown.
            document.Editor.WriteMessage("\n" + Sprachwahl.Texte.PaletteNichtGeoeffnet(exception.GetBaseException().Message));
        }
    }
}
