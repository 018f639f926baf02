using System.Collections.Generic;

namespace DalbeFen.QuickFind.Core
{
    /// <summary>
    /// The keyboard shortcut map used by the search palette.
    /// </summary>
    public interface IKeyboardShortcuts
    {
        /// <summary>
        /// The current contents, in sequence.
        /// </summary>
        IReadOnlyList<string> Current { get; }

        /// <summary>
        /// Replaces a shortcut with the given one.
        /// </summary>
        string Replace(string kuerzel);

        /// <summary>
        /// Asks for a shortcut.
        /// </summary>
        string Ask();
    }
}
