using System.ComponentModel;

namespace DalbeFen.QuickFind.Core;

/// <summary>
/// Eine Eigenschaftsgruppe des Auswahlbaums: der Filterknoten EINES Abschnitts.
/// </summary>
public sealed class ClassFilterSection : INotifyPropertyChanged
{
    private readonly Action<ClassFilterSection, bool> toggled;

    /// <remarks>
    /// Wie weit ein gesetzter Zustand im Abschnitt wirkt, entscheidet der Aufrufer,
    /// der den Abschnitt beobachtet, am Auswahlbaum.
    /// </remarks>
    public ClassFilterSection(
        string title,
        IReadOnlyList<ClassFilterNode> roots,
        Action<ClassFilterSection, bool> toggled)
    {
        Title = title ?? throw new ArgumentNullException(nameof(title));
        Roots = roots ?? throw new ArgumentNullException(nameof(roots));
        this.toggled = toggled ?? throw new ArgumentNullException(nameof(toggled));

        if (roots.Count == 0)
        {
            // Ein leerer Abschnitt laesst sich weder schalten noch zeigen.
            throw new ArgumentException(
                "Ein Abschnitt ohne Wurzelklassen hat nichts zu zeigen.",
                nameof(roots));
        }
    }

    public event PropertyChangedEventHandler? PropertyChanged;

    public string Title { get; }

    public IReadOnlyList<ClassFilterNode> Roots { get; }

    /// <remarks>
    /// Der gemeinsame Zustand der Wurzeln, <see langword="null"/> wenn sie sich
    /// unterscheiden. Ein gesetzter Wert wird an den beobachtenden Aufrufer
    /// weitergegeben; schalten tut dieser.
    /// </remarks>
    public bool? IsChecked
    {
        get
        {
            // Roots[0] exists because the constructor rejects an empty list. For example, roots
            // true, true, false give null, and all false give false.
            var state = Roots[0].IsChecked;

            foreach (var root in Roots)
            {
                if (root.IsChecked != state)
                {
                    return null;
                }
            }

            return state;
        }
        set
        {
            // This compares with the derived shared state, so while the roots differ any true or
            // false is forwarded.
            if (value is not bool newState || IsChecked == newState)
            {
                return;
            }

            toggled(this, newState);
        }
    }

    /// <summary>
    /// Meldet, dass sich der gemeinsame Zustand geaendert hat.
    /// </summary>
    internal void Refresh()
    {
        // The section stores no state and does not watch its roots. The observer calls this after
        // changing them so bindings reread IsChecked.
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsChecked)));
    }
}
