namespace DalbeFen.QuickFind.Core
{
    /// <summary>
    /// The user interface languages.
    /// </summary>
    public enum Sprache
    {
        /// <summary>
        /// Each value selects one interface language; members follow no order rule.
        /// </summary>
        De,
        En,
        Fr,
        Ru,
        Ja,
        Ko,
        ZhCn,
    }
}
