namespace DalbeFen.QuickFind.Core;

/// <summary>
/// One piece of text a Plant 3D object carries, by field name, with a flag marking the
/// primary field.
/// </summary>
public sealed record SearchableField(string Name, string Value, bool IsPrimary = false);
