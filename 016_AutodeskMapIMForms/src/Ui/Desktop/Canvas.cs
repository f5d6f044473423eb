/*
 * PictureBox used as the desktop GUI of the form Canvas. It adds nothing to the picture box except
 * a reference back to that owner, which it exposes as Owner.
 */
using Autodesk.Map.IM.Forms.Ui.Interfaces;
using System.Windows.Forms;
using System.ComponentModel;
using Autodesk.Map.IM.ExceptionDialog;
using System.Runtime.CompilerServices;
using Autodesk.Map.IM.Forms;


namespace Autodesk.Map.IM.Forms.Ui.Desktop
{
    /// <summary>
    /// Gui for Desktop <see cref="Autodesk.Map.IM.Forms.Canvas" /> implementation
    /// </summary>
    [ToolboxItem(false)]
    public class Canvas : global::System.Windows.Forms.PictureBox, IControl, ICanvas
    {
        private new Autodesk.Map.IM.Forms.Canvas mOwner;

        internal Canvas(Autodesk.Map.IM.Forms.Canvas owner)
        {
            mOwner = owner;
        }

        public Control Owner
        {
            get
            {
                Control Owner = mOwner;
                return Owner;
            }
        }
    }
}
