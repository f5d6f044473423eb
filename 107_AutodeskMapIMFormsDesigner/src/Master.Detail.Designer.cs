using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;
using System.Drawing;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.Forms.Base;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Forms.Desktop.Controls;
using Autodesk.Map.IM.Data.Tools;
using Autodesk.Map.IM.Forms.Designer.My.Resources;
using Resources = Autodesk.Map.IM.ImageResources.Desktop;
using System.Runtime.CompilerServices;

namespace Autodesk.Map.IM.Forms.Designer
{
    using Button = System.Windows.Forms.Button;
    using Label = System.Windows.Forms.Label;
    internal class MasterDetail : Form
    {
        public MasterDetail()
        {
            Load += MasterDetail_Load;
            HelpRequested += MasterDetail_HelpRequested;
            mChanged = false;
            InitializeComponent();
        }
        #region "Windows Form Designer generated code"

        //Form overrides dispose to clean up the component list.
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components is not null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        //Required by the Windows Form Designer

        private System.ComponentModel.IContainer components;

        private Button _cmb_Add;
        private Button _cmb_Remove;
        private Button _ButtonOK;
        private Button _ButtonUp;
        private Button _ButtonDown;
        private Button _ButtonHelp;

        internal virtual Autodesk.Map.IM.Forms.Desktop.Controls.ListBox Lst_DetailRelations { get; [MethodImpl(MethodImplOptions.Synchronized)] set; }

        internal virtual Button cmb_Add
        {
            get => _cmb_Add;
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                if (_cmb_Add is not null)
                {
                    _cmb_Add.Click -= cmb_Add_Click;
                }
                _cmb_Add = value;
                if (_cmb_Add is not null)
                {
                    _cmb_Add.Click += cmb_Add_Click;
                }
            }
        }

