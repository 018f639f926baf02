// AutoCAD's part, and no more, on the stand-in for the host: a session with an open drawing and a
// small Plant project, the bootstrap loaded from its file, its extension initialized, idle until
// the extension is done, then the command named as the argument (P3D_FIND or P3D_SUCHE).
using System.Reflection;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;
using Autodesk.ProcessPower.DataLinks;
using Autodesk.ProcessPower.DataObjects;
using Autodesk.ProcessPower.PlantInstance;
using Autodesk.ProcessPower.ProjectManager;
using Autodesk.Windows;

var command = args.FirstOrDefault() ?? "P3D_FIND";

// A small Plant project: one P&ID drawing with a pump on it.
var folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "DalbeFenQuickFindExample", "PnId")).Parent!.FullName;
var drawing = new Database();
var pumpSymbol = drawing.Add(new Entity(new Extents3d(new Point3d(10, 10, 0), new Point3d(20, 16, 0))));
drawing.SaveAs(Path.Combine(folder, "PnId", "P-101.dwg"));
var database = new PnPDatabase();
var pump = database.AddTable("Equipment").AddColumn("Tag").AddColumn("Description")
    .AddRow(("Tag", "P-101"), ("Description", "Feed pump"));
var sheet = database.Tables["PnPDrawings"]!.AddRow(("Dwg Name", "P-101.dwg"), ("PnPRelativePath", "PnId/P-101.dwg"));
var project = new PlantProject(folder);
var pnid = new Project(project, "PnId") { DataLinksManager = new DataLinksManager(database) };
pnid.DataLinksManager.Link(pump.RowId, sheet.RowId, pumpSymbol);
project.ProjectParts.Add(pnid);
PlantApplication.CurrentProject = project;

// The host: English, with the drawing open and the ribbon built.
HostApplicationServices.Current.MachineRegistryProductRootKey = @"Software\Autodesk\AutoCAD\R25.0\ACAD-8101:409";
Application.DocumentManager.MdiActiveDocument = new Document(drawing);
ComponentManager.Ribbon = new RibbonControl();

// What AutoCAD does with a plug-in it loads, and with a command the user types.
var bootstrap = Assembly.LoadFrom(Path.Combine(AppContext.BaseDirectory, "DalbeFen.QuickFind.dll"));
var plugin = (IExtensionApplication)Activator.CreateInstance(
    bootstrap.GetTypes().Single(type => typeof(IExtensionApplication).IsAssignableFrom(type)))!;
plugin.Initialize();
for (var tick = 0; tick < 10 && Autodesk.AutoCAD.ApplicationServices.Core.Application.RaiseIdle(); tick++)
{
}

var method = bootstrap.GetTypes().SelectMany(type => type.GetMethods())
    .Single(candidate => candidate.GetCustomAttribute<CommandMethodAttribute>()?.GlobalName == command);
Console.WriteLine("Command: " + command);
method.Invoke(Activator.CreateInstance(method.DeclaringType!), null);

var editor = Application.DocumentManager.MdiActiveDocument!.Editor;
Console.WriteLine("Command line:" + editor.CommandLine);
foreach (var sent in editor.SentToExecute)
{
    Console.WriteLine("Sent to execute: " + sent);
}

foreach (var tab in ComponentManager.Ribbon.Tabs)
{
    foreach (var panel in tab.Panels)
    {
        Console.WriteLine($"Ribbon: tab {tab.Title}, panel {panel.Source.Title} ({panel.Source.Id})");
        foreach (var button in panel.Source.Items.OfType<RibbonButton>())
        {
            Console.WriteLine($"  button {button.Text} [{button.KeyTip}] runs {button.CommandParameter}: {button.ToolTip}");
        }
    }
}
