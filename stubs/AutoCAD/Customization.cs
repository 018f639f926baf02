// Stand-in for the AutoCAD .NET API (Autodesk.AutoCAD.Customization), which can't be had here.
// Customization files are read and written in a plain line format of the stand-in's own, not
// the real CUIX format:
//   MENUGROUP|name
//   MACROGROUP|name
//   MACRO|element id|name|command      (belongs to the macro group above it)
//   ACCELERATOR|macro id|keys
using System.IO;
namespace Autodesk.AutoCAD.Customization;

/// <summary>
/// Builds one menu group in memory, or reads it from a file in the line format above, with its
/// macro groups, macros and accelerators. A MacroGroup or MenuMacro adds itself to its parent's
/// list when it is constructed. SaveAs writes every group, macro and accelerator back in that
/// format, and its path becomes the one that Save reuses.
/// </summary>
public sealed class CustomizationSection
{
    private string? fileName;

    public CustomizationSection()
    {
        MenuGroup = new MenuGroup(string.Empty);
    }

    public CustomizationSection(string fileName)
    {
        this.fileName = Path.GetFullPath(fileName);
        ReadOnly = new FileInfo(this.fileName).IsReadOnly;
        MenuGroup = new MenuGroup(string.Empty);
        MacroGroup? macroGroup = null;
        foreach (var fields in File.ReadAllLines(this.fileName).Select(line => line.Split('|')))
        {
            switch (fields[0])
            {
                case "MENUGROUP":
                    MenuGroup.Name = fields[1];
                    break;
                case "MACROGROUP":
                    macroGroup = new MacroGroup(fields[1], MenuGroup);
                    break;
                case "MACRO":
                    _ = new MenuMacro(macroGroup ?? throw new InvalidDataException("A macro outside a macro group."),
                        fields[2], fields[3], fields[1]);
                    break;
                case "ACCELERATOR":
                    MenuGroup.Accelerators.Add(new MenuAccelerator(fields[1], fields[2]));
                    break;
            }
        }
    }

    public MenuGroup MenuGroup { get; }

    public string MenuGroupName
    {
        get => MenuGroup.Name;
        set => MenuGroup.Name = value;
    }

    public bool ReadOnly { get; }

    public bool Save() => SaveAs(fileName ?? throw new InvalidOperationException("The section has no file yet."));

    public bool SaveAs(string path)
    {
        fileName = Path.GetFullPath(path);
        var lines = new List<string> { "MENUGROUP|" + MenuGroup.Name };
        foreach (var macroGroup in MenuGroup.MacroGroups)
        {
            lines.Add("MACROGROUP|" + macroGroup.Name);
            lines.AddRange(macroGroup.MenuMacros.Select(macro =>
                $"MACRO|{macro.ElementID}|{macro.Name}|{macro.Command}"));
        }

        lines.AddRange(MenuGroup.Accelerators.Select(accelerator =>
            $"ACCELERATOR|{accelerator.MacroID}|{accelerator.AcceleratorShortcutKey}"));
        File.WriteAllLines(fileName, lines);
        return true;
    }
}

public sealed class MenuGroup(string name)
{
    public string Name { get; set; } = name;

    public List<MacroGroup> MacroGroups { get; } = [];

    public List<MenuAccelerator> Accelerators { get; } = [];
}

public sealed class MacroGroup
{
    public MacroGroup(string name, MenuGroup parent)
    {
        Name = name;
        parent.MacroGroups.Add(this);
    }

    public string Name { get; }

    public List<MenuMacro> MenuMacros { get; } = [];
}

public sealed class MenuMacro
{
    /// <param name="tag">The element id by which accelerators name the macro.</param>
    public MenuMacro(MacroGroup parent, string name, string command, string tag)
    {
        Name = name;
        Command = command;
        ElementID = tag;
        parent.MenuMacros.Add(this);
    }

    public string Name { get; }

    public string Command { get; }

    public string ElementID { get; }
}

/// <summary>A key combination that runs a macro.</summary>
public sealed class MenuAccelerator
{
    public MenuAccelerator(MenuMacro macro, string keys, MenuGroup parent)
        : this(macro.ElementID, keys)
    {
    }

    internal MenuAccelerator(string macroId, string keys)
    {
        MacroID = macroId;
        AcceleratorShortcutKey = keys;
    }

    public string MacroID { get; }

    public string AcceleratorShortcutKey { get; set; }
}
