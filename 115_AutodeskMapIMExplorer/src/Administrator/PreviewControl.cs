/*
 * Shows a preview of the explorer tree in a SqlTreeView. Once MainForm is set, the view shares
 * that form's Document. Each refresh, on load or from the button, copies the form's explorer tree
 * definitions into the view and then redraws it. A mouse click in the tree marks the document as
 * an admin preview, and losing focus clears that mark.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Autodesk.Map.IM.Forms.SqlTreeView;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Explorer.Properties;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Data.Explorer;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Explorer;

namespace Autodesk.Map.IM.Explorer.Administrator
{
	public class PreviewControl : UserControl
	{
		private MainForm parentForm;
		private SqlTreeView stvExplorer;
		private System.Windows.Forms.Button btnRefresh;
		private System.ComponentModel.Container components;
		private System.Windows.Forms.Panel pnlPreview;

		public PreviewControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			// Fills the tree when the control is first shown. Nothing happens if MainForm or its
			// Explorer is not yet set.
			btnRefresh_Click(this, e);
		}

		public MainForm MainForm
		{
			get { return parentForm; }
			set
			{
				parentForm = value;
				// Assigning null leaves the tree view bound to the previous Document.
				if (parentForm != null) stvExplorer.Document = parentForm.Document;
			}
		}

		private void btnRefresh_Click(object sender, EventArgs e)
		{
			if (MainForm != null && MainForm.Explorer != null)
			{
				try
				{
					RefreshTree();
				}
				catch (Autodesk.Map.IM.Exception.IMException ee)
				{
					MessageBox.Show(ee.Message, Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
		}

		private void stvExplorerLostFocus(object sender, EventArgs e)
		{
			if (stvExplorer.Document != null) stvExplorer.Document.IsAdminPreview = false;
		}

		private void stvExplorer_MouseUp(object sender, MouseEventArgs e)
		{
			// Paired with stvExplorerLostFocus, so the admin-preview flag is set only while the
			// user is working in this tree.
			if (stvExplorer.Document != null) stvExplorer.Document.IsAdminPreview = true;
		}

		private void RefreshTree()
		{
			try
			{
				// Reload the tree definitions, othervise we refresh the tree of the desktop
				stvExplorer.Definitions.Clear();
				// If the explorer has no definitions, the view is left with none and the refresh
				// shows an empty tree.
				foreach (TreeDefinition td in MainForm.Explorer.Definitions)
					stvExplorer.Definitions.Add(td);

				stvExplorer.RefreshTree();
			}
			catch (Autodesk.Map.IM.Exception.IndustryModelException ex)
			{
				System.Windows.Forms.MessageBox.Show(ex.Message, Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PreviewControl));
			this.pnlPreview = new System.Windows.Forms.Panel();
			this.btnRefresh = new System.Windows.Forms.Button();
			this.stvExplorer = new Autodesk.Map.IM.Forms.SqlTreeView.SqlTreeView();
			this.pnlPreview.SuspendLayout();
			this.SuspendLayout();
			// 
			// pnlPreview
			// 
			this.pnlPreview.Controls.Add(this.btnRefresh);
			resources.ApplyResources(this.pnlPreview, "pnlPreview");
			this.pnlPreview.Name = "pnlPreview";
			// 
			// btnRefresh
			// 
			resources.ApplyResources(this.btnRefresh, "btnRefresh");
			this.btnRefresh.Name = "btnRefresh";
			this.btnRefresh.Click += new System.EventHandler(this.btnRefresh_Click);
			// 
			// stvExplorer
			// 
			this.stvExplorer.Application = null;
			this.stvExplorer.CheckParentsChildren = true;
			this.stvExplorer.Connection = null;
			resources.ApplyResources(this.stvExplorer, "stvExplorer");
			this.stvExplorer.Document = null;
			this.stvExplorer.Name = "stvExplorer";
			this.stvExplorer.ReloadMetaTablesBeforeRefresh = false;
			this.stvExplorer.SelectedGroup = null;
			this.stvExplorer.SelectedTreeItem = null;
			this.stvExplorer.ShowDefaultContextMenu = true;
			this.stvExplorer.ShowDefaultSearchMenu = true;
			this.stvExplorer.ShowWhereClauses = false;
			this.stvExplorer.UserRelevant = false;
			this.stvExplorer.LostFocus += new System.EventHandler(this.stvExplorerLostFocus);
			this.stvExplorer.MouseUp += new System.Windows.Forms.MouseEventHandler(this.stvExplorer_MouseUp);
			// 
			// PreviewControl
			// 
			this.Controls.Add(this.stvExplorer);
			this.Controls.Add(this.pnlPreview);
			this.Name = "PreviewControl";
			resources.ApplyResources(this, "$this");
			this.pnlPreview.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

	}
}
