// Stand-in for the host's keys dialog (AcCustomize), which can't be had here. No window is shown:
// the dialog answers with the keys its caller set as what the user pressed.
using Autodesk.AutoCAD.Windows;

namespace Autodesk.AutoCAD.Customization;

public sealed class KeysDialog(bool modal, string title, string currentKey) : IModalDialog
{
    /// <summary>Set-up: the keys the user presses; null when the user cancels.</summary>
    public static string? Pressed { get; set; }

    public string? Key { get; private set; } = currentKey;

    public DialogResult ShowDialog()
    {
        if (Pressed is null)
        {
            return DialogResult.Cancel;
        }

        Key = Pressed;
        return DialogResult.OK;
    }
}
