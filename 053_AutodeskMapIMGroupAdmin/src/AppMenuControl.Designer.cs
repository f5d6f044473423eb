using Button = System.Windows.Forms.Button;
using Label = System.Windows.Forms.Label;
using Panel = System.Windows.Forms.Panel;
using TreeNode = System.Windows.Forms.TreeNode;
using TreeView = System.Windows.Forms.TreeView;
using MenuItem = Autodesk.Map.IM.Data.Sys.Forms.MenuItem;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Sys;
using Autodesk.Map.IM.Data.Sys.Forms;
using Autodesk.Map.IM.Data.Tools;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.GroupAdmin.My.Resources;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.ImageResources.Tiff;

namespace Autodesk.Map.IM.GroupAdmin
{
	[global::Microsoft.VisualBasic.CompilerServices.DesignerGenerated()]
	internal class AppMenuControl : UserControl
	{
		// UserControl überschreibt den Löschvorgang, um die Komponentenliste zu bereinigen.
		[DebuggerNonUserCode]
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				TreeMenus.ImageList = null;
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		 
		// Für Visual Basic-Designer erforderlich.
		private IContainer components;

		// Hinweis: Für den Visual Basic-Designer ist folgende Prozedur erforderlich.
		// kann mit dem Visual Basic-Designer geändert werden.
		// Ändern Sie das Objekt nicht mit dem Code-Editor.
		[DebuggerStepThrough()]
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AppMenuControl));
			this.LabelCurrentUserGroup = new Label();
			this.PanelMain = new Panel();
			this.TreeMenus = new TreeView();
			this.Panel1 = new Panel();
			this.ButtonInfo = new Button();
			this.PanelMain.SuspendLayout();
			this.Panel1.SuspendLayout();
			this.SuspendLayout();
			//
			//LabelCurrentUserGroup
			//
			resources.ApplyResources(this.LabelCurrentUserGroup, "LabelCurrentUserGroup");
			this.LabelCurrentUserGroup.Name = "LabelCurrentUserGroup";
			//
			//PanelMain
			//
			this.PanelMain.Controls.Add(this.TreeMenus);
			this.PanelMain.Controls.Add(this.Panel1);
			resources.ApplyResources(this.PanelMain, "PanelMain");
			this.PanelMain.Name = "PanelMain";
			//
			//TreeMenus
			//
			resources.ApplyResources(this.TreeMenus, "TreeMenus");
			this.TreeMenus.ItemHeight = Forms.ControlHiPPIHelper.ReCalcValueUnderHiPPI(18);
			this.TreeMenus.Name = "TreeMenus";
			//
			//Panel1
			//
			this.Panel1.Controls.Add(this.ButtonInfo);
			this.Panel1.Controls.Add(this.LabelCurrentUserGroup);
			resources.ApplyResources(this.Panel1, "Panel1");
			this.Panel1.Name = "Panel1";
			//
			//ButtonInfo
			//
			resources.ApplyResources(this.ButtonInfo, "ButtonInfo");
			this.ButtonInfo.Name = "ButtonInfo";
			//
			//AppMenuControl
			//
			resources.ApplyResources(this, "$this");
			this.AutoScaleDimensions = new SizeF(96.0F, 96.0F);
			this.AutoScaleMode = AutoScaleMode.Dpi;
			this.Controls.Add(this.PanelMain);
			this.Name = "AppMenuControl";
			this.PanelMain.ResumeLayout(false);
			this.Panel1.ResumeLayout(false);
			this.Panel1.PerformLayout();
			this.ResumeLayout(false);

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

        private Label _LabelCurrentUserGroup;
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

        private Panel _PanelMain;
		internal virtual TreeView TreeMenus
        {
			get
            {
                return _TreeMenus;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
			set
            {
                MouseEventHandler value1 = TreeMenus_MouseUp;
				TreeViewEventHandler value2 = Tree_AfterCheck;
				if (_TreeMenus != null)
                {
                _TreeMenus.MouseUp -= value1;
                    _TreeMenus.AfterCheck -= value2;
				}

                _TreeMenus = value;
                if (_TreeMenus != null)
                {
                _TreeMenus.MouseUp += value1;
                    _TreeMenus.AfterCheck += value2;
				}
            }
        }

        private TreeView _TreeMenus;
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

        private Panel _Panel1;
		internal virtual Button ButtonInfo
        {
			get
            {
                return _ButtonInfo;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
			set
            {
                EventHandler value1 = ButtonInfo_Click;
				if (_ButtonInfo != null)
                {
                _ButtonInfo.Click -= value1;
				}

                _ButtonInfo = value;
                if (_ButtonInfo != null)
                {
                _ButtonInfo.Click += value1;
				}
            }
        }

        private Button _ButtonInfo;
		private Forms.Application mApplication;
		private Data.Sys.UserGroup mUserGroup = null;
		private Hashtable mActualFilter = new Hashtable();
		private TreeMenuFilterUtil mFilterUtil = new TreeMenuFilterUtil();
		private bool mIsInited = false;
		private ContextMenuStrip mContextMenu = new ContextMenuStrip();
        private ToolStripMenuItem mCheckAll
        {
			get
            {
                return _mCheckAll;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
			set
            {
                EventHandler value1 = mCheckAll_Click;
				if (_mCheckAll != null)
                {
                _mCheckAll.Click -= value1;
				}

                _mCheckAll = value;
                if (_mCheckAll != null)
                {
                _mCheckAll.Click += value1;
				}
            }
        }

        private ToolStripMenuItem _mCheckAll;
        private ToolStripMenuItem mUnCheckAll
        {
			get
            {
                return _mUnCheckAll;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
			set
            {
                EventHandler value1 = mUnCheckAll_Click;
				if (_mUnCheckAll != null)
                {
                _mUnCheckAll.Click -= value1;
				}

                _mUnCheckAll = value;
                if (_mUnCheckAll != null)
                {
                _mUnCheckAll.Click += value1;
				}
            }
        }

        private ToolStripMenuItem _mUnCheckAll;

		#region " AppMenuControl "
		public AppMenuControl()
		{
			mCheckAll = new ToolStripMenuItem();
			mUnCheckAll = new ToolStripMenuItem();

			//Dieser Aufruf ist für den Komponenten-Designer erforderlich.
			InitializeComponent();
        }
		#endregion

		#region " Properties "
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Forms.Application Application
		{
			get
			{
				return mApplication;
			}
		
			set
			{
				mApplication = value;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Data.Sys.UserGroup UserGroup
		{
			get
			{
				return mUserGroup;
			}
			set
			{
				mUserGroup = value;
				Init();
				RefreshData();
			}
		}
		#endregion

		#region " Methoden "
		private void Init()
		{
			if (!mIsInited)
			{
				mIsInited = true;
				TreeMenus.ImageList = TiffImageListProvider.GetImageList(false);
				TreeMenus.CheckBoxes = true;
				mUnCheckAll.Text = Resources.sUnCheckChildren;
				mCheckAll.Text = Resources.sCheckChildren;
				mContextMenu.Items.Add(mCheckAll);
				mContextMenu.Items.Add(mUnCheckAll);
			}
		}

		private void RefreshData()
		{
			if (UserGroup is null)
			{
				TreeMenus.Nodes.Clear();
				return;
			}
			LoadTree();
			mFilterUtil.LoadTreeMenuFilterApplication(Application.Connection, mActualFilter, ((SysMetaTableRow)UserGroup).ID.ToString());
			LoadFilter(TreeMenus.Nodes);
		}

		public void Save()
		{
			if (mIsInited)
			{
				SaveLastFilter();
			}
		}

		private void SaveLastFilter()
		{
			mActualFilter.Clear();
			if (mUserGroup is not null)
			{
				SaveFilter(TreeMenus.Nodes);
				mFilterUtil.SaveTreeMenuFilterApplication(Application.Connection, mActualFilter, ((SysMetaTableRow)UserGroup).ID.ToString(), Application.User.IsAdmin);
			}
		}

		private void SaveFilter(TreeNodeCollection nodes)
		{
			foreach (TreeNode node in nodes)
			{
				if (!node.Checked && !mActualFilter.ContainsKey(node.Tag))
				{
					mActualFilter.Add(node.Tag, node.Tag);
				}
				if (node.Nodes.Count > 0)
				{
					SaveFilter(node.Nodes);
				}
			}
		}

		private void LoadFilter(TreeNodeCollection nodes)
		{
			foreach (TreeNode node in nodes)
			{
				node.Checked = !mActualFilter.ContainsKey(node.Tag);
				if (node.Nodes.Count > 0)
				{
					LoadFilter(node.Nodes);
				}
			}
		}

		private void LoadTree()
		{
            // The load runs under an endless-bar status form in the GUI thread (this version has no
            // PlugIn product, whose direct load is dropped).
            StatusForm<Data.Util.ObjectContainer> statusForm = new StatusForm<Data.Util.ObjectContainer>(LoadTreeBackgroundJob);
            statusForm.Type = ProgressBarType.ContinuousProgressBar;
            statusForm.CancelButtonEnabled = false;
            statusForm.CancelButtonVisible = false;
            statusForm.DoJobInGuiThread = true;
            statusForm.ShowAndStartJobInGuiThread();
		}

		private void LoadTreeBackgroundJob(IStatusDisplay display, params Data.Util.ObjectContainer[] parameters)
		{
			DoLoadTree(display);
		}

		private void DoLoadTree(IStatusDisplay display)
		{
			RecordReader recordReader = new RecordReader(Application.Connection);
			if (display is not null)
			{
				display.Status = Resources.Loading;
			}
			TreeMenus.Nodes.Clear();
			MenuItemList menuItemList = new MenuItemList(Application.Connection);

            SortedList<string, MenuItem> sortedList = new SortedList<string, MenuItem>();
			foreach (MenuItem menuItem in menuItemList)
			{
				string name;
				if (Microsoft.VisualBasic.CompilerServices.Operators.CompareString(name = menuItem.Name, "AUTODESK.MAP.IM.FORMS.APPLICATIONMENUTYPE.WORKSPACEADMIN", false) != 0 && Microsoft.VisualBasic.CompilerServices.Operators.CompareString(name, "AUTODESK.MAP.IM.FORMS.APPLICATIONMENUTYPE.TOOLSADMIN", false) != 0 && Microsoft.VisualBasic.CompilerServices.Operators.CompareString(name, "AUTODESK.MAP.IM.FORMS.APPLICATIONMENUTYPE.HELPADMIN", false) != 0 && Microsoft.VisualBasic.CompilerServices.Operators.CompareString(menuItem.ParentName, "", false) == 0)
				{
					string key = menuItem.Caption;
					if (sortedList.ContainsKey(key))
					{
						key += "\u0001" + menuItem.Name;
					}
					sortedList.Add(key, menuItem);
				}
			}
			foreach (KeyValuePair<string, MenuItem> keyValuePair in sortedList)
			{
				MenuItem menuItem2 = keyValuePair.Value;
				string text = menuItem2.Caption;
				if (Microsoft.VisualBasic.CompilerServices.Operators.CompareString(text, "", false) == 0)
				{
					text = "???";
				}
				if (Strings.InStr(text, ".", CompareMethod.Binary) > 0)
				{
					text = Strings.Mid(text, Strings.InStrRev(text, ".", -1, CompareMethod.Binary) + 1);
				}
				text = Conversions.ToString(text[0]) + text.Substring(1).ToLower();
				TreeNode treeNode = TreeMenus.Nodes.Add(text);
				treeNode.Tag = menuItem2.Name;
				treeNode.ImageIndex = TiffImageListProvider.GetImageIndex(text);
				if (treeNode.ImageIndex == 0 | treeNode.ImageIndex == 1)
				{
					treeNode.ImageIndex = TiffImageListProvider.GetImageIndex(TiffNames.form);
				}
				treeNode.SelectedImageIndex = treeNode.ImageIndex;
				LoadChilds(treeNode);
			}
			ArrayList arrayList = new ArrayList();
			foreach (TreeNode treeNode2 in TreeMenus.Nodes)
			{
				if (treeNode2.Nodes.Count==0)
				{
					arrayList.Add(treeNode2);
				}
			}
			foreach (TreeNode treeNode3 in arrayList)
			{
				TreeMenus.Nodes.Remove(treeNode3);
			}
		}

		private void LoadChilds(TreeNode node)
		{
			MenuItemList menuItemList = new MenuItemList(Application.Connection);
			string text = Conversions.ToString(node.Tag);
			foreach (MenuItem menuItem in menuItemList)
			{
				if (Microsoft.VisualBasic.CompilerServices.Operators.CompareString(menuItem.ParentName, text, false) == 0)
				{
					TreeNode treeNode = node.Nodes.Add(menuItem.Caption);
					treeNode.Tag = menuItem.Name;
					treeNode.Checked = !mActualFilter.ContainsKey(treeNode.Tag);
					treeNode.ImageIndex = TiffImageListProvider.GetImageIndex(TiffNames.form);
					treeNode.SelectedImageIndex = treeNode.ImageIndex;
					LoadChilds(treeNode);
				}
			}
		}
		#endregion

		#region " Event-Handlers "
		private void ButtonInfo_Click(object sender, EventArgs e)
		{
			TreeNode selectedNode = TreeMenus.SelectedNode;
			if (selectedNode is not null)
			{
				string text = Conversions.ToString(selectedNode.Tag);
				string text2 = "";
				string text3 = "";
				string text4 = "";
				Forms.Tools.StrSplit(ref text, ref text2, "|");
				Forms.Tools.StrSplit(ref text2, ref text3, "/");
				foreach (PlugIn plugIn in Application.PlugIns)
				{
					if (Microsoft.VisualBasic.CompilerServices.Operators.CompareString(plugIn.ClassNamespace.ToUpper() + "." + plugIn.ClassName.ToUpper(), text2.ToUpper(), false) == 0)
					{
						text4 = Resources.Plugin + "\r\n  " + Resources.P + plugIn.AssemblyName + "\r\n  " + Resources.Company + plugIn.Company + "\r\n  " + Resources.Author + plugIn.Author + "\r\n";
						break;
					}
				}
				Microsoft.VisualBasic.Interaction.MsgBox(Resources.InfoForCurrentItem + "\r\n\r\n" + Resources.Title + "\r\n  " + selectedNode.Text + "\r\n\r\n" + Resources.InternalName + "\r\n  " + text + "|\r\n  " + text2 + "/\r\n  " + text3 + "\r\n\r\n" + text4, MsgBoxStyle.Information, Resources.Information);
			}
		}

		private void TreeMenus_MouseUp(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Right)
			{
				TreeMenus.SelectedNode = TreeMenus.GetNodeAt(e.X, e.Y);
				if (TreeMenus.SelectedNode is not null && TreeMenus.SelectedNode.Nodes.Count > 0)
				{
					mContextMenu.Show(TreeMenus, new System.Drawing.Point(e.X, e.Y));
				}
			}
		}

		private void mCheckAll_Click(object sender, EventArgs e)
		{
			TreeMenus.SelectedNode.Checked = true;
			CheckChildren(TreeMenus.SelectedNode);
		}

		private void mUnCheckAll_Click(object sender, EventArgs e)
		{
			TreeMenus.SelectedNode.Checked = false;
			CheckChildren(TreeMenus.SelectedNode);
		}

		private void Tree_AfterCheck(object sender, TreeViewEventArgs e)
		{
			if (e.Action == TreeViewAction.ByMouse)
			{
				CheckChildren(e.Node);
				if (e.Node.Checked)
				{
					CheckParents(e.Node);
				}
			}
		}

		private void CheckChildren(TreeNode node)
		{
			foreach (TreeNode treeNode in node.Nodes)
			{
				treeNode.Checked = node.Checked;
				CheckChildren(treeNode);
			}
		}

		private void CheckParents(TreeNode node)
		{
			TreeNode parent = node.Parent;
			if (parent is not null)
			{
				parent.Checked = node.Checked;
				CheckParents(parent);
			}
		}
		#endregion
	}
}
