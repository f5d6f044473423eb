/*
 * Lets the user collect features into the shared SelectFeaturesData in several ways. Panel buttons
 * pass straight through to the data object's SelectInMap, SelectFromTrace and AddFeaturesFromJob.
 * A tree lists topics and the allowed feature classes, and its context menu can open a class's
 * dialog, take that dialog's current records, or load every feature of the class behind a status
 * form. Setup waits for the Load event, which sets panel visibility, button and panel images and
 * the tree, then subscribes to DataChanged so the job panel and the tree are recomputed whenever
 * the data changes.
 */
using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Forms.UserControls;

namespace Autodesk.Map.IM.Workflows.Forms
{
	using ImageResources = Autodesk.Map.IM.ImageResources.Desktop;

	public partial class SelectFeaturesControlDesktop : WorkflowUserControlDesktop
	{
		private const string SELECTINMAPIMAGE = "SelectFromMap";
		private const string SELECTFROMTRACEIMAGE = "SelectFromTrace";
		private const string ADDFEATURESFROMJOBIMAGE = "AddFromJob";

		private const string EXPAND_IMG = "Expand";
		private const string COLLAPSE_IMG = "Collapse";
		/// <summary>
		/// Set once in the constructor; it supplies the document and allowed feature classes and
		/// receives every feature added from the context menu.
		/// </summary>
		private readonly SelectFeaturesData data;

		/// <summary>
		/// Height in pixels the control keeps for the panel when it collapses: a 150-pixel panel
		/// makes the control shrink by 150 - 30 = 120.
		/// </summary>
		private int expandablePanelOffset = 30;
		/// <summary>
		/// Written in BeforeCollapse and read in BeforeExpand, so it holds 0 until the panel has
		/// collapsed once.
		/// </summary>
		private int expandablePanelOriginalHeight;

		public SelectFeaturesControlDesktop(SelectFeaturesData data) : base(data)
		{
			if (data == null)
			{
				throw new ArgumentNullException("data");
			}
			
			// Must run before the ImageList assignment because it creates the tree view.
			InitializeComponent();
			this.treeViewTopologyFeatureClasses.ImageList = Autodesk.Map.IM.ImageResources.Desktop.ImageListProvider.Imagelist;
			this.data = data;

			this.Load += new EventHandler(SelectFeaturesControlDesktop_Load);
		}

		#region eventhandling

		private void SelectFeaturesControlDesktop_Load(object sender, EventArgs e)
		{
			// The map and trace panels are shown only when the document's map reports a connection
			// at load time.
			this.pnlSelectFromMap.Visible = Document.Map.IsConnected(false);
			this.pnlSelectFromTrace.Visible = Document.Map.IsConnected(false);
			// Needs both the data flag and a job-enabled connection; the same test is repeated in
			// data_DataChanged so the panel follows later flag changes.
			this.pnlAddFromJob.Visible = (this.data.ShowAddFromJobButton && Document.Connection.IsJobEnabled);

			InitializeButtons();
			InitializeExpandablePanel();
			InitializeTreeView();

			// Subscribed only after the first tree build, so each later data change rebuilds the
			// tree from data.AllowedFeatureClasses.
			this.data.DataChanged += new WorkflowData.DataChangedDelegate(data_DataChanged);
		}

		private void data_DataChanged(WorkflowData data, EventArgs e)
		{
			// Visibility is recomputed before the rebuild because the flag can change together
			// with the allowed feature classes.
			this.pnlAddFromJob.Visible = (this.data.ShowAddFromJobButton && Document.Connection.IsJobEnabled);
			
			InitializeTreeView();
		}

		private void btnSelectInMap_Click(object sender, EventArgs e)
		{
			data.SelectInMap();
		}

		private void btnSelectFromTrace_Click(object sender, EventArgs e)
		{
			data.SelectFromTrace();
		}

		private void btnAddFeaturesFromJob_Click(object sender, EventArgs e)
		{
			data.AddFeaturesFromJob();
		}

