namespace DalbeFen.QuickFind.Core;

/// <summary>
/// One result of the palette: the object, the name of the field that matched for it and
/// how it ranked.
/// </summary>
public sealed record SearchHit(PlantObject Object, string MatchedFieldName, MatchRank Rank);
