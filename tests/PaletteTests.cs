/*
 * Exercises QuickFindViewModel as the palette uses it, against the fake Plant session that Sitzung
 * builds. It covers index refresh, search ranking and scopes, the class filter, zoom levels,
 * jumping and highlighting, shortcut changes and the status line. Constructing a Sitzung, even
 * when the instance is discarded, prepares the session that the static Sitzung.Palette and
 * Searching helpers work on. Settings saved by one palette are checked by building a second
 * palette and reading them back.
 */
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.Customization;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.ProcessPower.PlantInstance;
using DalbeFen.QuickFind.Core;
using DalbeFen.QuickFind.Plant;
using Xunit;

namespace DalbeFen.QuickFind.Tests;

/// <summary>The palette's jobs, through the view model as the palette builds it.</summary>
public sealed class PaletteTests
{
    /// <summary>
    /// Refreshes the index before choosing scope and term, because setting SearchTerm runs the
    /// search on the index as it stands; the default scope 1 is "Project data", the whole project,
    /// per the scope order asserted below.
    /// </summary>
    private static QuickFindViewModel Searching(string term, int scope = 1)
    {
        var palette = Sitzung.Palette();
        palette.RefreshIndex();
        palette.SelectedScope = palette.Scopes[scope];
        palette.SearchTerm = term;
        return palette;
    }

    /// <summary>
    /// Tags of the hits in their ranked order, so whole result lists can be compared at once.
    /// </summary>
    private static string?[] Tags(QuickFindViewModel palette) => palette.Results.Select(hit => hit.Object.Tag).ToArray();

    [Fact]
    public void RefreshIndex_reads_every_part_with_classes_fields_drawings_and_scopes()
    {
        // A class derived from Pump makes it an intermediate class, after its base in the database.
        new Sitzung().PnIdTables.AddTable("CentrifugalPump", "Pump");
        // Built only after the table is added, so the refreshed index sees the derived class.
        var palette = Searching("P-101");

        // The scopes are the current drawing, then the whole project, then one per project part,
        // in that order.
        Assert.Equal(["Current drawing", "Project data", "P&ID project data", "3D project data"],
            palette.Scopes.Select(scope => scope.Label));
        Assert.Equal(["P&ID", "3D"], palette.ClassSections.Select(section => section.Title));
        var pid = palette.ClassSections[0].Roots;
        Assert.Equal(["Equipment", "Line", "LineGroup"], pid.Select(node => node.DisplayName));
        // The derived table shows up as the single child of Equipment, under its display name.
        Assert.Equal("Centrifugal pump", pid[0].Children.Single().DisplayName);

        // The pump is filed once, under its most derived class, not again as Equipment.
        var pump = Assert.Single(palette.Results, hit => hit.Object.Tag == "P-101").Object;
        // ClassDisplayName gives the most derived class while ClassName stays Pump; Description
        // comes from the Beschreibung field and the drawing from the pump's own link.
        Assert.Equal(("Centrifugal pump", "Pump", "Feed pump", "DN50", "P-101.dwg"),
            (pump.ClassDisplayName, pump.ClassName, pump.Description, pump.Size, pump.DrawingName));
        // The class is itself a searchable field and comes before the row's own fields.
        Assert.Equal(["Class", "Tag", "Beschreibung", "Size"], pump.SearchableFields.Select(field => field.Name));

        // The line group has no link of its own and takes its drawing through its segment.
        var lineGroup = Assert.Single(palette.Results, hit => hit.Object.Tag == "P-101-L").Object;
        Assert.Equal("P-101.dwg", lineGroup.DrawingName);
        Assert.Single(lineGroup.Locator.StandInRowIds);
        // An empty status line means the index was read without any warning.
        Assert.Equal(string.Empty, palette.StatusText);
    }

