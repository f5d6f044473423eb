using System.Windows.Forms;

namespace Autodesk.Map.IM.Forms.DialogControls.Desktop;

/// <summary>
/// Class to wrap Picturebox control.
/// </summary>
public class PictureBox
{
    private readonly Forms.DialogControls.PictureBox mCtrl;

    /// <summary>
    /// Property to get Textbox.
    /// </summary>
    public System.Windows.Forms.TextBox TextBox => mCtrl.mTextBox;

    /// <summary>
    /// Property to get Picture box.
    /// </summary>
    public System.Windows.Forms.PictureBox bi => mCtrl.mPictureBox;

    /// <summary>
    /// Constructor to create Picture box.
    /// </summary>
    internal PictureBox(Forms.DialogControls.PictureBox ctrl)
    {
        mCtrl = ctrl;
    }
}