        internal virtual Button cmb_Remove
        {
            get => _cmb_Remove;
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                if (_cmb_Remove is not null)
                {
                    _cmb_Remove.Click -= cmb_Remove_Click;
                }
                _cmb_Remove = value;
                if (_cmb_Remove is not null)
                {
                    _cmb_Remove.Click += cmb_Remove_Click;
                }
            }
        }

        internal virtual Button ButtonOK
        {
            get => _ButtonOK;
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                if (_ButtonOK is not null)
                {
                    _ButtonOK.Click -= ButtonOK_Click;
                }
                _ButtonOK = value;
                if (_ButtonOK is not null)
                {
                    _ButtonOK.Click += ButtonOK_Click;
                }
            }
        }

        internal virtual Label LabelCurrentDetails { get; [MethodImpl(MethodImplOptions.Synchronized)] set; }

        internal virtual Label LabelAvailable { get; [MethodImpl(MethodImplOptions.Synchronized)] set; }

        internal virtual Button ButtonUp
        {
            get => _ButtonUp;
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                if (_ButtonUp is not null)
                {
                    _ButtonUp.Click -= ButtonUp_Click;
                }
                _ButtonUp = value;
                if (_ButtonUp is not null)
                {
                    _ButtonUp.Click += ButtonUp_Click;
                }
            }
        }

        internal virtual Button ButtonDown
        {
            get => _ButtonDown;
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                if (_ButtonDown is not null)
                {
                    _ButtonDown.Click -= ButtonDown_Click;
                }
                _ButtonDown = value;
                if (_ButtonDown is not null)
                {
                    _ButtonDown.Click += ButtonDown_Click;
                }
            }
        }

        internal virtual Button ButtonHelp
        {
            get => _ButtonHelp;
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                if (_ButtonHelp is not null)
                {
                    _ButtonHelp.Click -= ButtonHelp_Click;
                }
                _ButtonHelp = value;
                if (_ButtonHelp is not null)
                {
                    _ButtonHelp.Click += ButtonHelp_Click;
                }
            }
        }

        internal virtual Autodesk.Map.IM.Forms.Desktop.Controls.ListBox Lst_DetailDialogs { get; [MethodImpl(MethodImplOptions.Synchronized)] set; }

        //NOTE: The following procedure is required by the Windows Form Designer
        //It can be modified using the Windows Form Designer.  
        //Do not modify it using the code editor.
        [DebuggerStepThrough()]
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(MasterDetail));
            Lst_DetailRelations = new Autodesk.Map.IM.Forms.Desktop.Controls.ListBox();
            Lst_DetailDialogs = new Autodesk.Map.IM.Forms.Desktop.Controls.ListBox();
            cmb_Add = new Button();
            cmb_Remove = new Button();
            ButtonOK = new Button();
            LabelCurrentDetails = new Label();
            LabelAvailable = new Label();
            ButtonUp = new Button();
            ButtonDown = new Button();
            ButtonHelp = new Button();
            SuspendLayout();
            // 
            // Lst_DetailRelations
            // 
            resources.ApplyResources(Lst_DetailRelations, "Lst_DetailRelations");
            Lst_DetailRelations.Name = "Lst_DetailRelations";
            // 
            // Lst_DetailDialogs
            // 
            resources.ApplyResources(Lst_DetailDialogs, "Lst_DetailDialogs");
            Lst_DetailDialogs.Name = "Lst_DetailDialogs";
            // 
            // cmb_Add
            // 
            cmb_Add.BackColor = SystemColors.Control;
            resources.ApplyResources(cmb_Add, "cmb_Add");
            cmb_Add.Name = "cmb_Add";
            cmb_Add.UseVisualStyleBackColor = true;
            // 
            // cmb_Remove
            // 
            cmb_Remove.BackColor = SystemColors.Control;
            resources.ApplyResources(cmb_Remove, "cmb_Remove");
            cmb_Remove.Name = "cmb_Remove";
            cmb_Remove.UseVisualStyleBackColor = true;
            // 
            // ButtonOK
            // 
            resources.ApplyResources(ButtonOK, "ButtonOK");
            ButtonOK.BackColor = SystemColors.Control;
            ButtonOK.Name = "ButtonOK";
            ButtonOK.UseVisualStyleBackColor = true;
            // 
            // LabelCurrentDetails
            // 
            resources.ApplyResources(LabelCurrentDetails, "LabelCurrentDetails");
            LabelCurrentDetails.Name = "LabelCurrentDetails";
            // 
            // LabelAvailable
            // 
            resources.ApplyResources(LabelAvailable, "LabelAvailable");
            LabelAvailable.Name = "LabelAvailable";
            // 
            // ButtonUp
            // 
            ButtonUp.BackColor = SystemColors.Control;
            resources.ApplyResources(ButtonUp, "ButtonUp");
            ButtonUp.Name = "ButtonUp";
            ButtonUp.UseVisualStyleBackColor = true;
            // 
            // ButtonDown
            // 
            ButtonDown.BackColor = SystemColors.Control;
            resources.ApplyResources(ButtonDown, "ButtonDown");
            ButtonDown.Name = "ButtonDown";
            ButtonDown.UseVisualStyleBackColor = true;
            // 
            // ButtonHelp
            // 
            resources.ApplyResources(ButtonHelp, "ButtonHelp");
            ButtonHelp.Name = "ButtonHelp";
            ButtonHelp.UseVisualStyleBackColor = true;
            // 
            // MasterDetail
            // 
            resources.ApplyResources(this, "$this");
            BackColor = SystemColors.Control;
            ControlBox = false;
            Controls.Add(ButtonHelp);
            Controls.Add(ButtonDown);
            Controls.Add(ButtonUp);
            Controls.Add(LabelAvailable);
            Controls.Add(LabelCurrentDetails);
            Controls.Add(ButtonOK);
            Controls.Add(cmb_Remove);
            Controls.Add(cmb_Add);
            Controls.Add(Lst_DetailDialogs);
            Controls.Add(Lst_DetailRelations);
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            Name = "MasterDetail";
            ShowIcon = false;
            ShowInTaskbar = false;
            ResumeLayout(false);
            PerformLayout();
        }
        #endregion

        #region Properties
        #endregion

        #region Methods
        internal void Init(Dialog dialogValue)
        {
            mChanged = false;
            Dialog = dialogValue;
            Dialog.Document.LocateForm(this, false);
            InitButtonImage();
            InitDetailRelations();
            RefreshDetailsList();
            ShowDialog();
        }

        private void InitButtonImage()
        {
            ButtonUp.Image = Resources.IconAsImage.Up;
            cmb_Add.Image = Resources.IconAsImage.Up;
            ButtonDown.Image = Resources.IconAsImage.Down;
            cmb_Remove.Image = Resources.IconAsImage.Down;
        }

        private void InitDetailRelations()
        {
            string s;
            var r = new RecordReader(Dialog.Connection);
            Lst_DetailRelations.Items.Clear();
            s = "select * from tb_relations where upper(parent_table_name)='" + Dialog.TableName.ToUpper().Replace("'", "''") + "' order by child_table_name";
            r.Open(s);
            while (r.Read())
            {
                string s1;
                string s2 = Dialog.Name + "#" + r.StrValue("Child_table_name").ToUpper().Trim();
                if (!Dialog.DetailDialogs.Contains(s2))
                {
                    s1 = r.StrValue("Child_table_name") + " (" + r.StrValue("Child_column_name") + " -> " + r.StrValue("parent_column_name") + ")";
                    Lst_DetailRelations.Items.Add(r.LngValue("id").ToString(), s1);
                }
            }

            r.Close();
        }

        private void RefreshDetailsList()
        {
            string s;
            var r = new RecordReader(Dialog.Connection);
            Lst_DetailDialogs.Items.Clear();
            s = "select * from tb_gn_dialog_detail where MASTER_DIALOG_ID=" + Dialog.Id.ToString() + " order by taborder";
            r.Open(s);
            while (r.Read())
            {
                string @detailDialogName = r.StrValue("DETAIL_DIALOG_NAME");
                // Remove Dialog Name from front DialogName#ChildTable
                detailDialogName = Strings.Mid(detailDialogName, Strings.InStr(detailDialogName, "#") + 1);
                Lst_DetailDialogs.Items.Add(r.LngValue("ID").ToString(), detailDialogName);
            }

            r.Close();
        }

        private void cmb_Add_Click(object sender, EventArgs e)
        {
            try
            {
                cmb_Add.Enabled = false;
                long @id;
                string s;
                RecordReader r = new(Dialog.Connection);
                mChanged = true;
                id = (long)Math.Round(Conversion.Val(Lst_DetailRelations.Items.SelectedKey));
                s = "select * from tb_relations where id=" + id.ToString();
                r.Open(s);
                if (r.Read())
                {
                    Dialog.DetailDialogs.Add(Dialog.Name + "#" + r.StrValue("CHILD_TABLE_NAME"), r.StrValue("PARENT_COLUMN_NAME"), r.StrValue("CHILD_COLUMN_NAME"));
                }

                r.Close();
                RefreshDetailsList();
                InitDetailRelations();
            }
            finally
            {
                cmb_Add.Enabled = true;
            }
        }

        private void cmb_Remove_Click(object sender, EventArgs e)
        {
            string s = Lst_DetailDialogs.Items.SelectedValue;
            if (Operators.CompareString(s, "", false) != 0)
            {
                mChanged = true;
                Dialog.DetailDialogs.Remove(Dialog.Name + "#" + s);
                RefreshDetailsList();
                InitDetailRelations();
            }
        }

        private void MasterDetail_Load(object sender, EventArgs e)
        {
        }

        private void ButtonOK_Click(object sender, EventArgs e)
        {
            if (mChanged)
            {
                int i = 0;
                foreach (KeyValueItem item in Lst_DetailDialogs.Items)
                {
                    i += 1;
                    Dialog.ConnectionTools.Execute("update tb_gn_dialog_detail set taborder=" + i.ToString() + " where id=" + item.Key);
                }
            }

            Close();
        }

        private void ButtonUp_Click(object sender, EventArgs e)
        {
            mChanged = true;
            Lst_DetailDialogs.Items.MoveUp();
        }

        private void ButtonDown_Click(object sender, EventArgs e)
        {
            mChanged = true;
            Lst_DetailDialogs.Items.MoveDown();
        }

        private void MasterDetail_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            ShowHelp();
        }

        private void ButtonHelp_Click(object sender, EventArgs e)
        {
            ShowHelp();
        }
        private void ShowHelp()
        {
            Dialog.ApplicationObject.ShowHelp(My.Resources.Resources.Help_MasterDetail);
        }
        #endregion
        #region MyMembers
        private Dialog Dialog;
        private bool mChanged;

        #endregion
    }
}
