using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace DalbeFen.QuickFind.Core;

/// <summary>
/// All behaviour of the search palette. The project reader, the navigation, the drawing
/// context, the settings and the keyboard shortcuts come in as interfaces.
/// </summary>
public sealed class QuickFindViewModel : INotifyPropertyChanged
{
    /// <summary>The highest hit count shown as a plain number; above it the count is shown as exceeded.</summary>
    public const int MaximumDisplayedCount = 999;

    private readonly IPlantProjectReader reader;
    private readonly IObjectNavigator navigator;
    private readonly IDrawingContext drawingContext;
    private readonly IPaletteSettings settings;
    private readonly IKeyboardShortcuts shortcuts;
    private readonly ClassFilter classFilter;

    private QuickFindIndex index = QuickFindIndex.Empty;
    private string searchTerm = string.Empty;
    private SearchHit? selectedHit;
    private string statusText = string.Empty;
    private string resultCountText = string.Empty;
    private ZoomLevel selectedZoomLevel;
    private ScopeOption selectedScope;

    /// <summary>
    /// Part plus class name form the key, and the name compares case-insensitively. The hash uses
    /// the case-insensitive string hash, so two keys that are equal always hash alike.
    /// </summary>
    internal sealed class ClassKeyComparer : IEqualityComparer<(ProjectPartKind, string)>
    {
        public bool Equals((ProjectPartKind, string) left, (ProjectPartKind, string) right)
            => left.Item1 == right.Item1
                && string.Equals(left.Item2, right.Item2, StringComparison.OrdinalIgnoreCase);

        public int GetHashCode((ProjectPartKind, string) value)
            => ((int)value.Item1 * 397) ^ StringComparer.OrdinalIgnoreCase.GetHashCode(value.Item2);
    }

    /// <summary>
    /// The effective visibility of each class after defaults and explicit settings. It is
    /// the defaults plus the deviations, evaluated, so the tree and the search can never
    /// tell two stories.
    /// </summary>
    private readonly Dictionary<(ProjectPartKind Part, string ClassName), bool> visibility
        = new(new ClassKeyComparer());

    public ObservableCollection<SearchHit> Results { get; } = new();

    public ObservableCollection<ClassFilterSection> ClassSections { get; } = new();

    public IReadOnlyList<ZoomLevel> ZoomLevels { get; } = new[]
    {
        new ZoomLevel("1x", 1.0),
        new ZoomLevel("0.5x", 0.5),
        new ZoomLevel("0.2x", 0.2),
        new ZoomLevel("0.1x", 0.1),
        new ZoomLevel("0.01x", 0.01)
    };

    public QuickFindViewModel(
        IPlantProjectReader reader,
        IObjectNavigator navigator,
        IDrawingContext drawingContext,
        IPaletteSettings settings,
        Texte? texte = null,
        IKeyboardShortcuts? shortcuts = null)
    {
        this.reader = reader ?? throw new ArgumentNullException(nameof(reader));
        this.navigator = navigator ?? throw new ArgumentNullException(nameof(navigator));
        this.drawingContext = drawingContext ?? throw new ArgumentNullException(nameof(drawingContext));
        this.settings = settings ?? throw new ArgumentNullException(nameof(settings));
        this.shortcuts = shortcuts ?? NoKeyboardShortcuts.Instance;
        Texte = texte ?? Sprachwahl.Texte;

        var scopes = new ObservableCollection<ScopeOption>();
        foreach (var scope in FixedScopes)
        {
            scopes.Add(scope);
        }

        Scopes = scopes;
        classFilter = ClassFilter.Parse(settings.ClassFilter);
        selectedZoomLevel = FindZoomLevel(settings.ZoomScale);
        var stored = settings.Shortcut;
        // The stored shortcut is applied only if it is not already current, compared
        // case-insensitively. The result of Replace is not checked here.
        if (stored is { Length: > 0 } && !this.shortcuts.Current.Contains(stored, StringComparer.OrdinalIgnoreCase))
        {
            this.shortcuts.Replace(stored);
        }

        // FixedScopes lists the current drawing first, so that is the starting scope.
        selectedScope = Scopes[0];
    }

