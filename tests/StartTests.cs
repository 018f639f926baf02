/*
 * Tests the Bootstrap assembly and the host-language lookup. Bootstrap is reached through an
 * extern alias because it declares types with the same full names as the main assembly, such as
 * Sprache. Extension.Initialize takes the language, then the host's idle run adds the ribbon
 * button and, once a drawing is open, writes and loads the shortcut customization file. The
 * command loads the embedded payload and runs its entry point. HostSprache reads the host only
 * once per session, so Anew resets it before tests that change the registry keys.
 */
extern alias Bootstrap;

using System.Reflection;
using Autodesk.AutoCAD.Customization;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.Windows;
using DalbeFen.QuickFind.Core;
using DalbeFen.QuickFind.Plant;
using Xunit;
using AcCore = Autodesk.AutoCAD.ApplicationServices.Core.Application;
using BootstrapCommands = Bootstrap::DalbeFen.QuickFind.Bootstrap.Commands;
using BootstrapSprache = Bootstrap::DalbeFen.QuickFind.Core.Sprache;
using BootstrapSprachermittlung = Bootstrap::DalbeFen.QuickFind.Core.Sprachermittlung;
using BootstrapStarttexte = Bootstrap::DalbeFen.QuickFind.Core.Starttexte;
using DalbeFendeRibbon = Bootstrap::DalbeFen.QuickFind.Bootstrap.DalbeFendeRibbon;
using Extension = Bootstrap::DalbeFen.QuickFind.Bootstrap.Extension;
using RibbonEntry = Bootstrap::DalbeFen.QuickFind.Bootstrap.RibbonEntry;

namespace DalbeFen.QuickFind.Tests;

/// <summary>The plug-in's start, its commands and the host language.</summary>
public sealed class StartTests
{
    /// <summary>
    /// A machine product key whose locale suffix the tests expect to yield Sprache.De.
    /// </summary>
    private const string German = @"Software\Autodesk\AutoCAD\R25.0\ACAD-8101:407";

    [Fact]
    public void Extension_takes_the_language_adds_the_ribbon_button_and_once_a_drawing_is_open_the_shortcut_file()
    {
        var sitzung = new Sitzung();
        HostApplicationServices.Current.MachineRegistryProductRootKey = German;
        var ribbon = ComponentManager.Ribbon = new RibbonControl();
        // The file goes next to the test binaries; it must not exist before the idle run that has
        // a drawing, and finally deletes it for later runs.
        var cuix = Path.Combine(AppContext.BaseDirectory, "DalbeFen.QuickFind.cuix");

        new Extension().Initialize();
        Assert.Equal(BootstrapSprache.De, BootstrapStarttexte.AktuelleSprache);
        // The lookup also accepts the product-key form with a 0x-prefixed locale.
        Assert.Equal(BootstrapSprache.De, BootstrapSprachermittlung.AusProduktschluessel("AutoCAD-2026:0x0407"));

        // Without a drawing the ribbon is done and the shortcut waits.
        Assert.True(AcCore.RaiseIdle());
        var button = Assert.IsType<RibbonButton>(ribbon.FindTab("DALBEFENDE_TAB")!.Panels.Single().Source.Items.Single());
        // The text Suchen shows that the button was built in German, from the language taken
        // above.
        Assert.Equal(("Suchen", "P3D_SUCHE"), (button.Text, button.CommandParameter));
        Assert.False(File.Exists(cuix));

        var document = Sitzung.Open(sitzung.P101);
        try
        {
            // With a drawing open, the idle run writes the file and sends CUILOAD for it to the
            // command line.
            Assert.False(AcCore.RaiseIdle());
            Assert.Contains($"(command \"_.CUILOAD\" \"{cuix}\")", document.Editor.SentToExecute.Single());
            Assert.Equal("MM_QUICKFIND", new CustomizationSection(cuix).MenuGroup.MacroGroups.Single().MenuMacros.Single().ElementID);

            // The button's handler sends the command followed by a space, which ends the
            // command-line input.
            button.CommandHandler!.Execute(button);
            Assert.Equal("P3D_SUCHE ", document.Editor.SentToExecute.Last());
        }
        finally
        {
            File.Delete(cuix);
        }
    }

