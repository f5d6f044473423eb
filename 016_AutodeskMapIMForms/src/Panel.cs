/*
 * Container control that hands its appearance to a platform-specific panel. The constructor picks
 * the desktop or web implementation from IsDesktop and registers it as the base Gui, after which
 * BorderStyle reads and writes go straight to it. The Desktop and Web properties recast the base
 * accessors to the panel types, and a designer-surface panel is created lazily the first time it
 * is requested.
 */
namespace Autodesk.Map.IM.Forms
{
    [System.Drawing.ToolboxBitmap(typeof(Application), "Panel.bmp")]
    [System.ComponentModel.ToolboxItem(true)]
    public class Panel : Autodesk.Map.IM.Forms.ContainerControl
    {
        /// <summary>
        /// Chosen in the constructor and kept typed as IPanel so BorderStyle can be forwarded
        /// without a cast.
        /// </summary>
        private Autodesk.Map.IM.Forms.Ui.Interfaces.IPanel mGui;


        public Panel()
        {
            if (IsDesktop)
            {
                mGui = new Autodesk.Map.IM.Forms.Ui.Desktop.Panel(this);
            }
            else
            {
                mGui = new Autodesk.Map.IM.Forms.Ui.Web.Panel(this);
            }

            // The base class sees the same object through IControl, so both views share one
            // implementation.
            this.Gui = (Autodesk.Map.IM.Forms.Ui.Interfaces.IControl)mGui;
        }

        [System.ComponentModel.Browsable(false)]
        public new Autodesk.Map.IM.Forms.Ui.Desktop.Panel Desktop
        {
            get
            {
                // Cast to the concrete desktop panel; an InvalidCastException follows if
                // base.Desktop holds any other type.
                return (Autodesk.Map.IM.Forms.Ui.Desktop.Panel)base.Desktop;
            }
        }

        [System.ComponentModel.Browsable(false)]
        public new Autodesk.Map.IM.Forms.Ui.Web.Panel Web
        {
            get
            {
                return (Autodesk.Map.IM.Forms.Ui.Web.Panel)base.Web;
            }
        }
        #region properties
        [System.ComponentModel.DefaultValue(typeof(System.Windows.Forms.BorderStyle), "None")]
        public System.Windows.Forms.BorderStyle BorderStyle
        {
            get
            {
                return mGui.BorderStyle;
            }
            set
            {
                mGui.BorderStyle = value;
            }
        }

        /// <summary>
        /// Redeclared only to attach a designer default of false; the value itself is kept by the
        /// base.
        /// </summary>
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

        #endregion

        #region DesignTime
        private Autodesk.Map.IM.Forms.DesignTime.Controls.Panel mDesignerControl;

        internal override System.Windows.Forms.Control DesignerControl
        {
            get
            {
                // Created once and handed to the base through SetDesignerControl; later reads
                // return the cached instance.
                if (mDesignerControl == null)
                {
                    mDesignerControl = new Autodesk.Map.IM.Forms.DesignTime.Controls.Panel();
                    SetDesignerControl = mDesignerControl;
                }
                return mDesignerControl;
            }
        }
        #endregion
    }
}
