/*
 * Lets the user choose the reference record for the dialog's current record from a list box. On
 * Load, RefreshData fills the list. It starts with a no-reference entry, then adds the rows of
 * Dialog.ReferenceRecords in three ownership and visibility groups, each group marked by its own
 * prefix, and preselects the currently selected row. OK or a double-click goes through
 * Dialog.Synchronize to CloseMe, which strips the prefix, selects that reference row and calls
 * Record.SetReferenceRecord before closing. The Close button closes without changing anything.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Reference;
using Autodesk.Map.IM.Forms.Events;
using Microsoft.VisualBasic.CompilerServices;

namespace Autodesk.Map.IM.Forms
{
    /// <summary>
    /// Used by Internal only
    /// </summary>
    internal class ReferenceDialog : DialogForm
    {
        private Button _ButtonClose;
        private Label _LabelRef;
        private Button _ButtonOK;
        private ListBox _ListRef;

        /// <summary>
        /// Load is attached before InitializeComponent, but it only fires when the form is first
        /// shown, so ListRef exists by the time RefreshData runs.
        /// </summary>
        public ReferenceDialog(Dialog dialog) : base(dialog)
        {
            Load += ReferenceDialog_Load;
            InitializeComponent();
        }

        internal virtual Button ButtonClose
        {
            get
            {
                return _ButtonClose;
            }

            // The setter detaches ButtonClose_Click from the old button before attaching it to the
            // new one, so replacing the control never leaves the handler on two buttons or twice
            // on one; Synchronized locks the instance during the swap.
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler handler = ButtonClose_Click;
                Button button = _ButtonClose;
                if (button is not null)
                {
                    button.Click -= handler;
                }
                _ButtonClose = value;
                button = _ButtonClose;
                if (button is not null)
                {
                    button.Click += handler;
                }
            }
        }

        internal virtual Label LabelRef
        {
            get
            {
                return _LabelRef;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                _LabelRef = value;
            }
        }

        internal virtual Button ButtonOK
        {
            get
            {
                return _ButtonOK;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler handler = ButtonOK_Click;
                Button button = _ButtonOK;
                if (button is not null)
                {
                    button.Click -= handler;
                }
                _ButtonOK = value;
                button = _ButtonOK;
                if (button is not null)
                {
                    button.Click += handler;
                }
            }
        }

        /// <summary>
        /// With error set to true, any use of this constructor in source is a compile error; it
        /// passes a null dialog to the real constructor.
        /// </summary>
        [Obsolete("Use Constructor New(dialog) ! This Constructor is only for Designtime behaviors.", true)]
        public ReferenceDialog() : this(null)
        {
        }

        internal virtual ListBox ListRef
        {
            get
            {
                return _ListRef;
            }

            // Same detach-then-attach pattern, so a double-click on the current list always
            // reaches SetAndClose exactly once.
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler handler = ListRef_DoubleClick;
                ListBox listBox = _ListRef;
                if (listBox is not null)
                {
                    listBox.DoubleClick -= handler;
                }
                _ListRef = value;
                listBox = _ListRef;
                if (listBox is not null)
                {
                    listBox.DoubleClick += handler;
                }
            }
        }

        [DebuggerStepThrough()]
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(ReferenceDialog));
            ButtonClose = new Button();
            LabelRef = new Label();
            ButtonOK = new Button();
            ListRef = new ListBox();
            resources.ApplyResources(ButtonClose, "ButtonClose");
            resources.ApplyResources(LabelRef, "LabelRef");
            resources.ApplyResources(ButtonOK, "ButtonOK");
            ListRef.AllowDoubleClickEvent = true;
            resources.ApplyResources(ListRef, "ListRef");
            ContainerName = "ButtonAdd";
            Controls.Add(ButtonClose);
            Controls.Add(LabelRef);
            Controls.Add(ButtonOK);
            Controls.Add(ListRef);
            resources.ApplyResources(this, "$this");
        }


        private void ReferenceDialog_Load(object sender, EventArgs e)
        {
            RefreshData();
        }

        private void RefreshData()
        {
            string CurrentRef = "";
            ListRef.Items.Clear();
            // Item 0 is the no-reference choice and stays selected unless a row below matches; it
            // carries the same "*" prefix that CloseMe strips from foreign public names.
            ListRef.Items.Add("*" + My.Resources.Resources.sNoRef);
            ListRef.Items.SelectedIndex = 0;
            // With no selected row, CurrentRef stays empty, so only a row with an empty name could
            // move the selection off item 0.
            if (Dialog.ReferenceRecords.SelectedRow() is null)
            {
                CurrentRef = "";
            }
            else
            {
                CurrentRef = Dialog.ReferenceRecords.SelectedRow().Name;
            }

            // Meine Referenzen =>
            foreach ( ReferenceRow r in Dialog.ReferenceRecords.Rows())
            {
                // Private references the user owns are listed without a prefix; & on bools
                // evaluates both operands but gives the same result as &&.
                if ( ! r.IsPublic & r.IsOwner)
                {
                    ListRef.Items.Add(r.Name);
                    // CompareString with false compares case-sensitively and returns 0 on
                    // equality; every match moves the selection to the item just added, so a name
                    // that appears in more than one group ends up selected in the last group.
                    if (Conversions.ToDouble(Operators.CompareString(CurrentRef, r.Name, false)) == 0.0)
                        ListRef.Items.SelectedIndex = ListRef.Items.Count - 1;
                }
            }

            // * Öffentliche Referenzen =>
            foreach ( ReferenceRow r in Dialog.ReferenceRecords.Rows())
            {
                if (r.IsPublic & r.IsOwner)
                {
                    // Public references the user owns get a "#" prefix.
                    ListRef.Items.Add("#" + r.Name);
                    if (Conversions.ToDouble(Operators.CompareString(CurrentRef, r.Name, false)) == 0.0)
                        ListRef.Items.SelectedIndex = ListRef.Items.Count - 1;
                }
            }

            // * fremde öffentliche Referenzen =>
            foreach ( ReferenceRow r in Dialog.ReferenceRecords.Rows())
            {
                if (r.IsPublic & !r.IsOwner)
                {
                    // Public references owned by others get a "*" prefix.
                    ListRef.Items.Add("*" + r.Name);
                    if (Conversions.ToDouble(Operators.CompareString(CurrentRef, r.Name, false)) == 0.0)
                        ListRef.Items.SelectedIndex = ListRef.Items.Count - 1;
                }
            }
        }

        private void ButtonClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void ListRef_DoubleClick(object sender, EventArgs e)
        {
            SetAndClose();
        }

        private void ButtonOK_Click(object sender, EventArgs e)
        {
            SetAndClose();
        }

        private void SetAndClose()
        {
            // OK and double-click both end here; CloseMe is handed to Dialog.Synchronize instead
            // of being called directly.
            Dialog.Synchronize(CloseMe);
        }

        private void CloseMe()
        {
            // Example: "#Pipes" and "*Pipes" both become "Pipes", and an unprefixed own private
            // name passes through unchanged.
            string Ref = ListRef.SelectedValue;
            // Falls sie im Namen enthalten sein soll:
            if (Operators.CompareString(Conversions.ToString(Ref[0]), "#", false) == 0)
            {
                Ref = Ref.Substring(1);
            }

            // Falls sie im Namen enthalten sein soll:
            if (Operators.CompareString(Conversions.ToString(Ref[0]), "*", false) == 0)
            {
                Ref = Ref.Substring(1);
            }

            // The chosen row is selected first because SetReferenceRecord takes no argument.
            Dialog.ReferenceRecords.SelectRow(Ref);
            Dialog.Record.SetReferenceRecord();
            Close();
        }
    }
}
