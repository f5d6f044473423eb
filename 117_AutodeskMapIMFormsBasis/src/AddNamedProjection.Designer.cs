using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Autodesk.Map.IM.Data.Doc.Forms;
using Autodesk.Map.IM.Data.Tools;
using Autodesk.Map.IM.Util.Help;

namespace Autodesk.Map.IM.Forms.Basis
{
	// The designer's controls are the WinForms ones, which Forms.Button/Label/TextBox/ComboBox hide here.
	using Button = System.Windows.Forms.Button;
	using ComboBox = System.Windows.Forms.ComboBox;
	using Label = System.Windows.Forms.Label;
	using TextBox = System.Windows.Forms.TextBox;

	internal class AddNamedProjection : Form
	{
		public AddNamedProjection()
		{
			base.Load += new System.EventHandler(this.AddNamedProjection_Load);
			this.InitializeComponent();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		public void Init(Dialog dialog, DialogProjection projectionItem, bool update)
		{
			this.mProjectionItem = projectionItem;
			this.mUpdate = update;
			this.mDialog = dialog;
			this.mDialog.Document.LocateForm(this, false);
			this.mDialog.ConnectionTools.FillList(this.ListTable, FillStyleSimple.DBTables);
			this.mDialog.ConnectionTools.FillList(this.ListTable, FillStyleSimple.DBViews);
			if (this.mUpdate)
			{
				this.TextTitle.Text = projectionItem.ProjectionName;
				this.TextTitle.Enabled = false;
				this.TextFilter.Text = projectionItem.ProjectionFilter;
				string projectionDialogName = projectionItem.ProjectionDialogName;
				int num = this.ListTable.Items.IndexOf(projectionDialogName);
				if (num != -1)
				{
					this.ListTable.SelectedIndex = num;
				}
			}
			else
			{
				if (this.ListTable.Items.Count > 0)
				{
					this.ListTable.SelectedIndex = 0;
				}
				this.TextTitle.Text = My.Resources.Resources.sNew;
				this.TextTitle.Enabled = true;
				this.TextFilter.Text = "FID in (select FID  from " + this.mDialog.TableName + " where  {Filter})";
			}
			base.ShowDialog();
		}

		private void ButtonOK_Click(object sender, EventArgs e)
		{
			string text = this.TextTitle.Text.Trim();
			this.mProjectionItem.ProjectionName = text;
			this.mProjectionItem.ProjectionDialogName = this.ListTable.Text;
			this.mProjectionItem.ProjectionFilter = this.TextFilter.Text;
			if (this.mUpdate)
			{
				this.mProjectionItem.Update();
			}
			else
			{
				if (text.Length == 0)
				{
					this.mDialog.ApplicationObject.MessageBox(My.Resources.Resources.ProjectectionNameCannotbeEmpty);
					return;
				}
				if (this.mDialog.Definition.DialogProjections[text] != null)
				{
					this.mDialog.ApplicationObject.MessageBox(My.Resources.Resources.ProjectionAlreadyExists);
					return;
				}
				this.mDialog.Definition.DialogProjections.Add(this.mProjectionItem);
			}
			base.Close();
		}

		private void ButtonCancel_Click(object sender, EventArgs e)
		{
			base.Close();
		}

		private void ButtonFromRel_Click(object sender, EventArgs e)
		{
			RelationForm relationForm = new RelationForm(this.mDialog);
			relationForm.Init(this);
		}

		private void AddNamedProjection_Load(object sender, EventArgs e)
		{
		}

		private void ButtnHelp_Click(object sender, EventArgs e)
		{
			HelpUtility.ShowDesktopHelp(this, My.Resources.Resources.help_AddNamedProjection);
		}

		internal virtual Button ButtonOK
		{
			get
			{
				return this._ButtonOK;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				EventHandler value2 = new EventHandler(this.ButtonOK_Click);
				Button buttonOK = this._ButtonOK;
				if (buttonOK != null)
				{
					buttonOK.Click -= value2;
				}
				this._ButtonOK = value;
				buttonOK = this._ButtonOK;
				if (buttonOK != null)
				{
					buttonOK.Click += value2;
				}
			}
		}

		internal virtual Button ButtonCancel
		{
			get
			{
				return this._ButtonCancel;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				EventHandler value2 = new EventHandler(this.ButtonCancel_Click);
				Button buttonCancel = this._ButtonCancel;
				if (buttonCancel != null)
				{
					buttonCancel.Click -= value2;
				}
				this._ButtonCancel = value;
				buttonCancel = this._ButtonCancel;
				if (buttonCancel != null)
				{
					buttonCancel.Click += value2;
				}
			}
		}

		internal virtual Label LabelTitle
		{
			get
			{
				return this._LabelTitle;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				this._LabelTitle = value;
			}
		}

		internal virtual Label LabelTable
		{
			get
			{
				return this._LabelTable;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				this._LabelTable = value;
			}
		}

		internal virtual ComboBox ListTable
		{
			get
			{
				return this._ListTable;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				this._ListTable = value;
			}
		}

		internal virtual TextBox TextFilter
		{
			get
			{
				return this._TextFilter;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				this._TextFilter = value;
			}
		}

		internal virtual Label LabelFilter
		{
			get
			{
				return this._LabelFilter;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				this._LabelFilter = value;
			}
		}

		internal virtual TextBox TextTitle
		{
			get
			{
				return this._TextTitle;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				this._TextTitle = value;
			}
		}

		internal virtual Button ButtnHelp
		{
			get
			{
				return this._ButtnHelp;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				EventHandler value2 = new EventHandler(this.ButtnHelp_Click);
				Button buttnHelp = this._ButtnHelp;
				if (buttnHelp != null)
				{
					buttnHelp.Click -= value2;
				}
				this._ButtnHelp = value;
				buttnHelp = this._ButtnHelp;
				if (buttnHelp != null)
				{
					buttnHelp.Click += value2;
				}
			}
		}

		internal virtual Button ButtonFromRel
		{
			get
			{
				return this._ButtonFromRel;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				EventHandler value2 = new EventHandler(this.ButtonFromRel_Click);
				Button buttonFromRel = this._ButtonFromRel;
				if (buttonFromRel != null)
				{
					buttonFromRel.Click -= value2;
				}
				this._ButtonFromRel = value;
				buttonFromRel = this._ButtonFromRel;
				if (buttonFromRel != null)
				{
					buttonFromRel.Click += value2;
				}
			}
		}

		[DebuggerStepThrough]
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AddNamedProjection));
			this.ButtonOK = new System.Windows.Forms.Button();
			this.ButtonCancel = new System.Windows.Forms.Button();
			this.TextTitle = new System.Windows.Forms.TextBox();
			this.LabelTitle = new System.Windows.Forms.Label();
			this.ListTable = new System.Windows.Forms.ComboBox();
			this.LabelTable = new System.Windows.Forms.Label();
			this.TextFilter = new System.Windows.Forms.TextBox();
			this.LabelFilter = new System.Windows.Forms.Label();
			this.ButtonFromRel = new System.Windows.Forms.Button();
			this.ButtnHelp = new System.Windows.Forms.Button();
			base.SuspendLayout();
			resources.ApplyResources(this.ButtonOK, "ButtonOK");
			this.ButtonOK.Name = "ButtonOK";
			resources.ApplyResources(this.ButtonCancel, "ButtonCancel");
			this.ButtonCancel.Name = "ButtonCancel";
			resources.ApplyResources(this.TextTitle, "TextTitle");
			this.TextTitle.Name = "TextTitle";
			resources.ApplyResources(this.LabelTitle, "LabelTitle");
			this.LabelTitle.Name = "LabelTitle";
			this.ListTable.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			resources.ApplyResources(this.ListTable, "ListTable");
			this.ListTable.Name = "ListTable";
			resources.ApplyResources(this.LabelTable, "LabelTable");
			this.LabelTable.Name = "LabelTable";
			resources.ApplyResources(this.TextFilter, "TextFilter");
			this.TextFilter.Name = "TextFilter";
			resources.ApplyResources(this.LabelFilter, "LabelFilter");
			this.LabelFilter.Name = "LabelFilter";
			resources.ApplyResources(this.ButtonFromRel, "ButtonFromRel");
			this.ButtonFromRel.Name = "ButtonFromRel";
			resources.ApplyResources(this.ButtnHelp, "ButtnHelp");
			this.ButtnHelp.Name = "ButtnHelp";
			this.ButtnHelp.UseVisualStyleBackColor = true;
			resources.ApplyResources(this, "$this");
			base.ControlBox = false;
			base.Controls.Add(this.ButtnHelp);
			base.Controls.Add(this.ButtonFromRel);
			base.Controls.Add(this.LabelFilter);
			base.Controls.Add(this.TextFilter);
			base.Controls.Add(this.LabelTable);
			base.Controls.Add(this.ListTable);
			base.Controls.Add(this.LabelTitle);
			base.Controls.Add(this.TextTitle);
			base.Controls.Add(this.ButtonCancel);
			base.Controls.Add(this.ButtonOK);
			base.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			base.Name = "AddNamedProjection";
			base.ShowIcon = false;
			base.ResumeLayout(false);
			base.PerformLayout();
		}

		private IContainer components;

		[AccessedThroughProperty("ButtonOK")]
		private Button _ButtonOK;

		[AccessedThroughProperty("ButtonCancel")]
		private Button _ButtonCancel;

		[AccessedThroughProperty("LabelTitle")]
		private Label _LabelTitle;

		[AccessedThroughProperty("LabelTable")]
		private Label _LabelTable;

		[AccessedThroughProperty("ListTable")]
		private ComboBox _ListTable;

		[AccessedThroughProperty("TextFilter")]
		private TextBox _TextFilter;

		[AccessedThroughProperty("LabelFilter")]
		private Label _LabelFilter;

		[AccessedThroughProperty("TextTitle")]
		private TextBox _TextTitle;

		[AccessedThroughProperty("ButtnHelp")]
		private Button _ButtnHelp;

		[AccessedThroughProperty("ButtonFromRel")]
		private Button _ButtonFromRel;

		private Dialog mDialog;

		private DialogProjection mProjectionItem;

		private bool mUpdate;
	}
}
