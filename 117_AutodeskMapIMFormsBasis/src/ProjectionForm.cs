/*
 * A dialog that opens another dialog filtered to records related to the current dialog's table.
 * Both tabs fill ListBoxes whose item keys have the form "dialogName| filter". The Named tab lists
 * projections stored in the dialog definition, with {FILTER} replaced by the current filter. The
 * All tab derives projections from every connection relation that has the current table as parent
 * or child. DoProjection splits the selected key at the first "|", looks up the target dialog,
 * shows it, assigns the filter and closes. Add, Edit and Remove change the definition's
 * DialogProjections and then refill the Named list.
 */
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Forms;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Basis.My;
using Autodesk.Map.IM.Settings;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace Autodesk.Map.IM.Forms.Basis
{
	[DesignerGenerated()]
	internal class ProjectionForm : DialogForm
	{
	
		[AccessedThroughProperty("ctl_Tab")]
		private TabControl _ctl_Tab;
	
		[AccessedThroughProperty("tab_Named")]
		private TabPage _tab_Named;
	
		[AccessedThroughProperty("Lst_Named")]
		private ListBox _Lst_Named;
	
		[AccessedThroughProperty("PanelNamed")]
		private Panel _PanelNamed;
	
		[AccessedThroughProperty("ButtonEdit")]
		private Button _ButtonEdit;
	
		[AccessedThroughProperty("ButtonRemove")]
		private Button _ButtonRemove;
	
		[AccessedThroughProperty("ButtonAdd")]
		private Button _ButtonAdd;
	
		[AccessedThroughProperty("tab_All")]
		private TabPage _tab_All;
	
		[AccessedThroughProperty("Lst_All")]
		private ListBox _Lst_All;
	
		[AccessedThroughProperty("ctl_Buttons")]
		private Panel _ctl_Buttons;
	
		[AccessedThroughProperty("cmb_OK")]
		private Button _cmb_OK;
	
		[AccessedThroughProperty("ButtonHelp")]
		private Button _ButtonHelp;
	
		[AccessedThroughProperty("cmb_Cancel")]
		private Button _cmb_Cancel;
	
		internal virtual TabControl ctl_Tab
		{
			get
			{
				return _ctl_Tab;
			}
			[MethodImpl(MethodImplOptions.Synchronized)] set
			{
				_ctl_Tab = value;
			}
		}
	
		internal virtual TabPage tab_Named
		{
			get
			{
				return _tab_Named;
			}
			[MethodImpl(MethodImplOptions.Synchronized)] set
			{
				_tab_Named = value;
			}
		}
	
		internal virtual ListBox Lst_Named
		{
			get
			{
				return _Lst_Named;
			}
			[MethodImpl(MethodImplOptions.Synchronized)] set
			{
				// The setter moves the double-click handler from the old list to the new one. The
				// assignment in InitializeComponent is what wires the event, and any later
				// replacement keeps it wired.
				EventHandler value_DoubleClick = Lst_Named_DoubleClick;
				if (_Lst_Named != null)
				{
					_Lst_Named.DoubleClick -= value_DoubleClick;
				}
				_Lst_Named = value;
				if (_Lst_Named != null)
				{
					_Lst_Named.DoubleClick += value_DoubleClick;
				}
			}
		}
	
		internal virtual Panel PanelNamed
		{
			get
			{
				return _PanelNamed;
			}
			[MethodImpl(MethodImplOptions.Synchronized)] set
			{
				_PanelNamed = value;
			}
		}
	
		internal virtual Button ButtonEdit
		{
			get
			{
				return _ButtonEdit;
			}
			[MethodImpl(MethodImplOptions.Synchronized)] set
			{
				// Same pattern as Lst_Named: the click handler moves with whichever button is
				// assigned.
				EventHandler value_Click = ButtonEdit_Click;
				if (_ButtonEdit != null)
				{
					_ButtonEdit.Click -= value_Click;
				}
				_ButtonEdit = value;
				if (_ButtonEdit != null)
				{
					_ButtonEdit.Click += value_Click;
				}
			}
		}
	
		internal virtual Button ButtonRemove
		{
			get
			{
				return _ButtonRemove;
			}
			[MethodImpl(MethodImplOptions.Synchronized)] set
			{
				EventHandler value_Click = ButtonRemove_Click;
				if (_ButtonRemove != null)
				{
					_ButtonRemove.Click -= value_Click;
				}
				_ButtonRemove = value;
				if (_ButtonRemove != null)
				{
					_ButtonRemove.Click += value_Click;
				}
			}
		}
	
		internal virtual Button ButtonAdd
		{
			get
			{
				return _ButtonAdd;
			}
			[MethodImpl(MethodImplOptions.Synchronized)] set
			{
				EventHandler value_Click = ButtonAdd_Click;
				if (_ButtonAdd != null)
				{
					_ButtonAdd.Click -= value_Click;
				}
				_ButtonAdd = value;
				if (_ButtonAdd != null)
				{
					_ButtonAdd.Click += value_Click;
				}
			}
		}
	
		internal virtual TabPage tab_All
		{
			get
			{
				return _tab_All;
			}
			[MethodImpl(MethodImplOptions.Synchronized)] set
			{
				_tab_All = value;
			}
		}
	
		internal virtual ListBox Lst_All
		{
			get
			{
				return _Lst_All;
			}
			[MethodImpl(MethodImplOptions.Synchronized)] set
			{
				EventHandler value_DoubleClick = Lst_All_DoubleClick;
				if (_Lst_All != null)
				{
					_Lst_All.DoubleClick -= value_DoubleClick;
				}
				_Lst_All = value;
				if (_Lst_All != null)
				{
					_Lst_All.DoubleClick += value_DoubleClick;
				}
			}
		}
	
		internal virtual Panel ctl_Buttons
		{
			get
			{
				return _ctl_Buttons;
			}
			[MethodImpl(MethodImplOptions.Synchronized)] set
			{
				_ctl_Buttons = value;
			}
		}
	
		internal virtual Button cmb_OK
		{
			get
			{
				return _cmb_OK;
			}
			[MethodImpl(MethodImplOptions.Synchronized)] set
			{
				EventHandler value_Click = cmb_OK_Click;
				if (_cmb_OK != null)
				{
					_cmb_OK.Click -= value_Click;
				}
				_cmb_OK = value;
				if (_cmb_OK != null)
				{
					_cmb_OK.Click += value_Click;
				}
			}
		}
	
		internal virtual Button ButtonHelp
		{
			get
			{
				return _ButtonHelp;
			}
			[MethodImpl(MethodImplOptions.Synchronized)] set
			{
				EventHandler value_Click = ButtonHelp_Click;
				if (_ButtonHelp != null)
				{
					_ButtonHelp.Click -= value_Click;
				}
				_ButtonHelp = value;
				if (_ButtonHelp != null)
				{
					_ButtonHelp.Click += value_Click;
				}
			}
		}
	
		internal virtual Button cmb_Cancel
		{
			get
			{
				return _cmb_Cancel;
			}
			[MethodImpl(MethodImplOptions.Synchronized)] set
			{
				EventHandler value_Click = cmb_Cancel_Click;
				if (_cmb_Cancel != null)
				{
					_cmb_Cancel.Click -= value_Click;
				}
				_cmb_Cancel = value;
				if (_cmb_Cancel != null)
				{
					_cmb_Cancel.Click += value_Click;
				}
			}
		}
	
		/// <summary>
		/// Assigning each control through its property runs the setters above, which attach the
		/// click and double-click handlers.
		/// </summary>
		private void InitializeComponent()
		{
			var resources = new global::System.ComponentModel.ComponentResourceManager(typeof(global::Autodesk.Map.IM.Forms.Basis.ProjectionForm));
			ctl_Tab = new TabControl();
			tab_Named = new TabPage();
			Lst_Named = new ListBox();
			PanelNamed = new Panel();
			ButtonEdit = new Button();
			ButtonRemove = new Button();
			ButtonAdd = new Button();
			tab_All = new TabPage();
			Lst_All = new ListBox();
			ctl_Buttons = new Panel();
			cmb_OK = new Button();
			cmb_Cancel = new Button();
			ButtonHelp = new Button();
			// 
			// ctl_Tab
			// 
			ctl_Tab.Controls.Add(tab_Named);
			ctl_Tab.Controls.Add(tab_All);
			ctl_Tab.Dock = global::System.Windows.Forms.DockStyle.Fill;
			resources.ApplyResources(ctl_Tab, "ctl_Tab");
			// 
			// tab_Named
			// 
			tab_Named.Controls.Add(Lst_Named);
			tab_Named.Controls.Add(PanelNamed);
			resources.ApplyResources(tab_Named, "tab_Named");
			tab_Named.TabStop = false;
			// 
			// Lst_Named
			// 
			Lst_Named.Dock = global::System.Windows.Forms.DockStyle.Fill;
			resources.ApplyResources(Lst_Named, "Lst_Named");
			// 
			// PanelNamed
			// 
			PanelNamed.Controls.Add(ButtonEdit);
			PanelNamed.Controls.Add(ButtonRemove);
			PanelNamed.Controls.Add(ButtonAdd);
			PanelNamed.Dock = global::System.Windows.Forms.DockStyle.Bottom;
			resources.ApplyResources(PanelNamed, "PanelNamed");
			// 
			// ButtonEdit
			// 
			resources.ApplyResources(ButtonEdit, "ButtonEdit");
			// 
			// ButtonRemove
			// 
			resources.ApplyResources(ButtonRemove, "ButtonRemove");
			// 
			// ButtonAdd
			// 
			resources.ApplyResources(ButtonAdd, "ButtonAdd");
			// 
			// tab_All
			// 
			tab_All.Controls.Add(Lst_All);
			resources.ApplyResources(tab_All, "tab_All");
			tab_All.TabStop = false;
			// 
			// Lst_All
			// 
			Lst_All.Dock = global::System.Windows.Forms.DockStyle.Fill;
			resources.ApplyResources(Lst_All, "Lst_All");
			// 
			// ctl_Buttons
			// 
			ctl_Buttons.Controls.Add(cmb_OK);
			ctl_Buttons.Controls.Add(cmb_Cancel);
			ctl_Buttons.Controls.Add(ButtonHelp);
			ctl_Buttons.Dock = global::System.Windows.Forms.DockStyle.Bottom;
			resources.ApplyResources(ctl_Buttons, "ctl_Buttons");
			// 
			// cmb_OK
			// 
			resources.ApplyResources(cmb_OK, "cmb_OK");
			// 
			// cmb_Cancel
			// 
			resources.ApplyResources(cmb_Cancel, "cmb_Cancel");
			// 
			// ButtonHelp
			// 
			resources.ApplyResources(ButtonHelp, "ButtonHelp");
			this.ClientSize = new global::System.Drawing.Size(528, 376);
			this.ContainerName = "ButtonHelp";
			this.Controls.Add(ctl_Tab);
			this.Controls.Add(ctl_Buttons);
			resources.ApplyResources(this, "$this");
		}
	
		public ProjectionForm(Dialog dialog) : base(dialog)
		{
			// Load is hooked before the controls exist; ReLayoutUnderHiPPI runs only after
			// InitializeComponent has created them.
			base.Load += ProjectionForm_Load;
			// This call is required by the designer.
			InitializeComponent();
			this.ReLayoutUnderHiPPI();
		}
		
		private void ProjectionForm_Load(object sender, EventArgs e)
		{
			this.FillAllProjections();
			this.FillNamedProjections();
			// The non-short-circuit | evaluates both tests; the add, edit and remove panel is
			// hidden for non-administrators and always when the running product is ProductBIMDesigner.
			if (!base.Application.User.IsAdmin | ProductInfo.CurrentlyRunning == Product.ProductBIMDesigner)
			{
				this.PanelNamed.Visible = false;
			}
		}
		
		private void FillAllProjections()
		{
			string key;
			// The alias "a" and the optional where clause form the subquery body that both key
			// formats below embed.
			string fromClause = " from " + base.Dialog.TableName + " a ";
			// Only a filter that compares greater than the empty string adds a where clause.
			if (Operators.CompareString(base.Dialog.Filter, "", false) > 0)
			{
				fromClause = fromClause + " where " + base.Dialog.Filter;
			}
			this.Lst_All.Items.Clear();
			foreach (Relation item in base.Dialog.Document.Connection.Relations)
			{
				// The upper-cased relation table name is compared case-sensitively with TableName,
				// so a match needs TableName in upper case. Example: parent WA_PIPE.ID, child
				// WA_VALVE.FID_PIPE, filter STATE=1 gives key "WA_VALVE| FID_PIPE in (select ID
				// from WA_PIPE a  where STATE=1)" and caption "wa_pipe.id -> wa_valve.fid_pipe".
				if (Operators.CompareString(item.ParentTableName.ToUpper(), base.Dialog.TableName, false) == 0)
				{
					key = item.ChildTableName + "| " + item.ChildColumnName + " in (select " + item.ParentColumnName + " " + fromClause + ")";
					string caption = (item.ParentTableName + "." + item.ParentColumnName + " -> " + item.ChildTableName + "." + item.ChildColumnName).ToLower();
					this.Lst_All.Items.Add(key, caption);
				}
				// This is a separate test rather than an else, so a relation whose parent and
				// child are both this table adds two items.
				if (Operators.CompareString(item.ChildTableName.ToUpper(), base.Dialog.TableName, false) == 0)
				{
					key = item.ParentTableName + "| " + item.ParentColumnName + " in (select " + item.ChildColumnName + " " + fromClause + ")";
					string caption = (item.ChildTableName + "." + item.ChildColumnName + " -> " + item.ParentTableName + "." + item.ParentColumnName).ToLower();
					this.Lst_All.Items.Add(key, caption);
				}
			}
			if (this.Lst_All.Items.Count > 0)
			{
				this.Lst_All.Items.SelectedIndex = 0;
			}
		}
		
		private void FillNamedProjections()
		{
			string value;
			// A null or blank filter becomes "(1=1)", so substituting it into {FILTER} still
			// yields a valid, always-true condition.
			string filter = base.Dialog.Filter ?? "";
			if (Operators.CompareString(filter.Trim(), "", false) == 0)
			{
				filter = "(1=1)";
			}
			this.Lst_Named.Items.Clear();
			foreach (DialogProjection item in base.Dialog.Definition.DialogProjections)
			{
				string projectionName = item.ProjectionName;
				value = item.ProjectionDialogName + "| " + item.ProjectionFilter;
				// InStr searches an upper-cased copy, so {filter} matches in any case, and it
				// returns a 1-based position. Left keeps the text before the placeholder and Mid
				// skips its 8 characters. Only the first occurrence is replaced: "T| ID in
				// ({FILTER})" with an empty filter becomes "T| ID in ((1=1))".
				int placeholderPos = Strings.InStr(value.ToUpper(), "{FILTER}", CompareMethod.Binary);
				if (placeholderPos > 0)
				{
					value = Strings.Left(value, placeholderPos - 1) + filter + Strings.Mid(value, placeholderPos + Strings.Len("{FILTER}"));
				}
				// The DialogProjection is stored with the item, and the edit and remove handlers
				// read it back through SelectedTag.
				this.Lst_Named.Items.Add(value, projectionName, item);
			}
			// With no named projections, the dialog switches to the All tab and disables edit and
			// remove, since both need a selected item.
			if (this.Lst_Named.Items.Count == 0)
			{
				this.ctl_Tab.SelectedTab = this.tab_All;
				this.ButtonEdit.Enabled = false;
				this.ButtonRemove.Enabled = false;
				return;
			}
			this.Lst_Named.Items.SelectedIndex = 0;
			this.ButtonEdit.Enabled = true;
			this.ButtonRemove.Enabled = true;
		}
		
		private void cmb_Cancel_Click(object sender, EventArgs e)
		{
			this.Close();
		}
		
		private void cmb_OK_Click(object sender, EventArgs e)
		{
			this.DoProjection();
		}
		
		private void Lst_Named_DoubleClick(object sender, EventArgs e)
		{
			this.DoProjection();
		}
		
		private void Lst_All_DoubleClick(object sender, EventArgs e)
		{
			this.DoProjection();
		}
		
		private void DoProjection()
		{
			string pszKey;
			// Index 0 is tab_Named, the first page added to ctl_Tab in InitializeComponent.
			if (this.ctl_Tab.SelectedIndex == 0)
			{
				if (this.Lst_Named.Items.Count == 0)
				{
					return;
				}
				pszKey = this.Lst_Named.SelectedKey;
			}
			else
			{
				if (this.Lst_All.Items.Count == 0)
				{
					return;
				}
				pszKey = this.Lst_All.SelectedKey;
			}
			// An empty key skips the lookup, and the form still closes.
			if (Operators.CompareString(pszKey, "", false) > 0)
			{
				// Everything before the first "|" is the dialog name, and everything after it is
				// the filter, including the leading space. "WA_VALVE| FID_PIPE in (...)" gives
				// "WA_VALVE" and " FID_PIPE in (...)".
				string dialogName = Strings.Left(pszKey, Strings.InStr(pszKey, "|", CompareMethod.Binary) - 1);
				string filter = Strings.Mid(pszKey, Strings.InStr(pszKey, "|", CompareMethod.Binary) + 1);
				// If the name exists as an object in the document's connection, the document's
				// dialog is used; otherwise the name is looked up among the application's dialogs.
				Dialog item = base.Document.ConnectionTools.ObjectExists(dialogName) ? base.Document.Dialogs.Item(dialogName) : base.Application.Dialogs.Item(dialogName);
				if (item != null)
				{
					// The target is shown before its Filter is set.
					item.Show();
					item.Filter = filter;
				}
			}
			// The form closes even when no target dialog was found.
			this.Close();
		}
		
		private void ButtonAdd_Click(object sender, EventArgs e)
		{
			// A new, empty DialogProjection bound to this definition is passed to Init with false;
			// ButtonEdit_Click passes true with an existing one. The list is refilled afterwards
			// to pick up any change.
			AddNamedProjection addNamedProjection = new AddNamedProjection();
			DialogProjection dialogProjection = new DialogProjection(base.Dialog.Definition);
			addNamedProjection.Init(base.Dialog, dialogProjection, false);
			this.FillNamedProjections();
		}
		
		private void ButtonEdit_Click(object sender, EventArgs e)
		{
			AddNamedProjection addNamedProjection = new AddNamedProjection();
			// SelectedTag holds the DialogProjection stored by FillNamedProjections. This button
			// is disabled whenever that list is empty.
			DialogProjection dialogProjection = (DialogProjection)this.Lst_Named.Items.SelectedTag;
			addNamedProjection.Init(base.Dialog, dialogProjection, true);
			this.FillNamedProjections();
		}
		
		private void ButtonRemove_Click(object sender, EventArgs e)
		{
			// The count check keeps the cast and removal from running on an empty list.
			if (this.Lst_Named.Items.Count != 0)
			{
				DialogProjection metaData = (DialogProjection)this.Lst_Named.Items.SelectedTag;
				// The projection is removed from the definition's collection, and the refill then
				// rebuilds the list and the button states from it.
				base.Dialog.Definition.DialogProjections.Remove(metaData);
				this.FillNamedProjections();
			}
		}
		
		private void ButtonHelp_Click(object sender, EventArgs e)
		{
			base.Application.ShowHelp(Basis.My.Resources.Resources.help_ProjectionForm);
		}
	}
}
