/*
 * Turns raw input into a usable search term and ranks one object against it. Search callers first
 * pass the term through NormalizeTerm, then call TryMatch for each candidate. TryMatch rates every
 * searchable field through TryRankField and keeps the best-ranked field, the one with the lower
 * enum value, as the hit.
 */
using System.Diagnostics.CodeAnalysis;

namespace DalbeFen.QuickFind.Core;

/// <summary>
/// Rankt einen Suchbegriff gegen ein gedachtes Objekt über alle durchsuchbaren Felder.
///
/// Treffer auf nicht primären Feldern erhalten <see cref="MatchRank.FieldContains"/>,
/// nicht <see cref="MatchRank.PrimaryExact"/> oder <see cref="MatchRank.PrimaryStartsWith"/>.
/// </summary>
public static class QuickFindMatcher
{
    // An einen Buchstaben passen sonst gefühlt alle Positionsnummern („E-357-P11-A"
    // enthält ein „e") und die Trefferliste wäre wertlos.
    public const int MinimumTermLength = 2;

    private const StringComparison Comparison = StringComparison.OrdinalIgnoreCase;

    public static string? NormalizeTerm(string? searchTerm)
    {
        if (string.IsNullOrWhiteSpace(searchTerm))
        {
            return null;
        }

        var trimmed = searchTerm.Trim();
        // Trimming happens before the length check, so " e " becomes "e" and is rejected as too
        // short.
        return trimmed.Length >= MinimumTermLength ? trimmed : null;
    }

    public static bool TryMatch(PlantObject candidate, string term, [NotNullWhen(true)] out SearchHit? hit)
    {
        ArgumentNullException.ThrowIfNull(candidate);
        if (string.IsNullOrWhiteSpace(term))
        {
            throw new ArgumentException("Der Suchbegriff darf nicht leer sein.", nameof(term));
        }

        hit = null;
        // This placeholder only matters once a field has matched; a null bestFieldName means
        // nothing has matched yet.
        var bestRank = MatchRank.FieldContains;
        string? bestFieldName = null;

        foreach (var field in candidate.SearchableFields)
        {
            if (!TryRankField(field, term, out var rank))
            {
                continue;
            }

            // The first matching field is always taken. Equal ranks keep the earlier field.
            if (bestFieldName is null || rank < bestRank)
            {
                bestRank = rank;
                bestFieldName = field.Name;
            }

            // An exact primary match cannot be beaten, so the remaining fields are skipped.
            if (bestRank == MatchRank.PrimaryExact)
            {
                break;
            }
        }

        if (bestFieldName is null)
        {
            return false;
        }

        hit = new SearchHit(candidate, bestFieldName, bestRank);
        return true;
    }

    private static bool TryRankField(SearchableField field, string term, out MatchRank rank)
    {
        // The out value counts only when the method returns true.
        rank = MatchRank.PrimaryExact;
        var value = field.Value;
        if (string.IsNullOrEmpty(value))
        {
            return false;
        }

        // Non-primary fields can only ever reach FieldContains.
        if (!field.IsPrimary)
        {
            if (value.IndexOf(term, Comparison) < 0)
            {
                return false;
            }

            rank = MatchRank.FieldContains;
            return true;
        }

        // The checks run from strongest to weakest. For "P11", a value of "P11-A" ranks
        // PrimaryStartsWith and "E-357-P11-A" ranks PrimaryContains.
        if (value.Equals(term, Comparison))
        {
            rank = MatchRank.PrimaryExact;
            return true;
        }

        if (value.StartsWith(term, Comparison))
        {
            rank = MatchRank.PrimaryStartsWith;
            return true;
        }

        if (value.IndexOf(term, Comparison) >= 0)
        {
            rank = MatchRank.PrimaryContains;
            return true;
        }

        return false;
    }
}
