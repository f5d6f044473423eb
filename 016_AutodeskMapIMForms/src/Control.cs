using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Forms.Ui.Interfaces;

namespace Autodesk.Map.IM.Forms
{
    /// <summary>
    /// Logical form control. It holds the control's state and hands it to its UI element: a
    /// Windows Forms control on the desktop, a <see cref="Ui.Web.Control"/> in the web client.
    /// </summary>
    [ToolboxItem(false)]
    public class Control : Component
    {
        private readonly string mGuid;

        private IControl mGui;

        private System.Windows.Forms.Control mDesignerControl;

        private Control mParent;

        private string mName = "";

        private string mText = "";

        private bool mEnabled = true;

        private bool mVisible = true;

        private bool mTabStop = true;

        private int mTabIndex;

        private Point mPosition;

        private Size mSize;

        private readonly ControlCollection mControls;

        protected Control()
        {
            mGuid = "C" + System.Guid.NewGuid().ToString().Replace("-", "");
            mControls = new ControlCollection(this);
            mControls.ControlAdded += (sender, args) => ControlAdded?.Invoke(this, args);
        }

        public delegate void ControlAddedEventHandler(object sender, ControlCollection.ControlAddedEventArgs args);

        /// <summary>
        /// Raised when a child joins Controls (the web workflow container moves its panels' children with it).
        /// </summary>
        public event ControlAddedEventHandler ControlAdded;

        [Browsable(false)]
        public string Guid => mGuid;

        [Browsable(false)]
        public bool IsDesktop => ProductInfo.CurrentlyRunning != Config.Product.Web;

        [Browsable(false)]
        public bool IsWeb => !IsDesktop;

        [Browsable(false)]
        public bool IsDesignMode => Site != null && Site.DesignMode;

        protected internal IControl Gui
        {
            get { return mGui; }
            set { mGui = value; }
        }

        /// <summary>
        /// The Windows Forms control that shows this control on the desktop; null in the web client.
        /// </summary>
        [Browsable(false)]
        public System.Windows.Forms.Control Component => mGui as System.Windows.Forms.Control;

        [Browsable(false)]
        public System.Windows.Forms.Control Desktop => Component;

        [Browsable(false)]
        public virtual Ui.Web.Control Web => mGui as Ui.Web.Control;

        [Browsable(false)]
        public Control Parent => mParent;

        internal Control SetParent
        {
            set { mParent = value; }
        }

        /// <summary>
        /// The child controls; on the desktop they are shown in this control's component.
        /// </summary>
        [Browsable(false)]
        public ControlCollection Controls => mControls;

        /// <summary>
        /// The root designer of the design surface this control is sited on; null at run time.
        /// </summary>
        internal DesignTime.ControlRootDesigner Designer
        {
            get
            {
                IDesignerHost host = Site?.GetService(typeof(IDesignerHost)) as IDesignerHost;
                if (host?.RootComponent == null)
                {
                    return null;
                }
                return host.GetDesigner(host.RootComponent) as DesignTime.ControlRootDesigner;
            }
        }

        internal virtual System.Windows.Forms.Control DesignerControl => mDesignerControl;

        internal System.Windows.Forms.Control SetDesignerControl
        {
            set { mDesignerControl = value; }
        }

        public virtual string Name
        {
            get { return Component?.Name ?? mName; }
            set
            {
                mName = value ?? "";
                if (Component != null)
                {
                    Component.Name = mName;
                }
            }
        }

        [Localizable(true)]
        public virtual string Text
        {
            get { return Component?.Text ?? mText; }
            set
            {
                mText = value ?? "";
                if (Component != null)
                {
                    Component.Text = mText;
                }
            }
        }

        public virtual bool Enabled
        {
            get { return Component?.Enabled ?? mEnabled; }
            set
            {
                mEnabled = value;
                if (Component != null)
                {
                    Component.Enabled = value;
                }
            }
        }

        public virtual bool Visible
        {
            get { return mVisible; }
            set
            {
                mVisible = value;
                if (Component != null)
                {
                    Component.Visible = value;
                }
            }
        }

        public virtual bool TabStop
        {
            get { return Component?.TabStop ?? mTabStop; }
            set
            {
                mTabStop = value;
                if (Component != null)
                {
                    Component.TabStop = value;
                }
            }
        }

        public int TabIndex
        {
            get { return Component?.TabIndex ?? mTabIndex; }
            set
            {
                mTabIndex = value;
                if (Component != null)
                {
                    Component.TabIndex = value;
                }
            }
        }

        public Point Position
        {
            get { return Component?.Location ?? mPosition; }
            set
            {
                mPosition = value;
                if (Component != null)
                {
                    Component.Location = value;
                }
            }
        }

        public Size Size
        {
            get { return Component?.Size ?? mSize; }
            set
            {
                mSize = value;
                if (Component != null)
                {
                    Component.Size = value;
                }
            }
        }

        /// <summary>
        /// Position under the names the windows toolkit gives it.
        /// </summary>
        [Browsable(false)]
        public Point Location
        {
            get { return Position; }
            set { Position = value; }
        }

        [Browsable(false)]
        public int Left
        {
            get { return Position.X; }
            set { Position = new Point(value, Position.Y); }
        }

        [Browsable(false)]
        public int Top
        {
            get { return Position.Y; }
            set { Position = new Point(Position.X, value); }
        }

        [Browsable(false)]
        public int Width
        {
            get { return Size.Width; }
            set { Size = new Size(value, Size.Height); }
        }

        [Browsable(false)]
        public int Height
        {
            get { return Size.Height; }
            set { Size = new Size(Size.Width, value); }
        }

        /// <summary>
        /// The docking of the desktop control; the web view lays out by position.
        /// </summary>
        [Browsable(false)]
        public System.Windows.Forms.DockStyle Dock
        {
            get { return Component?.Dock ?? System.Windows.Forms.DockStyle.None; }
            set { if (Component != null) Component.Dock = value; }
        }

        /// <summary>
        /// The desktop control's anchoring, as Dock (171's affected-features chooser anchors its controls).
        /// </summary>
        [Browsable(false)]
        public System.Windows.Forms.AnchorStyles Anchor
        {
            get { return Component?.Anchor ?? (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left); }
            set { if (Component != null) Component.Anchor = value; }
        }

        public void BringToFront()
        {
            Component?.BringToFront();
        }

        public void SendToBack()
        {
            Component?.SendToBack();
        }

        /// <summary>Repaints the desktop control at once (108's web job option page after a load).</summary>
        public void Refresh()
        {
            Component?.Refresh();
        }

        /// <summary>
        /// The help file and topic (or the web help address) that F1 on the control opens; empty
        /// leaves it to the form's.
        /// </summary>
        [DefaultValue("")]
        public string HelpFilename { get; set; } = "";

        [DefaultValue("")]
        public string HelpContext { get; set; } = "";

        [DefaultValue("")]
        public string HelpUrl { get; set; } = "";

        /// <summary>User data carried with the control (a flyin keeps a text box's column name here).</summary>
        public object Tag { get; set; }

        /// <summary>Whether the web view leaves the control's state to the server (the workflow panels' check boxes set it).</summary>
        [Browsable(false)]
        public bool ManagedByServer { get; set; }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                (mGui as IDisposable)?.Dispose();
            }
            base.Dispose(disposing);
        }

        protected void RaiseEv(Delegate eventhdl, object sender, object e)
        {
            eventhdl?.DynamicInvoke(sender, e);
        }
    }
}
