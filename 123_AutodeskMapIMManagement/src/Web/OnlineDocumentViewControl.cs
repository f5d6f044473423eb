/*
 * A control that pairs an explorer-group combo box with a lazily loaded web SQL tree for one
 * document. Setting Document runs LoadDocument, which lists the explorer groups the current user
 * may see, selects the stored group and refreshes the tree. The _init flag suppresses the combo's
 * SelectionChanged handler while this happens. A later user choice is stored as the selected
 * explorer group and reloads the tree. Tree selection and clicks are copied into
 * Document.SelectedTreeItem, and in the web product a click can also open the generic dialog,
 * depending on a per-user setting.
 */
using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Data.Explorer;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Data.Sys;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.Forms.FlyIns;
using Autodesk.Map.IM.Forms.SqlTreeView;
using System.ComponentModel;
using System.Globalization;

namespace Autodesk.Map.IM.Management.Web
{
	/// <summary>
	/// Summary description for DocumentViewControl.
	/// </summary>
	public class OnlineDocumentViewControl
		: Autodesk.Map.IM.Forms.UserControl
	{
		#region Constructors
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <remarks>
		/// Connects the selection event of the explorer group combo box and the
		/// node events of the tree view.
		/// </remarks>
		public OnlineDocumentViewControl()
		{
			InitializeComponent();

			cbxExplorerGroup.SelectionChanged += new ComboBoxEventHandler(this.cbxExplorerGroup_SelectionChanged);
			sqlTVWeb.SelectedNodeSet += new System.EventHandler(sqlTVWeb_SelectedNodeSet);
			sqlTVWeb.NodeClicked += new TreeNodeEventHandler(sqlTVWeb_NodeClicked);
			
			// In desktop mode the control's own host is not docked, while the combo docks to the
			// top and the tree fills the rest.
			if (IsDesktop)
			{
				Desktop.Dock = System.Windows.Forms.DockStyle.None;
				cbxExplorerGroup.Desktop.Dock = System.Windows.Forms.DockStyle.Top;
				sqlTVWeb.Desktop.Dock = System.Windows.Forms.DockStyle.Fill;
			}

			sqlTVWeb.Floating = true;
			// With lazy loading each node is filled only when the tree raises NodeLoading for it,
			// which the handler below serves.
			sqlTVWeb.LazyLoadMode = true;
			sqlTVWeb.NodeLoading += new TreeNodeEventHandler(sqlTVWeb_NodeLoading);
		}

		private void sqlTVWeb_NodeLoading(object sender, TreeNodeEventArgs e)
		{
			TreeNode node = e.Node;
			sqlTVWeb.LazyLoad(node);
		}				

		#endregion
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OnlineDocumentViewControl));
			this.cbxExplorerGroup = new ComboBox();
			this.sqlTVWeb = new SqlTreeViewWeb();
			// 
			// cbxExplorerGroup
			// 
			this.cbxExplorerGroup.AllowSelectionChangedEvent = true;
			resources.ApplyResources(this.cbxExplorerGroup, "cbxExplorerGroup");
			this.cbxExplorerGroup.TabIndex = 22;
			// 
			// sqlTVWeb
			// 
			this.sqlTVWeb.Document = null;
			resources.ApplyResources(this.sqlTVWeb, "sqlTVWeb");
			this.sqlTVWeb.MenuFilter = ((System.Collections.Hashtable)(resources.GetObject("sqlTVWeb.MenuFilter")));
			this.sqlTVWeb.NodeClickable = false;
			this.sqlTVWeb.RootClickable = false;
			this.sqlTVWeb.SelectedGroup = null;
			this.sqlTVWeb.ShowDefaultContextMenu = true;
			this.sqlTVWeb.TabIndex = 35;
			// 
			// OnlineDocumentViewControl
			// 
			this.ContainerName = "OnlineDocumentViewControl";
			this.Controls.Add(this.cbxExplorerGroup);
			this.Controls.Add(this.sqlTVWeb);
			resources.ApplyResources(this, "$this");
		}
		#region Private members
		
		/// <summary>
		/// UserRelevant decides whether private or non-private groups are offered. An explorer
		/// group is listed when any of the current user's groups is among its allowed user groups.
		/// </summary>
		private void FillExplorerGroups()
		{
			cbxExplorerGroup.Items.Clear();
			cbxExplorerGroup.Items.SelectedIndex = -1;
			TreeGroupViewList gvlist = Document.Connection.TreeExplorer.GroupViewList;
			IEnumerable<TreeGroupView> groups;
			if (UserRelevant)
			{
				groups = gvlist.GetPrivateExplorerGroups();
			}
			else
			{
				groups = gvlist.GetNonPrivateExplorerGroups();
			}

			foreach (var tgv2 in groups )
			{
				foreach (UserGroup userGroup in Document.ApplicationObject.User.UserGroups)
				{
					if (tgv2.ExplorerGroup.UserGroups.Contains(userGroup.ID))
					{
						cbxExplorerGroup.Items.Add(tgv2.ExplorerGroupId.ToString(CultureInfo.InvariantCulture), tgv2.ExplorerGroup.Name);
					}
				}
			}

			// The "-1" entry for no explorer profile is appended after the loop, so it is the last
			// item and is selected when no group is stored.
			cbxExplorerGroup.Items.Add("-1", Management.Properties.Resources.NoExplorerProfile);

			TreeGroup selGrp = gvlist.GetSelectedExplorerGroup(UserRelevant);
			if (selGrp != null)
			{
				// Keys are the group ids in invariant culture, matching the keys added above.
				cbxExplorerGroup.Items.SelectedKey = selGrp.ID.ToString(CultureInfo.InvariantCulture);
			}
			else
			{
				cbxExplorerGroup.Items.SelectedKey = "-1";
			}
		}

		#endregion	

		#region Events

		private void cbxExplorerGroup_SelectionChanged(object sender, ComboBoxEventArgs e)
		{
			// Skipped while _init is set, so filling the combo during LoadDocument does not write
			// the selection back.
			if (!_init)
			{
				long grpId = Convert.ToInt64(cbxExplorerGroup.Items.SelectedKey, CultureInfo.InvariantCulture);
				TreeExplorer treeExplorer = Document.Connection.TreeExplorer;
				
				TreeGroup grp = treeExplorer.Groups[grpId];
				// Only a group that differs from the stored one is saved and reloads the tree, so
				// choosing the current group again does nothing.
				if (!Object.ReferenceEquals(grp, treeExplorer.GroupViewList.GetSelectedExplorerGroup(UserRelevant)))
				{
					treeExplorer.GroupViewList.SetSelectedExplorerGroup(grp, UserRelevant);
					if (Document != null)
					{
						sqlTVWeb.Document = Document;
						sqlTVWeb.SelectedGroup = treeExplorer.GroupViewList.GetSelectedExplorerGroup(UserRelevant);
						sqlTVWeb.RefreshTree();
					}
				}
			}
		}

		private void sqlTVWeb_NodeClicked(object sender, TreeNodeEventArgs e)
		{
			if(Document != null)
				Document.SelectedTreeItem = sqlTVWeb.SelectedTBItem;

			if (ProductInfo.CurrentlyRunning == Autodesk.Map.IM.Config.Product.Web)
			{
				// In the web product a click opens the generic dialog, but only when the generic
				// double-click setting is on.
				if (Document != null && Document.Connection != null && Settings.GenericDoubleClick(Application))
				{
					sqlTVWeb.OpenGenericDialog();
				}
			}
		}

		private void sqlTVWeb_SelectedNodeSet(object sender, EventArgs e)
		{
			if (Document != null)
			{
				Document.SelectedTreeItem = sqlTVWeb.SelectedTBItem;
			}
		}

		private void LoadDocument(Autodesk.Map.IM.Forms.Document document)
		{
			// _init stays set for the whole load. A null document disables the control without
			// clearing the tree.
			_init = true;
			if (document == null)
			{
				Enabled = false;
			}
			else
			{
				Enabled = true;
				FillExplorerGroups();
				sqlTVWeb.Document = document;
				sqlTVWeb.SelectedGroup = document.Connection.TreeExplorer.GroupViewList.GetSelectedExplorerGroup(UserRelevant);
				sqlTVWeb.RefreshTree();
			}
			_init = false;
		}
		#endregion

		#region Public Members
		/// <summary>
		/// <c>DocumentView</c>-Item shown in Document Explorer.
		/// </summary>
		[Obsolete("Document views are not supported in Map3D 2013 anymore. Use Document instead.", false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public Autodesk.Map.IM.Data.Sys.DocumentView DocumentView
		{
			// Builds a new DocumentView on every call from the document's connection and its Id
			// parsed as a Guid, and returns null when no document is set.
			get
			{

				Autodesk.Map.IM.Data.Sys.DocumentView documentView = null;
				
				Autodesk.Map.IM.Forms.Document document = Document;
				if (document != null)
				{
					documentView = new Autodesk.Map.IM.Data.Sys.DocumentView(document.Connection.TBSysConnection, new System.Guid(document.Id));
				}
				
				return documentView;
				
			}
			set
			{
				
			}
		}

		/// <summary>
		/// <c>Document</c>-Item shown in Document Explorer.
		/// </summary>
		public Autodesk.Map.IM.Forms.Document Document
		{
			get
			{
				return _document;
			}
			set
			{
				// The field must be assigned before LoadDocument, because FillExplorerGroups reads
				// the Document property.
				_document = value;
				LoadDocument(value);
				if (_document != null)
				{
					if (ProductInfo.CurrentlyRunning == Autodesk.Map.IM.Config.Product.Web)
					{
						sqlTVWeb.Web.ExecutionMode = Autodesk.Map.IM.Forms.Web.WebExecutionMode.Internal;
					}
					// Replaces the menu filter loaded from the resources with the document's own
					// filter.
					sqlTVWeb.MenuFilter = Document.MenuFilter;
				}
			}
		}
		
		/// <summary>
		/// Control if events shall be forwarded to the appropriate form.
		/// </summary>
		public bool Init
		{
			get
			{
				return _init;
			}
			// Setting this from outside also suppresses group-change handling, until LoadDocument
			// clears it at its end.
			set
			{
				_init = value;
			}
		}

		/// <summary>
		/// Control if explorer groups shall be taken out the AllowedExplorerGroups,
		/// or only private explorergroups.
		/// </summary>
		public bool UserRelevant
		{
			get
			{
				return _userRelevant;
			}
			set 
			{
				_userRelevant = value;
			}
		}
		#endregion
		
		#region Private members
		/// <summary>
		/// Defaults to true, so private explorer groups are listed unless this is turned off.
		/// </summary>
		private bool _userRelevant = true;
		private Autodesk.Map.IM.Forms.Document _document;
		bool _init = false;
		ComboBox cbxExplorerGroup;
		SqlTreeViewWeb sqlTVWeb;

		#endregion
	}
}