    public event PropertyChangedEventHandler? PropertyChanged;

    public Texte Texte { get; }

    public ObservableCollection<ScopeOption> Scopes { get; }

    /// <summary>
    /// New instances are built on each read. They still equal earlier ones because records compare
    /// by value.
    /// </summary>
    private IEnumerable<ScopeOption> FixedScopes =>
    [
        new(Texte.BereichAktuelleZeichnung, SearchScope.CurrentDrawing),
        new(Texte.BereichProjektdaten, SearchScope.All)
    ];

    /// <summary>The search field: the search runs again as one types.</summary>
    public string SearchTerm
    {
        get => searchTerm;
        set
        {
            // An equal value returns false, so retyping the same term does not search again.
            if (Set(ref searchTerm, value))
            {
                Search();
            }
        }
    }

    /// <summary>
    /// The selected scope: the current drawing, all project data or a single project part.
    /// </summary>
    public ScopeOption SelectedScope
    {
        get => selectedScope;
        set
        {
            // A null selection, as a list control may send while it is being cleared, is ignored.
            if (value is not null && Set(ref selectedScope, value))
            {
                Search();
            }
        }
    }

    /// <summary>The selected zoom level, stored in the settings.</summary>
    public ZoomLevel SelectedZoomLevel
    {
        get => selectedZoomLevel;
        set
        {
            if (value is not null && Set(ref selectedZoomLevel, value))
            {
                settings.ZoomScale = value.Scale;
            }
        }
    }

    /// <summary>The shortcut chosen by the user, readable; "none" when none has been chosen.</summary>
    public string ShortcutText =>
        shortcuts.Current.Count == 0
            ? Texte.EinstellungKeineTasten
            : string.Join(", ", shortcuts.Current.Select(kuerzel => Tastenkuerzel.Lesbar(kuerzel, Texte)));

    /// <summary>
    /// Asks for a new shortcut, applies it and stores it once it took; a failure is shown
    /// in the status line.
    /// </summary>
    public void ChooseShortcut()
    {
        var chosen = shortcuts.Ask();
        if (chosen is null)
        {
            return;
        }

        // A non-null result names the failure. Settings are written only after a successful
        // replace, so a rejected shortcut is never stored.
        var failure = shortcuts.Replace(chosen);
        if (failure is not null)
        {
            StatusText = Texte.TastenbelegungFehlgeschlagen(failure);
            return;
        }

        settings.Shortcut = chosen;
        Raise(nameof(ShortcutText));
    }

    /// <summary>What the palette tells its user: hints, errors and missing context.</summary>
    public string StatusText
    {
        get => statusText;
        private set => Set(ref statusText, value);
    }

    /// <summary>Either all hits as a number, or the "more than 999" notice.</summary>
    public string ResultCountText
    {
        get => resultCountText;
        private set => Set(ref resultCountText, value);
    }

    public bool IsFilterChanged => classFilter.HasDeviations;

    public SearchHit? SelectedHit
    {
        get => selectedHit;
        set => Set(ref selectedHit, value);
    }

    /// <summary>
    /// Rereads the project data on request, rebuilds scopes and class filter and searches again.
    /// </summary>
    public void RefreshIndex()
    {
        // The early return skips Search, so the lists and count are cleared here directly.
        if (!reader.IsProjectOpen)
        {
            index = QuickFindIndex.Empty;
            Results.Clear();
            ClassSections.Clear();
            ResultCountText = string.Empty;
            StatusText = Texte.KeinProjektGeoeffnet;
            return;
        }

        try
        {
            var contents = reader.Read();
            index = new QuickFindIndex(contents.Objects);
            BuildScopes(contents.Objects);
            BuildClassSections(contents.Classes);
            // Three outcomes: no objects gives one message, objects without drawing references
            // give a hint, and anything else clears the status.
            StatusText = index.Count == 0
                ? Texte.KeineDurchsuchbarenObjekte
                : index.KenntZeichnungen ? string.Empty : Texte.KeineZeichnungszuordnung;
        }
        catch (Exception exception)
        {
            index = QuickFindIndex.Empty;
            ClassSections.Clear();
            StatusText = Texte.IndexFehlgeschlagen(exception.GetBaseException().Message);
        }

        // After a failure the index is empty, so Search clears the results and returns before
        // touching the status. The error message stays visible.
        Search();
    }