		private void lblFeatureSelection_Click(object sender, EventArgs e)
		{
			// Toggling Expanded makes the panel raise BeforeCollapse or BeforeExpand, which resize
			// the whole control.
			this.panelFeatureSpecificSelection.Expanded =
				!this.panelFeatureSpecificSelection.Expanded;
		}

		private void panelFeatureSpecificSelection_BeforeCollapse(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// The height is saved before collapsing so that BeforeExpand can restore it; the
			// client area then shrinks by everything above the offset.
			this.expandablePanelOriginalHeight = this.panelFeatureSpecificSelection.Height;
			ClientSize = new System.Drawing.Size(Width, Height - ((expandablePanelOriginalHeight) - expandablePanelOffset));
		}

		private void panelFeatureSpecificSelection_BeforeExpand(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// The panel height is restored first, then the control grows by the same amount it
			// lost on collapse.
			this.panelFeatureSpecificSelection.Height = this.expandablePanelOriginalHeight;
			ClientSize = new System.Drawing.Size(Width, Height + ((expandablePanelOriginalHeight) - expandablePanelOffset));
		}

		private void treeViewTopologyFeatureClasses_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// mnu pops only on RightButton clicked
			if (e.Button == System.Windows.Forms.MouseButtons.Right)
			{
				System.Drawing.Point point = new System.Drawing.Point(e.X, e.Y);
				// The mouse position is already in tree-view client coordinates, which GetNodeAt
				// expects.
				System.Windows.Forms.TreeNode node = treeViewTopologyFeatureClasses.GetNodeAt(point);

				if (node != null)
				{
					//do not show context menu for root nodes. Works only for feature nodes
					Autodesk.Map.IM.Data.FeatureClass featureclass = (Autodesk.Map.IM.Data.FeatureClass)node.Tag;
					if (featureclass != null)
					{
						// Selecting the node first matters because the Opening handler and every
						// menu item read SelectedNode rather than the click point.
						treeViewTopologyFeatureClasses.SelectedNode = node;
						contextMenuFeatureClassesTreeView.Show(treeViewTopologyFeatureClasses, point);
					}
				}
			}

		}

		private void contextMenuFeatureClassesTreeView_Opening(object sender, System.ComponentModel.CancelEventArgs e)
		{
			System.Windows.Forms.TreeNode node = treeViewTopologyFeatureClasses.SelectedNode;
			// Disabled by default; it is enabled only when a dialog for this class exists in
			// Document.Dialogs by name and is currently visible.
			this.miGetFeaturesFromGenericForm.Enabled = false;
			if (node != null && node.Tag != null && node.Tag is Autodesk.Map.IM.Data.FeatureClass)
			{
				Autodesk.Map.IM.Data.FeatureClass fc = (Autodesk.Map.IM.Data.FeatureClass)node.Tag;
				bool modal = false;
				if (Document.Dialogs.Contains(fc.Name))
				{
					Autodesk.Map.IM.Forms.Dialog dialog = Document.Dialogs[fc];
					modal = dialog.Visible;
				}
				this.miGetFeaturesFromGenericForm.Enabled = modal;
			}
		}

		private void miOpenForm_Click(object sender, EventArgs e)
		{
			System.Windows.Forms.TreeNode node = this.treeViewTopologyFeatureClasses.SelectedNode;
			if (node != null && node.Tag != null && node.Tag is Autodesk.Map.IM.Data.FeatureClass)
			{
				Autodesk.Map.IM.Data.FeatureClass featureClass = (Autodesk.Map.IM.Data.FeatureClass)node.Tag;
				// The dialog is looked up by feature class; a visible one is brought forward,
				// otherwise it is shown.
				Autodesk.Map.IM.Forms.Dialog dialog = Document.Dialogs[featureClass];
				if (dialog != null)
				{
					if (dialog.Visible)
					{
						dialog.Activate();
					}
					else
					{
						dialog.Show();
					}
				}
			}
		}

