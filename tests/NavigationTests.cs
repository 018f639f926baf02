/*
 * Drives ObjectNavigator.GoTo into each of its failure cases and checks that the
 * NavigationException message reaches the active drawing's command line. One locator for the P-101
 * pump is bent per case, and some cases also change the session's data. Each case changes only the
 * locator field needed to trip one check. The default case restores the pump's real row, so the
 * failure there comes only from the drawing-side changes made below.
 */
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.ProcessPower.ProjectManager;
using DalbeFen.QuickFind.Core;
using DalbeFen.QuickFind.Plant;
using Xunit;

namespace DalbeFen.QuickFind.Tests;

/// <summary>Each way a jump can fail ends in its own message.</summary>
public sealed class NavigationTests
{
    [Theory]
    [InlineData("part", "The project part \"Nowhere\" was not found.")]
    [InlineData("no links", "No object links are available for this project part.")]
    [InlineData("no drawing", "This object belongs to no drawing and therefore cannot be jumped to.")]
    [InlineData("missing file", "The drawing was not found: ")]
    [InlineData("not linked", "No object exists in the drawing for this record.")]
    [InlineData("erased", "The linked drawing object no longer exists or was deleted.")]
    [InlineData("other drawing", "The link between the project record and the drawing object could not be read.")]
    [InlineData("no entity", "The linked object is not a drawable entity.")]
    [InlineData("no extents", "The extents of the object could not be determined; zooming is not possible.")]
    public void GoTo_failure_tells_why(string failure, string message)
    {
        var sitzung = new Sitzung();
        var document = Sitzung.Open(sitzung.P101);
        var pump = new ObjectLocator("PnId", "P-101.dwg", "PnId/P-101.dwg", sitzung.PumpP101.Target!.Handle, []);
        var pumps = sitzung.PnIdTables.Tables["Pump"]!.Select();
        var pumpRow = pumps[0].RowId;
        var locator = failure switch
        {
            "part" => pump with { ProjectPartName = "Nowhere" },
            "no links" => pump with { ProjectPartName = "Iso" },
            "no drawing" => pump with { DrawingName = "" },
            "missing file" => pump with { DrawingName = "Gone.dwg", DrawingRelativePath = "PnId/Gone.dwg" },
            "not linked" => pump with { RowId = sitzung.Vessel.RowId },
            "other drawing" => pump with { RowId = pumps[1].RowId },
            _ => pump with { RowId = pumpRow },
        };
        // The Iso part is built without a links manager, which gives the "no links" case its
        // failure; the locator is built before the part exists and only names it.
        sitzung.Project.ProjectParts.Add(new Project(sitzung.Project, "Iso"));
        if (failure == "erased")
        {
            sitzung.PumpP101.Target.Erase();
        }
        else if (failure is "no entity" or "no extents")
        {
            // The pump's row is linked to a plain DBObject or to an Entity built without extents,
            // and the old symbol is erased, so the new object is the one the link leads to.
            var linked = sitzung.P101.Add(failure == "no entity" ? new DBObject() : new Entity());
            sitzung.PnId.DataLinksManager!.Link(pumpRow, 1, linked);
            sitzung.PumpP101.Target.Erase();
        }

        try
        {
            new ObjectNavigator().GoTo(locator, 1);
        }
        catch (NavigationException exception)
        {
            // Writing the message to the editor lets one assertion cover every case; any other
            // exception type escapes the catch and fails the test.
            document.Editor.WriteMessage(exception.Message);
        }

        // Contains rather than Equal, because the missing-file message goes on with the drawing's
        // path after the colon.
        Assert.Contains(message, document.Editor.CommandLine);
    }
}
