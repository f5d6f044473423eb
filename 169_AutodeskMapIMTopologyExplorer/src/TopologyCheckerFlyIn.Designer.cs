namespace Autodesk.Map.IM.TopologyExplorer
{
	partial class TopologyCheckerFlyIn
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		private System.Windows.Forms.ComboBox cbxTopologies;
		private System.Windows.Forms.Label label1;
		private Autodesk.Map.IM.Forms.UserControls.AcMapThemedControls.AcmapThemedCheckBox chkBoxPerimeterOnly;
		private System.Windows.Forms.Panel pnlChecker;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TopologyCheckerFlyIn));
			this.cbxTopologies = new System.Windows.Forms.ComboBox();
			this.label1 = new System.Windows.Forms.Label();
			this.chkBoxPerimeterOnly = new Autodesk.Map.IM.Forms.UserControls.AcMapThemedControls.AcmapThemedCheckBox();
			this.pnlChecker = new System.Windows.Forms.Panel();
			this.SuspendLayout();
			// 
			// cbxTopologies
			// 
			resources.ApplyResources(this.cbxTopologies, "cbxTopologies");
			this.cbxTopologies.DisplayMember = "Caption";
			this.cbxTopologies.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbxTopologies.FormattingEnabled = true;
			this.cbxTopologies.Name = "cbxTopologies";
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// chkBoxPerimeterOnly
			// 
			resources.ApplyResources(this.chkBoxPerimeterOnly, "chkBoxPerimeterOnly");
			this.chkBoxPerimeterOnly.Name = "chkBoxPerimeterOnly";
			this.chkBoxPerimeterOnly.UseVisualStyleBackColor = true;
			this.chkBoxPerimeterOnly.CheckedChanged += new System.EventHandler(this.chkBoxPerimeterOnly_CheckedChanged);
			// 
			// pnlChecker
			// 
			resources.ApplyResources(this.pnlChecker, "pnlChecker");
			this.pnlChecker.Name = "pnlChecker";
			// 
			// TopologyCheckerFlyIn
			// 
			this.Controls.Add(this.pnlChecker);
			this.Controls.Add(this.chkBoxPerimeterOnly);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.cbxTopologies);
			this.Name = "TopologyCheckerFlyIn";
			resources.ApplyResources(this, "$this");
			this.ResumeLayout(false);
		}

		#endregion
	}
}
