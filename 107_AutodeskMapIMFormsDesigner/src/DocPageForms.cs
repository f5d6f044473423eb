/*
 * Lets the user pick a dialog in the tree, lists the layouts stored for it in tb_gn_dialog, and
 * maps each user group to one of those layouts. Selecting a tree node runs RefreshList, which
 * rebuilds the layout list and one UserGroupLayout row per group from database queries. The
 * mInitializing flag keeps the combo handler from writing assignments while RefreshList sets
 * selections itself. The add, edit, duplicate, preview and delete buttons disable the layout panel
 * while they run and act on the dialog from GetSelectedDialogName plus the list selection. Entry 0
 * of ListBoxLayouts is the default layout, which maps to an empty layout name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data.Explorer;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Tools;
using Autodesk.Map.IM.Forms.Designer.My;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Forms.SqlTreeView;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace Autodesk.Map.IM.Forms.Designer;

using ComboBox = System.Windows.Forms.ComboBox;
using Control = System.Windows.Forms.Control;
using TreeNode = System.Windows.Forms.TreeNode;
using TreeView = System.Windows.Forms.TreeView;

public partial class DocPageForms : DocumentAdminPage
{
	/// <summary>
	/// True only while RefreshList fills the group combo boxes, so their SelectedIndex changes are
	/// not saved as user assignments.
	/// </summary>
	private bool mInitializing;

	/// <summary>
	/// SqlTree receives Application and Document only on first activation, in
	/// DocPageForms_ActivatedFirstTime, not here.
	/// </summary>
	public DocPageForms()
	{
		base.Load += DocPageForms_Load;
		base.ActivatedFirstTime += DocPageForms_ActivatedFirstTime;
		mInitializing = false;
		InitializeComponent();
	}

	private void DocPageForms_Load(object sender, EventArgs e)
	{
		((DocumentOptionPage)this).Text = My.Resources.Resources.FormDesigner;
		base.MenuItemText = My.Resources.Resources.MenuItemFormDesigner;
		// Moves PanelUserGroups out of PanelLayoutSelection into ListBoxHost, so the group rows
		// are shown inside the list box's area.
		ListBoxHost.Controls.Add(PanelUserGroups);
		PanelUserGroups.Dock = DockStyle.Fill;
	}

	private void DocPageForms_ActivatedFirstTime(object sender, EventArgs e)
	{
		// The default context and search menus are turned off, and HideSelection is off so the
		// chosen dialog stays highlighted when focus moves to the buttons.
		SqlTree.ShowDefaultContextMenu = false;
		SqlTree.Application = base.Application;
		SqlTree.Document = base.Document;
		((TreeView)SqlTree).HideSelection = false;
		SqlTree.ShowDefaultSearchMenu = false;
		// Only definitions 1, 2 and 5 are added, each one skipped when the indexer yields null.
		TreeDefinition treeDefinition = base.Document.Connection.TreeExplorer.Definitions[1L];
		if (treeDefinition != null)
		{
			SqlTree.Definitions.Add(treeDefinition);
		}
		treeDefinition = base.Document.Connection.TreeExplorer.Definitions[2L];
		if (treeDefinition != null)
		{
			SqlTree.Definitions.Add(treeDefinition);
		}
		treeDefinition = base.Document.Connection.TreeExplorer.Definitions[5L];
		if (treeDefinition != null)
		{
			SqlTree.Definitions.Add(treeDefinition);
		}
		SqlTree.RefreshTree();
	}

	/// <summary>
	/// Returns the selected TreeItem's name upper-cased, e.g. "Abc" gives "ABC". It returns "" when
	/// no node is selected, the tag is not a TreeItem, the item has no node types, or any node type
	/// is the Topic or Document menu type; callers treat "" as no dialog.
	/// </summary>
	private string GetSelectedDialogName()
	{
		string result = "";
		if (((TreeView)SqlTree).SelectedNode != null && ((TreeView)SqlTree).SelectedNode.Tag is TreeItem)
		{
			TreeItem treeItem = (TreeItem)((TreeView)SqlTree).SelectedNode.Tag;
			if (treeItem.NodeTypes.Count == 0)
			{
				return "";
			}
			foreach (TreeNodeType nodeType in treeItem.NodeTypes)
			{
				if (Operators.CompareString(nodeType.Name, "Autodesk.Map.IM.Forms.DocumentContextMenuType.Topic", false) == 0 || Operators.CompareString(nodeType.Name, "Autodesk.Map.IM.Forms.DocumentContextMenuType.Document", false) == 0)
				{
					return "";
				}
			}
			// CompareString greater than 0 against "" holds for any non-empty name; a null name
			// becomes "" first.
			if (treeItem != null && Operators.CompareString(treeItem.Name ?? "", "", false) > 0)
			{
				result = treeItem.Name.ToUpper();
			}
		}
		return result;
	}

	/// <summary>
	/// With no detail dialogs the designer opens directly on the dialog. Otherwise DetailListDialog
	/// asks which dialog to edit, and nothing opens unless it returns OK.
	/// </summary>
	private void OpenDesigner(Dialog dialog)
	{
		if (dialog == null)
		{
			return;
		}
		if (dialog.DetailDialogs.Count == 0)
		{
			dialog.Show();
			Designer designer = new Designer();
			designer.Init(dialog);
			((Component)designer).Dispose();
		}
		else
		{
			DetailListDialog detailListDialog = new DetailListDialog();
			if (detailListDialog.ShowDialog(dialog) == DialogResult.OK)
			{
				dialog.Show();
				if (detailListDialog.ListDialogs.SelectedIndex > 0)
				{
					// List index 0 keeps the master dialog; index n picks detail n-1, so choosing
					// entry 2 opens DetailDialogs item 1.
					dialog = dialog.DetailDialogs.Item(checked(detailListDialog.ListDialogs.SelectedIndex - 1));
				}
				Designer designer2 = new Designer();
				designer2.Init(dialog);
				((Component)designer2).Dispose();
			}
		}
	}

	private void ButtonHelp_Click(object sender, EventArgs e)
	{
		base.Application.ShowHelp(My.Resources.Resources.Help_DocPageForms);
	}

	private void SqlTree_AfterSelect(object sender, TreeViewEventArgs e)
	{
		RefreshList();
	}

	private void RefreshList()
	{
		string selectedDialogName = GetSelectedDialogName();
		// All loading below is skipped when no dialog name was found, leaving the panel hidden.
		PanelLayoutSelection.Visible = Operators.CompareString(selectedDialogName, "", false) > 0;
		if (!PanelLayoutSelection.Visible)
		{
			return;
		}
		PanelLayoutSelection.Dock = DockStyle.Fill;
		mInitializing = true;
		LabelFormName.Text = string.Format(My.Resources.Resources.FormsForXXX, selectedDialogName);
		ListBoxLayouts.Items.Clear();
		ListBoxLayouts.Items.Add(My.Resources.Resources.DefaultLayout);
		RecordReader recordReader = new RecordReader(base.Document.Connection);
		// Null names are excluded by the SQL and empty ones by the loop, so the list is the
		// default entry followed by named layouts in name order.
		recordReader.Open("select DialogLayoutName from tb_gn_dialog where dialogname=:diagName and (DialogLayoutName is not null) order by DialogLayoutName", CreateTextParameter(":diagName", selectedDialogName));
		while (recordReader.Read())
		{
			string layoutName = recordReader.StrValue("DialogLayoutName");
			if (Operators.CompareString(layoutName, "", false) > 0)
			{
				ListBoxLayouts.Items.Add(layoutName);
			}
		}
		recordReader.Close();
		// Id of the row with no layout name, or 0 when none exists; LabelSign shows "." only when
		// that default row exists.
		long defaultDialogId = GetLongValue("select id from tb_gn_dialog where dialogname=:diagName and (DialogLayoutName is null or DialogLayoutName='')", CreateTextParameter(":diagName", selectedDialogName));
		if (defaultDialogId == 0L)
		{
			LabelSign.Text = "";
		}
		else
		{
			LabelSign.Text = ".";
		}
		PanelUserGroups.Controls.Clear();
		PanelUserGroups.SuspendLayout();
		// Groups are read through Application.Connection, while dialog rows come from
		// Document.Connection.
		RecordReader userGroupReader = new RecordReader(base.Application.Connection);
		userGroupReader.Open("select id, NAME from TB_USERGROUP order by name");
		while (userGroupReader.Read())
		{
			UserGroupLayout userGroupLayout = new UserGroupLayout();
			ComboBox layoutComboBox = userGroupLayout.LayoutComboBox;
			layoutComboBox.Tag = userGroupReader.StrValue("ID");
			userGroupLayout.UserGroupName = userGroupReader.StrValue("NAME");
			// Each group combo starts with the default entry keyed by defaultDialogId, which is
			// "0" when there is no default row; named layouts follow keyed by their row id.
			userGroupLayout.LayoutComboBox.Items.Add(new KeyValueItem(Conversions.ToString(defaultDialogId), My.Resources.Resources.DefaultLayout));
			RecordReader layoutReader = new RecordReader(base.Document.Connection);
			layoutReader.Open("select id, DialogLayoutName from tb_gn_dialog where dialogname=:diagName order by DialogLayoutName", CreateTextParameter(":diagName", selectedDialogName));
			while (layoutReader.Read())
			{
				if (Operators.CompareString(layoutReader.StrValue("DialogLayoutName"), "", false) > 0)
				{
					userGroupLayout.LayoutComboBox.Items.Add(new KeyValueItem(layoutReader.StrValue("ID"), layoutReader.StrValue("DialogLayoutName")));
				}
			}
			layoutReader.Close();
			// Current assignment for this group, 0 when none. A nonzero id that matches no item
			// leaves the combo with no selection.
			long assignedDialogId = GetLongValue("select DIALOG_ID from TB_GN_USERGROUP_DIALOG where USERGROUP_ID=:groupId and dialog_id in (select id from tb_gn_dialog where dialogname=:diagName)", CreateTextParameter(":groupId", userGroupReader.StrValue("ID")), CreateTextParameter(":diagName", selectedDialogName));
			if (assignedDialogId == 0L)
			{
				userGroupLayout.LayoutComboBox.SelectedIndex = 0;
			}
			else
			{
				int lastIndex = checked(userGroupLayout.LayoutComboBox.Items.Count - 1);
				for (int itemIndex = 0; itemIndex <= lastIndex; itemIndex = checked(itemIndex + 1))
				{
					if (Conversion.Val(((KeyValueItem)userGroupLayout.LayoutComboBox.Items[itemIndex]).Key) == assignedDialogId)
					{
						userGroupLayout.LayoutComboBox.SelectedIndex = itemIndex;
						break;
					}
				}
			}
			PanelUserGroups.Controls.Add(userGroupLayout);
			// The handler is attached after the initial selection is set, so that setting does not
			// reach it.
			userGroupLayout.LayoutComboBox.SelectedIndexChanged += ComboBoxLayout_SelectedIndexChanged;
			userGroupLayout.Dock = DockStyle.Top;
			// Each new top-docked row is brought to the front and so docks below the earlier ones,
			// keeping groups in query order from top to bottom.
			userGroupLayout.BringToFront();
		}
		userGroupReader.Close();
		PanelUserGroups.ResumeLayout(true);
		// Setting SelectedIndex to 0 below raises ListBoxLayouts_SelectedIndexChanged, which turns
		// Edit and PreView back on and leaves Delete off.
		ButtonEdit.Enabled = false;
		ButtonPreView.Enabled = false;
		ButtonDelete.Enabled = false;
		if (ListBoxLayouts.Items.Count > 0)
		{
			ListBoxLayouts.SelectedIndex = 0;
		}
		// Group assignment is editable only when at least one named layout exists, since entry 0
		// is always the default.
		PanelUserGroups.Enabled = ListBoxLayouts.Items.Count > 1;
		mInitializing = false;
	}

	/// <summary>
	/// Saves the picked layout for the group held in the combo's Tag; the item key is turned into a
	/// long through Val and rounding, so the default entry saves defaultDialogId.
	/// </summary>
	private void ComboBoxLayout_SelectedIndexChanged(object sender, EventArgs e)
	{
		if (!mInitializing)
		{
			GetSelectedDialogName();
			ComboBox comboBox = (ComboBox)sender;
			string userGroupId = Conversions.ToString(Operators.ConcatenateObject(comboBox.Tag, ""));
			long lngValue = checked((long)Math.Round(Conversion.Val(((KeyValueItem)comboBox.SelectedItem).Key)));
			base.Document.Dialogs.AssignToUserGroup(lngValue, userGroupId);
		}
	}

	/// <summary>
	/// Selects the node under the pointer on any mouse button, which raises AfterSelect and reloads
	/// the layout panel.
	/// </summary>
	private void SqlTree_MouseDown(object sender, MouseEventArgs e)
	{
		TreeNode nodeAt = ((TreeView)SqlTree).GetNodeAt(e.Location);
		if (nodeAt != null)
		{
			((TreeView)SqlTree).SelectedNode = nodeAt;
		}
	}

	private void PanelRight_Paint(object sender, PaintEventArgs e)
	{
	}

	private void ButtonEdit_Click(object sender, EventArgs e)
	{
		// The panel is disabled while the designer runs, and the finally block enables it again
		// even if an exception escapes.
		PanelLayoutSelection.Enabled = false;
		try
		{
			string selectedDialogName = GetSelectedDialogName();
			string dialogLayoutName = ((ListBoxLayouts.SelectedIndex != 0) ? Conversions.ToString(ListBoxLayouts.SelectedItem) : "");
			Dialog dialog = base.Document.Dialogs.Item(selectedDialogName, dialogLayoutName);
			if (dialog != null)
			{
				OpenDesigner(dialog);
				RefreshList();
			}
		}
		finally
		{
			PanelLayoutSelection.Enabled = true;
		}
	}

	private void ButtonPreView_Click(object sender, EventArgs e)
	{
		PanelLayoutSelection.Enabled = false;
		try
		{
			string selectedDialogName = GetSelectedDialogName();
			string dialogLayoutName = ((ListBoxLayouts.SelectedIndex != 0) ? Conversions.ToString(ListBoxLayouts.SelectedItem) : "");
			Dialog dialog = base.Document.Dialogs.Item(selectedDialogName, dialogLayoutName);
			if (dialog != null)
			{
				dialog.Show();
			}
		}
		finally
		{
			PanelLayoutSelection.Enabled = true;
		}
	}

	/// <summary>
	/// Delete stays off for entry 0, the default layout.
	/// </summary>
	private void ListBoxLayouts_SelectedIndexChanged(object sender, EventArgs e)
	{
		ButtonEdit.Enabled = true;
		ButtonPreView.Enabled = true;
		if (ListBoxLayouts.SelectedIndex == 0)
		{
			ButtonDelete.Enabled = false;
		}
		else
		{
			ButtonDelete.Enabled = true;
		}
	}

	/// <summary>
	/// Calls Item for the default layout only when GetId reports 0 for it.
	/// </summary>
	private void EnsureDefaultDialogExists(string dialogName)
	{
		if (base.Document.Dialogs.GetId(dialogName, "") == 0)
		{
			base.Document.Dialogs.Item(dialogName, "");
		}
	}

	private static DataParameter CreateTextParameter(string name, string value)
	{
		DataParameter dataParameter = new DataParameter(name, DbDataType.String, ParameterDirection.Input);
		dataParameter.Value = value;
		return dataParameter;
	}

	/// <summary>
	/// Returns the first column of the first row as a long, or 0 when no row comes back, so callers
	/// cannot tell a stored 0 from a missing row.
	/// </summary>
	private long GetLongValue(string commandText, params object[] parameters)
	{
		RecordReader recordReader = new RecordReader(base.Document.Connection);
		recordReader.Open(commandText, parameters);
		long result = 0L;
		if (recordReader.Read())
		{
			result = recordReader.LngValue(0);
		}
		recordReader.Close();
		return result;
	}

	/// <summary>
	/// Tries FormTypeXY followed by 1, 2 and so on until no row of this dialog has that layout
	/// name; if 1 and 2 exist, 3 is used. The default row is ensured first.
	/// </summary>
	private void ButtonAdd_Click(object sender, EventArgs e)
	{
		PanelLayoutSelection.Enabled = false;
		try
		{
			int suffixNumber = 0;
			string selectedDialogName = GetSelectedDialogName();
			EnsureDefaultDialogExists(selectedDialogName);
			string layoutName;
			while (true)
			{
				suffixNumber = checked(suffixNumber + 1);
				layoutName = My.Resources.Resources.FormTypeXY + Conversions.ToString(suffixNumber);
				if (GetLongValue("select count(*) from tb_gn_dialog where dialogLayoutName =:diagLayoutName and dialogname=:diagName", CreateTextParameter(":diagLayoutName", layoutName), CreateTextParameter(":diagName", selectedDialogName)) == 0L)
				{
					break;
				}
			}
			Dialog dialog = base.Document.Dialogs.Item(selectedDialogName, layoutName);
			OpenDesigner(dialog);
			RefreshList();
		}
		finally
		{
			PanelLayoutSelection.Enabled = true;
		}
	}

	private void ButtonDelete_Click(object sender, EventArgs e)
	{
		PanelLayoutSelection.Enabled = false;
		try
		{
			string selectedDialogName = GetSelectedDialogName();
			// The list text is used as-is; entry 0 cannot reach here because Delete is disabled
			// for it.
			string dialogLayoutName = Conversions.ToString(ListBoxLayouts.SelectedItem);
			long id = base.Document.Dialogs.GetId(selectedDialogName, dialogLayoutName);
			if (id > 0L)
			{
				if (MessageBox.Show(My.Resources.Resources.MsgBoxDeleteFormTypeText, My.Resources.Resources.MsgBoxDeleteFormTypeTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.Yes)
				{
					// Removes the dialog and then every group assignment pointing at its id.
					// RefreshList runs whether or not the user confirmed.
					base.Document.Dialogs.Remove(id, dialogLayoutName);
					base.Document.ConnectionTools.Execute("delete from TB_GN_USERGROUP_DIALOG where DIALOG_ID=" + Conversions.ToString(id));
				}
				RefreshList();
			}
		}
		finally
		{
			PanelLayoutSelection.Enabled = true;
		}
	}

	/// <summary>
	/// Copies the selected layout, or the default for entry 0, under a new name. The name is the
	/// base, "_", the DialogCopy text and a counter, e.g. layout "A" at 1 gives "A_" then that text
	/// then "1". It is cut to fit the column, and the counter rises until the name is unused.
	/// Nothing happens if the source id is not found.
	/// </summary>
	private void ButtonDuplicate_Click(object sender, EventArgs e)
	{
		PanelLayoutSelection.Enabled = false;
		try
		{
			string selectedDialogName = GetSelectedDialogName();
			EnsureDefaultDialogExists(selectedDialogName);
			string dialogLayoutName = ((ListBoxLayouts.SelectedIndex != 0) ? Conversions.ToString(ListBoxLayouts.SelectedItem) : "");
			long id = base.Document.Dialogs.GetId(selectedDialogName, dialogLayoutName);
			if (!(id > 0L))
			{
				return;
			}
			int suffixNumber = 0;
			string copySuffix;
			string validFormTypeName;
			while (true)
			{
				suffixNumber = checked(suffixNumber + 1);
				copySuffix = string.Format("_{0}{1}", My.Resources.Resources.DialogCopy, suffixNumber);
				validFormTypeName = ((Operators.CompareString(dialogLayoutName, "", false) == 0) ? string.Format("{0}{1}", My.Resources.Resources.DefaultLayout, copySuffix) : string.Format("{0}{1}", dialogLayoutName, copySuffix));
				validFormTypeName = GetValidFormTypeName(validFormTypeName, copySuffix);
				string commandText = "select count(*) from tb_gn_dialog where dialogLayoutName=:diagLayoutName and dialogname=:diagName";
				RecordReader recordReader = new RecordReader(base.Document.Connection);
				DataParameter layoutNameParameter = new DataParameter(":diagLayoutName", DbDataType.String, ParameterDirection.Input);
				DataParameter dialogNameParameter = new DataParameter(":diagName", DbDataType.String, ParameterDirection.Input);
				layoutNameParameter.Value = validFormTypeName;
				dialogNameParameter.Value = selectedDialogName;
				recordReader.Open(commandText, layoutNameParameter, dialogNameParameter);
				if (recordReader.Read() && recordReader.LngValue(0) == 0L)
				{
					break;
				}
			}
			base.Document.Dialogs.Duplicate(id, validFormTypeName);
			RefreshList();
		}
		finally
		{
			PanelLayoutSelection.Enabled = true;
		}
	}

	/// <summary>
	/// Only on a length error with a known maximum, keeps the first maxLength minus suffix length
	/// characters and re-appends the suffix. For max 10 and suffix "_c1" that is 7 characters plus
	/// "_c1". Math.Max stops a negative length when the suffix alone exceeds the maximum.
	/// </summary>
	private string GetValidFormTypeName(string formTypeName, string stringAddedToTheEnd)
	{
		Autodesk.Map.IM.Data.Attribute attribute = AttributeCache.GetAttribute(base.Document.Connection, "TB_GN_DIALOG", "DIALOGLAYOUTNAME");
		if (attribute.IsValid(formTypeName) == AttributeValidationResult.LengthError)
		{
			int maxLength = attribute.GetMaxLength().GetValueOrDefault(-1);
			if (maxLength != -1)
			{
				string trimmedName = formTypeName.Substring(0, Math.Max(0, maxLength - stringAddedToTheEnd.Length));
				formTypeName = $"{trimmedName}{stringAddedToTheEnd}";
			}
		}
		return formTypeName;
	}

	private void PanelUserGroups_Paint(object sender, PaintEventArgs e)
	{
	}
}
