using System.ComponentModel;
using Autodesk.Map.IM.Forms.Ui.Interfaces;

namespace Autodesk.Map.IM.Forms.Base
{
    /// <summary>
    /// A fly-in panel of the forms framework: a dockable panel on the desktop
    /// (Ui.Desktop.FlyInBase), a page in the web client (Ui.Web.FlyInBase). The application,
    /// document and dialog fly-ins (FlyIns) derive from it and name the application they belong
    /// to, whose help the panel shows on F1.
    /// </summary>
    [DesignTimeVisible(false)]
    [ToolboxItem(false)]
    [Designer(typeof(Autodesk.Map.IM.Forms.DesignTime.ControlRootDesigner), typeof(System.ComponentModel.Design.IRootDesigner))]
    public abstract class FlyInBase : ContainerControl
    {
        private IFlyInBase mGui;

        protected FlyInBase()
        {
            // The front end is picked once, here, as for the forms and option pages.
            if (IsDesktop)
            {
                mGui = new Ui.Desktop.FlyInBase(this);
            }
            else
            {
                mGui = new Ui.Web.FlyInBase(this);
            }
            Gui = (IControl)mGui;
            base.Initialize();
        }

        /// <summary>
        /// The application the panel belongs to.
        /// </summary>
        [Browsable(false)]
        public abstract Application Application { get; }

        /// <summary>
        /// The height of the panel's area when flown in (desktop only; 0 in the web client).
        /// </summary>
        [Browsable(false)]
        public int FlyInHeight
        {
            get { return Desktop?.FlyInHeight ?? 0; }
            set { if (Desktop != null) Desktop.FlyInHeight = value; }
        }

        /// <summary>
        /// Whether the desktop panel scrolls to content beyond its size (false in the web client).
        /// </summary>
        [Browsable(false)]
        public bool AutoScroll
        {
            get { return Desktop?.AutoScroll ?? false; }
            set { if (Desktop != null) Desktop.AutoScroll = value; }
        }

        /// <summary>
        /// The desktop panel; null in the web client.
        /// </summary>
        [Browsable(false)]
        public new Ui.Desktop.FlyInBase Desktop
        {
            get { return mGui as Ui.Desktop.FlyInBase; }
        }

        /// <summary>
        /// The web page; null on the desktop.
        /// </summary>
        [Browsable(false)]
        public new Ui.Web.FlyInBase Web
        {
            get { return mGui as Ui.Web.FlyInBase; }
        }
    }
}