    public void ResetFilter()
    {
        // With nothing to reset, no settings are written and no search runs.
        if (!classFilter.HasDeviations)
        {
            return;
        }

        classFilter.Reset();
        settings.ClassFilter = classFilter.Serialize();
        EvaluateFilter();
        Search();
    }

    public void GoToSelected()
    {
        if (SelectedHit is null)
        {
            return;
        }

        try
        {
            navigator.GoTo(SelectedHit.Object.Locator, selectedZoomLevel.Scale);
        }
        catch (NavigationException exception)
        {
            StatusText = exception.Message;
        }
        catch (Exception exception)
        {
            StatusText = Texte.SprungFehlgeschlagen(exception.GetBaseException().Message);
        }
    }

    public void Highlight(SearchHit? hit)
    {
        if (hit is null)
        {
            return;
        }

        try
        {
            navigator.Highlight(hit.Object.Locator);
        }
        catch (Exception)
        {
            // An object that vanished between indexing and highlighting must not bring the
            // palette down; the listing is simply left as it is.
        }
    }

    /// <summary>
    /// Runs the search again with the current term, scope and class filter.
    /// </summary>
    public void Refilter() => Search();

    private void BuildScopes(IReadOnlyList<PlantObject> objects)
    {
        var scopes = FixedScopes.ToList();
        foreach (var part in ProjectParts.InOrder)
        {
            if (objects.Any(candidate => candidate.Part == part))
            {
                scopes.Add(new ScopeOption(Texte.BereichProjektteil(part), SearchScope.Part, part));
            }
        }

        // Record equality makes an unchanged scope list compare equal. The collection and the
        // selection are then left alone.
        if (Scopes.SequenceEqual(scopes))
        {
            return;
        }

        // Keep the chosen scope if it still exists; otherwise fall back to the first entry.
        var chosen = selectedScope;
        Scopes.Clear();
        foreach (var scope in scopes)
        {
            Scopes.Add(scope);
        }

        // ScopeOption is a record, so this matches by label, scope and part, not by instance. The
        // field is set directly so that only RefreshIndex's final Search runs, not a second one.
        selectedScope = scopes.FirstOrDefault(option => option == chosen) ?? scopes[0];
        Raise(nameof(SelectedScope));
    }

    /// <summary>
    /// Rebuilds the class filter strictly in project data order, per project part — never
    /// regrouped or sorted. Empty part sections are left out.
    /// </summary>
    private void BuildClassSections(IReadOnlyList<ClassNode> classes)
    {
        ClassSections.Clear();
        foreach (var part in ProjectParts.InOrder)
        {
            var roots = classes
                .Where(node => node.Part == part)
                .Select(Build)
                .ToList();

            if (roots.Count > 0)
            {
                ClassSections.Add(new ClassFilterSection(Texte.Projektteil(part), roots, OnSectionToggled));
            }
        }

        // This re-evaluates against the new tree before RefreshIndex searches. Visibility entries
        // for classes that no longer exist are dropped.
        EvaluateFilter();
    }

    private ClassFilterNode Build(ClassNode node)
        => new(node, node.Children.Select(Build).ToList(), OnNodeToggled);

