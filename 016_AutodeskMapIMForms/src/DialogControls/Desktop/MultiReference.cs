using System.Windows.Forms;

namespace Autodesk.Map.IM.Forms.DialogControls.Desktop;

/// <summary>
/// Class to wrap MultiReference control.
/// </summary>
public class MultiReference
{
    private readonly Forms.DialogControls.MultiReference mCtrl;

    /// <summary>
    /// Property to get Jump To Button.
    /// </summary>
    public System.Windows.Forms.Button ReferenceButton => mCtrl.mButtonJumpTo;

    /// <summary>
    /// Property to get Projection Button.
    /// </summary>
    public System.Windows.Forms.Button ProjectionButton => mCtrl.mButtonProjection;

    /// <summary>
    /// constructor to create Multireference control.
    /// </summary>
    internal MultiReference(Forms.DialogControls.MultiReference ctrl)
    {
        mCtrl = ctrl;
    }
}
