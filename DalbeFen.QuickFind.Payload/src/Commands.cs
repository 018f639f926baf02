using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.Runtime;
using DalbeFen.QuickFind.Ui;

namespace DalbeFen.QuickFind;

/// <summary>
/// The AutoCAD command surface of the quick-find palette.
/// </summary>
public sealed class Commands
{
    /// <summary>
    /// Opens the quick-find palette.
    /// </summary>
    [CommandMethod("P3D_FIND")]
    public void RunQuickFind()
    {
        PluginEntryPoint.Run();
    }

    /// <summary>
    /// German-named alias of <see cref="RunQuickFind"/>.
    /// </summary>
    [CommandMethod("P3D_SUCHE")]
    public void RunQuickFindByGermanName()
    {
        // Calls the same method, so both command names always behave alike and a change to
        // P3D_FIND reaches this alias too.
        RunQuickFind();
    }
}