    [Fact]
    public void Search_needs_two_characters_and_ranks_exact_before_start_before_contains_before_other_fields()
    {
        _ = new Sitzung();
        // A single character is below the minimum, so the hint replaces the results and no search
        // runs.
        var palette = Searching("P");
        Assert.Equal("Enter at least 2 characters.", palette.StatusText);
        Assert.Empty(palette.Results);

        // Setting the term again searches at once; case is ignored, so p-101 finds P-101.
        palette.SearchTerm = "p-101";

        // Worked order: P-101 matches exactly, P-101-L starts with the term, XP-101 only contains
        // it, and P-102 matches only through another field, its Beschreibung, so it comes last.
        Assert.Equal(["P-101", "P-101-L", "XP-101", "P-102"], Tags(palette));
        Assert.Equal("Beschreibung", palette.Results[3].MatchedFieldName);
        // The first hit is selected after each search.
        Assert.Same(palette.Results[0], palette.SelectedHit);
        Assert.Equal("4 matches", palette.ResultCountText);
    }

    [Fact]
    public void Search_caps_the_count_text_above_999_hits()
    {
        var sitzung = new Sitzung();
        // Adds the tags E-0 to E-999, all containing E-; Searching refreshes the index afterwards,
        // so all of them are indexed.
        for (var number = 0; number < 1000; number++)
        {
            sitzung.PnIdTables.Tables["Equipment"]!.AddRow(("Tag", "E-" + number));
        }

        var palette = Searching("E-");

        // The result list is not cut at 999; only the count text caps, so 1000 hits read as 999+.
        Assert.Equal(1000, palette.Results.Count);
        Assert.Equal("999+ matches", palette.ResultCountText);
    }

    [Fact]
    public void Scopes_limit_the_search_to_the_active_drawing_or_one_part()
    {
        var sitzung = new Sitzung();
        // Scope 0, the current drawing, has nothing to search while no document is open.
        var palette = Searching("DN", scope: 0);
        Assert.Equal("No drawing is open.", palette.StatusText);

        Sitzung.Open(sitzung.P101);
        // Refilter reruns the search against the drawing that is now active.
        palette.Refilter();
        Assert.Equal(2, palette.Results.Count);
        Assert.All(palette.Results, hit => Assert.Equal("P-101.dwg", hit.Object.Locator.DrawingName));

        // Changing the scope reruns the search: scope 3 is the 3D part, where only 100-P-1 carries
        // DN.
        palette.SelectedScope = palette.Scopes[3];
        Assert.Equal(["100-P-1"], Tags(palette));

        palette.SelectedScope = palette.Scopes[0];
        // A new database is not one of the project's drawings, so the current-drawing scope
        // reports it by its default name instead of searching.
        Sitzung.Open(new Autodesk.AutoCAD.DatabaseServices.Database());
        palette.Refilter();
        Assert.Equal("The drawing Drawing1.dwg is not part of the project; there is nothing to find in it.", palette.StatusText);
    }

    [Fact]
    public void Class_filter_follows_the_defaults_saves_a_toggle_restores_it_and_resets()
    {
        _ = new Sitzung();
        // Under the default filter only one DN100 object is found; the second sits under
        // Fasteners, which starts unchecked.
        var palette = Searching("DN100");
        Assert.Equal(["100-P-1"], Tags(palette));
        var model = palette.ClassSections[1];
        var fasteners = model.Roots.Single(node => node.Source.ClassName == "Fasteners");
        // Fasteners and its child start unchecked while the section reads null, its mixed state,
        // since some of its classes are checked.
        Assert.Equal((false, false, null), (fasteners.IsChecked, fasteners.Children.Single().IsChecked, model.IsChecked));
        Assert.False(palette.IsFilterChanged);

        // Checking a node also checks its child, reruns the search and saves the filter at once.
        fasteners.IsChecked = true;

        Assert.Equal(2, palette.Results.Count);
        Assert.True(fasteners.Children.Single().IsChecked);
        // The saved text holds only the change from the defaults, as section:class=state; a fresh
        // ProfilePaletteSettings reads what was written.
        Assert.Equal("Model:Fasteners=1", new ProfilePaletteSettings().ClassFilter);

        // A second palette restores the saved toggle and marks the filter as changed.
        var restored = Searching("DN100");
        Assert.Equal(2, restored.Results.Count);
        Assert.True(restored.IsFilterChanged);

        // Unchecking the whole section hides all of its classes, so no DN100 hit is left.
        restored.ClassSections[1].IsChecked = false;
        Assert.Empty(restored.Results);

        // ResetFilter returns to the defaults and removes the saved filter, which then reads null.
        restored.ResetFilter();
        Assert.Equal(["100-P-1"], Tags(restored));
        Assert.False(restored.IsFilterChanged);
        Assert.Null(new ProfilePaletteSettings().ClassFilter);
    }

