using System;
using System.ComponentModel;
using Autodesk.Map.IM.Forms.Ui.Interfaces;

namespace Autodesk.Map.IM.Forms
{
    /// <summary>
    /// Logical radio button. Buttons with the same parent form one group: checking one unchecks
    /// the others.
    /// </summary>
    [ToolboxItem(true)]
    [DefaultEvent("CheckedChanged")]
    public class RadioButton : Control
    {
        private readonly IRadioButton mGui;

        private bool mManagedByServer;

        private bool? mAllowClickEvent;

        private bool? mAllowCheckedChangedEvent;

        private DesignTime.Controls.RadioButton mDesignerControl;

        public event EventHandler Click;

        public event EventHandler CheckedChanged;

        public RadioButton()
        {
            // The web half (Ui/Web/RadioButton.cs) waits for Events.WebEvent; until it is built
            // only the desktop half is created.
            if (IsDesktop)
            {
                mGui = new Ui.Desktop.RadioButton(this);
            }
            Gui = (IControl)mGui;
        }

        [Browsable(false)]
        public new Ui.Desktop.RadioButton Desktop => (Ui.Desktop.RadioButton)base.Desktop;

        [DefaultValue(false)]
        public bool Checked
        {
            get { return mGui.Checked; }
            set { mGui.Checked = value; }
        }

        /// <summary>
        /// Set when the server changed the state in this round trip, so the web half keeps it
        /// instead of the posted value.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ManagedByServer
        {
            get { return mManagedByServer; }
            set { mManagedByServer = value; }
        }

        /// <summary>
        /// Null raises Click only while a handler is attached; true or false force it on or off.
        /// </summary>
        public bool? AllowClickEvent
        {
            get { return mAllowClickEvent; }
            set { mAllowClickEvent = value; }
        }

        /// <summary>
        /// Null raises CheckedChanged only while a handler is attached; true or false force it on
        /// or off.
        /// </summary>
        public bool? AllowCheckedChangedEvent
        {
            get { return mAllowCheckedChangedEvent; }
            set { mAllowCheckedChangedEvent = value; }
        }

        internal bool SupportsClickEvent => mAllowClickEvent ?? Click != null;

        internal bool SupportsCheckedChangedEvent => mAllowCheckedChangedEvent ?? CheckedChanged != null;

        internal void PerformClick()
        {
            if (SupportsClickEvent)
            {
                RaiseEv(Click, this, EventArgs.Empty);
            }
        }

        internal void PerformCheckedChanged()
        {
            if (SupportsCheckedChangedEvent)
            {
                RaiseEv(CheckedChanged, this, EventArgs.Empty);
            }
        }

        internal override System.Windows.Forms.Control DesignerControl
        {
            get
            {
                if (mDesignerControl == null)
                {
                    mDesignerControl = new DesignTime.Controls.RadioButton(this);
                    SetDesignerControl = mDesignerControl;
                }
                return mDesignerControl;
            }
        }
    }
}
