using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Autodesk.AutoCAD.ApplicationServices;
using DalbeFen.QuickFind.Core;
using DalbeFen.QuickFind.Plant;
using Application = Autodesk.AutoCAD.ApplicationServices.Core.Application;

namespace DalbeFen.QuickFind.Ui;

public partial class QuickFindControl : UserControl
{
    private readonly QuickFindViewModel viewModel;

    public QuickFindControl()
        : this(new QuickFindViewModel(
            new PlantProjectReader(),
            new ObjectNavigator(),
            new ActiveDrawingContext(),
            new ProfilePaletteSettings(),
            shortcuts: new CuixShortcuts()))
    {
    }

    public QuickFindControl(QuickFindViewModel viewModel)
    {
        // Checked before InitializeComponent, so a null view model never yields a half-built
        // control.
        this.viewModel = viewModel ?? throw new ArgumentNullException(nameof(viewModel));

        InitializeComponent();
        DataContext = viewModel;
        BeschrifteSpalten();

        // Applied once here; later theme switches arrive through OnSystemVariableChanged.
        PaletteTheme.Apply(Resources);

        // Theme and document changes are followed for the lifetime of the control, also while the
        // palette is hidden. There is no unsubscribe partner.
        Application.SystemVariableChanged += OnSystemVariableChanged;
        Application.DocumentManager.DocumentActivated += OnDocumentActivated;
    }

    /// <summary>
    /// Sets the column headers from the view model's texts.
    /// </summary>
    private void BeschrifteSpalten()
    {
        var texte = viewModel.Texte;
        SpalteArt.Header = texte.SpalteArt;
        SpalteTag.Header = texte.SpalteTag;
        SpalteKlasse.Header = texte.SpalteKlasse;
        SpalteGroesse.Header = texte.SpalteGroesse;
        SpalteZeichnung.Header = texte.SpalteZeichnung;
        SpalteBeschreibung.Header = texte.SpalteBeschreibung;
        SpalteTrefferIn.Header = texte.SpalteTrefferIn;
    }

    /// <summary>
    /// Runs each time the palette is shown. It rebuilds the index and puts focus in the search box
    /// with its text selected, so typing replaces the previous query.
    /// </summary>
    public void Activate()
    {
        viewModel.RefreshIndex();
        FocusSearchBox();
    }

    protected override void OnKeyDown(KeyEventArgs e)
    {
        switch (e.Key)
        {
            case Key.Enter:
                // Enter goes to the selected hit, from the search box too, and is consumed so it
                // does not reach the host.
                viewModel.GoToSelected();
                e.Handled = true;
                break;
            case Key.F5:
                Refresh();
                e.Handled = true;
                break;
            // Up and Down move the result selection only while the search box has focus; elsewhere
            // the list handles the keys itself.
            case Key.Down when SearchBox.IsKeyboardFocusWithin:
                MoveSelection(1);
                e.Handled = true;
                break;
            case Key.Up when SearchBox.IsKeyboardFocusWithin:
                MoveSelection(-1);
                e.Handled = true;
                break;
            default:
                base.OnKeyDown(e);
                break;
        }
    }

    private void MoveSelection(int offset)
    {
        if (ResultList.Items.Count == 0)
        {
            return;
        }

        // The index is clamped to the list. With nothing selected (-1), Down gives 0 and Up also
        // stays at 0. With 5 items and index 4, Down gives 5, which is clamped to 4.
        var index = Math.Max(ResultList.SelectedIndex + offset, 0);
        index = Math.Min(index, ResultList.Items.Count - 1);
        ResultList.SelectedIndex = index;
        ResultList.ScrollIntoView(ResultList.Items[index]);
    }

    private void Refresh()
    {
        viewModel.RefreshIndex();
        FocusSearchBox();
    }

    private void FocusSearchBox()
    {
        SearchBox.SelectAll();
        SearchBox.Focus();
        Keyboard.Focus(SearchBox);
    }

    private void OnRefreshClicked(object sender, RoutedEventArgs e) => Refresh();

    private void OnResetFilterClicked(object sender, RoutedEventArgs e) => viewModel.ResetFilter();

    private void OnOpenShortcutEditorClicked(object sender, RoutedEventArgs e)
    {
        // The settings popup is closed before the shortcut dialog opens.
        SettingsButton.IsChecked = false;
        viewModel.ChooseShortcut();
    }

    private void OnResultActivated(object sender, MouseButtonEventArgs e)
    {
        // Only a double click on the selected item navigates, because GoToSelected acts on the
        // selection.
        if (sender is ListViewItem { IsSelected: true })
        {
            viewModel.GoToSelected();
        }
    }

    /// <summary>
    /// A single click on a result highlights its object.
    /// </summary>
    private void OnResultClicked(object sender, MouseButtonEventArgs e)
    {
        if (sender is ListViewItem item && item.DataContext is SearchHit hit)
        {
            viewModel.Highlight(hit);
        }
    }

    /// <summary>
    /// The first click into an unfocused search box only focuses it, so its text is selected as a whole;
    /// once the box holds focus, clicks are left to the text box.
    /// </summary>
    private void OnSearchBoxPreviewMouseDown(object sender, MouseButtonEventArgs e)
    {
        if (SearchBox.IsKeyboardFocusWithin)
        {
            return;
        }

        e.Handled = true;
        SearchBox.Focus();
    }

    private void OnSearchBoxGotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
    {
        SearchBox.SelectAll();
    }

    private void OnSystemVariableChanged(object sender, Autodesk.AutoCAD.ApplicationServices.SystemVariableChangedEventArgs e)
    {
        // The variable name is compared without regard to case.
        if (string.Equals(e.Name, PaletteTheme.ColorThemeVariable, StringComparison.OrdinalIgnoreCase))
        {
            PaletteTheme.Apply(Resources);
        }
    }

    /// <summary>
    /// Refilters when the active drawing changes while the current-drawing scope is selected, because
    /// that scope depends on which drawing is active.
    /// </summary>
    private void OnDocumentActivated(object sender, DocumentCollectionEventArgs e)
    {
        if (viewModel.SelectedScope.Scope == SearchScope.CurrentDrawing)
        {
            viewModel.Refilter();
        }
    }

    private void OnLinkNavigate(object sender, System.Windows.Navigation.RequestNavigateEventArgs e)
    {
        // Failing to launch the browser must not fail the click as well.
        try
        {
            Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri) { UseShellExecute = true });
        }
        catch (Exception)
        {
        }

        e.Handled = true;
    }
}
