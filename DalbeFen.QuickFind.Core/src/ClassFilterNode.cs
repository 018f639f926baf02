using System.ComponentModel;

namespace DalbeFen.QuickFind.Core;

/// <summary>
/// Eine Klasse im Klassenbaum, als Knoten des Auswahlbaums.
/// </summary>
public sealed class ClassFilterNode : INotifyPropertyChanged
{
    private readonly Action<ClassFilterNode, bool> toggled;

    private bool? isChecked;
    private bool isExpanded;

    public ClassFilterNode(
        ClassNode source,
        IReadOnlyList<ClassFilterNode> children,
        Action<ClassFilterNode, bool> toggled)
    {
        Source = source ?? throw new ArgumentNullException(nameof(source));
        Children = children ?? throw new ArgumentNullException(nameof(children));
        this.toggled = toggled ?? throw new ArgumentNullException(nameof(toggled));
    }

    public event PropertyChangedEventHandler? PropertyChanged;

    public ClassNode Source { get; }

    public IReadOnlyList<ClassFilterNode> Children { get; }

    public string DisplayName => Source.DisplayName;

    public bool IsExpanded
    {
        get => isExpanded;
        set
        {
            if (isExpanded == value)
            {
                return;
            }

            isExpanded = value;
            Raise(nameof(IsExpanded));
        }
    }

    /// <remarks>
    /// Wie weit ein gesetzter Zustand nach unten und oben wirkt, entscheidet der
    /// Aufrufer, der den Knoten beobachtet, am Auswahlbaum.
    /// </remarks>
    public bool? IsChecked
    {
        get => isChecked;
        set
        {
            // A null from a tri-state checkbox is dropped. Only true or false reaches the
            // callback, and only when it differs from the current state.
            if (value is not bool newState || isChecked == newState)
            {
                return;
            }

            // The field is not set here. The node changes only when the observer calls Apply.
            toggled(this, newState);
        }
    }

    /// <summary>
    /// Setzt den Zustand von einem beobachtenden Aufrufer her, ohne den Rueckruf
    /// auszuloesen. Meldet die Aenderung, wenn sich der Zustand geaendert hat.
    /// </summary>
    internal void Apply(bool? state)
    {
        // This takes null for the mixed state and skips the callback, so an observer can set
        // states tree-wide without re-entering itself.
        if (isChecked == state)
        {
            return;
        }

        isChecked = state;
        Raise(nameof(IsChecked));
    }

    /// <summary>
    /// Pre-order: this node comes first, then each child's subtree in order.
    /// </summary>
    public IEnumerable<ClassFilterNode> SelfAndDescendants()
    {
        yield return this;

        foreach (var child in Children)
        {
            foreach (var node in child.SelfAndDescendants())
            {
                yield return node;
            }
        }
    }

    private void Raise(string propertyName)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
}