    /// <summary>
    /// Clicked, not programmatically: the whole subtree takes one value, an own setting
    /// further down is removed, and settings of other classes stay out of this.
    /// </summary>
    private void OnNodeToggled(ClassFilterNode node, bool visible)
    {
        SetBranch(node, visible);
        Persist();
    }

    private void OnSectionToggled(ClassFilterSection section, bool visible)
    {
        foreach (var root in section.Roots)
        {
            SetBranch(root, visible);
        }

        Persist();
    }

    private void SetBranch(ClassFilterNode node, bool visible)
    {
        // Skip(1) leaves the clicked node out. Only its descendants lose their own settings, so
        // the new value set below reaches the whole subtree.
        foreach (var below in node.SelfAndDescendants().Skip(1))
        {
            classFilter.Clear(below.Source.Part, below.Source.ClassName);
        }

        classFilter.Set(node.Source.Part, node.Source.ClassName, visible);
    }

    /// <summary>
    /// Stores the filter and searches again: toggling changes the matching set exactly like
    /// a search term does, so it regenerates as one. No second, specialized search path.
    /// </summary>
    private void Persist()
    {
        // The order matters. Accepts reads the visibility map, so it must be re-evaluated before
        // the search runs, or the search would use the old filter.
        settings.ClassFilter = classFilter.Serialize();
        EvaluateFilter();
        Search();
    }

    /// <summary>
    /// Settles the effective visibility of every class by walking the tree top-down: a
    /// class's own explicit choice comes first, absent that the nearest ancestor's choice,
    /// and absent any choice the default rule for the class or, failing that, its ancestor's.
    /// </summary>
    private void EvaluateFilter()
    {
        visibility.Clear();
        foreach (var section in ClassSections)
        {
            foreach (var root in section.Roots)
            {
                // Roots start with no inherited choice and a default rule of visible. A tree with
                // no settings and no rules shows everything.
                Evaluate(root, null, true);
            }

            // This runs after all roots of the section are evaluated, so the section check
            // reflects its final node states.
            section.Refresh();
        }

        Raise(nameof(IsFilterChanged));
    }

    /// <summary>
    /// Evaluates one node against what its ancestors decided and returns its own value so
    /// the caller can tell whether its children agree. The tri-state follows: a branch is
    /// checked or unchecked when its children agree with it, indeterminate otherwise.
    /// </summary>
    private bool Evaluate(ClassFilterNode node, bool? inheritedChoice, bool inheritedRule)
    {
        var part = node.Source.Part;
        var className = node.Source.ClassName;
        var own = classFilter.Explicit(part, className);
        var choice = own ?? inheritedChoice;
        var rule = ClassVisibility.RuleFor(part, className) ?? inheritedRule;
        var effective = choice ?? rule;
        visibility[(part, className)] = effective;

        if (node.Children.Count == 0)
        {
            node.Apply(effective);
            return effective;
        }

        // This starts from the node's own value, so one child that differs is enough to make the
        // branch indeterminate. A node whose children all match it shows checked or unchecked.
        bool? childrenAgree = effective;
        foreach (var child in node.Children)
        {
            // Children get the nearest explicit choice above them, not just this node's own, and
            // the nearest default rule. A grandchild therefore follows a choice made two levels
            // up.
            var childEffective = Evaluate(child, choice, rule);
            if (childrenAgree is { } agreed && agreed != childEffective)
            {
                childrenAgree = null;
            }
        }

        node.Apply(childrenAgree);
        return effective;
    }

