/*
 * Lets the user pick one job from the parent form's connection and returns it through Selected.
 * The list is first filled by FillUpJobList, which shows at most 50 jobs unless the show-all box
 * is checked. Typing in the search box rebuilds the list from every job whose name starts with the
 * typed text, and clearing the text goes back to the capped list. Choosing a job, by button or by
 * double-click, reads the list selection and sets the dialog result to OK.
 */
using System;
using System.Windows.Forms;
using Autodesk.Map.IM.Administrator.Properties;
using Autodesk.Map.IM.Data.Jobs3;
using Autodesk.Map.IM.ImageResources.Desktop;
using Autodesk.Map.IM.Util.Help;

namespace Autodesk.Map.IM.Administrator
{
    /// <summary>
    /// Summary description for ChooseJobForm.
    /// </summary>
    public class ChooseJobForm : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Label label1;
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TextBox tbxSearchExpression;
        private System.Windows.Forms.Button btnChoose;
        private System.Windows.Forms.ListBox lbxJobs;
        private MainForm _parent;
        private System.Windows.Forms.ToolTip ttSearchHelp;
        private CheckBox chbShowAllJobs;
        private Job _selectedJob;
    private Button button1;

        public ChooseJobForm(MainForm parent)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            Icon = Icons.GetWindowIcon(IconNames.IMOpenMapViewIconName);
            // _parent must be assigned before FillUpJobList runs, because that method reads the
            // jobs through _parent.Connection.
            _parent = parent;
            FillUpJobList();
            ttSearchHelp.SetToolTip(tbxSearchExpression, Resources.EnterBeginningOfJobName);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
          this.components = new System.ComponentModel.Container();
          System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( ChooseJobForm ) );
          this.btnChoose = new System.Windows.Forms.Button();
          this.btnCancel = new System.Windows.Forms.Button();
          this.label1 = new System.Windows.Forms.Label();
          this.lbxJobs = new System.Windows.Forms.ListBox();
          this.tbxSearchExpression = new System.Windows.Forms.TextBox();
          this.ttSearchHelp = new System.Windows.Forms.ToolTip( this.components );
          this.chbShowAllJobs = new System.Windows.Forms.CheckBox();
          this.button1 = new System.Windows.Forms.Button();
          this.SuspendLayout();
          // 
          // btnChoose
          // 
          this.btnChoose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
          resources.ApplyResources( this.btnChoose, "btnChoose" );
          this.btnChoose.Name = "btnChoose";
          this.btnChoose.Click += new System.EventHandler( this.btnChoose_Click );
          // 
          // btnCancel
          // 
          this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
          resources.ApplyResources( this.btnCancel, "btnCancel" );
          this.btnCancel.Name = "btnCancel";
          this.btnCancel.Click += new System.EventHandler( this.btnCancel_Click );
          // 
          // label1
          // 
          resources.ApplyResources( this.label1, "label1" );
          this.label1.Name = "label1";
          // 
          // lbxJobs
          // 
          this.lbxJobs.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
          this.lbxJobs.DisplayMember = "Name";
          resources.ApplyResources( this.lbxJobs, "lbxJobs" );
          this.lbxJobs.Name = "lbxJobs";
          this.lbxJobs.DoubleClick += new System.EventHandler( this.lbxJobs_DoubleClick );
          // 
          // tbxSearchExpression
          // 
          this.tbxSearchExpression.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
          resources.ApplyResources( this.tbxSearchExpression, "tbxSearchExpression" );
          this.tbxSearchExpression.Name = "tbxSearchExpression";
          this.tbxSearchExpression.TextChanged += new System.EventHandler( this.tbxSearchExpression_TextChanged );
          // 
          // chbShowAllJobs
          // 
          resources.ApplyResources( this.chbShowAllJobs, "chbShowAllJobs" );
          this.chbShowAllJobs.Name = "chbShowAllJobs";
          this.chbShowAllJobs.CheckedChanged += new System.EventHandler( this.chbShowAllJobs_CheckedChanged );
          // 
          // button1
          // 
          resources.ApplyResources( this.button1, "button1" );
          this.button1.Name = "button1";
          this.button1.UseVisualStyleBackColor = true;
          this.button1.Click += new System.EventHandler( this.button1_Click );
          // 
          // ChooseJobForm
          // 
          this.AcceptButton = this.btnChoose;
          resources.ApplyResources( this, "$this" );
          this.CancelButton = this.btnCancel;
          this.Controls.Add( this.button1 );
          this.Controls.Add( this.chbShowAllJobs );
          this.Controls.Add( this.tbxSearchExpression );
          this.Controls.Add( this.lbxJobs );
          this.Controls.Add( this.label1 );
          this.Controls.Add( this.btnCancel );
          this.Controls.Add( this.btnChoose );
          this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
          this.MaximizeBox = false;
          this.MinimizeBox = false;
          this.Name = "ChooseJobForm";
          this.ShowInTaskbar = false;
          this.ResumeLayout( false );
          this.PerformLayout();
        }
        #endregion

        /// <summary>
        /// Null until the choose handler runs, and still null if the list had no selection at that
        /// moment, because the as-cast yields null.
        /// </summary>
        public Job Selected
        {
            get
            {
                return _selectedJob;
            }
        }

        private void btnCancel_Click(object sender, System.EventArgs e)
        {
            Close();
        }

        private void btnChoose_Click(object sender, System.EventArgs e)
        {
            _selectedJob = lbxJobs.SelectedItem as Job;
            // Setting DialogResult on a form shown with ShowDialog closes it, so this also ends
            // the dialog.
            DialogResult = DialogResult.OK;
        }

        private void tbxSearchExpression_TextChanged(object sender, System.EventArgs e)
        {
            if (tbxSearchExpression.Text != null &&
                tbxSearchExpression.Text != String.Empty)
            {
                lbxJobs.Items.Clear();
                foreach (Job job in _parent.Connection.Jobs)
                {
                    // Both sides are lowered before an ordinal prefix test, so the match ignores
                    // case: the text "ab" keeps a job named "Abc" but not one named "XAb". Unlike
                    // FillUpJobList, this scans every job and ignores both the 50-item cap and the
                    // check box.
                    if (job.Name.ToLower().StartsWith(tbxSearchExpression.Text.ToLower(),
                                                      StringComparison.Ordinal))
                    {
                        lbxJobs.Items.Add(job);
                    }
                }
                Refresh();
            }
            else
            {
                // Empty search text restores the capped default list and preselects the
                // connection's selected job.
                FillUpJobList();
           
            }
        }

        private void lbxJobs_DoubleClick(object sender, System.EventArgs e)
        {
            // Double-clicking acts exactly like the choose button and takes whatever item the
            // click left selected.
            btnChoose_Click(sender, e);
        }

        private void chbShowAllJobs_CheckedChanged(object sender, EventArgs e)
        {
            FillUpJobList();
        }

        private void FillUpJobList()
        {
            lbxJobs.Items.Clear();
            int itemCount = _parent.Connection.Jobs.Count;
            // Shows all jobs when the box is checked and otherwise at most the first 50. With 120
            // jobs and the box clear, the list gets indices 0 to 49; with 30 jobs it gets all 30.
            int count = (chbShowAllJobs.Checked || itemCount < 50) ? itemCount : 50;
            for (int i = 0; i < count; i++)
            {
                lbxJobs.Items.Add(_parent.Connection.Jobs[i]);                
            }

            // Preselects the job that the connection marks as selected.
            lbxJobs.SelectedItem = _parent.Connection.Jobs.Selected;
        }

        private void button1_Click(object sender, EventArgs e)
        {
            HelpUtility.ShowDesktopHelp(this, Resources.help_ChooseJobForm);
        }
    }
}