		private void miGetFeaturesFromGenericFrom_Click(object sender, EventArgs e)
		{
			System.Windows.Forms.TreeNode node = this.treeViewTopologyFeatureClasses.SelectedNode;
			if (node != null && node.Tag != null && node.Tag is Autodesk.Map.IM.Data.FeatureClass)
			{
				Autodesk.Map.IM.Data.FeatureClass featureClass = (Autodesk.Map.IM.Data.FeatureClass)node.Tag;
				Autodesk.Map.IM.Forms.Dialog dialog = Document.Dialogs[featureClass];
				// Requires a dialog whose Record reports Available; otherwise nothing is added.
				if (dialog != null && dialog.Record.Available)
				{
					if (!this.ShowCountWarning(dialog.Record.Count))
					{
						return;										
					}

					// The fids of the dialog's current record set are turned into a FeatureList of
					// this class before being handed to the data.
					long[] fids = dialog.Record.Fids;
					FeatureList features = featureClass.GetFeatures(true, fids);
					
					data.AddFeatures(features);
				}
			}
		}

		private void miGetAllOfFeatureClass_Click(object sender, EventArgs e)
		{
			System.Windows.Forms.TreeNode node = this.treeViewTopologyFeatureClasses.SelectedNode;
			if (node != null && node.Tag != null && node.Tag is Autodesk.Map.IM.Data.FeatureClass)
			{
				Autodesk.Map.IM.Data.FeatureClass featureClass = (Autodesk.Map.IM.Data.FeatureClass)node.Tag;

				// The class's feature count goes through the same confirmation as the dialog path,
				// so classes above 100 features need user consent.
				if (!this.ShowCountWarning(featureClass.GetFeatureCount(null)))
				{
					return;
				}

				try
				{
					// The wait cursor is reset in the finally block even if the status form or
					// AddFeatures throws.
					System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

					// The callback returns nothing, so the loaded list comes back through the
					// ObjectContainer; SetParameters must pass the feature class and container in
					// the order GetFeaturesInBackground reads them.
					StatusForm<object> statusForm =
						StatusForm<object>.CreateContinuousForm(GetFeaturesInBackground);
					statusForm.Status = Workflows.Properties.Resources.StatusFormAddFeaturesToFeatureExplorer;

					Autodesk.Map.IM.Data.Util.ObjectContainer container = new Autodesk.Map.IM.Data.Util.ObjectContainer();

					statusForm.SetParameters(featureClass, container);
					statusForm.ShowDialog();

					// If loading failed, the container stays empty, features is null, and the "no
					// features found" message follows the error box.
					FeatureList features = container.O as FeatureList;

					if (features != null && features.Count > 0)
					{
						data.AddFeatures(features);
					}
					else
					{
						System.Windows.Forms.MessageBox.Show(
							string.Format(Workflows.Properties.Resources.SelectAllNoFeaturesFound,
							featureClass.Caption), this.WorkflowSupport.ModuleName, System.Windows.Forms.MessageBoxButtons.OK,
							System.Windows.Forms.MessageBoxIcon.Information);
					}
				}
				finally
				{
					System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
				}
			}
		}

		#endregion // eventhandling

		#region helper functions

		private void InitializeButtons()
		{
			btnSelectInMap.Image = ImageResources.IconAsImage.GetIconAsImage(SELECTINMAPIMAGE);
			btnSelectFromTrace.Image = ImageResources.IconAsImage.GetIconAsImage(SELECTFROMTRACEIMAGE);
			btnAddFeaturesFromJob.Image = ImageResources.IconAsImage.GetIconAsImage(ADDFEATURESFROMJOBIMAGE);
		}

		private void InitializeExpandablePanel()
		{
			this.panelFeatureSpecificSelection.ExpandImage = (System.Drawing.Image)ImageResources.IconAsImage.GetIconAsImage(EXPAND_IMG);
			this.panelFeatureSpecificSelection.CollapseImage = (System.Drawing.Image)ImageResources.IconAsImage.GetIconAsImage(COLLAPSE_IMG);

		}

