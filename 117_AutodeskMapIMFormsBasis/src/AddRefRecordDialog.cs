/*
 * Builds a dialog that adds a named reference record to the owning Dialog's ReferenceRecords. The
 * constructor reads the owning dialog's controls into refAttributes and lists each one, checked,
 * in CLB_RefAttributes. The Load handler then proposes a default name that is not already taken.
 * OK trims and checks the name, optionally copies the checked attribute values, adds and selects
 * the row, and switches the owning dialog to Edit mode through Synchronize. Chk_UseCurrentRecord
 * turns the attribute list and its select buttons on or off as a group.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Microsoft.VisualBasic.CompilerServices;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.Forms.DialogControls;
using Autodesk.Map.IM.Forms.Basis.My;

namespace Autodesk.Map.IM.Forms.Basis {
    [DesignerGenerated]
    internal class AddRefRecordDialog : DialogForm {
        /// <summary>
        /// Holds the generated default name so it can be put back when the database rejects the
        /// entered name as too long.
        /// </summary>
        private string oldRefName;
        /// <summary>
        /// Maps each column name to the value captured when the dialog was built. OK reads values
        /// from here by list item key, not from the live controls.
        /// </summary>
        private Dictionary<string, string> refAttributes;
        /// <summary>
        /// Column names are upper-cased before this lookup, so entries here must be upper case to
        /// match.
        /// </summary>
        private string[] skippedAttributes;
        [AccessedThroughProperty("ButtonOK")]
        private Button _ButtonOK;
        [AccessedThroughProperty("ButtonCancel")]
        private Button _ButtonCancel;
        [AccessedThroughProperty("TextName")]
        private TextBox _TextName;
        [AccessedThroughProperty("LabelName")]
        private Label _LabelName;
        [AccessedThroughProperty("chk_Public")]
        private CheckBox _chk_Public;
        [AccessedThroughProperty("ButtonHelp")]
        private Button _ButtonHelp;
        [AccessedThroughProperty("Chk_UseLastValue")]
        private CheckBox _Chk_UseLastValue;
        [AccessedThroughProperty("Chk_UseCurrentRecord")]
        private CheckBox _Chk_UseCurrentRecord;
        [AccessedThroughProperty("GB_RefAttributes")]
        private GroupBox _GB_RefAttributes;
        [AccessedThroughProperty("ButtonSelAll")]
        private Button _ButtonSelAll;
        [AccessedThroughProperty("ButtonUnSelAll")]
        private Button _ButtonUnSelAll;
        [AccessedThroughProperty("CLB_RefAttributes")]
        private CheckedListBox _CLB_RefAttributes;

        public AddRefRecordDialog(Dialog dialog) : base(dialog) {
            this.Load += new EventHandler(AddRefRecordDialog_Load);
            oldRefName = "";
            refAttributes = new Dictionary<string, string>();
            skippedAttributes = new string[] { "JOB_VERSION" };
            // InitializeComponent must run before Init, because Init fills CLB_RefAttributes,
            // which is only created here.
            InitializeComponent();
            this.ReLayoutUnderHiPPI();
            Init();
        }

        protected override void Dispose(bool disposing) {
            base.Dispose(disposing);
        }

        /// <summary>
        /// Each setter unhooks the handler from the old button and hooks it to the new one. Because
        /// InitializeComponent assigns through these properties rather than the fields, the click
        /// handlers are wired at construction.
        /// </summary>
        internal virtual Button ButtonOK {
            get { return _ButtonOK; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set {
                EventHandler handler = new EventHandler(ButtonOK_Click);
                Button buttonOK = _ButtonOK;
                if (buttonOK != null) {
                    buttonOK.Click -= handler;
                }
                _ButtonOK = value;
                buttonOK = _ButtonOK;
                if (buttonOK != null) {
                    buttonOK.Click += handler;
                }
            }
        }

        internal virtual Button ButtonCancel {
            get { return _ButtonCancel; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set {
                EventHandler handler = new EventHandler(ButtonCancel_Click);
                Button buttonCancel = _ButtonCancel;
                if (buttonCancel != null) {
                    buttonCancel.Click -= handler;
                }
                _ButtonCancel = value;
                buttonCancel = _ButtonCancel;
                if (buttonCancel != null) {
                    buttonCancel.Click += handler;
                }
            }
        }

        internal virtual TextBox TextName {
            get { return _TextName; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set { _TextName = value; }
        }

        internal virtual Label LabelName {
            get { return _LabelName; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set { _LabelName = value; }
        }

        internal virtual CheckBox chk_Public {
            get { return _chk_Public; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set { _chk_Public = value; }
        }

        internal virtual Button ButtonHelp {
            get { return _ButtonHelp; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set {
                EventHandler handler = new EventHandler(ButtonHelp_Click);
                Button buttonHelp = _ButtonHelp;
                if (buttonHelp != null) {
                    buttonHelp.Click -= handler;
                }
                _ButtonHelp = value;
                buttonHelp = _ButtonHelp;
                if (buttonHelp != null) {
                    buttonHelp.Click += handler;
                }
            }
        }

        internal virtual CheckBox Chk_UseLastValue {
            get { return _Chk_UseLastValue; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set { _Chk_UseLastValue = value; }
        }

        /// <summary>
        /// The Click handler is wired here, not CheckedChanged, so Chk_UseCurrentRecord_Click runs
        /// on user clicks.
        /// </summary>
        internal virtual CheckBox Chk_UseCurrentRecord {
            get { return _Chk_UseCurrentRecord; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set {
                EventHandler handler = new EventHandler(Chk_UseCurrentRecord_Click);
                CheckBox chkUseCurrentRecord = _Chk_UseCurrentRecord;
                if (chkUseCurrentRecord != null) {
                    chkUseCurrentRecord.Click -= handler;
                }
                _Chk_UseCurrentRecord = value;
                chkUseCurrentRecord = _Chk_UseCurrentRecord;
                if (chkUseCurrentRecord != null) {
                    chkUseCurrentRecord.Click += handler;
                }
            }
        }

        internal virtual GroupBox GB_RefAttributes {
            get { return _GB_RefAttributes; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set { _GB_RefAttributes = value; }
        }

        internal virtual Button ButtonSelAll {
            get { return _ButtonSelAll; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set {
                EventHandler handler = new EventHandler(ButtonSelAll_Click);
                Button buttonSelAll = _ButtonSelAll;
                if (buttonSelAll != null) {
                    buttonSelAll.Click -= handler;
                }
                _ButtonSelAll = value;
                buttonSelAll = _ButtonSelAll;
                if (buttonSelAll != null) {
                    buttonSelAll.Click += handler;
                }
            }
        }

        internal virtual Button ButtonUnSelAll {
            get { return _ButtonUnSelAll; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set {
                EventHandler handler = new EventHandler(ButtonUnSelAll_Click);
                Button buttonUnSelAll = _ButtonUnSelAll;
                if (buttonUnSelAll != null) {
                    buttonUnSelAll.Click -= handler;
                }
                _ButtonUnSelAll = value;
                buttonUnSelAll = _ButtonUnSelAll;
                if (buttonUnSelAll != null) {
                    buttonUnSelAll.Click += handler;
                }
            }
        }

        internal virtual CheckedListBox CLB_RefAttributes {
            get { return _CLB_RefAttributes; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set { _CLB_RefAttributes = value; }
        }

        /// <summary>
        /// The list, group box and both select buttons start disabled while Chk_UseCurrentRecord
        /// starts unchecked. This matches what Chk_UseCurrentRecord_Click would set, so the first
        /// toggle stays consistent.
        /// </summary>
        [DebuggerStepThrough]
        private void InitializeComponent() {
            var resources = new ComponentResourceManager(typeof(AddRefRecordDialog));
            ButtonOK = new Button();
            ButtonCancel = new Button();
            TextName = new TextBox();
            LabelName = new Label();
            chk_Public = new CheckBox();
            Chk_UseLastValue = new CheckBox();
            Chk_UseCurrentRecord = new CheckBox();
            ButtonHelp = new Button();
            GB_RefAttributes = new GroupBox();
            ButtonSelAll = new Button();
            ButtonUnSelAll = new Button();
            CLB_RefAttributes = new CheckedListBox();
            resources.ApplyResources(ButtonOK, "ButtonOK");
            resources.ApplyResources(ButtonCancel, "ButtonCancel");
            ButtonCancel.TabIndex = 1;
            TextName.AllowDoubleClickEvent = null;
            TextName.AllowEnterKeyPressedEvent = null;
            resources.ApplyResources(TextName, "TextName");
            TextName.MaxLength = 32767;
            TextName.TabIndex = 2;
            resources.ApplyResources(LabelName, "LabelName");
            LabelName.TabIndex = 3;
            chk_Public.AllowClickEvent = false;
            resources.ApplyResources(chk_Public, "chk_Public");
            chk_Public.TabIndex = 4;
            Chk_UseLastValue.AllowClickEvent = false;
            resources.ApplyResources(Chk_UseLastValue, "Chk_UseLastValue");
            Chk_UseLastValue.TabIndex = 5;
            resources.ApplyResources(Chk_UseCurrentRecord, "Chk_UseCurrentRecord");
            Chk_UseCurrentRecord.Checked = false;
            Chk_UseCurrentRecord.TabIndex = 6;
            resources.ApplyResources(GB_RefAttributes, "GB_RefAttributes");
            GB_RefAttributes.Enabled = false;
            resources.ApplyResources(ButtonSelAll, "ButtonSelAll");
            ButtonSelAll.Enabled = false;
            ButtonSelAll.TabIndex = 7;
            resources.ApplyResources(ButtonUnSelAll, "ButtonUnSelAll");
            ButtonUnSelAll.Enabled = false;
            ButtonUnSelAll.TabIndex = 8;
            resources.ApplyResources(CLB_RefAttributes, "CLB_RefAttributes");
            CLB_RefAttributes.Enabled = false;
            CLB_RefAttributes.TabIndex = 9;
            resources.ApplyResources(ButtonHelp, "ButtonHelp");
            AutoScaleBaseSize = new Size(5, 13);
            AutoSize = false;
            ClientSize = new Size(246, 151);
            ContainerName = "ButtonHelp";
            Controls.Add(Chk_UseLastValue);
            Controls.Add(chk_Public);
            Controls.Add(LabelName);
            Controls.Add(TextName);
            Controls.Add(ButtonCancel);
            Controls.Add(ButtonOK);
            Controls.Add(ButtonHelp);
            Controls.Add(Chk_UseCurrentRecord);
            Controls.Add(ButtonSelAll);
            Controls.Add(ButtonUnSelAll);
            Controls.Add(CLB_RefAttributes);
            Controls.Add(GB_RefAttributes);
            resources.ApplyResources(this, "$this");
        }

        /// <summary>
        /// Runs once from the constructor, so the attribute values reflect the owning dialog's
        /// state when this dialog was built.
        /// </summary>
        private void Init() {
            if (base.IsDesktop) {
                base.Desktop.ControlBox = false;
                base.Desktop.ShowInTaskbar = false;
                base.Desktop.StartPosition = FormStartPosition.CenterScreen;
                base.Desktop.FormBorderStyle = FormBorderStyle.FixedSingle;
            }
            foreach (Autodesk.Map.IM.Forms.DialogControls.Control control in base.Dialog.Controls) {
                // A control is offered only if it allows reference, is visible, has a non-empty
                // value, and its upper-cased column name is not in skippedAttributes. For example,
                // "job_version" is skipped.
                if (control.AllowReference && control.IsVisible && !string.IsNullOrEmpty(control.Value) &&
                    !skippedAttributes.Contains(control.ColumnName.ToUpper())) {
                    // If two controls share a column name, the later value overwrites the earlier
                    // one, so each column is listed once. The dictionary compares keys by exact
                    // case, so "Name" and "NAME" stay separate entries.
                    if (!refAttributes.ContainsKey(control.ColumnName)) {
                        refAttributes.Add(control.ColumnName, control.Value);
                    } else {
                        refAttributes[control.ColumnName] = control.Value;
                    }
                }
            }
            foreach (string key in refAttributes.Keys) {
                // Every entry starts checked and shows its captured value. For example, key STREET
                // with value Main displays as "STREET (Main)".
                CLB_RefAttributes.Items.Add(key, $"{key} ({refAttributes[key]})", true);
            }
        }

        public void Show() {
            base.Show();
        }

        /// <summary>
        /// Proposes the first free default name. The counter starts at the existing row count plus
        /// one: with 3 rows it tries 4, and if that formatted name exists it tries 5, and so on. It
        /// stops at the first name ContainsRow does not report.
        /// </summary>
        private void AddRefRecordDialog_Load(object sender, EventArgs e) {
            int i = base.Dialog.ReferenceRecords.Rows().Count + 1;
            string text;
            while (true) {
                text = string.Format(Autodesk.Map.IM.Forms.Basis.My.Resources.Resources.msgReferenceRecord1, i);
                if (!base.Dialog.ReferenceRecords.ContainsRow(text)) break;
                i++;
            }
            TextName.Text = text;
            // Kept so a too-long entry can be reset to this proposal.
            oldRefName = text;
        }

        private void ButtonOK_Click(object sender, EventArgs e) {
            string text;
            Dictionary<string, string> dictionary;
            IEnumerator enumerator;
            // The trimmed name must compare greater than the empty string, meaning it is
            // non-empty. A blank or whitespace-only name skips the add entirely and goes straight
            // to Close.
            if (Operators.CompareString(TextName.Text.Trim(), "", false) > 0) {
                text = TextName.Text.Trim();
                // An existing name shows a message and adds nothing. The method then leaves the if
                // block and still reaches Close.
                if (base.Dialog.ReferenceRecords.ContainsRow(text)) {
                    base.Application.MsgBox(Autodesk.Map.IM.Forms.Basis.My.Resources.Resources
                        .msgReferenceRecordAlreadyExists);
                } else {
                    try {
                        dictionary = new Dictionary<string, string>();
                        // When the box is unchecked, an empty dictionary is passed to AddRow, so
                        // the record carries no attribute values.
                        if (Chk_UseCurrentRecord.Checked) {
                            enumerator = CLB_RefAttributes.Items.GetEnumerator();
                            while (enumerator.MoveNext()) {
                                CheckedListBoxItem current = (CheckedListBoxItem)enumerator.Current;
                                if (current.Checked) {
                                    // Item keys come from refAttributes in Init, so this lookup
                                    // finds every key. Only checked items are copied.
                                    dictionary.Add(current.Key, refAttributes[current.Key]);
                                }
                            }
                        }
                        // The row must exist before SelectRow can select it by name. Synchronize
                        // then runs SyncAddRef to switch the owning dialog into Edit mode.
                        base.Dialog.ReferenceRecords.AddRow(text, chk_Public.Checked, Chk_UseLastValue.Checked,
                            dictionary);
                        base.Dialog.ReferenceRecords.SelectRow(text);
                        base.Dialog.Synchronize(SyncAddRef);
                    } catch (Autodesk.Map.IM.Exception.DbException.ValueTooLargeException) {
                        MessageBox.Show(Autodesk.Map.IM.Forms.Basis.My.Resources.Resources.NameIsTooLong,
                            Autodesk.Map.IM.Forms.Basis.My.Resources.Resources.ErrorDialogTitel,
                            MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        TextName.Text = oldRefName;
                        return;
                    } catch (Autodesk.Map.IM.Exception.DbException.UnspecificDbException dbException) {
                        MessageBox.Show(dbException.Message,
                            Autodesk.Map.IM.Forms.Basis.My.Resources.Resources.ErrorDialogTitel,
                            MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        return;
                    }
                }
            }
            this.Close();
        }

        /// <summary>
        /// Passed as a callback to Synchronize rather than run directly.
        /// </summary>
        private void SyncAddRef() {
            base.Dialog.Mode = DialogMode.Edit;
        }

        /// <summary>
        /// Closes this dialog and shows the owning dialog again. The OK path does not call
        /// Dialog.Show.
        /// </summary>
        private void ButtonCancel_Click(object sender, EventArgs e) {
            Close();
            base.Dialog.Show();
        }

        private void ButtonHelp_Click(object sender, EventArgs e) {
            base.Application.ShowHelp(Autodesk.Map.IM.Forms.Basis.My.Resources.Resources.help_AddRefRecordDialog);
        }

        /// <summary>
        /// Checks every attribute item. OK copies only checked items, and only when
        /// Chk_UseCurrentRecord is checked.
        /// </summary>
        private void ButtonSelAll_Click(object sender, EventArgs e) {
            CLB_RefAttributes.Items.CheckAll();
        }

        private void ButtonUnSelAll_Click(object sender, EventArgs e) {
            CLB_RefAttributes.Items.UnCheckAll();
        }

        /// <summary>
        /// Sets all four controls from the checkbox state. Disabling the list does not clear its
        /// checks, but OK ignores them while the box is unchecked.
        /// </summary>
        private void Chk_UseCurrentRecord_Click(object sender, EventArgs e) {
            ButtonSelAll.Enabled = Chk_UseCurrentRecord.Checked;
            ButtonUnSelAll.Enabled = Chk_UseCurrentRecord.Checked;
            CLB_RefAttributes.Enabled = Chk_UseCurrentRecord.Checked;
            GB_RefAttributes.Enabled = Chk_UseCurrentRecord.Checked;
        }
    }
}
