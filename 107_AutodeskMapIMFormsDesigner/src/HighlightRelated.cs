/*
 * Manages the related-feature highlights stored in a Dialog's definition, letting the user add,
 * edit and remove DialogHighlight entries. ShowDialog(Dialog) stores the dialog and opens the form
 * modally, and the Load event then fills the list from Definition.DialogHighlights. Add and Edit
 * pass a DialogHighlight to a HighlightRelatedEdit form; when that returns OK, they call Update on
 * the entry and rebuild the list. Remove only drops the selected entry from the collection. The
 * button property setters attach the Click handlers when InitializeComponent assigns the controls.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Data.Doc.Forms;
using Autodesk.Map.IM.Forms.Designer.My.Resources;
using Autodesk.Map.IM.Data;

namespace Autodesk.Map.IM.Forms.Designer
{
    using Button = System.Windows.Forms.Button;
    [Microsoft.VisualBasic.CompilerServices.DesignerGenerated]
    public class HighlightRelated : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Set by ShowDialog(Dialog) and read by RefreshList and by every button handler without a
        /// null check.
        /// </summary>
        private Dialog mDialog;

        public HighlightRelated()
        {
            // Load fires inside ShowDialog, after the ShowDialog(Dialog) overload has assigned
            // mDialog.
            Load += new System.EventHandler(HighlightRelated_Load);
            InitializeComponent();
        }

        [System.Diagnostics.DebuggerNonUserCode()]
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing && components != null)
                {
                    components.Dispose();
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        [System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(HighlightRelated));
            this.Button1 = new System.Windows.Forms.Button();
            this.ButtonAdd = new System.Windows.Forms.Button();
            this.ButtonRemove = new System.Windows.Forms.Button();
            this.ListBox1 = new System.Windows.Forms.ListBox();
            this.Label3 = new System.Windows.Forms.Label();
            this.ButtonEdit = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // Button1
            // 
            this.Button1.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.Button1, "Button1");
            this.Button1.Name = "Button1";
            this.Button1.UseVisualStyleBackColor = true;
            // 
            // ButtonAdd
            // 
            resources.ApplyResources(this.ButtonAdd, "ButtonAdd");
            this.ButtonAdd.Name = "ButtonAdd";
            this.ButtonAdd.UseVisualStyleBackColor = true;
            // 
            // ButtonRemove
            // 
            resources.ApplyResources(this.ButtonRemove, "ButtonRemove");
            this.ButtonRemove.Name = "ButtonRemove";
            this.ButtonRemove.UseVisualStyleBackColor = true;
            // 
            // ListBox1
            // 
            this.ListBox1.FormattingEnabled = true;
            resources.ApplyResources(this.ListBox1, "ListBox1");
            this.ListBox1.Name = "ListBox1";
            // 
            // Label3
            // 
            resources.ApplyResources(this.Label3, "Label3");
            this.Label3.Name = "Label3";
            // 
            // ButtonEdit
            // 
            resources.ApplyResources(this.ButtonEdit, "ButtonEdit");
            this.ButtonEdit.Name = "ButtonEdit";
            this.ButtonEdit.UseVisualStyleBackColor = true;
            // 
            // HighlightRelated
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleDimensions = new System.Drawing.SizeF(Convert.ToSingle(96f), Convert.ToSingle(96f));
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ControlBox = false;
            this.Controls.Add(this.ListBox1);
            this.Controls.Add(this.ButtonEdit);
            this.Controls.Add(this.Label3);
            this.Controls.Add(this.ButtonRemove);
            this.Controls.Add(this.ButtonAdd);
            this.Controls.Add(this.Button1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "HighlightRelated";
            this.ShowIcon = false;
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// Button1 has no Click handler. Its DialogResult of OK, set in InitializeComponent, closes
        /// the modal form, and because ControlBox is off the title bar shows no close button.
        /// </summary>
        internal virtual System.Windows.Forms.Button Button1
        {
            get
            {
                return _Button1;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _Button1 = value;
            }
        }
        private System.Windows.Forms.Button _Button1;
        internal virtual System.Windows.Forms.Button ButtonAdd
        {
            get
            {
                return _ButtonAdd;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                // Moves the Click subscription from the previous button to the new one.
                // ButtonRemove and ButtonEdit follow the same pattern, while Button1 and ListBox1
                // have no handler wiring.
                System.EventHandler eventHandler = new System.EventHandler(ButtonAdd_Click);
                Button buttonAdd = _ButtonAdd;
                if (buttonAdd is object)
                {
                    buttonAdd.Click -= eventHandler;
                }

                _ButtonAdd = value;
                buttonAdd = _ButtonAdd;
                if (buttonAdd is object)
                {
                    buttonAdd.Click += eventHandler;
                }
            }
        }
        private System.Windows.Forms.Button _ButtonAdd;
        internal virtual System.Windows.Forms.Button ButtonRemove
        {
            get
            {
                return _ButtonRemove;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                System.EventHandler eventHandler = new System.EventHandler(ButtonRemove_Click);
                Button buttonRemove = _ButtonRemove;
                if (buttonRemove is object)
                {
                    buttonRemove.Click -= eventHandler;
                }

                _ButtonRemove = value;
                buttonRemove = _ButtonRemove;
                if (buttonRemove is object)
                {
                    buttonRemove.Click += eventHandler;
                }
            }
        }
        private System.Windows.Forms.Button _ButtonRemove;
        internal virtual System.Windows.Forms.ListBox ListBox1
        {
            get
            {
                return _ListBox1;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _ListBox1 = value;
            }
        }
        private System.Windows.Forms.ListBox _ListBox1;
        internal virtual System.Windows.Forms.Label Label3
        {
            get
            {
                return _Label3;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _Label3 = value;
            }
        }
        private System.Windows.Forms.Label _Label3;
        internal virtual System.Windows.Forms.Button ButtonEdit
        {
            get
            {
                return _ButtonEdit;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                System.EventHandler eventHandler = new System.EventHandler(ButtonEdit_Click);
                Button buttonEdit = _ButtonEdit;
                if (buttonEdit is object)
                {
                    buttonEdit.Click -= eventHandler;
                }

                _ButtonEdit = value;
                buttonEdit = _ButtonEdit;
                if (buttonEdit is object)
                {
                    buttonEdit.Click += eventHandler;
                }
            }
        }
        private System.Windows.Forms.Button _ButtonEdit;

        public DialogResult ShowDialog(Dialog dialog)
        {
            // The field must be set before the base ShowDialog, because the Load handler runs
            // RefreshList against it.
            mDialog = dialog;
            return ShowDialog();
        }

        void RefreshList()
        {
            // The list is rebuilt from scratch on each call, so it follows the collection's
            // current contents and order. The items are the DialogHighlight objects themselves.
            ListBox1.Items.Clear();
            foreach (DialogHighlight dh in mDialog.Definition.DialogHighlights)
                ListBox1.Items.Add(dh);
            // Selecting the first entry gives Edit and Remove a target. With an empty collection
            // nothing is selected and both buttons are disabled.
            if (ListBox1.Items.Count > 0)
                ListBox1.SelectedIndex = 0;
            ButtonEdit.Enabled = ListBox1.Items.Count > 0;
            ButtonRemove.Enabled = ListBox1.Items.Count > 0;
        }

        void HighlightRelated_Load(object sender, EventArgs e)
        {
            RefreshList();
        }

        void ButtonAdd_Click(object sender, EventArgs e)
        {
            // A new entry starts with no feature class and the filter "fid={fid}". It is added to
            // the definition only if the editor returns OK; otherwise it is discarded.
            var dlg = new DialogHighlight(mDialog.Definition);
            dlg.HighlightFeatureClass = "";
            dlg.HighlightFilter = "fid={fid}";
            var x = new HighlightRelatedEdit();
            if (x.ShowDialog(mDialog, dlg) == System.Windows.Forms.DialogResult.OK)
            {
                mDialog.Definition.DialogHighlights.Add(dlg);
                // Update is called after Add. RefreshList then selects the first item rather than
                // the new one.
                dlg.Update();
                RefreshList();
            }
        }
        void ButtonRemove_Click(object sender, EventArgs e)
        {
            if (ListBox1.Items.Count > 0)
            {
                // Casting a null SelectedItem gives null, and the var pattern matches null. The
                // explicit dh != null check is therefore what skips the action when nothing is
                // selected.
                if ((DialogHighlight)ListBox1.SelectedItem is var dh && dh != null)
                {
                    // Only the collection entry is removed; unlike Add and Edit, no Update call
                    // follows.
                    mDialog.Definition.DialogHighlights.Remove(dh);
                    RefreshList();
                }
            }
        }
        void ButtonEdit_Click(object sender, EventArgs e)
        {
            if (ListBox1.Items.Count > 0)
            {
                if ((DialogHighlight)ListBox1.SelectedItem is var dh && dh != null)
                {
                    var x = new HighlightRelatedEdit();
                    // The editor receives the selected entry itself. On OK the entry is updated
                    // and the list is rebuilt, which moves the selection back to the first item.
                    if (x.ShowDialog(mDialog, dh) == System.Windows.Forms.DialogResult.OK)
                    {
                        dh.Update();
                        RefreshList();
                    }
                }
            }
        }
    }
}
