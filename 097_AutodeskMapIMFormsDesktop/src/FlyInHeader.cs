/*
 * The caption bar is built in code: a caption label and three 24-pixel buttons. The fly-in and
 * close clicks are turned into the FlyIn and Close events for the owner to handle. The pin changes
 * the window's TopMost only after Init has given the header a window.
 */
using System;
using System.Windows.Forms;

namespace Autodesk.Map.IM.Forms.Desktop
{
    /// <summary>
    /// The caption bar of a fly-in shown as window: caption, always-on-top pin, fly-in and close buttons.
    /// </summary>
    internal class FlyInHeader : UserControl
    {
        public delegate void FlyInEventHandler(object sender, EventArgs e);
        public delegate void CloseEventHandler(object sender, EventArgs e);

        public event FlyInEventHandler FlyIn;
        public event CloseEventHandler Close;

        internal Label LabelCaption;
        private CheckBox mPin;
        private Button mFlyInButton;
        private Button mCloseButton;
        private Form mWindow;
        private readonly ToolTip mToolTip = new ToolTip();

        public FlyInHeader()
        {
            LabelCaption = new Label { Dock = DockStyle.Fill, TextAlign = System.Drawing.ContentAlignment.MiddleLeft };
            mPin = new CheckBox { Dock = DockStyle.Right, Width = 24, Appearance = Appearance.Button, Text = "^" };
            mFlyInButton = new Button { Dock = DockStyle.Right, Width = 24, Text = "-" };
            mCloseButton = new Button { Dock = DockStyle.Right, Width = 24, Text = "x" };
            mPin.CheckedChanged += (s, e) => { if (mWindow != null) mWindow.TopMost = mPin.Checked; };
            mFlyInButton.Click += (s, e) => { if (FlyIn != null) FlyIn(this, EventArgs.Empty); };
            mCloseButton.Click += (s, e) => { if (Close != null) Close(this, EventArgs.Empty); };
            mToolTip.SetToolTip(mFlyInButton, Properties.Resources.FlyInDockout);
            mToolTip.SetToolTip(mCloseButton, Properties.Resources.FlyInClose);
            // Docking goes from the last-added control back. So the close button takes the far
            // right, the fly-in button and pin sit to its left, and the caption, added first,
            // fills what remains.
            this.Controls.Add(LabelCaption);
            this.Controls.Add(mPin);
            this.Controls.Add(mFlyInButton);
            this.Controls.Add(mCloseButton);
            this.Height = 22;
        }

        protected override void Dispose(bool disposing)
        {
            // The tool tip is not in Controls, so base disposal would not release it.
            if (disposing) mToolTip.Dispose();
            base.Dispose(disposing);
        }

        internal void Init(Form window)
        {
            mWindow = window;
        }

        public bool AlwaysOnTop
        {
            get { return mPin.Checked; }
            // Setting a new value raises CheckedChanged, so with a window set it also updates
            // TopMost.
            set { mPin.Checked = value; }
        }
    }
}
