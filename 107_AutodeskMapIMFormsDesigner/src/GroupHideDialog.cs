/*
 * Lets the user choose which user groups a dialog tab page is suspended for, kept on the tab page
 * as a semicolon-delimited string in GroupSuspend. Init must be called with the owning Dialog and
 * the tab page. It reads every group name from TB_USERGROUP, ticks each name already present in
 * GroupSuspend, and shows the form modally. OK rebuilds GroupSuspend from the ticked items, while
 * Cancel closes without touching it. The button property setters connect the Click handlers when
 * InitializeComponent assigns the controls.
 */
using System;
using Microsoft.VisualBasic;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Map.IM.Forms.Designer.My.Resources;
using Autodesk.Map.IM.Data.Tools;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using System.Drawing;

namespace Autodesk.Map.IM.Forms.Designer
{
    using Button = System.Windows.Forms.Button;
    internal class GroupHideDialog : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// These hold the owning dialog and the tab page being edited. Both are set in Init and are
        /// used by the OK and help handlers without a null check.
        /// </summary>
        Dialog mDialog;
        DialogTabPage mTabPage;

        public GroupHideDialog()
        {
            // This is subscribed before InitializeComponent so that F1 help goes to ShowHelp. That
            // handler reads mDialog, which is only assigned in Init.
            this.HelpRequested += GroupHideDialog_HelpRequested;
            //This call is required by the designer.
            InitializeComponent();

            this.Icon = Autodesk.Map.IM.ImageResources.Desktop.Icons.GetWindowIcon(Autodesk.Map.IM.Forms.Designer.My.Resources.Resources.TopobaseAdminIconName);
        }

        //Form overrides dispose to clean up the component list.
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        //NOTE: The following procedure is required by the designer
        //It can be modified using the designer.  
        //Do not modify it using the code editor.
        internal virtual System.Windows.Forms.CheckedListBox ListGroups
        {
            get
            {
                return _ListGroups;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _ListGroups = value;
            }
        }
        private System.Windows.Forms.CheckedListBox _ListGroups;

        internal virtual System.Windows.Forms.Button ButtonOK
        {
            get
            {
                return _ButtonOK;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                // Moves the Click subscription from the old button to the new one, so assigning
                // ButtonOK in InitializeComponent is what connects ButtonOK_Click. ButtonCancel
                // and ButtonHelp use the same pattern.
                System.EventHandler eventHandler = new System.EventHandler(ButtonOK_Click);
                Button buttonOK = _ButtonOK;
                if (buttonOK is object)
                {
                    buttonOK.Click -= eventHandler;
                }

                _ButtonOK = value;
                buttonOK = _ButtonOK;
                if (buttonOK is object)
                {
                    buttonOK.Click += eventHandler;
                }
            }
        }
        private System.Windows.Forms.Button _ButtonOK;

        internal virtual System.Windows.Forms.Button ButtonCancel
        {
            get
            {
                return _ButtonCancel;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                System.EventHandler eventHandler = new System.EventHandler(ButtonCancel_Click);
                Button buttonCancel = _ButtonCancel;
                if (buttonCancel is object)
                {
                    buttonCancel.Click -= eventHandler;
                }

                _ButtonCancel = value;
                buttonCancel = _ButtonCancel;
                if (buttonCancel is object)
                {
                    buttonCancel.Click += eventHandler;
                }
            }
        }
        private System.Windows.Forms.Button _ButtonCancel;

        internal virtual System.Windows.Forms.Button ButtonHelp
        {
            get
            {
                return _ButtonHelp;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                System.EventHandler eventHandler = new System.EventHandler(ButtonHelp_Click);
                Button buttonHelp = _ButtonHelp;
                if (buttonHelp is object)
                {
                    buttonHelp.Click -= eventHandler;
                }

                _ButtonHelp = value;
                buttonHelp = _ButtonHelp;
                if (buttonHelp is object)
                {
                    buttonHelp.Click += eventHandler;
                }
            }
        }
        private System.Windows.Forms.Button _ButtonHelp;

