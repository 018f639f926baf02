/*
 * Creates the palette set and its one QuickFindControl lazily on the first Show and reuses both
 * for the rest of the session. The control is activated on each Show, either directly or through
 * the state-change handler.
 */
using System;
using System.Drawing;
using Autodesk.AutoCAD.Windows;
using DalbeFen.QuickFind.Core;

namespace DalbeFen.QuickFind.Ui;

/// <summary>
/// Holds one shared palette set per AutoCAD session.
/// </summary>
public static class QuickFindPalette
{
    /// <summary>
    /// A fixed GUID identifies the palette set to the host across sessions.
    /// </summary>
    private static readonly Guid PaletteId = new("6C2A9E14-3E5F-4B8B-9A21-0D7F4C1B58E3");

    private static PaletteSet? paletteSet;
    private static QuickFindControl? control;

    public static void Show()
    {
        // Both fields are set together, so the pair is built only once.
        if (paletteSet is null || control is null)
        {
            control = new QuickFindControl();

            paletteSet = new PaletteSet(Sprachwahl.Texte.PalettenTitel, PaletteId)
            {
                Style = PaletteSetStyles.ShowPropertiesMenu
                      | PaletteSetStyles.ShowAutoHideButton
                      | PaletteSetStyles.ShowCloseButton,
                MinimumSize = new Size(400, 280),
                DockEnabled = DockSides.Left | DockSides.Right,

                // Keeps keyboard focus in the palette after it is clicked.
                KeepFocus = true,
            };

            paletteSet.AddVisual(Sprachwahl.Texte.PalettenAnsicht, control);
            paletteSet.StateChanged += OnStateChanged;
        }

        var wasVisible = paletteSet.Visible;

        paletteSet.Visible = true;

        // When the set was hidden, activation is left to OnStateChanged on the Show state; when it
        // was already visible, Activate is called here.
        if (wasVisible)
        {
            control.Activate();
        }
    }

    private static void OnStateChanged(object sender, PaletteSetStateEventArgs e)
    {
        if (e.NewState == StateEventIndex.Show)
        {
            control?.Activate();
        }
    }
}
