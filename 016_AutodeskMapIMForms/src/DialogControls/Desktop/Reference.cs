using System.Windows.Forms;

namespace Autodesk.Map.IM.Forms.DialogControls.Desktop;

/// <summary>
/// Class to wrap reference control.
/// </summary>
public class Reference
{
    private readonly Forms.DialogControls.Reference mCtrl;

    /// <summary>
    /// Property to get Jump to Button
    /// </summary>
    public System.Windows.Forms.Button ReferenceButton => mCtrl.mButtonJumpTo;

    /// <summary>
    /// Property to get Projection Button
    /// </summary>
    public System.Windows.Forms.Button ProjectionButton => mCtrl.mButtonProjection;

    /// <summary>
    /// Constructor to create Reference control.
    /// </summary>
    internal Reference(Forms.DialogControls.Reference ctrl)
    {
        mCtrl = ctrl;
    }
}