    [Fact]
    public void Zoom_level_defaults_to_half_and_is_saved_and_restored()
    {
        _ = new Sitzung();
        var palette = Sitzung.Palette();
        // 0.5x is the level used when nothing is saved.
        Assert.Equal("0.5x", palette.SelectedZoomLevel.Label);

        palette.SelectedZoomLevel = palette.ZoomLevels[3];

        // ZoomLevels[3] is 0.1x; a new palette reads it back from the profile.
        Assert.Equal("0.1x", Sitzung.Palette().SelectedZoomLevel.Label);
    }

    [Fact]
    public void GoTo_opens_the_drawing_selects_the_object_and_zooms_by_the_level()
    {
        var sitzung = new Sitzung();
        Sitzung.Open(sitzung.P101);
        var palette = Searching("P-102");

        // The hit lies in P-102.dwg, which is not open, so GoTo opens it and makes it the active
        // document.
        palette.GoToSelected();

        var document = Application.DocumentManager.MdiActiveDocument!;
        Assert.Equal(sitzung.P102.Filename, document.Name);
        Assert.Equal([sitzung.PumpP102], document.Editor.ImpliedSelection);
        // The symbol is 10 by 6 at (10, 10); at 0.5x the view shows twice that.
        var view = document.Editor.GetCurrentView();
        // Extents (10,10) to (20,16) give the center (15,13); the 10 by 6 size doubled at 0.5x
        // gives 20 by 12.
        Assert.Equal((20, 12, new Point2d(15, 13)), (view.Width, view.Height, view.CenterPoint));

        // The drawing now open is reused.
        palette.GoToSelected();
        // Two documents: P-101.dwg and the one opened above, with no second copy of it.
        Assert.Equal(2, Application.DocumentManager.Cast<Document>().Count());

        // A flat line in a panned view: the view keeps its target and takes its height from the width.
        var line = sitzung.P102.Add(new Entity(new Extents3d(new Point3d(10, 10, 0), new Point3d(20, 10, 0))));
        // Links the selected row to the line and erases the pump symbol, so the line is what GoTo
        // reaches.
        sitzung.PnId.DataLinksManager!.Link((int)palette.SelectedHit!.Object.Locator.RowId, 2, line);
        sitzung.PumpP102.Target!.Erase();
        document.Editor.SetCurrentView(new ViewTableRecord { Target = new Point3d(100, 100, 0) });
        palette.GoToSelected();
        view = document.Editor.GetCurrentView();
        // The line is 10 wide and 0 high: 0.5x gives width 20, and the height of 20 follows from
        // the width; the center is relative to the kept target, (15 − 100, 10 − 100) = (−85, −90).
        Assert.Equal((20, 20, new Point2d(-85, -90), new Point3d(100, 100, 0)), (view.Width, view.Height, view.CenterPoint, view.Target));
    }

    [Fact]
    public void GoTo_reaches_an_object_without_links_through_its_stand_in()
    {
        var sitzung = new Sitzung();
        var document = Sitzung.Open(sitzung.P101);
        var palette = Searching("P-101-L");

        palette.GoToSelected();

        var segment = Assert.Single(document.Editor.ImpliedSelection);
        Assert.NotEqual(sitzung.PumpP101, segment);
    }

    [Fact]
    public void Highlight_selects_a_hit_in_the_active_drawing_only()
    {
        var sitzung = new Sitzung();
        var document = Sitzung.Open(sitzung.P101);
        var palette = Searching("P-10");

        // P-102 lies in a drawing that is not active: Highlight selects nothing there and, unlike
        // GoTo, opens no document.
        palette.Highlight(palette.Results.Single(hit => hit.Object.Tag == "P-102"));
        Assert.Empty(document.Editor.ImpliedSelection);

        palette.Highlight(palette.Results.Single(hit => hit.Object.Tag == "P-101"));
        Assert.Equal([sitzung.PumpP101], document.Editor.ImpliedSelection);
        Assert.Single(Application.DocumentManager.Cast<Document>());
    }

