using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.Customization;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.ProcessPower.DataLinks;
using Autodesk.ProcessPower.DataObjects;
using Autodesk.ProcessPower.PlantInstance;
using Autodesk.ProcessPower.ProjectManager;
using DalbeFen.QuickFind.Core;
using DalbeFen.QuickFind.Plant;
using Xunit;
using AcCore = Autodesk.AutoCAD.ApplicationServices.Core.Application;

// The stand-in is one host session for the whole process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DalbeFen.QuickFind.Tests;

/// <summary>
/// A fresh stand-in session, in English, with a small Plant project.
/// PnId: pumps P-101 (on P-101.dwg) and P-102 (on P-102.dwg, described as the spare for
/// P-101), the vessel XP-101 on no drawing, and the line group P-101-L, which has no link of
/// its own and is related to a line segment on P-101.dwg.
/// Piping: the pipe 100-P-1 and a gasket (Fasteners, then Gasket), both DN100, on Model.dwg.
/// </summary>
internal sealed class Sitzung
{
    public Sitzung()
    {
        // Each session sets the host singletons and the language anew, so nothing set by an
        // earlier test carries over; tests run one at a time because these are process-wide.
        Sprachwahl.Festlegen(Sprache.En);
        AcCore.DocumentManager = new DocumentCollection();
        Application.UserConfigurationManager = new UserConfigurationManager();
        HostApplicationServices.Current = new HostApplicationServices();
        KeysDialog.Pressed = null;
        // A new temporary folder per session serves as the project folder, and each part gets a
        // subfolder named after it.
        Folder = Directory.CreateTempSubdirectory("quickfind").FullName;
        Project = new PlantProject(Folder);
        PlantApplication.CurrentProject = Project;

        PnId = Part("PnId");
        PnIdTables = PnId.DataLinksManager!.GetPnPDatabase();
        // The Description column shows as Beschreibung, so tests can tell a column's display name
        // from its name.
        PnIdTables.AddTable("Equipment").AddColumn("Tag").AddColumn("Description", displayName: "Beschreibung");
        // AddColumn returns the table, so DisplayName is set on Pump. Pump inherits Tag and
        // Description through AllColumns, and Equipment's Select also returns the pump rows.
        PnIdTables.AddTable("Pump", "Equipment").AddColumn("Size").DisplayName = "Centrifugal pump";
        PnIdTables.AddTable("LineGroup").AddColumn("Tag");
        PnIdTables.AddTable("Line").AddColumn("Size");
        // Row ids are counted per database across all its tables. The two drawing rows take 1 and
        // 2, pump P-101 takes 3 and its link row 4.
        P101 = Drawing(PnId, "P-101.dwg");
        P102 = Drawing(PnId, "P-102.dwg");
        PumpP101 = Place(PnId, PnIdTables.Tables["Pump"]!.AddRow(("Tag", "P-101"), ("Description", "Feed pump"), ("Size", "DN50")), P101);
        // P-102 is given no Size, so its row returns DBNull for that column.
        PumpP102 = Place(PnId, PnIdTables.Tables["Pump"]!.AddRow(("Tag", "P-102"), ("Description", "Spare for P-101")), P102);
        Vessel = PnIdTables.Tables["Equipment"]!.AddRow(("Tag", "XP-101"), ("Description", "Vessel"));
        LineGroup = PnIdTables.Tables["LineGroup"]!.AddRow(("Tag", "P-101-L"));
        var segment = PnIdTables.Tables["Line"]!.AddRow(("Size", "DN50"));
        Place(PnId, segment, P101);
        // Roles are paired with the row ids in order, so the group fills LineGroup and the segment
        // fills Line. The line group reaches a drawing only through this relationship.
        var lines = new PnPRelationshipType("LineGroupLine", "LineGroup", "Line");
        lines.Relate(LineGroup.RowId, segment.RowId);
        PnIdTables.RelationshipTypes.Add(lines);

        var piping = Part("Piping");
        var modelTables = piping.DataLinksManager!.GetPnPDatabase();
        // The abstract Fasteners table holds Size. The gasket row is added to Gasket and gets that
        // column through its base.
        modelTables.AddTable("Fasteners", isAbstract: true).AddColumn("Size");
        modelTables.AddTable("Gasket", "Fasteners");
        modelTables.AddTable("Pipe").AddColumn("LineNumberTag").AddColumn("Size");
        var model = Drawing(piping, "Model.dwg");
        Place(piping, modelTables.Tables["Gasket"]!.AddRow(("Size", "DN100")), model);
        Place(piping, modelTables.Tables["Pipe"]!.AddRow(("LineNumberTag", "100-P-1"), ("Size", "DN100")), model);
    }

    public string Folder { get; }

    public PlantProject Project { get; }

    public Project PnId { get; }

    public PnPDatabase PnIdTables { get; }

    public Database P101 { get; }

    public Database P102 { get; }

    public ObjectId PumpP101 { get; }

    public ObjectId PumpP102 { get; }

    public PnPRow Vessel { get; }

    public PnPRow LineGroup { get; }

    /// <summary>The view model as the palette builds it.</summary>
    public static QuickFindViewModel Palette() =>
        new(new PlantProjectReader(), new ObjectNavigator(), new ActiveDrawingContext(), new ProfilePaletteSettings(),
            shortcuts: new CuixShortcuts());

    public static Document Open(Database drawing)
    {
        var document = new Document(drawing);
        AcCore.DocumentManager.MdiActiveDocument = document;
        return document;
    }

    /// <summary>A customization file with the palette's macro, found on the support path.</summary>
    public string Cuix(params string[] keys)
    {
        var section = new CustomizationSection { MenuGroupName = "DALBEFEN_QUICKFIND" };
        var macro = new MenuMacro(new MacroGroup("DalbeFen", section.MenuGroup), "Find", "^C^CP3D_FIND ", "MM_QUICKFIND");
        section.MenuGroup.Accelerators.AddRange(keys.Select(key => new MenuAccelerator(macro, key, section.MenuGroup)));
        var file = Path.Combine(Folder, "DalbeFen.QuickFind.cuix");
        section.SaveAs(file);
        HostApplicationServices.Current.SupportFolders.Add(Folder);
        return file;
    }

    private Project Part(string name)
    {
        Directory.CreateDirectory(Path.Combine(Folder, name));
        var part = new Project(Project, name) { DataLinksManager = new DataLinksManager(new PnPDatabase()) };
        Project.ProjectParts.Add(part);
        return part;
    }

    private Database Drawing(Project part, string name)
    {
        var drawing = new Database();
        // The relative path joins with "/", and GetLocalResolvedFilePath combines it with the
        // project folder.
        drawing.SaveAs(Path.Combine(Folder, part.PartName, name));
        part.DataLinksManager!.GetPnPDatabase().Tables["PnPDrawings"]!
            .AddRow(("Dwg Name", name), ("PnPRelativePath", part.PartName + "/" + name));
        return drawing;
    }

    /// <summary>Draws the row's symbol, 10 by 6 at (10, 10), and links the row to it.</summary>
    private static ObjectId Place(Project part, PnPRow row, Database drawing)
    {
        var symbol = drawing.Add(new Entity(new Extents3d(new Point3d(10, 10, 0), new Point3d(20, 16, 0))));
        var sheet = part.DataLinksManager!.GetPnPDatabase().Tables["PnPDrawings"]!.Select()
            .Single(candidate => (string)candidate["Dwg Name"] == Path.GetFileName(drawing.Filename));
        part.DataLinksManager.Link(row.RowId, sheet.RowId, symbol);
        return symbol;
    }
}
