namespace Autodesk.Map.IM.JobManager.Desktop
{
	partial class FormPerimeterJob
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
			if(disposing && (components != null))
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormPerimeterJob));
			this.lblTitel = new System.Windows.Forms.Label();
			this.lblJobNameTitel = new System.Windows.Forms.Label();
			this.groupBoxTopologyPolygon = new System.Windows.Forms.GroupBox();
			this.btnSelectTopologyPolygon = new System.Windows.Forms.Button();
			this.lblTopologyPolygon = new System.Windows.Forms.Label();
			this.cbxTopologyPolygon = new System.Windows.Forms.ComboBox();
			this.groupBoxPolygon = new System.Windows.Forms.GroupBox();
			this.btnDigitizePolygon = new System.Windows.Forms.Button();
			this.btnSelectPolygon = new System.Windows.Forms.Button();
			this.cbxPolygon = new System.Windows.Forms.ComboBox();
			this.lblPolygon = new System.Windows.Forms.Label();
			this.btnHelp = new System.Windows.Forms.Button();
			this.btnClose = new System.Windows.Forms.Button();
			this.lblStatus = new System.Windows.Forms.Label();
			this.btnHighlight = new System.Windows.Forms.Button();
			this.btnDeletePerimeter = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.groupBoxTopologyPolygon.SuspendLayout();
			this.groupBoxPolygon.SuspendLayout();
			this.SuspendLayout();
			// 
			// lblTitel
			// 
			resources.ApplyResources(this.lblTitel, "lblTitel");
			this.lblTitel.Name = "lblTitel";
			// 
			// lblJobNameTitel
			// 
			resources.ApplyResources(this.lblJobNameTitel, "lblJobNameTitel");
			this.lblJobNameTitel.Name = "lblJobNameTitel";
			// 
			// groupBoxTopologyPolygon
			// 
			this.groupBoxTopologyPolygon.Controls.Add(this.btnSelectTopologyPolygon);
			this.groupBoxTopologyPolygon.Controls.Add(this.lblTopologyPolygon);
			this.groupBoxTopologyPolygon.Controls.Add(this.cbxTopologyPolygon);
			resources.ApplyResources(this.groupBoxTopologyPolygon, "groupBoxTopologyPolygon");
			this.groupBoxTopologyPolygon.Name = "groupBoxTopologyPolygon";
			this.groupBoxTopologyPolygon.TabStop = false;
			// 
			// btnSelectTopologyPolygon
			// 
			resources.ApplyResources(this.btnSelectTopologyPolygon, "btnSelectTopologyPolygon");
			this.btnSelectTopologyPolygon.Name = "btnSelectTopologyPolygon";
			this.btnSelectTopologyPolygon.UseVisualStyleBackColor = true;
			this.btnSelectTopologyPolygon.Click += new System.EventHandler(this.btnSelectTopologyPolygon_Click);
			// 
			// lblTopologyPolygon
			// 
			resources.ApplyResources(this.lblTopologyPolygon, "lblTopologyPolygon");
			this.lblTopologyPolygon.Name = "lblTopologyPolygon";
			// 
			// cbxTopologyPolygon
			// 
			this.cbxTopologyPolygon.DisplayMember = "Caption";
			this.cbxTopologyPolygon.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			resources.ApplyResources(this.cbxTopologyPolygon, "cbxTopologyPolygon");
			this.cbxTopologyPolygon.Name = "cbxTopologyPolygon";
			this.cbxTopologyPolygon.ValueMember = "ID";
			// 
			// groupBoxPolygon
			// 
			this.groupBoxPolygon.Controls.Add(this.btnDigitizePolygon);
			this.groupBoxPolygon.Controls.Add(this.btnSelectPolygon);
			this.groupBoxPolygon.Controls.Add(this.cbxPolygon);
			this.groupBoxPolygon.Controls.Add(this.lblPolygon);
			resources.ApplyResources(this.groupBoxPolygon, "groupBoxPolygon");
			this.groupBoxPolygon.Name = "groupBoxPolygon";
			this.groupBoxPolygon.TabStop = false;
			// 
			// btnDigitizePolygon
			// 
			resources.ApplyResources(this.btnDigitizePolygon, "btnDigitizePolygon");
			this.btnDigitizePolygon.Name = "btnDigitizePolygon";
			this.btnDigitizePolygon.UseVisualStyleBackColor = true;
			this.btnDigitizePolygon.Click += new System.EventHandler(this.btnDigitizePolygon_Click);
			// 
			// btnSelectPolygon
			// 
			resources.ApplyResources(this.btnSelectPolygon, "btnSelectPolygon");
			this.btnSelectPolygon.Name = "btnSelectPolygon";
			this.btnSelectPolygon.UseVisualStyleBackColor = true;
			this.btnSelectPolygon.Click += new System.EventHandler(this.btnSelectPolygon_Click);
			// 
			// cbxPolygon
			// 
			this.cbxPolygon.DisplayMember = "Caption";
			this.cbxPolygon.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			resources.ApplyResources(this.cbxPolygon, "cbxPolygon");
			this.cbxPolygon.Name = "cbxPolygon";
			this.cbxPolygon.ValueMember = "ID";
			// 
			// lblPolygon
			// 
			resources.ApplyResources(this.lblPolygon, "lblPolygon");
			this.lblPolygon.Name = "lblPolygon";
			// 
			// btnHelp
			// 
			resources.ApplyResources(this.btnHelp, "btnHelp");
			this.btnHelp.Name = "btnHelp";
			this.btnHelp.UseVisualStyleBackColor = true;
			this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
			// 
			// btnClose
			// 
			this.btnClose.DialogResult = System.Windows.Forms.DialogResult.OK;
			resources.ApplyResources(this.btnClose, "btnClose");
			this.btnClose.Name = "btnClose";
			this.btnClose.UseVisualStyleBackColor = true;
			this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
			// 
			// lblStatus
			// 
			resources.ApplyResources(this.lblStatus, "lblStatus");
			this.lblStatus.Name = "lblStatus";
			// 
			// btnHighlight
			// 
			resources.ApplyResources(this.btnHighlight, "btnHighlight");
			this.btnHighlight.Name = "btnHighlight";
			this.toolTip1.SetToolTip(this.btnHighlight, resources.GetString("btnHighlight.ToolTip"));
			this.btnHighlight.UseVisualStyleBackColor = true;
			this.btnHighlight.Click += new System.EventHandler(this.btnHighlight_Click);
			// 
			// btnDeletePerimeter
			// 
			resources.ApplyResources(this.btnDeletePerimeter, "btnDeletePerimeter");
			this.btnDeletePerimeter.Name = "btnDeletePerimeter";
			this.toolTip1.SetToolTip(this.btnDeletePerimeter, resources.GetString("btnDeletePerimeter.ToolTip"));
			this.btnDeletePerimeter.UseVisualStyleBackColor = true;
			this.btnDeletePerimeter.Click += new System.EventHandler(this.btnDeletePerimeter_Click);
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// FormPerimeterJob
			// 
			this.AcceptButton = this.btnClose;
			resources.ApplyResources(this, "$this");
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.Controls.Add(this.label1);
			this.Controls.Add(this.btnDeletePerimeter);
			this.Controls.Add(this.btnHighlight);
			this.Controls.Add(this.lblStatus);
			this.Controls.Add(this.btnClose);
			this.Controls.Add(this.btnHelp);
			this.Controls.Add(this.groupBoxPolygon);
			this.Controls.Add(this.groupBoxTopologyPolygon);
			this.Controls.Add(this.lblJobNameTitel);
			this.Controls.Add(this.lblTitel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormPerimeterJob";
			this.ShowInTaskbar = false;
			this.Load += new System.EventHandler(this.FormPerimeterJob_Load);
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FormPerimeterJob_FormClosed);
			this.groupBoxTopologyPolygon.ResumeLayout(false);
			this.groupBoxPolygon.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#endregion

		private System.Windows.Forms.Label lblTitel;
		private System.Windows.Forms.Label lblJobNameTitel;
		private System.Windows.Forms.GroupBox groupBoxTopologyPolygon;
		private System.Windows.Forms.Label lblTopologyPolygon;
		private System.Windows.Forms.ComboBox cbxTopologyPolygon;
		private System.Windows.Forms.Button btnSelectTopologyPolygon;
		private System.Windows.Forms.GroupBox groupBoxPolygon;
		private System.Windows.Forms.Label lblPolygon;
		private System.Windows.Forms.ComboBox cbxPolygon;
		private System.Windows.Forms.Button btnSelectPolygon;
		private System.Windows.Forms.Button btnDigitizePolygon;
		private System.Windows.Forms.Button btnHelp;
		private System.Windows.Forms.Button btnClose;
		private System.Windows.Forms.Label lblStatus;
		private System.Windows.Forms.Button btnHighlight;
		private System.Windows.Forms.Button btnDeletePerimeter;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ToolTip toolTip1;
	}
}
