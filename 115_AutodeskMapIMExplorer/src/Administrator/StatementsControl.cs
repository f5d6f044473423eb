/*
 * Edits explorer tree statements. A list shows the statements of the main form's explorer, and
 * selecting one loads it into an editor and into a node-types panel. The editor's
 * StatementModified flag marks unsaved edits, which are offered for saving before another
 * selection, when the main form closes and when it is hidden. Saving first checks the SELECT text
 * against the attribute definition, then writes the statement and raises OnStatementUpdated.
 * Setting MainForm hooks the form's Closing and VisibleChanged events and passes the form on to
 * the child controls. OnLoad subscribes to node-type changes, and Dispose removes those
 * subscriptions.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Data.Explorer;
using Autodesk.Map.IM.Explorer.Properties;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Explorer.Events;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Tools;

namespace Autodesk.Map.IM.Explorer.Administrator
{
	public class StatementsControl : System.Windows.Forms.UserControl
	{
		private MainForm parentForm;
		/// <summary>
		/// Raised after a statement is written, either from the Save button or from the save
		/// prompt. It is null when nothing has subscribed.
		/// </summary>
		public Autodesk.Map.IM.Data.Explorer.Events.StatementEventHandler OnStatementUpdated;

		private System.ComponentModel.Container components;
		private TreeStatementControl treeStatement;
		private TreeStatementsControl treeStatements;
		private System.Windows.Forms.Splitter splitterHor;
		private System.Windows.Forms.GroupBox gbxStatement;
		private System.Windows.Forms.Panel pnlNodeTypes;
		private NodeTypesControl nodeTypes;
		private System.Windows.Forms.Splitter splitterVer;
		private System.Windows.Forms.Panel pnlStatement;
		private System.Windows.Forms.Panel pnlButtons;
		private System.Windows.Forms.Button btnReset;
		private System.Windows.Forms.Button btnSave;

		public StatementsControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		/// <summary>
		/// Prompts only when the editor reports changes. Yes saves and notifies listeners, and No
		/// resets the statement. With refreshTree set, the list reloads after a successful save;
		/// the closing and selection-change paths pass false.
		/// </summary>
		internal void AskForSave(bool refreshTree)
		{
			if (treeStatement.StatementModified)
			{
				// Holds back list refreshes while the dialog is open and the save runs. It is set
				// back to false at the end of the prompt.
				this.treeStatements.NotRefresh = true;
				DialogResult result = MessageBox.Show(string.Format(Resources.SaveYourChangesInTheStatement, treeStatement.Statement.Name), Resources.Warning, MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
				if (result == DialogResult.Yes)
				{
					try
					{
						treeStatement.UpdateStatement();
						StatementEventArgs args = new StatementEventArgs(treeStatement.Statement);
						if (OnStatementUpdated != null) OnStatementUpdated(this, args);
						if (refreshTree) treeStatements.RefreshTree();
					}
					catch (Autodesk.Map.IM.Exception.IMException ex)
					{
						// Turns two known database failures into specific messages, a name clash
						// and a value too long for its column. Any other IMException shows its own
						// message.
						if(ex is Autodesk.Map.IM.Exception.DbException.UniqueConstraintViolatedException)
							MessageBox.Show(Resources.StatementNameAlreadyExist, Autodesk.Map.IM.Explorer.Properties.Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
						else if (ex is Autodesk.Map.IM.Exception.DbException.ValueTooLargeException)
							MessageBox.Show(Resources.ValLargerThanPrecision, Autodesk.Map.IM.Explorer.Properties.Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
						else
							MessageBox.Show(ex.Message, Autodesk.Map.IM.Explorer.Properties.Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
					}
				}
				else
				{
					treeStatement.Statement.Reset();
				}

				// Gives the same statement to the editor again, so it rebinds after the save or
				// the reset.
				treeStatement.Statement = treeStatement.Statement;

				this.treeStatements.NotRefresh = false;
			}
		}

		protected override void OnLoad(EventArgs e)
		{
			if (MainForm != null)
			{
				// Explorer is used here without a null check, so MainForm must already have an
				// Explorer by load time.
				MainForm.Explorer.NodeTypes.Added += new EventHandler<NodeTypeEventArgs>(NodeTypesUpdated);
				MainForm.Explorer.NodeTypes.Updated += new EventHandler<NodeTypeEventArgs>(NodeTypesUpdated);
				MainForm.Explorer.NodeTypes.Removed += new EventHandler<NodeTypeEventArgs>(NodeTypesUpdated);
			}

			base.OnLoad(e);
		}

		private void mainForm_Closing(object sender, Autodesk.Map.IM.Forms.Events.CancelEventArgs e)
		{
			// Unhooks the visibility handler first, so hiding the closing form does not prompt a
			// second time.
			parentForm.VisibleChanged -= new EventHandler(mainForm_Invisible);
			AskForSave(false);
		}

		private void mainForm_Invisible(object sender, EventArgs e)
		{
			// VisibleChanged fires both on show and on hide; the prompt is wanted only on hide.
			if (Visible) return;
			AskForSave(true);
		}

		private void treeStatementsControl1_AfterSelect(object sender, AfterSelectEventArgs e)
		{
			TreeStatement statement = e.SelectedObject as TreeStatement;
			// Any selection that is not a TreeStatement gives null and hides both the editor panel
			// and the node-types panel.
			pnlStatement.Visible = pnlNodeTypes.Visible = statement != null;
			// The chained assignment passes the same statement, possibly null, to both the editor
			// and the node-types panel.
			nodeTypes.SelectedStatement = treeStatement.Statement = statement;
		}

		private void treeStatementsControl1_BeforeSelect(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Saves or discards pending edits to the current statement before the selection moves.
			// The selection is never cancelled here.
			AskForSave(false);
		}

		private void btnSave_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Check the statement against the column definition
				Data.Attribute attribute = AttributeCache.GetAttribute(Document.Connection, typeof(TreeStatement), ReflectionUtilities.GetPropertyName<TreeStatement, string>(lengthTreeStatement => lengthTreeStatement.SelectStatement));
				Data.DAL.Schema.AttributeValidationResult result = attribute.IsValid(treeStatement.Statement.SelectStatement);
				// LengthError shows the precision message and Succeed saves. NullableError says a
				// statement is required, and any other result uses the attribute's own message.
				if (result == Data.DAL.Schema.AttributeValidationResult.LengthError)
				{
					MessageBox.Show(Resources.ValLargerThanPrecision, Autodesk.Map.IM.Explorer.Properties.Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
				else if(result == Data.DAL.Schema.AttributeValidationResult.Succeed)
				{
					treeStatement.UpdateStatement();
					StatementEventArgs args = new StatementEventArgs(treeStatement.Statement);
					if (OnStatementUpdated != null) OnStatementUpdated(this, args);
					treeStatement.Statement = treeStatement.Statement;
				}
				else
				{
					var msg = (result == Data.DAL.Schema.AttributeValidationResult.NullableError) ? Resources.Exception_StatementIsRequired : attribute.GetValidationErrorMessage(result, true, true);
					System.Windows.Forms.MessageBox.Show(msg, Autodesk.Map.IM.Explorer.Properties.Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
			catch (Autodesk.Map.IM.Exception.IMException ex)
			{
				if (ex is Autodesk.Map.IM.Exception.DbException.ValueTooLargeException)
					MessageBox.Show(Resources.ValLargerThanPrecision, Autodesk.Map.IM.Explorer.Properties.Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
				else
					MessageBox.Show(ex.Message, Autodesk.Map.IM.Explorer.Properties.Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
				// After a failed save the edits are dropped and the editor is rebound to the reset
				// statement.
				treeStatement.Statement.Reset();
				treeStatement.Statement = treeStatement.Statement;
			}
		}

		private void btnReset_Click(object sender, System.EventArgs e)
		{
			try
			{
				treeStatement.Statement.Reset();
			}
			catch (Autodesk.Map.IM.Exception.IMException ex)
			{
				System.Windows.Forms.MessageBox.Show(ex.Message, Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			treeStatement.Statement = treeStatement.Statement;
		}

		private void NodeTypesUpdated(object sender, Autodesk.Map.IM.Data.Explorer.Events.NodeTypeEventArgs e)
		{
			// Passes the list's current selection again, so the node-types panel updates after a
			// node type is added, updated or removed.
			nodeTypes.SelectedStatement = this.SelectedStatement;
		}

		public MainForm MainForm
		{
			get { return parentForm; }
			set
			{
				// Detaches from the old form before attaching to the new one, so reassigning does
				// not add handlers twice.
				if (parentForm != null)
				{
					parentForm.Closing -= new Autodesk.Map.IM.Forms.Events.CancelEventHandler(mainForm_Closing);
					parentForm.VisibleChanged -= new EventHandler(mainForm_Invisible);
				}

				parentForm = value;

				if (parentForm != null)
				{
					parentForm.Closing += new Autodesk.Map.IM.Forms.Events.CancelEventHandler(mainForm_Closing);
					parentForm.VisibleChanged += new EventHandler(mainForm_Invisible);
				}

				nodeTypes.MainForm = this.MainForm;
				treeStatement.MainForm = this.MainForm;
				treeStatements.Explorer = this.Explorer;
				// Document and Explorer are read from the new form. Setting null therefore gives
				// the list a null Explorer and skips the refresh.
				if (this.Document != null) treeStatements.Username = this.Document.ApplicationObject.Username;
                if (this.Explorer != null) treeStatements.RefreshTree();
			}
		}

		public Document Document
		{
			get
			{
				if (parentForm != null) return parentForm.Document;
				return null;
			}
		}

		public TreeExplorer Explorer
		{
			get
			{
				if (MainForm != null) return MainForm.Explorer;
				return null;
			}
		}

		public TreeStatement SelectedStatement
		{
			get { return treeStatements.SelectedStatement; }
			// Setting the selection also updates the node-types panel directly.
			set { treeStatements.SelectedStatement = value; nodeTypes.SelectedStatement = value; }
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Removes the node-type handlers added in OnLoad. The check covers a MainForm or
				// Explorer that was never set.
				if (MainForm != null && MainForm.Explorer != null && MainForm.Explorer.NodeTypes != null)
				{
					MainForm.Explorer.NodeTypes.Added -= new EventHandler<NodeTypeEventArgs>(NodeTypesUpdated);
					MainForm.Explorer.NodeTypes.Updated -= new EventHandler<NodeTypeEventArgs>(NodeTypesUpdated);
					MainForm.Explorer.NodeTypes.Removed -= new EventHandler<NodeTypeEventArgs>(NodeTypesUpdated);
				}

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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StatementsControl));
			this.splitterHor = new System.Windows.Forms.Splitter();
			this.gbxStatement = new System.Windows.Forms.GroupBox();
			this.treeStatement = new Autodesk.Map.IM.Explorer.Administrator.TreeStatementControl();
			this.pnlNodeTypes = new System.Windows.Forms.Panel();
			this.nodeTypes = new Autodesk.Map.IM.Explorer.Administrator.NodeTypesControl();
			this.splitterVer = new System.Windows.Forms.Splitter();
			this.pnlStatement = new System.Windows.Forms.Panel();
			this.pnlButtons = new System.Windows.Forms.Panel();
			this.btnReset = new System.Windows.Forms.Button();
			this.btnSave = new System.Windows.Forms.Button();
			this.treeStatements = new Autodesk.Map.IM.Explorer.Administrator.TreeStatementsControl();
			this.gbxStatement.SuspendLayout();
			this.pnlNodeTypes.SuspendLayout();
			this.pnlStatement.SuspendLayout();
			this.pnlButtons.SuspendLayout();
			this.SuspendLayout();
			// 
			// splitterHor
			// 
			resources.ApplyResources(this.splitterHor, "splitterHor");
			this.splitterHor.Name = "splitterHor";
			this.splitterHor.TabStop = false;
			// 
			// gbxStatement
			// 
			resources.ApplyResources(this.gbxStatement, "gbxStatement");
			this.gbxStatement.Controls.Add(this.treeStatement);
			this.gbxStatement.Name = "gbxStatement";
			this.gbxStatement.TabStop = false;
			// 
			// treeStatement
			// 
			resources.ApplyResources(this.treeStatement, "treeStatement");
			this.treeStatement.MainForm = null;
			this.treeStatement.Name = "treeStatement";
			this.treeStatement.Statement = null;
			// 
			// pnlNodeTypes
			// 
			this.pnlNodeTypes.Controls.Add(this.nodeTypes);
			resources.ApplyResources(this.pnlNodeTypes, "pnlNodeTypes");
			this.pnlNodeTypes.Name = "pnlNodeTypes";
			// 
			// nodeTypes
			// 
			resources.ApplyResources(this.nodeTypes, "nodeTypes");
			this.nodeTypes.MainForm = null;
			this.nodeTypes.Name = "nodeTypes";
			this.nodeTypes.SelectedCategory = null;
			this.nodeTypes.SelectedStatement = null;
			// 
			// splitterVer
			// 
			resources.ApplyResources(this.splitterVer, "splitterVer");
			this.splitterVer.Name = "splitterVer";
			this.splitterVer.TabStop = false;
			// 
			// pnlStatement
			// 
			this.pnlStatement.Controls.Add(this.gbxStatement);
			this.pnlStatement.Controls.Add(this.pnlButtons);
			resources.ApplyResources(this.pnlStatement, "pnlStatement");
			this.pnlStatement.Name = "pnlStatement";
			// 
			// pnlButtons
			// 
			this.pnlButtons.Controls.Add(this.btnReset);
			this.pnlButtons.Controls.Add(this.btnSave);
			resources.ApplyResources(this.pnlButtons, "pnlButtons");
			this.pnlButtons.Name = "pnlButtons";
			// 
			// btnReset
			// 
			resources.ApplyResources(this.btnReset, "btnReset");
			this.btnReset.Name = "btnReset";
			this.btnReset.Click += new System.EventHandler(this.btnReset_Click);
			// 
			// btnSave
			// 
			resources.ApplyResources(this.btnSave, "btnSave");
			this.btnSave.Name = "btnSave";
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
			// 
			// treeStatements
			// 
			resources.ApplyResources(this.treeStatements, "treeStatements");
			this.treeStatements.Explorer = null;
			this.treeStatements.Name = "treeStatements";
			this.treeStatements.SelectedStatement = null;
			this.treeStatements.Username = null;
			this.treeStatements.BeforeSelect += new Autodesk.Map.IM.Explorer.Administrator.BeforeSelectEventHandler(this.treeStatementsControl1_BeforeSelect);
			this.treeStatements.AfterSelect += new Autodesk.Map.IM.Explorer.Administrator.AfterSelectEventHandler(this.treeStatementsControl1_AfterSelect);
			// 
			// StatementsControl
			// 
			this.Controls.Add(this.splitterHor);
			this.Controls.Add(this.pnlNodeTypes);
			this.Controls.Add(this.pnlStatement);
			this.Controls.Add(this.splitterVer);
			this.Controls.Add(this.treeStatements);
			this.Name = "StatementsControl";
			resources.ApplyResources(this, "$this");
			this.gbxStatement.ResumeLayout(false);
			this.pnlNodeTypes.ResumeLayout(false);
			this.pnlStatement.ResumeLayout(false);
			this.pnlButtons.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
