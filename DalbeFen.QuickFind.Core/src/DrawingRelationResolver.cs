namespace DalbeFen.QuickFind.Core;

/// <summary>
/// Ordnet Zeilen ihre Zeichnungen zu. Eine Zeile ohne eigene Verknüpfung (etwa ein
/// Leitungsobjekt) erhält die Zeichnungen der Zeilen, mit denen sie in Beziehung steht und
/// die selbst verknüpft sind: ihre Stellvertreter.
/// </summary>
public static class DrawingRelationResolver
{
    /// <summary>
    /// Each row's drawings: its own links to known drawings, or, without links of its own,
    /// those of its stand-ins, as <see cref="ResolveStandIns"/> found them for these links.
    /// </summary>
    public static Dictionary<int, HashSet<int>> Resolve(
        IEnumerable<KeyValuePair<int, int>> links,
        IReadOnlyDictionary<int, HashSet<int>> standInsByRow,
        IReadOnlySet<int> knownDrawingIds)
    {
        Dictionary<int, HashSet<int>> own = [];
        foreach (var (row, drawing) in links)
        {
            if (!own.TryGetValue(row, out var drawings))
            {
                own[row] = drawings = [];
            }

            if (knownDrawingIds.Contains(drawing))
            {
                drawings.Add(drawing);
            }
        }

        Dictionary<int, HashSet<int>> result = own
            .Where(entry => entry.Value.Count > 0)
            .ToDictionary(entry => entry.Key, entry => entry.Value);
        foreach (var (row, standIns) in standInsByRow)
        {
            var drawings = standIns.SelectMany(standIn => own[standIn]).ToHashSet();
            if (drawings.Count > 0)
            {
                result[row] = drawings;
            }
        }

        return result;
    }

    /// <summary>
    /// For each row without links of its own, the related rows that have links.
    /// </summary>
    public static Dictionary<int, HashSet<int>> ResolveStandIns(
        IReadOnlySet<int> linkedRows,
        IEnumerable<IReadOnlyCollection<int>> relations)
    {
        Dictionary<int, HashSet<int>> standInsByRow = [];
        foreach (var participants in relations)
        {
            foreach (var row in participants.Where(row => !linkedRows.Contains(row)))
            {
                foreach (var standIn in participants.Where(linkedRows.Contains))
                {
                    if (!standInsByRow.TryGetValue(row, out var standIns))
                    {
                        standInsByRow[row] = standIns = [];
                    }

                    standIns.Add(standIn);
                }
            }
        }

        return standInsByRow;
    }
}
