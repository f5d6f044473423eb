namespace Autodesk.Map.IM.Forms.UserControls.AcMapThemedControls;

/// <summary>
/// Steers the focus among the themed controls of a dialog; handed to <see cref="AcMapThemedTextBox"/>.
/// The callers name the type only (046's edit-plot view passes none), so it has no members yet.
/// </summary>
public interface IFocusController
{
}
