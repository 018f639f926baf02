namespace DalbeFen.QuickFind.Core;

/// <summary>
/// Index über ein geparstes Projekt: sucht zu einem Suchbegriff alle gedachten
/// Objekte, rankt sie und sortiert die Trefferliste.
///
/// Reine Abfrage ohne Zustandsänderung und ohne CAD-Bezug.
/// </summary>
public sealed class QuickFindIndex
{
    /// <summary>
    /// Shared index over no objects. Search finds nothing, and KenntZeichnung returns false.
    /// </summary>
    public static QuickFindIndex Empty { get; } = new([]);

    private readonly IReadOnlyList<PlantObject> objects;
    private HashSet<string>? zeichnungen;

    public QuickFindIndex(IReadOnlyList<PlantObject> objects)
    {
        // A null list is rejected here, so no later member needs a null check.
        this.objects = objects ?? throw new ArgumentNullException(nameof(objects));
    }

    /// <summary>Anzahl der gedachten Objekte im Index, unabhängig vom Suchbegriff.</summary>
    public int Count => objects.Count;

    /// <summary>
    /// Ob der Index Zeichnungsverweise kennt: wahr, sobald mindestens ein Objekt
    /// Zeichnungen trägt. „Keine Objekte" gilt als gedeckt.
    /// </summary>
    public bool KenntZeichnungen =>
        objects.Count == 0 || objects.Any(x => x.Drawings.Count > 0);

    /// <summary>
    /// Ob irgendein Objekt im Index auf eine Zeichnung dieses Namens verweist
    /// (ohne Unterscheidung der Groß-/Kleinschreibung).
    /// </summary>
    public bool KenntZeichnung(string? name)
    {
        if (string.IsNullOrWhiteSpace(name))
        {
            return false;
        }

        // The set of drawing names is built on the first lookup and reused on later calls.
        zeichnungen ??= Sammeln();
        return zeichnungen.Contains(name);
    }

    private HashSet<string> Sammeln()
    {
        var menge = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        foreach (var ding in objects)
        {
            foreach (var verweis in ding.Drawings)
            {
                // Blank drawing names are skipped, just as blank lookups return false.
                if (!string.IsNullOrWhiteSpace(verweis.Name))
                {
                    menge.Add(verweis.Name);
                }
            }
        }

        return menge;
    }

    /// <summary>
    /// Sucht zu einem Suchbegriff alle gedachten Objekte, rankt sie und sortiert die
    /// Trefferliste nach <see cref="SearchHit.Rank"/>, Tag und Zeichnung.
    /// Ein optionaler Filter schränkt die Kandidaten ein.
    /// </summary>
    public IReadOnlyList<SearchHit> Search(string? searchTerm, Func<PlantObject, bool>? filter = null)
    {
        var term = QuickFindMatcher.NormalizeTerm(searchTerm);
        // Blank terms, and terms under two characters after trimming, end the search before any
        // object is scanned.
        if (term is null)
        {
            return [];
        }

        var hits = new List<SearchHit>();
        foreach (var candidate in objects)
        {
            if (filter is not null && !filter(candidate))
            {
                continue;
            }

            if (QuickFindMatcher.TryMatch(candidate, term, out var hit))
            {
                hits.Add(hit);
            }
        }

        // Lower rank sorts first. Hits with a null Tag follow tagged ones, because false orders
        // before true.
        return [.. hits
            .OrderBy(hit => hit.Rank)
            .ThenBy(hit => hit.Object.Tag is null)
            .ThenBy(hit => hit.Object.Tag, StringComparer.OrdinalIgnoreCase)
            .ThenBy(hit => hit.Object.DrawingName, StringComparer.OrdinalIgnoreCase)];
    }
}
