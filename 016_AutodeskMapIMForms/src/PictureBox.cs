/*
 * Picture control that picks a desktop or web implementation in its constructor and forwards
 * Stretch and PictureFile to it, also copying those two into the designer-surface control while in
 * design mode. IsIcon and IconSize are stored locally and pushed only to the desktop
 * implementation, so on the web they are kept but not applied. PictureFile is edited with
 * PictureBoxFileEditor in the property grid, so a value picked there is a path relative to the
 * Pics folder.
 */
namespace Autodesk.Map.IM.Forms
{
    [System.Drawing.ToolboxBitmap(typeof(Application), "PictureBox.bmp")]
    [System.ComponentModel.ToolboxItem(true)]
    public class PictureBox : Autodesk.Map.IM.Forms.Control
    {
        private bool mIsIcon;
        private Autodesk.Map.IM.Forms.Ui.Interfaces.IPictureBox mGui;
        /// <summary>
        /// Starts at 16; the IconSize setter ignores zero and negative values, so it stays
        /// positive.
        /// </summary>
        private int mIconSize = 16;

        public PictureBox()
        {
            mIsIcon = false;
            if (IsDesktop)
            {
                mGui = new Autodesk.Map.IM.Forms.Ui.Desktop.PictureBox(this);
            }
            else
            {
                mGui = new Autodesk.Map.IM.Forms.Ui.Web.PictureBox(this);
            }

            // The base class holds the same object through IControl, so both views act on one
            // implementation.
            this.Gui = (Autodesk.Map.IM.Forms.Ui.Interfaces.IControl)mGui;
        }
        [System.ComponentModel.Browsable(false)]
        public new Autodesk.Map.IM.Forms.Ui.Desktop.PictureBox Desktop
        {
            get
            {
                return (Autodesk.Map.IM.Forms.Ui.Desktop.PictureBox)base.Desktop;
            }
        }

        [System.ComponentModel.Browsable(false)]
        public new Autodesk.Map.IM.Forms.Ui.Web.PictureBox Web
        {
            get
            {
                return (Autodesk.Map.IM.Forms.Ui.Web.PictureBox)base.Web;
            }
        }
        #region properties
        [System.ComponentModel.DefaultValue(true)]
        public bool Stretch
        {
            get
            {
                return mGui.Stretch;
            }
            set
            {
                mGui.Stretch = value;
                // In design mode the designer-surface control gets the same value so the form
                // preview matches.
                if (DesignMode) mDesignerControl.Stretch = value;
            }
        }

        [System.ComponentModel.Editor("Autodesk.Map.IM.Forms.Editors.PictureBoxFileEditor", typeof(System.Drawing.Design.UITypeEditor))]
        public string PictureFile
        {
            get
            {
                return mGui.PictureFile;
            }
            set
            {
                // Both the designer preview and the runtime implementation receive the path.
                if (DesignMode) mDesignerControl.PictureFile = value;
                mGui.PictureFile = value;
            }
        }
        [System.ComponentModel.DefaultValue(false)]
        public override bool TabStop
        {
            get
            {
                return base.TabStop;
            }
            set
            {
                base.TabStop = value;
            }
        }
        [System.ComponentModel.DefaultValue(false)]
        public bool IsIcon
        {
            get
            {
                return mIsIcon;
            }
            set
            {
                mIsIcon = value;
                // Only the desktop implementation receives the flag; the getter still reports it
                // on the web.
                if (IsDesktop)
                {
                    Desktop.IsIcon = value;
                }
            }
        }
        public int IconSize
        {
            get
            {
                return mIconSize;
            }
            set
            {
                // Non-positive sizes are dropped silently: setting 0 or -5 leaves the previous
                // size, e.g. 16, in place.
                if (value > 0)
                {
                    mIconSize = value;
                    if (IsDesktop)
                    {
                        Desktop.IconSize = mIconSize;
                    }

                }
            }
        }



        #endregion

        #region DesignTime
        private Autodesk.Map.IM.Forms.DesignTime.Controls.Picturebox mDesignerControl;

        internal override System.Windows.Forms.Control DesignerControl
        {
            get
            {
                // Built once and registered with the base through SetDesignerControl; later reads
                // reuse it.
                if (mDesignerControl == null)
                {
                    mDesignerControl = new Autodesk.Map.IM.Forms.DesignTime.Controls.Picturebox();
                    SetDesignerControl = mDesignerControl;
                }
                return mDesignerControl;
            }
        }
        #endregion
    }
}
