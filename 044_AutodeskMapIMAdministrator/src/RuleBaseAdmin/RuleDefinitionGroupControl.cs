/*
 * Row control for a Data.RuleGroup in a RuleBasePanel: it shows the group's name and ID, the
 * number of rule definitions in it, and a tooltip listing their names. The definitions are looked
 * up on every paint through Connection.RuleDefs indexed by the group, so Connection and RuleGroup
 * must both be set before the control is drawn. Its CompareTo uses the same name-then-ID rule as
 * RuleDefinitionControl, so groups and definitions interleave in one sorted panel.
 */
using System;
using System.Text;
using System.Windows.Forms;

using ILog = log4net.ILog;
using LogManager = log4net.LogManager;


namespace Autodesk.Map.IM.Administrator.RuleBaseAdmin
{
    internal class RuleDefinitionGroupControl : RuleBasePanelItem
    {
        /// <summary>
        /// Tooltip heading, read once from the resources in the constructor.
        /// </summary>
        readonly string cToolTipGrpTitle;
        private Label lblNoDefinitions;
        private System.ComponentModel.IContainer components;
        private ToolTip ttDescription;
        private Label lblName;

        /// <summary>
        /// Initializes a new instance of the RuleDefinitionGroupControl class.
        /// </summary>
        public RuleDefinitionGroupControl()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
            base.TabStop = true;

            this.cToolTipGrpTitle = Properties.Resources.ContainsRuleDefinitions;
        }

        /// <summary>
        /// Same ordering as RuleDefinitionControl.CompareTo: ordinal name first, then ID, with ties
        /// resolved to 1 so it never returns 0. For any other object the name is compared with an
        /// empty string and the ID with -1.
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
            int result = string.Compare(this.RuleGroup.Name, tmpName, System.StringComparison.Ordinal);
            if (result != 0)
                return result;

            //by id
            if (tmpID <= this.RuleGroup.ID)
                return 1;
            else
                return -1;
        }

        /// <summary>
        /// Source of the group's rule definitions; OnPaint reads it on every paint.
        /// </summary>
        internal Data.TBConnection Connection { get; set; }

        /// <summary>
        /// Typed view of pmDataObject, so this group is what a drag of the row carries.
        /// </summary>
        internal Data.RuleGroup RuleGroup
        {
            get { return this.pmDataObject as Data.RuleGroup; }
            set { this.pmDataObject = value; }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            this.lblName.Text = string.Format(Properties.Resources.RuleDefinitionGroupControlName, 
                                              this.RuleGroup.Name, this.RuleGroup.ID.ToString());
            // The definition list is looked up again for the test below and for the loop, each
            // time through the same indexer.
            this.lblNoDefinitions.Text = string.Format(Properties.Resources.GroupWithRuleDefinitions, this.Connection.RuleDefs[this.RuleGroup].Count.ToString());
            if (this.Connection.RuleDefs[this.RuleGroup].Count > 0)
            {
                // For a group holding rules 'A' and 'B', the tooltip is the heading followed by
                // the lines '  - A' and '  - B'.
                var tip = new StringBuilder();
                tip.Append(cToolTipGrpTitle);
                foreach (Data.RuleDef ruleDef in this.Connection.RuleDefs[this.RuleGroup])
                {
                    tip.Append(Environment.NewLine).Append("  - ").Append(ruleDef.Name);
                }
                this.ttDescription.SetToolTip(this, tip.ToString());
                this.ttDescription.SetToolTip(this.lblName, tip.ToString());
            }
            else
            {
                // An empty group gets the heading followed by two spaces and a double dash.
                this.ttDescription.SetToolTip(this, cToolTipGrpTitle + "  --");
                this.ttDescription.SetToolTip(this.lblName, cToolTipGrpTitle + "  --");
            }
            base.OnPaint(e);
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

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RuleDefinitionGroupControl));
            this.lblName = new System.Windows.Forms.Label();
            this.lblNoDefinitions = new System.Windows.Forms.Label();
            this.ttDescription = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // lblName
            // 
            resources.ApplyResources(this.lblName, "lblName");
            this.lblName.AutoEllipsis = true;
            this.lblName.Name = "lblName";
            this.lblName.UseMnemonic = false;
            // 
            // lblNoDefinitions
            // 
            resources.ApplyResources(this.lblNoDefinitions, "lblNoDefinitions");
            this.lblNoDefinitions.Name = "lblNoDefinitions";
            this.lblNoDefinitions.UseMnemonic = false;
            // 
            // RuleDefinitionGroupControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.lblNoDefinitions);
            this.Controls.Add(this.lblName);
            this.Name = "RuleDefinitionGroupControl";
            this.Controls.SetChildIndex(this.lblName, 0);
            this.Controls.SetChildIndex(this.lblNoDefinitions, 0);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
