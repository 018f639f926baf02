namespace DalbeFen.QuickFind.Core
{
    /// <summary>
    /// Exact > starts-with > substring.
    /// </summary>
    public enum MatchRank
    {
        /// <summary>
        /// Declared best first, so ordering by value sorts matches from strongest to weakest.
        /// </summary>
        PrimaryExact,
        PrimaryStartsWith,
        PrimaryContains,
        FieldContains,
    }
}
