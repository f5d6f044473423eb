/*
 * Lets the user pick one of the dialog's owned reference records and remove it. When the form
 * loads, the owner rows of Dialog.ReferenceRecords are listed by name. OK passes the selected key
 * to RemoveRow, closes the form and then reports the removal; Close only closes, and Help opens
 * the help topic. The button properties attach their click handlers when a control is assigned, so
 * clicks reach the handlers only after InitializeComponent has run.
 */
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Basis.My.Resources;
using Microsoft.VisualBasic;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace Autodesk.Map.IM.Forms.Basis
{
    /// <summary>
    /// Reads the reference records from the Dialog given to the constructor; the design-time
    /// constructor passes null instead.
    /// </summary>
    internal class DropRefRecordDialog : DialogForm
    {
        [AccessedThroughProperty("ButtonClose")]
        private Button _ButtonClose;

        [AccessedThroughProperty("LabelRef")]
        private Label _LabelRef;

        [AccessedThroughProperty("ButtonHelp")]
        private Button _ButtonHelp;

        [AccessedThroughProperty("ButtonOK")]
        private Button _ButtonOK;

        [AccessedThroughProperty("ListRef")]
        private ListBox _ListRef;

        /// <summary>
        /// Load is subscribed before InitializeComponent, but the handler only runs when the form
        /// loads, by which time ListRef exists. ReLayoutUnderHiPPI is called after the controls are
        /// created so it has something to lay out.
        /// </summary>
        public DropRefRecordDialog(Dialog dialog) : base(dialog)
        {
            this.Load += this.ReferenceDialog_Load;
            this.InitializeComponent();
            this.ReLayoutUnderHiPPI();
        }

        internal virtual Button ButtonClose
        {
            get
            {
                return this._ButtonClose;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                // Two delegates built from the same method on the same instance compare equal, so
                // the -= below detaches a handler added by an earlier assignment. Re-assigning a
                // button therefore leaves exactly one subscription, and assigning null only
                // detaches.
                EventHandler handler = new EventHandler(ButtonClose_Click);
                Button buttonClose = this._ButtonClose;
                if (buttonClose != null)
                {
                    buttonClose.Click -= handler;
                }
                this._ButtonClose = value;
                buttonClose = this._ButtonClose;
                if (buttonClose != null)
                {
                    buttonClose.Click += handler;
                }
            }
        }

        internal virtual Label LabelRef
        {
            get
            {
                return this._LabelRef;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                this._LabelRef = value;
            }
        }

        internal virtual Button ButtonHelp
        {
            get
            {
                return this._ButtonHelp;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler handler = new EventHandler(ButtonHelp_Click);
                Button buttonHelp = this._ButtonHelp;
                if (buttonHelp != null)
                {
                    buttonHelp.Click -= handler;
                }
                this._ButtonHelp = value;
                buttonHelp = this._ButtonHelp;
                if (buttonHelp != null)
                {
                    buttonHelp.Click += handler;
                }
            }
        }

        internal virtual Button ButtonOK
        {
            get
            {
                return this._ButtonOK;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler handler = new EventHandler(ButtonOK_Click);
                Button buttonOK = this._ButtonOK;
                if (buttonOK != null)
                {
                    buttonOK.Click -= handler;
                }
                this._ButtonOK = value;
                buttonOK = this._ButtonOK;
                if (buttonOK != null)
                {
                    buttonOK.Click += handler;
                }
            }
        }

        /// <summary>
        /// Passing true to Obsolete makes any compiled call to this constructor an error, so it is
        /// reached only by tools that create the form by reflection. It leaves Dialog null and
        /// skips ReLayoutUnderHiPPI.
        /// </summary>
        [Obsolete("Use Constructor New(dialog) ! This Constructor is only for Designtime behaviors.", true)]
        public DropRefRecordDialog() : base(null)
        {
            this.Load += this.ReferenceDialog_Load;
            this.InitializeComponent();
        }

        internal virtual ListBox ListRef
        {
            get
            {
                return this._ListRef;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                this._ListRef = value;
            }
        }

        /// <summary>
        /// Controls are assigned through the properties rather than the fields, so the setters
        /// attach the click handlers. ApplyResources then loads each control's layout and text from
        /// the resources, and "$this" applies them to the form itself.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DropRefRecordDialog));
            this.ButtonClose = new Button();
            this.LabelRef = new Label();
            this.ButtonOK = new Button();
            this.ListRef = new ListBox();
            this.ButtonHelp = new Button();
            resources.ApplyResources(this.ButtonClose, "ButtonClose");
            resources.ApplyResources(this.LabelRef, "LabelRef");
            resources.ApplyResources(this.ButtonOK, "ButtonOK");
            this.ListRef.AllowDoubleClickEvent = ((bool?)true);
            resources.ApplyResources(this.ListRef, "ListRef");
            resources.ApplyResources(this.ButtonHelp, "ButtonHelp");
            this.AutoSize = true;
            this.ContainerName = "ButtonHelp";
            this.Controls.Add(this.ButtonClose);
            this.Controls.Add(this.LabelRef);
            this.Controls.Add(this.ButtonOK);
            this.Controls.Add(this.ListRef);
            this.Controls.Add(this.ButtonHelp);
            resources.ApplyResources(this, "$this");
        }

        private void ReferenceDialog_Load(object sender, EventArgs e)
        {
            IEnumerator enumerator = default;
            try
            {
                enumerator = this.Dialog.ReferenceRecords.Rows().GetEnumerator();
                while (enumerator.MoveNext())
                {
                    Autodesk.Map.IM.Data.Reference.ReferenceRow referenceRow = (Autodesk.Map.IM.Data.Reference.ReferenceRow)enumerator.Current;
                    // Only rows with IsOwner set are offered, so records the dialog does not own
                    // can never be chosen for removal.
                    if (referenceRow.IsOwner)
                    {
                        this.ListRef.Items.Add(referenceRow.Name);
                    }
                }
            }
            finally
            {
                // The enumerator comes from an unshown collection, so it is disposed only when it
                // turns out to implement IDisposable.
                if ((object)enumerator is IDisposable)
                {
                    (enumerator as IDisposable).Dispose();
                }
            }
            // On the desktop an empty list disables OK. Elsewhere OK stays enabled, and the count
            // check in ButtonOK_Click makes a click on an empty list do nothing.
            if (base.IsDesktop && ListRef.Items.Count == 0)
            {
                ButtonOK.Desktop.Enabled = false;
            }
        }

        private void ButtonClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void ButtonOK_Click(object sender, EventArgs e)
        {
            // With no items the click is ignored and the form stays open.
            if (this.ListRef.Items.Count > 0)
            {
                string text = this.ListRef.SelectedKey;
                this.Dialog.ReferenceRecords.RemoveRow(text);
                // The key is kept in a local, so the confirmation can still quote it after the row
                // is removed and the form is closed.
                Close();
                Application.MsgBox(string.Format(Resources.msgReferenceRecordDropped1, text));
            }
        }

        private void ButtonHelp_Click(object sender, EventArgs e)
        {
            Application.ShowHelp(Resources.help_DropRefRecordDialgo);
        }
    }
}
