using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Map.IM.Forms.Ui.Interfaces;

namespace Autodesk.Map.IM.Forms
{
    /// <summary>
    /// Logical text box: a single- or multi-line text field that can raise DoubleClick and
    /// EnterKeyPressed to its form.
    /// </summary>
    [ToolboxItem(true)]
    [DefaultEvent("EnterKeyPressed")]
    public class TextBox : Control, IBindable
    {
        private readonly ITextBox mGui;

        private readonly ControlBindingCollection mDataBindings = new ControlBindingCollection();

        private bool mMultiLine;

        private int mMaxLength = 32767;

        private Color mForeColor = Color.Black;

        private Color mBackColor = Color.White;

        private bool mManagedByServer;

        private bool? mAllowDoubleClickEvent;

        private bool? mAllowEnterKeyPressedEvent;

        private DesignTime.Controls.TextBox mDesignerControl;

        public event EventHandler DoubleClick;

        public event EventHandler EnterKeyPressed;

        public TextBox()
        {
            // The web half (Ui/Web/TextBox.cs) waits for Events.WebEvent; until it is built only
            // the desktop half is created.
            if (IsDesktop)
            {
                mGui = new Ui.Desktop.TextBox(this);
            }
            Gui = (IControl)mGui;
        }

        [Browsable(false)]
        public new Ui.Desktop.TextBox Desktop => (Ui.Desktop.TextBox)base.Desktop;

        /// <summary>
        /// Bindings of the box's properties to members of a data source (108's web create-job form);
        /// the form's submit button writes them back (see Button.IsDataBindingsSubmitControl).
        /// </summary>
        [Browsable(false)]
        public ControlBindingCollection DataBindings => mDataBindings;

        [Browsable(false)]
        public bool IsDataBindingsSubmitControl { get; set; }

        /// <summary>
        /// Copies each bound property (or only the named one) between the box and its data source
        /// member, in the given direction.
        /// </summary>
        public void SynchronizeDataSourceMembersWithControlMembers(SynchronizationDirection synchronizationDirection, string propertyName = null)
        {
            foreach (ControlBinding binding in mDataBindings)
            {
                if (propertyName != null && binding.PropertyName != propertyName)
                    continue;
                PropertyDescriptor member = TypeDescriptor.GetProperties(binding.DataSource)[binding.DataMember];
                PropertyDescriptor own = TypeDescriptor.GetProperties(this)[binding.PropertyName];
                if (synchronizationDirection == SynchronizationDirection.ControlMemberToDataSourceMember)
                    member.SetValue(binding.DataSource, own.GetValue(this));
                else
                    own.SetValue(this, member.GetValue(binding.DataSource));
            }
        }

        [DefaultValue(false)]
        public bool MultiLine
        {
            get { return Desktop?.Multiline ?? mMultiLine; }
            set
            {
                mMultiLine = value;
                if (Desktop != null)
                {
                    Desktop.Multiline = value;
                }
            }
        }

        [DefaultValue(32767)]
        public int MaxLength
        {
            get { return Desktop?.MaxLength ?? mMaxLength; }
            set
            {
                mMaxLength = value;
                if (Desktop != null)
                {
                    Desktop.MaxLength = value;
                }
            }
        }

        public Color ForeColor
        {
            get { return Desktop?.ForeColor ?? mForeColor; }
            set
            {
                mForeColor = value;
                if (Desktop != null)
                {
                    Desktop.ForeColor = value;
                }
            }
        }

        public Color BackColor
        {
            get { return Desktop?.BackColor ?? mBackColor; }
            set
            {
                mBackColor = value;
                if (Desktop != null)
                {
                    Desktop.BackColor = value;
                }
            }
        }

        [DefaultValue(false)]
        public bool ReadOnly
        {
            get { return mGui.ReadOnly; }
            set { mGui.ReadOnly = value; }
        }

        [DefaultValue(HorizontalAlignment.Left)]
        public HorizontalAlignment TextAlign
        {
            get { return mGui.TextAlign; }
            set { mGui.TextAlign = value; }
        }

        [Localizable(true)]
        [DefaultValue("")]
        public string ToolTipText
        {
            get { return mGui.ToolTipText; }
            set { mGui.ToolTipText = value; }
        }

        [DefaultValue(false)]
        public bool PasswordStyle
        {
            get { return mGui.PasswordStyle; }
            set { mGui.PasswordStyle = value; }
        }

        [Browsable(false)]
        public string AutomationID
        {
            get { return mGui.AutomationID; }
            set { mGui.AutomationID = value; }
        }

        /// <summary>
        /// Set when the server changed the text in this round trip, so the web half keeps it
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
        /// Null raises DoubleClick only while a handler is attached; true or false force it on or
        /// off.
        /// </summary>
        public bool? AllowDoubleClickEvent
        {
            get { return mAllowDoubleClickEvent; }
            set { mAllowDoubleClickEvent = value; }
        }

        /// <summary>
        /// Null raises EnterKeyPressed only while a handler is attached; true or false force it on
        /// or off.
        /// </summary>
        public bool? AllowEnterKeyPressedEvent
        {
            get { return mAllowEnterKeyPressedEvent; }
            set { mAllowEnterKeyPressedEvent = value; }
        }

        internal bool SupportsDoubleClickEvent => mAllowDoubleClickEvent ?? DoubleClick != null;

        internal bool SupportsEnterKeyPressedEvent => mAllowEnterKeyPressedEvent ?? EnterKeyPressed != null;

        internal void PerformDoubleClick()
        {
            if (SupportsDoubleClickEvent)
            {
                RaiseEv(DoubleClick, this, EventArgs.Empty);
            }
        }

        internal void PerformEnterKeyPressed()
        {
            if (SupportsEnterKeyPressedEvent)
            {
                RaiseEv(EnterKeyPressed, this, EventArgs.Empty);
            }
        }

        internal override System.Windows.Forms.Control DesignerControl
        {
            get
            {
                if (mDesignerControl == null)
                {
                    mDesignerControl = new DesignTime.Controls.TextBox(this);
                    SetDesignerControl = mDesignerControl;
                }
                return mDesignerControl;
            }
        }
    }
}
