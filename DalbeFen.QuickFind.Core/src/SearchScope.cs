namespace DalbeFen.QuickFind.Core
{
    /// <summary>
    /// How far a search reaches; Part also needs a chosen project part, CurrentDrawing the open
    /// drawing.
    /// </summary>
    public enum SearchScope
    {
        /// <summary>
        /// Everything in the index.
        /// </summary>
        All,

        /// <summary>One project part only.</summary>
        Part,

        /// <summary>
        /// The currently open drawing.
        /// </summary>
        CurrentDrawing,
    }
}