        internal virtual System.Windows.Forms.Panel PanelButtons
        {
            get
            {
                return _PanelButtons;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _PanelButtons = value;
            }
        }
        private System.Windows.Forms.Panel _PanelButtons;
        [System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GroupHideDialog));
            this.ListGroups = new System.Windows.Forms.CheckedListBox();
            this.ButtonOK = new System.Windows.Forms.Button();
            this.ButtonCancel = new System.Windows.Forms.Button();
            this.PanelButtons = new System.Windows.Forms.Panel();
            this.ButtonHelp = new System.Windows.Forms.Button();
            this.PanelButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // ListGroups
            // 
            this.ListGroups.CheckOnClick = true;
            resources.ApplyResources(this.ListGroups, "ListGroups");
            this.ListGroups.Name = "ListGroups";
            // 
            // ButtonOK
            // 
            resources.ApplyResources(this.ButtonOK, "ButtonOK");
            this.ButtonOK.Name = "ButtonOK";
            // 
            // ButtonCancel
            // 
            resources.ApplyResources(this.ButtonCancel, "ButtonCancel");
            this.ButtonCancel.Name = "ButtonCancel";
            // 
            // PanelButtons
            // 
            this.PanelButtons.Controls.Add(this.ButtonHelp);
            this.PanelButtons.Controls.Add(this.ButtonOK);
            this.PanelButtons.Controls.Add(this.ButtonCancel);
            resources.ApplyResources(this.PanelButtons, "PanelButtons");
            this.PanelButtons.Name = "PanelButtons";
            // 
            // ButtonHelp
            // 
            resources.ApplyResources(this.ButtonHelp, "ButtonHelp");
            this.ButtonHelp.Name = "ButtonHelp";
            this.ButtonHelp.UseVisualStyleBackColor = true;
            // 
            // GroupHideDialog
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.ListGroups);
            this.Controls.Add(this.PanelButtons);
            this.Name = "GroupHideDialog";
            this.PanelButtons.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        public void Init(Dialog Dialog, DialogTabPage tabPage)
        {
            mDialog = Dialog;
            mTabPage = tabPage;
            Text = Autodesk.Map.IM.Forms.Designer.My.Resources.Resources.GroupSuspend + " " + mTabPage.Text;
            mDialog.Document.LocateForm(this);

            // The leading semicolon bounds every stored name on both sides. For example,
            // "ADMINS;EDITORS;" becomes ";ADMINS;EDITORS;", so a search for ";EDIT;" does not
            // match inside ";EDITORS;".
            var suspendGroups = ";" + tabPage.GroupSuspend;

            string UGiD;
            bool bChecked;
            var objDR = new RecordReader(mDialog.ApplicationObject.Connection);
            ListGroups.Items.Clear();
            objDR.Open("select name from TB_USERGROUP order by NAME");

            while (objDR.Read() == true)
            {
                UGiD = objDR.StrValue("name");
                // The key is trimmed and upper-cased to match what ButtonOK_Click writes. InStr
                // with CompareMethod.Binary is case-sensitive, so entries stored in another case
                // would not be ticked. The list item itself shows the name as read from the
                // database.
                UGiD = ";" + UGiD.Trim().ToUpper() + ";";

                // if found in hide list - selected
                // if not found - then visible

                bChecked = Strings.InStr(suspendGroups, UGiD, CompareMethod.Binary) > 0;

                // Add and check 
                ListGroups.Items.Add(objDR.StrValue("name"), bChecked);
            }
            // The reader is closed before ShowDialog, so no database cursor stays open while the
            // modal form waits for the user.
            objDR.Close();

            // Init does not return until the form closes. By then GroupSuspend has either been
            // rewritten by OK or left as it was.
            ShowDialog();
        }

        private void ButtonCancel_Click(object sender, EventArgs e)
        {
            // Closes without writing anything back, so GroupSuspend keeps the value it had before
            // Init.
            Close();
        }

        private void ButtonOK_Click(object sender, EventArgs e)
        {
            int index;
            string s = "";

            // With no items, Count - 1 is -1 and the loop body never runs, which leaves s empty.
            var loopTo = checked(ListGroups.Items.Count - 1);
            // Each ticked name is trimmed, upper-cased and followed by a semicolon. Ticking
            // "Admins " and "Editors" yields "ADMINS;EDITORS;".
            for (index = 0; index <= loopTo; index = checked(index + 1))
            {
                // if checked = hide that group
                if (ListGroups.GetItemChecked(index))
                    s += ListGroups.Items[index].ToString().Trim().ToUpper() + ";";
            }

            // The whole string is replaced rather than merged, so any stored name that is not
            // listed from TB_USERGROUP is dropped here.
            mTabPage.GroupSuspend = s;

            Close();
        }

        private void ButtonHelp_Click(object sender, EventArgs e)
        {
            ShowHelp();
        }

        private void GroupHideDialog_HelpRequested(object sender, System.Windows.Forms.HelpEventArgs hlpevent)
        {
            ShowHelp();
        }

        void ShowHelp()
        {
            mDialog.ApplicationObject.ShowHelp(Autodesk.Map.IM.Forms.Designer.My.Resources.Resources.Help_GroupHideDialog);
        }
    }
}
