/*
 * Adds a "DalbeFen.de" ribbon tab, created on first use, and gives each panel id one panel of
 * large buttons built from ribbon entries. Ensure finds or creates the tab and skips panels
 * already present. Knopf builds each button, and Bild supplies its images: an embedded PNG, or
 * else a gray outline drawn from the entry's path markup. Every button shares the single Befehl
 * handler, which sends the button's command string to the active drawing.
 */
using System.IO;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Autodesk.Windows;
using Application = Autodesk.AutoCAD.ApplicationServices.Core.Application;

namespace DalbeFen.QuickFind.Bootstrap;

/// <summary>
/// Der Reiter DalbeFen.de im Ribbon, mit einem Bereich je Zusatzmodul und einer Schaltfläche
/// je Eintrag. Ein zweiter Aufruf fügt nichts doppelt hinzu.
/// </summary>
internal static class DalbeFendeRibbon
{
    private const string TabId = "DALBEFENDE_TAB";
    private const string TabTitle = "DalbeFen.de";

    public static void Ensure(string panelId, string title, IEnumerable<RibbonEntry> entries)
    {
        var ribbon = ComponentManager.Ribbon;
        // With no ribbon yet, nothing is added and the call just returns.
        if (ribbon is null)
        {
            return;
        }

        var tab = ribbon.FindTab(TabId);
        if (tab is null)
        {
            tab = new RibbonTab { Id = TabId, Title = TabTitle };
            ribbon.Tabs.Add(tab);
        }

        // Matching on the panel id keeps repeated calls from adding a duplicate panel; entries
        // passed on a later call for an existing id are ignored, even if they differ.
        if (tab.Panels.Any(panel => panel.Source.Id == panelId))
        {
            return;
        }

        var source = new RibbonPanelSource { Id = panelId, Title = title };
        foreach (var entry in entries)
        {
            source.Items.Add(Knopf(entry));
        }

        tab.Panels.Add(new RibbonPanel { Source = source });
    }

    private static RibbonButton Knopf(RibbonEntry entry)
    {
        var knopf = new RibbonButton
        {
            Text = entry.Text,
            ShowText = true,
            ShowImage = true,
            KeyTip = entry.KeyTip,
            ToolTip = entry.ToolTip,
            Size = RibbonItemSize.Large,
            CommandParameter = entry.Command,
            CommandHandler = Befehl.Instance,
        };

        try
        {
            Bebildern(knopf, entry);
        }
        catch (Exception)
        {
            // Without its images the button still runs its command.
        }

        return knopf;
    }

    private static void Bebildern(RibbonButton knopf, RibbonEntry entry)
    {
        knopf.Image = Bild(entry.SmallImage, entry.Icon);
        knopf.LargeImage = Bild(entry.LargeImage, entry.Icon);
    }

    /// <summary>
    /// The PNG embedded under the entry's image name; the icon path where the entry names none.
    /// </summary>
    private static ImageSource Bild(string? name, string icon)
    {
        using Stream? stream = name is null ? null : typeof(DalbeFendeRibbon).Assembly.GetManifestResourceStream(name);
        ImageSource bild;
        if (stream is null)
        {
            // Reached when the entry names no image or no resource has that name: a gray stroke
            // two units wide with no fill.
            bild = new DrawingImage(new GeometryDrawing(null, new Pen(Brushes.Gray, 2), Geometry.Parse(icon)));
        }
        else
        {
            var bitmap = new BitmapImage();
            bitmap.BeginInit();
            // OnLoad reads the whole stream during EndInit, so the bitmap stays usable after the
            // using block disposes the stream.
            bitmap.CacheOption = BitmapCacheOption.OnLoad;
            bitmap.StreamSource = stream;
            bitmap.EndInit();
            bild = bitmap;
        }

        // A frozen image is read-only and can be shared between the buttons and across threads.
        bild.Freeze();
        return bild;
    }

    /// <summary>Runs the clicked button's command in the active drawing.</summary>
    private sealed class Befehl : ICommand
    {
        public static readonly Befehl Instance = new();

        public event EventHandler? CanExecuteChanged
        {
            // CanExecute is always true, so there is never a change to report and subscribers are
            // simply dropped.
            add { }
            remove { }
        }

        public bool CanExecute(object? parameter) => true;

        /// <summary>The ribbon hands in the clicked button.</summary>
        public void Execute(object? parameter)
        {
            if (parameter is RibbonButton { CommandParameter: string befehl })
            {
                // The trailing space ends the command as Enter would; with no active document
                // nothing is sent.
                Application.DocumentManager.MdiActiveDocument?.SendStringToExecute(befehl + " ", true, false, true);
            }
        }
    }
}
