namespace DalbeFen.QuickFind.Core;

/// <summary>
/// One entry of the scope selection: the current drawing, all project data, or a single
/// project part.
/// </summary>
public sealed record ScopeOption(string Label, SearchScope Scope, ProjectPartKind? Part = null);