    [Fact]
    public void Shortcut_chosen_is_written_to_the_customization_file_saved_and_applied_again()
    {
        var sitzung = new Sitzung();
        // Cuix writes the customization file that receives the key; KeysDialog.Pressed is set
        // before the dialog runs and becomes the chosen key.
        var file = sitzung.Cuix();
        KeysDialog.Pressed = "JT_Key_Ctrl_Shift+F";
        // Counting reloads before and after shows that ChooseShortcut reloads the menus exactly
        // once.
        var reloads = Application.MenuReloads;
        var palette = Sitzung.Palette();
        Assert.Equal("none", palette.ShortcutText);

        palette.ChooseShortcut();

        // The stored key JT_Key_Ctrl_Shift+F is displayed as Ctrl + Shift + F.
        Assert.Equal("Ctrl + Shift + F", palette.ShortcutText);
        Assert.Equal("JT_Key_Ctrl_Shift+F", new CustomizationSection(file).MenuGroup.Accelerators.Single().AcceleratorShortcutKey);
        Assert.Equal(reloads + 1, Application.MenuReloads);
        Assert.Equal("JT_Key_Ctrl_Shift+F", new ProfilePaletteSettings().Shortcut);

        // A customization file that lost the key gets it again when the palette is built.
        sitzung.Cuix();
        // Building the palette reads the saved key from the profile and writes it back into the
        // rewritten file.
        Assert.Equal("Ctrl + Shift + F", Sitzung.Palette().ShortcutText);
        Assert.Equal("JT_Key_Ctrl_Shift+F", new CustomizationSection(file).MenuGroup.Accelerators.Single().AcceleratorShortcutKey);
    }

    [Fact]
    public void Shortcut_without_a_customization_file_fails_in_the_status_line_and_is_not_saved()
    {
        _ = new Sitzung();
        KeysDialog.Pressed = "JT_Key_Ctrl+F";
        var palette = Sitzung.Palette();

        palette.ChooseShortcut();

        // Cuix was never called here, so the change fails with the missing file's name, and the
        // profile keeps no shortcut.
        Assert.Equal("The shortcut could not be changed: DalbeFen.QuickFind.cuix", palette.StatusText);
        Assert.Null(new ProfilePaletteSettings().Shortcut);
    }

    [Fact]
    public void RefreshIndex_tells_of_no_project_no_objects_no_drawing_assignments_and_a_failed_read()
    {
        var sitzung = new Sitzung();
        Sitzung.Open(sitzung.P101);
        var palette = Sitzung.Palette();
        // With no current project, the refresh stops at its first check.
        PlantApplication.CurrentProject = null;
        palette.RefreshIndex();
        Assert.Equal("No Plant 3D project is open.", palette.StatusText);

        // A project over the session folder but with no parts has nothing to index.
        PlantApplication.CurrentProject = new PlantProject(sitzung.Folder);
        palette.RefreshIndex();
        Assert.Equal("The project contains no searchable objects.", palette.StatusText);

        var part = new Autodesk.ProcessPower.ProjectManager.Project(PlantApplication.CurrentProject, "PnId")
        {
            DataLinksManager = new Autodesk.ProcessPower.DataLinks.DataLinksManager(new Autodesk.ProcessPower.DataObjects.PnPDatabase()),
        };
        // One Equipment row with a tag but no drawing link: it is indexed, yet no drawing
        // assignment is read.
        part.DataLinksManager.GetPnPDatabase().AddTable("Equipment").AddColumn("Tag").AddRow(("Tag", "T-1"));
        PlantApplication.CurrentProject.ProjectParts.Add(part);
        palette.RefreshIndex();
        Assert.Equal("No drawing assignments were read; the scope \"Current drawing\" stays empty.", palette.StatusText);

        // A links manager over a null database makes the read fail; the exception's message
        // follows the fixed prefix.
        part.DataLinksManager = new Autodesk.ProcessPower.DataLinks.DataLinksManager(null!);
        palette.RefreshIndex();
        Assert.StartsWith("The project index could not be built: ", palette.StatusText);
    }
}
