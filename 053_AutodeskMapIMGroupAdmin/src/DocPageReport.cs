/*
 * Lets an administrator choose, for each user group, which reports its members may use, storing
 * the hidden ones as rows in TB_GN_REPORT_FILTER. On first activation the page fills the document
 * tree with user groups. Clicking a group reloads TreeShow with one node per dialog that has
 * reports and one child per report under it. Each checkbox change is written to the database
 * straight away in Tree_AfterCheck. mPreventCheckedEvent stops the check changes made while the
 * tree is being built from being written back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Tools;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.GroupAdmin.My.Resources;
using Autodesk.Map.IM.ImageResources.Desktop;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace Autodesk.Map.IM.GroupAdmin
{
	/// <summary>
	/// Option page whose checkbox tree maps dialog and report names to filter rows for the user
	/// group picked in the document tree.
	/// </summary>
	[DesignerGenerated]
	public class DocPageReport : DocumentOptionPage
	{
		private IContainer components;

		[AccessedThroughProperty("Panel1")]
		private Panel _Panel1;

		[AccessedThroughProperty("TreeShow")]
		private TreeView _TreeShow;

		[AccessedThroughProperty("LabelCurrentUserGroup")]
		private Label _LabelCurrentUserGroup;

		[AccessedThroughProperty("PanelMain")]
		private Panel _PanelMain;

		/// <summary>
		/// Id of the group whose reports are shown; it is put into every filter query and insert,
		/// and a null is sent as an empty string in the SQL text.
		/// </summary>
		private string actualUserGroupId;

		/// <summary>
		/// Makes sure the image list and checkboxes are set up only once, even though Init reloads
		/// the groups on every call.
		/// </summary>
		private bool mIsInited;

		/// <summary>
		/// An empty string means no group is selected, and then PanelMain is hidden.
		/// </summary>
		private string mSelectedUsergroupId;

		/// <summary>
		/// True while DoLoadTree sets Checked values from the database, so that Tree_AfterCheck
		/// does not turn those changes into deletes and inserts.
		/// </summary>
		private bool mPreventCheckedEvent;

		internal virtual Panel Panel1
		{
			get
			{
				return _Panel1;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_Panel1 = value;
			}
		}

		internal virtual TreeView TreeShow
		{
			get
			{
				return _TreeShow;
			}
			// Moves the AfterCheck handler from the old tree to the new one, so only the current
			// TreeShow writes filter rows.
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				TreeViewEventHandler handler = Tree_AfterCheck;
				TreeView treeView = _TreeShow;
				if (treeView != null)
				{
					treeView.AfterCheck -= handler;
				}
				_TreeShow = value;
				treeView = _TreeShow;
				if (treeView != null)
				{
					treeView.AfterCheck += handler;
				}
			}
		}

		internal virtual Label LabelCurrentUserGroup
		{
			get
			{
				return _LabelCurrentUserGroup;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_LabelCurrentUserGroup = value;
			}
		}

		internal virtual Panel PanelMain
		{
			get
			{
				return _PanelMain;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_PanelMain = value;
			}
		}

		public DocPageReport()
		{
			Load += DocPageToolbar_Load;
			ActivatedFirstTime += DocPageToolbar_ActivatedFirstTime;
			Unload += DocPageToolbar_Unload;
			TreeNodeClicked += DocPageToolbar_TreeNodeClicked;
			mIsInited = false;
			mSelectedUsergroupId = "";
			mPreventCheckedEvent = false;
			InitializeComponent();
		}

		[DebuggerNonUserCode]
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// The image list comes from ImageListProvider in Init, so it is detached from the
				// tree before the components are disposed.
				TreeShow.ImageList = null;
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		[DebuggerStepThrough]
		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(DocPageReport));
			TreeShow = new System.Windows.Forms.TreeView();
			Panel1 = new System.Windows.Forms.Panel();
			LabelCurrentUserGroup = new System.Windows.Forms.Label();
			PanelMain = new System.Windows.Forms.Panel();
			Panel1.SuspendLayout();
			PanelMain.SuspendLayout();
			SuspendLayout();
			resources.ApplyResources(TreeShow, "TreeShow");
			TreeShow.ItemHeight = 18;
			TreeShow.Name = "TreeShow";
			Panel1.Controls.Add(LabelCurrentUserGroup);
			resources.ApplyResources(Panel1, "Panel1");
			Panel1.Name = "Panel1";
			resources.ApplyResources(LabelCurrentUserGroup, "LabelCurrentUserGroup");
			LabelCurrentUserGroup.Name = "LabelCurrentUserGroup";
			PanelMain.Controls.Add(TreeShow);
			PanelMain.Controls.Add(Panel1);
			resources.ApplyResources(PanelMain, "PanelMain");
			PanelMain.Name = "PanelMain";
			resources.ApplyResources(this, "$this");
			AutoScaleDimensions = new System.Drawing.SizeF(96f, 96f);
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			Controls.Add(PanelMain);
			Name = "DocPageReport";
			Panel1.ResumeLayout(false);
			PanelMain.ResumeLayout(false);
			ResumeLayout(false);
		}

		public override bool LicenseAvailable()
		{
			// Only admin users get this page.
			bool isAdmin = base.Application.User.IsAdmin;
			return isAdmin;
		}

		private void DocPageToolbar_Load(object sender, EventArgs e)
		{
			Text = Resources.sReports;
		}

		private void DocPageToolbar_ActivatedFirstTime(object sender, EventArgs e)
		{
			Init();
		}

		private void DocPageToolbar_Unload(object sender, Autodesk.Map.IM.Forms.Events.CancelEventArgs e)
		{
			// A cancelled unload goes to Rollback; any other unload goes to Save.
			if (e.Cancel)
			{
				Rollback();
			}
			else
			{
				Save();
			}
		}

		private void ShowUserGroups()
		{
            TreeNode.Nodes.RemoveAll();
			RecordReader recordReader = new RecordReader(base.Application.Connection);
			recordReader.Open("select id, name from tb_usergroup order by name");
			while (recordReader.Read())
			{
				Autodesk.Map.IM.Forms.TreeNode treeNode2 = new Autodesk.Map.IM.Forms.TreeNode();
				treeNode2.Text = recordReader.StrValue("name");
				treeNode2.PictureFile = "UserGroup.ico";
				// The tag "USERGROUP|id|name" is split on '|' when the node is clicked, so field 1
				// is the id and field 2 is the name.
				treeNode2.Tag = "USERGROUP|" + recordReader.StrValue("ID") + "|" + recordReader.StrValue("Name");
				treeNode2.Clickable = true;
				TreeNode.Nodes.Add(treeNode2);
			}
			recordReader.Close();
			// No group is selected after a reload, so the report panel starts hidden.
			SelectUsergroup("", "");
		}

		private void DocPageToolbar_TreeNodeClicked(object sender, TreeNodeEventArgs e)
		{
			if (e.Node.Tag != null)
			{
				// Only group nodes carry a tag, so clicks on untagged nodes do nothing.
				SelectUsergroup(Strings.Split(Conversions.ToString(e.Node.Tag), "|")[1], Strings.Split(Conversions.ToString(e.Node.Tag), "|")[2]);
			}
		}

		private void SelectUsergroup(string userGroupId, string usergroupName)
		{
			mSelectedUsergroupId = userGroupId;
			if (Operators.CompareString(userGroupId, "", TextCompare: false) == 0)
			{
				PanelMain.Visible = false;
				return;
			}
			PanelMain.Visible = true;
			LabelCurrentUserGroup.Text = string.Format(Resources.msgReportsForUsergroup1, usergroupName);
			actualUserGroupId = mSelectedUsergroupId;
			LoadTree();
		}

		public void Init()
		{
			ShowUserGroups();
			// ShowUserGroups runs on every call, but the tree setup runs only the first time.
			if (!mIsInited)
			{
				mIsInited = true;
				TreeShow.ImageList = ImageListProvider.Imagelist;
				TreeShow.CheckBoxes = true;
			}
		}

		private void LoadTree()
		{
			// The load runs inside a status form that shows an endless bar and cannot be cancelled
			// (this version has no Workstation product, whose direct load is dropped). The job
			// still runs on the GUI thread because it touches TreeShow.
			new Autodesk.Map.IM.Forms.Desktop.StatusForm<ObjectContainer>(LoadTreeBackgroundJob)
			{
				Type = ProgressBarType.ContinuousProgressBar,
				CancelButtonEnabled = false,
				CancelButtonVisible = false,
				DoJobInGuiThread = true
			}.ShowAndStartJobInGuiThread();
		}

		private void LoadTreeBackgroundJob(IStatusDisplay status, params ObjectContainer[] parameters)
		{
			status.Status = Resources.Loading;
			DoLoadTree();
		}

		private void DoLoadTree()
		{
			RecordReader recordReader = new RecordReader(base.Document.Connection);
			RecordReader recordReader2 = new RecordReader(base.Document.Connection);
			// Set before Clear and before any Checked assignment, so the whole rebuild happens
			// without writing to the database.
			mPreventCheckedEvent = true;
			TreeShow.Nodes.Clear();
			recordReader.Open("select ID, CAPTION, DIALOGNAME  from TB_GN_DIALOG where id in (select dialog_id from TB_GN_REPORT ) order by CAPTION");
			while (recordReader.Read())
			{
				long dialogId = recordReader.LngValue("id");
				string caption = recordReader.StrValue("caption");
				TreeNode dialogNode = TreeShow.Nodes.Add(caption);
				// The dialog id is padded to ten digits, so 42 becomes "0000000042#ROOT" and
				// Tree_AfterCheck can read the id at a fixed place.
				dialogNode.Tag = Strings.Format(dialogId, "0000000000") + "#ROOT";
				dialogNode.ImageIndex = ImageListProvider.GetImageIndex("Attribute.ico");
				dialogNode.SelectedImageIndex = dialogNode.ImageIndex;
				dialogNode.Checked = false;
				ArrayList excludedNames = new ArrayList();
				// Reads the reports hidden for this dialog and group, and skips repeated names so
				// each name is listed once.
				recordReader2.Open("select NAME from TB_GN_REPORT_FILTER where DIALOG_ID=" + Conversions.ToString(dialogId) + " and usergroup_id='" + (actualUserGroupId ?? "").Replace("'", "''") + "'");
				while (recordReader2.Read())
				{
					string excludedName = recordReader2.StrValue("name");
					if (!excludedNames.Contains(excludedName))
					{
						excludedNames.Add(excludedName);
					}
				}
				recordReader2.Close();
				recordReader2.Open("select NAME from TB_GN_REPORT where DIALOG_ID=" + Conversions.ToString(dialogId) + " order by name");
				while (recordReader2.Read())
				{
					string reportName = recordReader2.StrValue("name");
					TreeNode reportNode = dialogNode.Nodes.Add(reportName);
					reportNode.Tag = Strings.Format(dialogId, "0000000000") + "#" + reportName;
					reportNode.ImageIndex = ImageListProvider.GetImageIndex("Attribute.ico");
					reportNode.SelectedImageIndex = reportNode.ImageIndex;
					// A report named in the filter table is hidden from the group and stays
					// unchecked.
					if (excludedNames.Contains(reportName))
					{
						reportNode.Checked = false;
						continue;
					}
					reportNode.Checked = true;
					// A dialog node is checked once at least one of its reports is visible, and it
					// stays unchecked when every report is filtered out.
					dialogNode.Checked = true;
				}
				recordReader2.Close();
			}
			recordReader.Close();
			// Writes are allowed again only after all nodes have their state from the database.
			mPreventCheckedEvent = false;
		}

		public void Save()
		{
		}

		public void Rollback()
		{
		}

		private void Tree_AfterCheck(object sender, TreeViewEventArgs e)
		{
			if (!mPreventCheckedEvent)
			{
				// The first ten characters of the tag hold the padded id, so "0000000042#Sales"
				// gives 42.
				long dialogId = checked((long)Math.Round(Conversion.Val(Strings.Left(Conversions.ToString(e.Node.Tag), 10))));
				// Mid is 1-based, so reading from position 12 skips the id and the '#';
				// "0000000042#Sales" gives "Sales".
				string reportName = Strings.Mid(Conversions.ToString(e.Node.Tag), 12);
				// A dialog node writes nothing itself; it copies its state to its children, and
				// their AfterCheck events then write the rows.
				if (Operators.CompareString(reportName, "ROOT", TextCompare: false) == 0)
				{
					CheckChildren(e.Node);
					return;
				}
				// Removes any existing filter row first, so that a checked report ends with no row
				// and an unchecked one ends with exactly one.
				base.Document.ConnectionTools.Execute("delete from TB_GN_REPORT_FILTER where DIALOG_ID=" + Conversions.ToString(dialogId) + " and usergroup_id='" + (actualUserGroupId ?? "").Replace("'", "''") + "' and NAME='" + (reportName ?? "").Replace("'", "''") + "'");
				// An unchecked report gets a filter row, which hides it from this group; WriteNext
				// fills the id column.
				if (!e.Node.Checked)
				{
					RecordWriter recordWriter = new RecordWriter(base.Document.Connection, "TB_GN_REPORT_FILTER");
					recordWriter.Clear();
					recordWriter.WriteNext("id");
					recordWriter.Write("DIALOG_ID", dialogId);
					recordWriter.Write("USERGROUP_ID", actualUserGroupId);
					recordWriter.Write("NAME", reportName);
					recordWriter.Insert();
				}
			}
		}

		/// <summary>
		/// Gives every direct child of a dialog node the same checked state as the dialog.
		/// </summary>
		private void CheckChildren(TreeNode node)
		{
			IEnumerator enumerator = default(IEnumerator);
			try
			{
				enumerator = node.Nodes.GetEnumerator();
				while (enumerator.MoveNext())
				{
					((TreeNode)enumerator.Current).Checked = node.Checked;
				}
			}
			finally
			{
				if (enumerator is IDisposable)
				{
					(enumerator as IDisposable).Dispose();
				}
			}
		}
	}
}