    [Fact]
    public void Ribbon_adds_nothing_twice()
    {
        var ribbon = ComponentManager.Ribbon = new RibbonControl();
        RibbonEntry[] entries = [new("Find", "P3D_FIND", "FD", "Opens", "M0,0 L1,1")];

        // Calling Ensure twice with the same entries must find the tab, panel and button already
        // present the second time.
        DalbeFendeRibbon.Ensure("PANEL", "Find", entries);
        DalbeFendeRibbon.Ensure("PANEL", "Find", entries);

        Assert.Single(Assert.Single(Assert.Single(ribbon.Tabs).Panels).Source.Items);
    }

    [Fact]
    public void Command_loads_the_embedded_assemblies_and_runs_the_entry_point_in_the_host_language()
    {
        var sitzung = new Sitzung();
        HostApplicationServices.Current.MachineRegistryProductRootKey = German;
        var document = Sitzung.Open(sitzung.P101);

        new BootstrapCommands().RunQuickFind();

        // An empty Location marks an assembly loaded from bytes, here the payload embedded in the
        // bootstrap.
        Assert.Contains(AppDomain.CurrentDomain.GetAssemblies(),
            assembly => assembly.GetName().Name == "DalbeFen.QuickFind.Payload" && assembly.Location == string.Empty);
        // The entry point fails to open the palette in this session, and its message comes out in
        // German.
        Assert.StartsWith("\nDie Suche konnte nicht geöffnet werden: ", document.Editor.CommandLine);
    }

    [Fact]
    public void Run_without_a_drawing_does_nothing()
    {
        _ = new Sitzung();
        // Reset first, so Run would pick up the German key if it read the host at all.
        Anew();
        HostApplicationServices.Current.MachineRegistryProductRootKey = German;

        PluginEntryPoint.Run();

        // Without an open drawing, Run returns before taking the language, so English remains.
        Assert.Equal(Sprache.En, Sprachwahl.Aktuelle);
    }

    [Theory]
    [InlineData("ACAD-8101:40C", "", Sprache.Fr)]
    [InlineData("AutoCAD-2026:0x0407", "", Sprache.De)]
    [InlineData("ACAD-8101:409", "ACAD-8101:411", Sprache.Ja)]
    [InlineData("", "", Sprache.Ru)]
    public void Run_takes_the_language_from_the_product_keys_then_the_culture_folders(string machine, string user, Sprache expected)
    {
        var sitzung = new Sitzung();
        Anew();
        // Both key forms are parsed; with machine and user keys both set, the expected Japanese
        // follows the user key; with neither set, the ru-RU culture folder decides.
        HostApplicationServices.Current.MachineRegistryProductRootKey = machine;
        HostApplicationServices.Current.UserRegistryProductRootKey = user;
        // A PLNT3D folder next to the host assembly, holding ru-RU, is the culture-folder
        // fallback; finally removes it again.
        var cultures = Path.Combine(Path.GetDirectoryName(typeof(HostApplicationServices).Assembly.Location)!, "PLNT3D");
        Directory.CreateDirectory(Path.Combine(cultures, "ru-RU"));
        var document = Sitzung.Open(sitzung.P101);
        try
        {
            PluginEntryPoint.Run();
        }
        finally
        {
            Directory.Delete(cultures, true);
        }

        Assert.Equal(expected, Sprachwahl.Aktuelle);
        // The failure message with an empty detail, after a newline, is the prefix expected in the
        // chosen language.
        Assert.StartsWith("\n" + Sprachwahl.Fuer(expected).PaletteNichtGeoeffnet(string.Empty), document.Editor.CommandLine);
    }

    /// <summary>The host is read once a session; a test starts a new one.</summary>
    private static void Anew() =>
        typeof(HostSprache).GetField("uebernommen", BindingFlags.NonPublic | BindingFlags.Static)!.SetValue(null, false);
}