		private void InitializeTreeView()
		{
			// Clearing first keeps rebuilds from DataChanged from stacking duplicate trees.
			treeViewTopologyFeatureClasses.Nodes.Clear();

			System.Windows.Forms.TreeNode rootNode = new System.Windows.Forms.TreeNode(
				Workflows.Properties.Resources.TreeViewRootNode, this.GetImageIndex(null), this.GetImageIndex(null));

			treeViewTopologyFeatureClasses.Nodes.Add(rootNode);

			// Topics are copied to a local list so they can be sorted by caption,
			// case-insensitively in the current culture, without touching the connection's
			// collection.
			List<Autodesk.Map.IM.Data.Topic> rootTopics = new List<Topic>(data.Document.Connection.Topics);

			rootTopics.Sort(delegate(Topic x, Topic y)
				{
					return StringComparer.CurrentCultureIgnoreCase.Compare(x.Caption, y.Caption);
				});

			foreach (Autodesk.Map.IM.Data.Topic topic in rootTopics)
			{
				// Only top-level topics start a branch here; child topics are reached through
				// CreateTopicNode's recursion.
				if (!topic.HasParentTopic)
				{
					System.Windows.Forms.TreeNode treeNode = this.CreateTopicNode(data.AllowedFeatureClasses, topic);
					if (treeNode != null)
					{
						rootNode.Nodes.Add(treeNode);
					}
				}
			}
			treeViewTopologyFeatureClasses.ExpandAll();
		}

		/// <summary>
		/// Builds a topic branch recursively and returns null when no child topic and no feature
		/// class produced a node, so topics with nothing allowed disappear. For example, a topic
		/// whose only class is outside the allowed set yields null and is not added by its parent.
		/// </summary>
		private System.Windows.Forms.TreeNode CreateTopicNode(ICollection<Autodesk.Map.IM.Data.FeatureClass> featureClassesInTopology,
			Autodesk.Map.IM.Data.Topic topic)
		{
			bool topicAdded = false;
			System.Windows.Forms.TreeNode treeNode = new System.Windows.Forms.TreeNode(topic.Caption, this.GetImageIndex(null), this.GetImageIndex(null));

			foreach (Autodesk.Map.IM.Data.Topic childTopic in topic.ChildTopics)
			{
				System.Windows.Forms.TreeNode childTopicNode = this.CreateTopicNode(featureClassesInTopology, childTopic);
				if (childTopicNode != null)
				{
					treeNode.Nodes.Add(childTopicNode);
					topicAdded = true;
				}
			}

			bool fcAdded = false;
			List<Autodesk.Map.IM.Data.FeatureClass> fcs = new List<FeatureClass>(topic.FeatureClasses);
			fcs.Sort(
				delegate(FeatureClass x, FeatureClass y)
				{
					return StringComparer.CurrentCultureIgnoreCase.Compare(x.Caption, y.Caption);
				});

			foreach (Autodesk.Map.IM.Data.FeatureClass featureClass in fcs)
			{
				// Subclasses are skipped here because CreateNodeForFeatureClass adds them under
				// their parent through ChildFeatureClasses.
				if (!featureClass.HasParentFeatureClass)
				{
					System.Windows.Forms.TreeNode featureClassNode = this.CreateNodeForFeatureClass(featureClassesInTopology, featureClass);
					if (featureClassNode != null)
					{
						treeNode.Nodes.Add(featureClassNode);
						fcAdded = true;
					}
				}
			}
			return topicAdded || fcAdded ? treeNode : null;
		}

		/// <summary>
		/// Returns null for a class outside the allowed set before looking at its children, so an
		/// allowed child under a disallowed parent is not shown; disallowed children of an allowed
		/// class are dropped.
		/// </summary>
		private System.Windows.Forms.TreeNode CreateNodeForFeatureClass(ICollection<Autodesk.Map.IM.Data.FeatureClass> featureClassesInTopology,
			Autodesk.Map.IM.Data.FeatureClass featureClass)
		{
			if (!featureClassesInTopology.Contains(featureClass))
				return null;
			System.Windows.Forms.TreeNode newNode = new System.Windows.Forms.TreeNode(featureClass.Caption, this.GetImageIndex(featureClass),
				this.GetImageIndex(featureClass));

			// The Tag is what marks a node as a feature class for the mouse handler and the menu
			// handlers.
			newNode.Tag = featureClass;

			foreach (Autodesk.Map.IM.Data.FeatureClass child in featureClass.ChildFeatureClasses)
			{
				System.Windows.Forms.TreeNode childNode = this.CreateNodeForFeatureClass(featureClassesInTopology, child);
				if (childNode != null)
				{
					newNode.Nodes.Add(childNode);
				}
			}
			return newNode;
		}

