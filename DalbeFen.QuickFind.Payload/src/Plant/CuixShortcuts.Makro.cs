using Autodesk.AutoCAD.Customization;

namespace DalbeFen.QuickFind.Plant;

internal sealed partial class CuixShortcuts
{
    /// <summary>
    /// The menu group's MM_QUICKFIND macro, matched without regard to case; null where the group
    /// has none.
    /// </summary>
    private static MenuMacro? Makro(MenuGroup gruppe) =>
        gruppe.MacroGroups
            .SelectMany(makrogruppe => makrogruppe.MenuMacros)
            .FirstOrDefault(makro => string.Equals(makro.ElementID, MacroId, StringComparison.OrdinalIgnoreCase));
}
