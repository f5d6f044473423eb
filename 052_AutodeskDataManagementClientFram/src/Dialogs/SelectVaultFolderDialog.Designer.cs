namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Dialogs
{
	partial class SelectVaultFolderDialog
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectVaultFolderDialog));
			this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
			this.btnOK = new DevExpress.XtraEditors.SimpleButton();
			this.btnNewFolder = new DevExpress.XtraEditors.SimpleButton();
			this.statusStrip1 = new System.Windows.Forms.StatusStrip();
			this.m_helpButtonToolStripItem = new Autodesk.DataManagement.Client.Framework.Forms.Controls.ButtonToolStripItem();
			this.vaultTreeControl1 = new Autodesk.DataManagement.Client.Framework.Vault.Forms.Controls.ThemedVaultTreeControl();
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this.statusStrip1.SuspendLayout();
			this.SuspendLayout();
			// 
			// btnCancel
			// 
			resources.ApplyResources(this.btnCancel, "btnCancel");
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Name = "btnCancel";
			// 
			// btnOK
			// 
			resources.ApplyResources(this.btnOK, "btnOK");
			this.btnOK.Name = "btnOK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnNewFolder
			// 
			resources.ApplyResources(this.btnNewFolder, "btnNewFolder");
			this.btnNewFolder.Name = "btnNewFolder";
			this.btnNewFolder.Click += new System.EventHandler(this.btnNewFolder_Click);
			// 
			// statusStrip1
			// 
			resources.ApplyResources(this.statusStrip1, "statusStrip1");
			this.statusStrip1.GripMargin = new System.Windows.Forms.Padding(0);
			this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.m_helpButtonToolStripItem});
			this.statusStrip1.Name = "statusStrip1";
			this.statusStrip1.SizingGrip = false;
			this.statusStrip1.Stretch = false;
			// 
			// m_helpButtonToolStripItem
			// 
			this.m_helpButtonToolStripItem.Name = "m_helpButtonToolStripItem";
			resources.ApplyResources(this.m_helpButtonToolStripItem, "m_helpButtonToolStripItem");
			this.m_helpButtonToolStripItem.Click += new System.EventHandler(this.m_helpButtonToolStripItem_Click);
			// 
			// vaultTreeControl1
			// 
			resources.ApplyResources(this.vaultTreeControl1, "vaultTreeControl1");
			this.vaultTreeControl1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.vaultTreeControl1.Name = "vaultTreeControl1";
			this.vaultTreeControl1.TreeListBackColor = System.Drawing.Color.FromArgb(255, 255, 255);
			this.vaultTreeControl1.EntityDoubleClick += new System.EventHandler<Autodesk.DataManagement.Client.Framework.Vault.Forms.Currency.EntityEventArgs>(this.vaultTreeControl1_EntityDoubleClick);
			this.vaultTreeControl1.Exception += new System.EventHandler<Autodesk.DataManagement.Client.Framework.Vault.Forms.Currency.ExceptionEventArgs>(this.vaultTreeControl_Exception);
			// 
			// tableLayoutPanel1
			// 
			this.tableLayoutPanel1.Location = new System.Drawing.Point(10, 10);
			this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutPanel1.Controls.Add(this.statusStrip1, 0, 1);
			this.tableLayoutPanel1.Controls.Add(this.btnNewFolder, 1, 1);
			this.tableLayoutPanel1.Controls.Add(this.btnOK, 3, 1);
			this.tableLayoutPanel1.Controls.Add(this.btnCancel, 4, 1);
			this.tableLayoutPanel1.Controls.Add(this.vaultTreeControl1, 0, 0);
			this.tableLayoutPanel1.SetColumnSpan(this.vaultTreeControl1, 5);
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 30F));
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 110F));
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80F));
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80F));
			this.vaultTreeControl1.Dock = System.Windows.Forms.DockStyle.Fill;
			// 
			// SelectVaultFolderDialog
			// 
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnCancel;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.tableLayoutPanel1);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SelectVaultFolderDialog";
			this.ShowInTaskbar = false;
			this.Load += new System.EventHandler(this.SelectVaultFolderDialog_Load);
			this.statusStrip1.ResumeLayout(false);
			this.statusStrip1.PerformLayout();
			this.ResumeLayout(false);
		}

		#endregion

		private Autodesk.DataManagement.Client.Framework.Vault.Forms.Controls.ThemedVaultTreeControl vaultTreeControl1;
		private DevExpress.XtraEditors.SimpleButton btnCancel;
		private DevExpress.XtraEditors.SimpleButton btnOK;
		private DevExpress.XtraEditors.SimpleButton btnNewFolder;
		private System.Windows.Forms.StatusStrip statusStrip1;
		private Autodesk.DataManagement.Client.Framework.Forms.Controls.ButtonToolStripItem m_helpButtonToolStripItem;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
	}
}