		private int GetImageIndex(Autodesk.Map.IM.Data.FeatureClass featureClass)
		{
			// The topic image is the default for null (root and topic nodes) and for any class
			// type the switch does not list.
			int indexToReturn = ImageResources.ImageListProvider.GetImageIndex(@"Topic");
			if (featureClass != null)
			{
				switch (featureClass.Type)
				{
					case Autodesk.Map.IM.Data.FeatureClassType.Attribute:
						indexToReturn = ImageResources.ImageListProvider.GetImageIndex(@"Attribute");
						break;
					case Autodesk.Map.IM.Data.FeatureClassType.Point:
						indexToReturn = ImageResources.ImageListProvider.GetImageIndex(@"Point");
						break;
					case Autodesk.Map.IM.Data.FeatureClassType.LineString:
						indexToReturn = ImageResources.ImageListProvider.GetImageIndex(@"LineString");
						break;
					case Autodesk.Map.IM.Data.FeatureClassType.Polygon:
						indexToReturn = ImageResources.ImageListProvider.GetImageIndex(@"Polygon");
						break;
					case Autodesk.Map.IM.Data.FeatureClassType.Label:
						indexToReturn = ImageResources.ImageListProvider.GetImageIndex(@"Label");
						break;
					case Autodesk.Map.IM.Data.FeatureClassType.Collection:
						indexToReturn = ImageResources.ImageListProvider.GetImageIndex(@"Collection");
						break;
					case Autodesk.Map.IM.Data.FeatureClassType.CompoundPolygon:
						indexToReturn = ImageResources.ImageListProvider.GetImageIndex(@"CompoundPolygon");
						break;
					case Autodesk.Map.IM.Data.FeatureClassType.CompoundLineString:
						indexToReturn = ImageResources.ImageListProvider.GetImageIndex(@"CompoundLineString");
						break;
					case Autodesk.Map.IM.Data.FeatureClassType.Centroid:
						indexToReturn = ImageResources.ImageListProvider.GetImageIndex(@"Centroid");
						break;
					case Autodesk.Map.IM.Data.FeatureClassType.Dimension:
						indexToReturn = ImageResources.ImageListProvider.GetImageIndex(@"Dimension");
						break;
				}
			}
			return indexToReturn;
		}

		private bool ShowCountWarning(long count)
		{
			// Counts up to 100 pass without asking; for 101 or more the user's answer in the
			// confirm box decides whether the caller continues.
			if (count <= 100)
			{
				return true;
			}

			return Application.ConfirmBox(
				string.Format(System.Globalization.CultureInfo.CurrentCulture,
				Workflows.Properties.Resources.ManyFeaturesWarningWhenSelecting,
				count), this.WorkflowSupport.ModuleName);
		}

		/// <summary>
		/// Runs under the continuous status form started in miGetAllOfFeatureClass_Click; on an
		/// IndustryModelException it shows the message and leaves container.O unset.
		/// </summary>
		private void GetFeaturesInBackground(Autodesk.Map.IM.Data.Util.IStatusDisplay form, params object[] parameters)
		{
			FeatureClass featureClass = (FeatureClass)parameters[0];
			Autodesk.Map.IM.Data.Util.ObjectContainer container = (Autodesk.Map.IM.Data.Util.ObjectContainer)parameters[1];
			try
			{
				container.O = featureClass.GetFeatures();
			}
			catch (IndustryModelException ex)
			{
				System.Windows.Forms.MessageBox.Show(ex.Message, this.WorkflowSupport.ModuleName, System.Windows.Forms.MessageBoxButtons.OK,
					System.Windows.Forms.MessageBoxIcon.Error);
			}
		}
		#endregion //helper functions
	}
}
