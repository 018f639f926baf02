namespace DalbeFen.QuickFind.Core;

/// <summary>
/// One entry of the zoom selection: its label and the share of the view the object fills.
/// </summary>
public sealed record ZoomLevel(string Label, double Scale);
