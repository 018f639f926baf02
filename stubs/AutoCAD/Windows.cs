// Stand-in for the AutoCAD .NET API (Autodesk.AutoCAD.Windows and Autodesk.Windows), which can't
// be had here: the palette set and the ribbon as plain object models; no window is drawn.
using System.Windows.Input;
using System.Windows.Media;

namespace Autodesk.AutoCAD.Windows
{
    public enum DialogResult
    {
        OK,
        Cancel,
    }

    /// <summary>A dialog that the host shows modally.</summary>
    public interface IModalDialog
    {
        DialogResult ShowDialog();
    }

    [Flags]
    public enum PaletteSetStyles
    {
        ShowPropertiesMenu = 2,
        ShowAutoHideButton = 4,
        ShowCloseButton = 8,
    }

    [Flags]
    public enum DockSides
    {
        Left = 2,
        Right = 4,
    }

    public enum StateEventIndex
    {
        Show,
        Hide,
    }

    public sealed class PaletteSetStateEventArgs(StateEventIndex newState) : EventArgs
    {
        public StateEventIndex NewState { get; } = newState;
    }

    public delegate void PaletteSetStateEventHandler(object sender, PaletteSetStateEventArgs e);

    public sealed class PaletteSet(string name, Guid id)
    {
        private bool visible;

        public event PaletteSetStateEventHandler? StateChanged;

        public string Name { get; } = name;

        public Guid Id { get; } = id;

        public PaletteSetStyles Style { get; set; }

        public System.Drawing.Size MinimumSize { get; set; }

        public DockSides DockEnabled { get; set; }

        public bool KeepFocus { get; set; }

        public List<(string Name, System.Windows.UIElement Element)> Palettes { get; } = [];

        public bool Visible
        {
            get => visible;
            set
            {
                if (visible == value)
                {
                    return;
                }

                visible = value;
                StateChanged?.Invoke(this, new PaletteSetStateEventArgs(value ? StateEventIndex.Show : StateEventIndex.Hide));
            }
        }

        /// <summary>
        /// This stub returns nothing and only records the name and element, whereas Autodesk's
        /// AddVisual hosts the element in a new palette and returns that palette.
        /// </summary>
        public void AddVisual(string name, System.Windows.UIElement element) => Palettes.Add((name, element));
    }
}

namespace Autodesk.Windows
{
    public static class ComponentManager
    {
        /// <summary>Set-up: null until the host has built its ribbon.</summary>
        public static RibbonControl? Ribbon { get; set; }
    }

    public sealed class RibbonControl
    {
        public List<RibbonTab> Tabs { get; } = [];

        public RibbonTab? FindTab(string id) => Tabs.FirstOrDefault(tab => tab.Id == id);
    }

    public sealed class RibbonTab
    {
        public string Id { get; set; } = string.Empty;

        public string Title { get; set; } = string.Empty;

        public List<RibbonPanel> Panels { get; } = [];
    }

    public sealed class RibbonPanel
    {
        public RibbonPanelSource Source { get; set; } = new();
    }

    public sealed class RibbonPanelSource
    {
        public string Id { get; set; } = string.Empty;

        public string Title { get; set; } = string.Empty;

        public List<RibbonItem> Items { get; } = [];
    }

    public enum RibbonItemSize
    {
        /// <summary>
        /// Only Large is declared, so every RibbonItem here starts as Large; Autodesk's
        /// RibbonItemSize also has Standard.
        /// </summary>
        Large,
    }

    public class RibbonItem
    {
        public string Text { get; set; } = string.Empty;

        public bool ShowText { get; set; }

        public bool ShowImage { get; set; }

        public string KeyTip { get; set; } = string.Empty;

        public object? ToolTip { get; set; }

        public ImageSource? Image { get; set; }

        public ImageSource? LargeImage { get; set; }

        public RibbonItemSize Size { get; set; }
    }

    public sealed class RibbonButton : RibbonItem
    {
        public ICommand? CommandHandler { get; set; }

        public object? CommandParameter { get; set; }
    }
}
