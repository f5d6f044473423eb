namespace Autodesk.Map.IM.Plot.Components
{
	partial class PltSavePlotDefinitionControl
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PltSavePlotDefinitionControl));
			this.pnlSavePlot = new Autodesk.Map.IM.Forms.UserControls.ExpandablePanel.ExpandablePanel();
			this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
			this.panel2 = new System.Windows.Forms.Panel();
			this.btnBrowse = new System.Windows.Forms.Button();
			this.panel1 = new System.Windows.Forms.Panel();
			this.lblLocation = new System.Windows.Forms.Label();
			this.txtLibraryLocation = new System.Windows.Forms.TextBox();
			this.chkPlotNow = new System.Windows.Forms.CheckBox();
			this.lblSavePlotDefinition = new System.Windows.Forms.Label();
			this.lblName = new System.Windows.Forms.Label();
			this.txtName = new System.Windows.Forms.TextBox();
			this.pnlName = new System.Windows.Forms.Panel();
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this.pnlSavePlot.PanelContent.SuspendLayout();
			this.pnlSavePlot.PanelTitle.SuspendLayout();
			this.pnlSavePlot.SuspendLayout();
			this.tableLayoutPanel2.SuspendLayout();
			this.panel2.SuspendLayout();
			this.panel1.SuspendLayout();
			this.pnlName.SuspendLayout();
			this.tableLayoutPanel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// pnlSavePlot
			// 
			resources.ApplyResources(this.pnlSavePlot, "pnlSavePlot");
			this.pnlSavePlot.HideExpanderOnNotExpandable = true;
			this.pnlSavePlot.MinimumSize = new System.Drawing.Size(0, 0);
			this.pnlSavePlot.Name = "pnlSavePlot";
			resources.ApplyResources(this.pnlSavePlot.PanelContent, "pnlSavePlot.PanelContent");
			this.pnlSavePlot.PanelContent.Controls.Add(this.tableLayoutPanel2);
			this.pnlSavePlot.PanelContent.Name = "PanelContent";
			resources.ApplyResources(this.pnlSavePlot.PanelTitle, "pnlSavePlot.PanelTitle");
			this.pnlSavePlot.PanelTitle.Controls.Add(this.lblSavePlotDefinition);
			this.pnlSavePlot.PanelTitle.Name = "PanelTitle";
			this.pnlSavePlot.UseCheckBox = true;
			this.pnlSavePlot.AfterCollapse += new System.EventHandler(this.HandleSavePanelExpandChanged);
			this.pnlSavePlot.AfterExpand += new System.EventHandler(this.HandleSavePanelExpandChanged);
			// 
			// tableLayoutPanel2
			// 
			resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
			this.tableLayoutPanel2.BackColor = System.Drawing.SystemColors.Control;
			this.tableLayoutPanel2.Controls.Add(this.panel2, 2, 0);
			this.tableLayoutPanel2.Controls.Add(this.panel1, 0, 0);
			this.tableLayoutPanel2.Name = "tableLayoutPanel2";
			// 
			// panel2
			// 
			resources.ApplyResources(this.panel2, "panel2");
			this.panel2.BackColor = System.Drawing.SystemColors.Control;
			this.panel2.Controls.Add(this.btnBrowse);
			this.panel2.Name = "panel2";
			// 
			// btnBrowse
			// 
			resources.ApplyResources(this.btnBrowse, "btnBrowse");
			this.btnBrowse.Name = "btnBrowse";
			this.btnBrowse.UseVisualStyleBackColor = true;
			this.btnBrowse.Click += new System.EventHandler(this.HandleBrowseLocation);
			// 
			// panel1
			// 
			resources.ApplyResources(this.panel1, "panel1");
			this.panel1.BackColor = System.Drawing.SystemColors.Control;
			this.panel1.Controls.Add(this.lblLocation);
			this.panel1.Controls.Add(this.txtLibraryLocation);
			this.panel1.Controls.Add(this.chkPlotNow);
			this.panel1.Name = "panel1";
			// 
			// lblLocation
			// 
			resources.ApplyResources(this.lblLocation, "lblLocation");
			this.lblLocation.Name = "lblLocation";
			// 
			// txtLibraryLocation
			// 
			resources.ApplyResources(this.txtLibraryLocation, "txtLibraryLocation");
			this.txtLibraryLocation.Name = "txtLibraryLocation";
			this.txtLibraryLocation.ReadOnly = true;
			this.txtLibraryLocation.TabStop = false;
			this.txtLibraryLocation.TextChanged += new System.EventHandler(this.HandleLibraryLocationTextChanged);
			// 
			// chkPlotNow
			// 
			resources.ApplyResources(this.chkPlotNow, "chkPlotNow");
			this.chkPlotNow.Name = "chkPlotNow";
			this.chkPlotNow.UseVisualStyleBackColor = true;
			this.chkPlotNow.CheckedChanged += new System.EventHandler(this.HandlePlotNowChanged);
			// 
			// lblSavePlotDefinition
			// 
			resources.ApplyResources(this.lblSavePlotDefinition, "lblSavePlotDefinition");
			this.lblSavePlotDefinition.Name = "lblSavePlotDefinition";
			// 
			// lblName
			// 
			resources.ApplyResources(this.lblName, "lblName");
			this.lblName.Name = "lblName";
			// 
			// txtName
			// 
			resources.ApplyResources(this.txtName, "txtName");
			this.txtName.Name = "txtName";
			this.txtName.TextChanged += new System.EventHandler(this.HandlePlotBaseNameChanged);
			// 
			// pnlName
			// 
			resources.ApplyResources(this.pnlName, "pnlName");
			this.pnlName.Controls.Add(this.txtName);
			this.pnlName.Controls.Add(this.lblName);
			this.pnlName.Name = "pnlName";
			// 
			// tableLayoutPanel1
			// 
			resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
			this.tableLayoutPanel1.Controls.Add(this.pnlName, 0, 0);
			this.tableLayoutPanel1.Controls.Add(this.pnlSavePlot, 0, 1);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			// 
			// PltSavePlotDefinitionControl
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;

			this.Controls.Add(this.tableLayoutPanel1);
			this.Name = "PltSavePlotDefinitionControl";
			this.pnlSavePlot.PanelContent.ResumeLayout(false);
			this.pnlSavePlot.PanelContent.PerformLayout();
			this.pnlSavePlot.PanelTitle.ResumeLayout(false);
			this.pnlSavePlot.PanelTitle.PerformLayout();
			this.pnlSavePlot.ResumeLayout(false);
			this.pnlSavePlot.PerformLayout();
			this.tableLayoutPanel2.ResumeLayout(false);
			this.tableLayoutPanel2.PerformLayout();
			this.panel2.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			this.pnlName.ResumeLayout(false);
			this.pnlName.PerformLayout();
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tableLayoutPanel1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		private Autodesk.Map.IM.Forms.UserControls.ExpandablePanel.ExpandablePanel pnlSavePlot;
		private System.Windows.Forms.Label lblName;
		private System.Windows.Forms.Label lblLocation;
		internal System.Windows.Forms.CheckBox chkPlotNow;
		private System.Windows.Forms.Label lblSavePlotDefinition;
		private System.Windows.Forms.Button btnBrowse;
		private System.Windows.Forms.TextBox txtLibraryLocation;
		private System.Windows.Forms.TextBox txtName;
		private System.Windows.Forms.Panel pnlName;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Panel panel2;
	}
}
