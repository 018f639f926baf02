namespace DalbeFen.QuickFind.Core;

/// <summary>
/// Die eigenen Entscheidungen des Nutzers im Klassenfilter, also die Abweichungen von den
/// Standardregeln, je Projektteil und Klassenname. Gespeichert als
/// <c>Model:Fasteners=1;Pid:Equipment=0</c>.
/// </summary>
public sealed class ClassFilter
{
    private readonly Dictionary<(ProjectPartKind, string), bool> choices =
        new(new QuickFindViewModel.ClassKeyComparer());

    public bool HasDeviations => choices.Count > 0;

    /// <summary>
    /// Reads what <see cref="Serialize"/> wrote; null or blank text gives no choices, and an
    /// entry that cannot be read is left out.
    /// </summary>
    public static ClassFilter Parse(string? text)
    {
        var filter = new ClassFilter();
        foreach (var entry in (text ?? string.Empty).Split(';', StringSplitOptions.RemoveEmptyEntries))
        {
            var colon = entry.IndexOf(':');
            var equals = entry.LastIndexOf('=');
            if (colon > 0 && equals > colon + 1
                && Enum.TryParse<ProjectPartKind>(entry[..colon], out var part)
                && entry[(equals + 1)..] is "0" or "1")
            {
                filter.Set(part, entry[(colon + 1)..equals], entry[^1] == '1');
            }
        }

        return filter;
    }

    public string Serialize() => string.Join(";", choices.Select(choice =>
        $"{choice.Key.Item1}:{choice.Key.Item2}={(choice.Value ? 1 : 0)}"));

    /// <summary>Die eigene Entscheidung zu einer Klasse, null wenn es keine gibt.</summary>
    public bool? Explicit(ProjectPartKind part, string className) =>
        choices.TryGetValue((part, className), out var visible) ? visible : null;

    public void Set(ProjectPartKind part, string className, bool visible) =>
        choices[(part, className)] = visible;

    public void Clear(ProjectPartKind part, string className) => choices.Remove((part, className));

    public void Reset() => choices.Clear();
}
