/*
 * Modal wizard form: the relation tree control beside a splitter and a rich text box, with Help,
 * OK and Cancel buttons in a panel. Show refreshes the tree for the given connection and table,
 * then blocks in ShowDialog until OK or Cancel closes the form. Every node selection copies the
 * tree's generated SQL into the text box, and Sql returns that box's text. The Help button and the
 * form's HelpRequested event both call back into Host, so Host must be set before help can be
 * used.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace Autodesk.Map.IM.Data.Tools.Desktop
{
	[System.Obsolete("Use class Autodesk.Map.IM.Forms.Desktop.SqlDialogs.SqlRelationWizzardDialog instead")]
	internal class SqlRelationWizzardDialog : Form
	{

		private IContainer components;
		private Button _ButtonOK;

		internal virtual Button ButtonOK
		{
			get
			{
				return this._ButtonOK;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				this._ButtonOK = value;
			}
		}

		private Button _ButtonCancel;

		internal virtual Button ButtonCancel
		{
			get
			{
				return this._ButtonCancel;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				this._ButtonCancel = value;
			}
		}

		private SqlRelationWizzardControl _SqlTree;

		internal virtual SqlRelationWizzardControl SqlTree
		{
			get
			{
				return this._SqlTree;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				// The wiring to the tree's selection event moves with each assigned control, so
				// the instance created in InitializeComponent is connected.
				EventHandler afterTreeNodeSelectHandler = new EventHandler(this.SqlTree_AfterTreeNodeSelect);
				SqlRelationWizzardControl control = this._SqlTree;
				if ((control != null))
				{
					control.AfterTreeNodeSelect -= afterTreeNodeSelectHandler;
				}
				this._SqlTree = value;
				control = this._SqlTree;
				if ((control != null))
				{
					control.AfterTreeNodeSelect += afterTreeNodeSelectHandler;
				}
			}
		}

		private RichTextBox _SqlText;

		internal virtual RichTextBox SqlText
		{
			get
			{
				return this._SqlText;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				this._SqlText = value;
			}
		}

		private Panel _Panel1;

		internal virtual Panel Panel1
		{
			get
			{
				return this._Panel1;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				this._Panel1 = value;
			}
		}

		private Button _ButtonHelp;

		internal virtual Button ButtonHelp
		{
			get
			{
				return this._ButtonHelp;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				// Same detach-then-attach pattern for the Help button's Click handler.
				EventHandler clickHandler = new EventHandler(this.ButtonHelp_Click);
				Button button = this._ButtonHelp;
				if ((button != null))
				{
					button.Click -= clickHandler;
				}
				this._ButtonHelp = value;
				button = this._ButtonHelp;
				if ((button != null))
				{
					button.Click += clickHandler;
				}
			}
		}

		private Splitter _Splitter1;

		internal virtual Splitter Splitter1
		{
			get
			{
				return this._Splitter1;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				this._Splitter1 = value;
			}
		}

		private Relations mAllRels;
		private SqlRelationWizzard mHost;

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if ((this.components != null))
				{
					this.components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		public SqlRelationWizzardDialog() : base()
		{

			// Also catches help requests made through the keyboard, not only the Help button.
			this.HelpRequested += new HelpEventHandler(this.SqlRelationWizzardDialog_HelpRequested);
			this.InitializeComponent();
		}

		[System.Diagnostics.DebuggerStepThrough()]
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SqlRelationWizzardDialog));
			this.ButtonOK = new System.Windows.Forms.Button();
			this.ButtonCancel = new System.Windows.Forms.Button();
			this.SqlTree = new SqlRelationWizzardControl();
			this.SqlText = new System.Windows.Forms.RichTextBox();
			this.Panel1 = new System.Windows.Forms.Panel();
			this.ButtonHelp = new System.Windows.Forms.Button();
			this.Splitter1 = new System.Windows.Forms.Splitter();
			this.Panel1.SuspendLayout();
			this.SuspendLayout();
			//
			//ButtonOK
			//
			resources.ApplyResources(this.ButtonOK, "ButtonOK");
			this.ButtonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.ButtonOK.Name = "ButtonOK";
			//
			//ButtonCancel
			//
			resources.ApplyResources(this.ButtonCancel, "ButtonCancel");
			this.ButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.ButtonCancel.Name = "ButtonCancel";
			//
			//SqlTree
			//
			resources.ApplyResources(this.SqlTree, "SqlTree");
			this.SqlTree.Name = "SqlTree";
			//
			//SqlText
			//
			resources.ApplyResources(this.SqlText, "SqlText");
			this.SqlText.Name = "SqlText";
			//
			//Panel1
			//
			this.Panel1.Controls.Add(this.ButtonHelp);
			this.Panel1.Controls.Add(this.ButtonOK);
			this.Panel1.Controls.Add(this.ButtonCancel);
			resources.ApplyResources(this.Panel1, "Panel1");
			this.Panel1.Name = "Panel1";
			//
			//ButtonHelp
			//
			resources.ApplyResources(this.ButtonHelp, "ButtonHelp");
			this.ButtonHelp.Name = "ButtonHelp";
			this.ButtonHelp.UseVisualStyleBackColor = true;
			//
			//Splitter1
			//
			resources.ApplyResources(this.Splitter1, "Splitter1");
			this.Splitter1.Name = "Splitter1";
			this.Splitter1.TabStop = false;
			//
			//SqlRelationWizzardDialog
			//
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.SqlText);
			this.Controls.Add(this.Splitter1);
			this.Controls.Add(this.SqlTree);
			this.Controls.Add(this.Panel1);
			this.Name = "SqlRelationWizzardDialog";
			this.ShowIcon = false;
			this.Panel1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		
		public SqlRelationWizzard Host
		{
			get
			{
				return mHost;
			}
			set
			{
				mHost = value;
			}
		}

		public DialogResult Show(String sourceTableName, System.Data.IDbConnection connection)
		{
			System.Windows.Forms.DialogResult returnValue;
			// The tree must be refreshed before the modal loop starts, or it would show the
			// previous table's relations.
			SqlTree.Refresh(connection, sourceTableName);
			returnValue = this.ShowDialog();
			return returnValue;
		}

		public string Sql
		{
			get
			{
				string returnSql;
				returnSql = this.SqlText.Text;
				return returnSql;
			}
		}

		private void SqlTree_AfterTreeNodeSelect(object sender, EventArgs e)
		{
			// Replaces the whole box, so manual edits are lost when another node is selected.
			this.SqlText.Text = this.SqlTree.Sql;
		}

		private void ButtonHelp_Click(object sender, EventArgs e)
		{
			this.ShowHelp();
		}

		private void SqlRelationWizzardDialog_HelpRequested(object sender, System.Windows.Forms.HelpEventArgs hlpevent)
		{
			this.ShowHelp();
		}

		private void ShowHelp()
		{
			// Help is not handled here; it is delegated to the owning wizard's subscribers.
			Host.OnRelationWizzardHelpRequested();
		}
	}
}
