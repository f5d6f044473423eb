/*
 * Row control for a Data.RuleDef in a RuleBasePanel: it shows the rule's name and ID, its execute
 * column and whether it triggers per row or per statement, with the description as a tooltip. Its
 * CompareTo sorts it among rule rows and group rows by name and then by ID. All shown text is
 * refreshed from RuleDef on every paint, so RuleDef must be set before the control is drawn.
 */
using System.Windows.Forms;

using ILog = log4net.ILog;
using LogManager = log4net.LogManager;

namespace Autodesk.Map.IM.Administrator.RuleBaseAdmin
{
	internal class RuleDefinitionControl : RuleBasePanelItem
	{
        private Label lblName;
        private TextBox tbExecColumn;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ToolTip ttDescription;
        private Label lblTriggerType;
        private TextBox tbTriggerType;
        private Label lblColumn;

        /// <summary>
        /// Initializes a new instance of the RuleDefinitionControl class.
        /// </summary>
        public RuleDefinitionControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			// Lets the row take focus, so its Enter highlight and selection work; the inner text
			// boxes have TabStop off.
			base.TabStop = true;
        }

        /// <summary>
        /// Orders by ordinal name, then by ID, against a rule row or a group row alike. With equal
        /// names, an other ID less than or equal to this one puts this row after it, so the result
        /// is never 0. Example: this 'Alpha' ID 5 against another 'Alpha' ID 3 gives 1. For any
        /// other object the name is compared with an empty string and the ID with -1.
        /// </summary>
        public override int CompareTo(object obj)
        {
            long tmpID = -1;
            string tmpName = "";

            if (obj is RuleDefinitionGroupControl)
            {
                RuleDefinitionGroupControl tmp = obj as RuleDefinitionGroupControl;
                tmpID = tmp.RuleGroup.ID;
                tmpName = tmp.RuleGroup.Name;
            }
            else if (obj is RuleDefinitionControl)
            {
                RuleDefinitionControl tmp = obj as RuleDefinitionControl;
                tmpID = tmp.RuleDef.ID;
                tmpName = tmp.RuleDef.Name;
            }

            //by name
            int result = string.Compare(this.RuleDef.Name, tmpName, System.StringComparison.Ordinal);
            if (result != 0)
                return result;

            //by id
            if (tmpID <= this.RuleDef.ID)
                return 1;
            else
                return -1;
        }

        /// <summary>
        /// Typed view of pmDataObject, so this RuleDef is what a drag of the row carries; it reads
        /// null when pmDataObject holds anything else.
        /// </summary>
        internal Data.RuleDef RuleDef
        {
            get { return this.pmDataObject as Data.RuleDef; }
            set { this.pmDataObject = value; }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            this.lblName.Text = string.Format(Properties.Resources.RuleBaseDefinitionName, this.RuleDef.Name, this.RuleDef.ID.ToString());
            this.tbExecColumn.Text = this.RuleDef.ExecuteColumn;
            if (this.RuleDef.IsRowTrigger)
            {
                this.tbTriggerType.Text = Properties.Resources.Row;
            }
            else
            {
                this.tbTriggerType.Text = Properties.Resources.Statement;
            }

            string description = this.RuleDef.Description;
            // An empty description leaves any tooltip set earlier in place.
            if (description.Length > 0)
            {
                this.ttDescription.SetToolTip(this, description);
                this.ttDescription.SetToolTip(this.lblName, description);
            }

            base.OnPaint(e);
        }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RuleDefinitionControl));
            this.lblName = new System.Windows.Forms.Label();
            this.tbExecColumn = new System.Windows.Forms.TextBox();
            this.ttDescription = new System.Windows.Forms.ToolTip(this.components);
            this.lblTriggerType = new System.Windows.Forms.Label();
            this.tbTriggerType = new System.Windows.Forms.TextBox();
            this.lblColumn = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lblName
            // 
            resources.ApplyResources(this.lblName, "lblName");
            this.lblName.AutoEllipsis = true;
            this.lblName.Name = "lblName";
            this.lblName.UseMnemonic = false;
            // 
            // tbExecColumn
            // 
            resources.ApplyResources(this.tbExecColumn, "tbExecColumn");
            this.tbExecColumn.Name = "tbExecColumn";
            this.tbExecColumn.ReadOnly = true;
            this.tbExecColumn.TabStop = false;
            // 
            // lblTriggerType
            // 
            resources.ApplyResources(this.lblTriggerType, "lblTriggerType");
            this.lblTriggerType.Name = "lblTriggerType";
            // 
            // tbTriggerType
            // 
            resources.ApplyResources(this.tbTriggerType, "tbTriggerType");
            this.tbTriggerType.Name = "tbTriggerType";
            this.tbTriggerType.ReadOnly = true;
            this.tbTriggerType.TabStop = false;
            // 
            // lblColumn
            // 
            resources.ApplyResources(this.lblColumn, "lblColumn");
            this.lblColumn.Name = "lblColumn";
            // 
            // RuleDefinitionControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.lblColumn);
            this.Controls.Add(this.tbTriggerType);
            this.Controls.Add(this.lblTriggerType);
            this.Controls.Add(this.tbExecColumn);
            this.Controls.Add(this.lblName);
            this.Name = "RuleDefinitionControl";
            this.Controls.SetChildIndex(this.lblName, 0);
            this.Controls.SetChildIndex(this.tbExecColumn, 0);
            this.Controls.SetChildIndex(this.lblTriggerType, 0);
            this.Controls.SetChildIndex(this.tbTriggerType, 0);
            this.Controls.SetChildIndex(this.lblColumn, 0);
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

    }
}
