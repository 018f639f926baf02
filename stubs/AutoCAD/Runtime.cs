// Stand-in for the AutoCAD .NET API (Autodesk.AutoCAD.Runtime), which can't be had here.
namespace Autodesk.AutoCAD.Runtime;

/// <summary>Marks a method as the command of the given name.</summary>
[AttributeUsage(AttributeTargets.Method)]
public sealed class CommandMethodAttribute(string globalName) : Attribute
{
    public string GlobalName { get; } = globalName;
}

/// <summary>What the host calls when it loads and unloads an extension.</summary>
public interface IExtensionApplication
{
    void Initialize();

    void Terminate();
}
