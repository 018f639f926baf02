namespace DalbeFen.QuickFind.Core
{
    /// <summary>
    /// Persistence for the settings of the search palette:
    ///
    /// - `ZoomScale`: the zoom scale last used.
    /// - `ClassFilter`: the pre-filled class restriction.
    /// - `Shortcut`: the pre-filled shortcut.
    /// </summary>
    public interface IPaletteSettings
    {
        /// <summary>
        /// The saved zoom scale, null if it was never saved.
        /// </summary>
        double? ZoomScale { get; set; }

        /// <summary>
        /// The saved class restriction.
        /// </summary>
        string ClassFilter { get; set; }

        /// <summary>
        /// The saved shortcut.
        /// </summary>
        string Shortcut { get; set; }
    }
}