    private void Search()
    {
        Results.Clear();
        SelectedHit = null;
        ResultCountText = string.Empty;
        // This returns before any status change, so the message set by RefreshIndex survives.
        if (index.Count == 0)
        {
            return;
        }

        // Outside the current-drawing scope the drawing stays null and Accepts ignores it.
        var drawing = selectedScope.Scope == SearchScope.CurrentDrawing
            ? drawingContext.ActiveDrawingName
            : null;
        if (selectedScope.Scope == SearchScope.CurrentDrawing && string.IsNullOrEmpty(drawing))
        {
            StatusText = Texte.KeineZeichnungGeoeffnet;
            return;
        }

        if (selectedScope.Scope == SearchScope.CurrentDrawing && !index.KenntZeichnung(drawing!))
        {
            StatusText = index.KenntZeichnungen ? Texte.ZeichnungNichtImProjekt(drawing!) : Texte.KeineZeichnungszuordnung;
            return;
        }

        // The hint states the minimum length so the user learns how many characters a search needs.
        if (QuickFindMatcher.NormalizeTerm(searchTerm) is null)
        {
            StatusText = searchTerm.Length == 0 ? string.Empty : Texte.MindestlaengeHinweis(QuickFindMatcher.MinimumTermLength);
            return;
        }

        var found = index.Search(searchTerm, candidate => Accepts(candidate, drawing));
        foreach (var hit in found)
        {
            // Only current-drawing hits are rewritten. Hits in the other scopes keep the object as
            // indexed.
            Results.Add(selectedScope.Scope == SearchScope.CurrentDrawing
                ? ForDrawing(hit, drawing!)
                : hit);
        }

        // The first hit is preselected so that GoToSelected works without a click.
        SelectedHit = Results.Count > 0 ? Results[0] : null;
        ResultCountText = DescribeCount(found.Count);
        StatusText = string.Empty;
    }

    /// <summary>
    /// The single predicate for a hit being displayable at all: its class must not be
    /// hidden in the tree, and the chosen scope must hold. The class predicate lives in
    /// exactly one place.
    /// </summary>
    private bool Accepts(PlantObject candidate, string? drawing)
    {
        // Only an explicit false hides a hit. A class that is missing from the evaluated tree is
        // never filtered out.
        if (visibility.TryGetValue((candidate.Part, candidate.ClassName), out var visible) && !visible)
        {
            return false;
        }

        return selectedScope.Scope switch
        {
            SearchScope.Part => candidate.Part == selectedScope.Part,
            SearchScope.CurrentDrawing => candidate.Drawings.Any(reference =>
                string.Equals(reference.Name, drawing, StringComparison.OrdinalIgnoreCase)),
            _ => true
        };
    }

    private static SearchHit ForDrawing(SearchHit hit, string drawingName)
    {
        // Only reachable when the candidate was already placed in that drawing.
        var reference = hit.Object.Drawings.First(reference =>
            string.Equals(reference.Name, drawingName, StringComparison.OrdinalIgnoreCase));

        // The locator and the displayed object name the drawing the hit was found in.
        var locator = hit.Object.Locator with
        {
            DrawingName = reference.Name,
            DrawingRelativePath = reference.RelativePath
        };
        // The with expressions create copies, so the object held by the index keeps its own
        // drawing data.
        var display = hit.Object with { DrawingName = reference.Name, Locator = locator };
        return hit with { Object = display };
    }

    private string DescribeCount(int count)
        => count <= MaximumDisplayedCount
            ? Texte.Trefferzahl(count, false)
            : Texte.Trefferzahl(MaximumDisplayedCount, true);

    private ZoomLevel FindZoomLevel(double? scale)
    {
        if (scale is { } wanted)
        {
            foreach (var level in ZoomLevels)
            {
                // A tolerance is used because the stored scale is a double. A stored 0.5 matches
                // the "0.5x" level even after rounding.
                if (Math.Abs(level.Scale - wanted) < 0.0001)
                {
                    return level;
                }
            }
        }

        // With no stored scale or no match, the default is the second entry, 0.5x. Reordering
        // ZoomLevels changes this default.
        return ZoomLevels[1];
    }

    private bool Set<T>(ref T field, T value, [CallerMemberName] string? propertyName = null)
    {
        if (EqualityComparer<T>.Default.Equals(field, value))
        {
            return false;
        }

        field = value;
        Raise(propertyName);
        return true;
    }

    private void Raise(string? propertyName)
        => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
}
