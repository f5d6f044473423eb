using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.UserControls.FeatureExplorer;
using Autodesk.Map.IM.ImageResources;
using Autodesk.Map.IM.ImageResources.Desktop;
using Autodesk.Map.IM.JobManager.ConflictManager.Data;
using Autodesk.Map.IM.JobManager.Properties;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Data.Jobs3;
using System.Collections;
using static Autodesk.Map.IM.Map.MapLogic;
using Action = Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.Action;
using TreeNode = System.Windows.Forms.TreeNode;

namespace Autodesk.Map.IM.JobManager.ConflictManager.Desktop
{
	/// <summary>
	/// Controller of the conflict explorer to provide its functionality.
	/// </summary>
	internal class ConflictExplorerController : AbstractDesktopFeatureExplorerController
	{

		#region Inner Types

		
		/// <summary>
		/// Holds information about DeleteNotificationAction event
		/// </summary>
		internal class DeleteNotificationArgument
		{
			#region Constructor

			internal DeleteNotificationArgument(JobConflictFeature jobConflictFeature)
			{
				this.jobConflictFeature = jobConflictFeature;
			}

			#endregion

			#region Private Fields

			private JobConflictFeature jobConflictFeature;

			#endregion

			#region Internal Properties

			///<exclude/>
			internal JobConflictFeature JobConflictFeature
			{
				get { return jobConflictFeature; }
			}

			#endregion
		}

		/// <summary>
		/// Holds information of the NodeDeleted event
		/// </summary>
		/// <param name="sender"> Ojbect which called the delegate </param>
		/// <param name="e"> A DeleteNotificationArguemnt object </param>
		internal delegate void DeleteSelection(object sender, DeleteNotificationArgument e);

		#endregion

		#region Events


		/// <summary>
		/// Raises if a tree node should be deleted.
		/// </summary>
		internal event DeleteSelection NodeDeleted;


		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the ConflictExplorerController class.
		/// </summary>
		/// <param name="document">Associated document.</param>
		/// <param name="nodes">Data shown by the conflict explorer.</param>
		internal ConflictExplorerController( Document document, ConflictExplorerData<ConflictExplorerCategory<ConflictExplorerNode>> nodes ) : base( document, null, null )
		{
			this.data = nodes;
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Initializes action objects and returns a list that contains 
		/// all action objects of the conflict explorer controller
		/// </summary>
		/// <returns>Returns a list that contains all action objects.</returns>
		public override ICollection<Action> InitActions()
		{
			
			// This is the same collection as this.Actions, not a copy, so the Add below changes
			// the controller's own action list.
			ICollection<Action> actions = this.Actions; 

			// overrides predefined actions of the AbstractFeatureExplorerController
			foreach ( Action action in this.Actions )
			{
				if (action.Id.Equals("TB_ACT_OPEN_GENERIC"))
				{
					action.Execute += new EventHandler<SelectionEventArgs>(this.openGenericAction_Execute);
					action.AdaptActionToSelection += new EventHandler<SelectionEventArgs>(this.openGenericAction_AdaptActionToSelection);
				}
				else if (action.Id.Equals("TB_ACT_HIGHLIGHT"))
				{
					action.Execute += new EventHandler<SelectionEventArgs>(this.highlightAction_Execute);
					action.AdaptActionToSelection += new EventHandler<SelectionEventArgs>(this.highlightAction_AdaptActionToSelection);
				}
				else if (action.Id.Equals("TB_ACT_UNHIGHLIGHT"))
				{
					action.Execute += new EventHandler<SelectionEventArgs>(this.unhighlightAction_Execute);
					action.AdaptActionToSelection += new EventHandler<SelectionEventArgs>(this.unhighlightAction_AdaptActionToSelection);
				}
				else if (action.Id.Equals("TB_ACT_ZOOM_TO"))
				{
					action.Execute += new EventHandler<SelectionEventArgs>(this.zoomToAction_Execute);
					action.AdaptActionToSelection += new EventHandler<SelectionEventArgs>(this.zoomToAction_AdaptActionToSelection);
				}
			}

			// delete action is no longer needed
			RemoveAction("TB_ACT_DELETE");

			// creates new actions for the conflict explorer
			Action deleteModificationAction = new Action(ConflictExplorerController.cDeleteModificationAction, "MenuMainRedo", Resources.undoTitle, Resources.undoTooltip, true, true, true);
			// The undo action is added after the predefined ones, so it always appears last in the
			// returned collection.
			deleteModificationAction.Execute += new EventHandler<SelectionEventArgs>(this.deleteModificationAction_Execute);
			deleteModificationAction.AdaptActionToSelection += new EventHandler<SelectionEventArgs>(this.deleteModificationAction_AdaptActionToSelection);
			actions.Add(deleteModificationAction);

			return actions;
		
		}

		/// <summary>
		/// Initialize the whole tree.
		/// </summary>
		public override void InitTree()
		{
			if ( this.TreeView == null )
			{
				throw new InvalidOperationException( Resources.ExceptionTextTreeNotInitialized );
			}

			try
			{
				// Clearing happens before BeginUpdate; moving BeginUpdate first would also
				// suppress the repaint of the emptied tree.
				this.TreeView.Nodes.Clear();
				this.TreeView.BeginUpdate();
				TreeNode result = new TreeNode(this.Data.RootNodeText);

				// Each conflict node gets its own container node captioned with the category, so a
				// category holding three nodes shows up three times under the root.
				foreach (ConflictExplorerCategory <ConflictExplorerNode >category in this.Data.CategoryList)
				{
					foreach (ConflictExplorerNode node in category.NodeList)
					{
						TreeNode categoryNode = CreateJcfContainerNode(node);
						categoryNode.Text = category.Caption;
						categoryNode.Tag = category;
						result.Nodes.Add(categoryNode);
					}
				}


				this.TreeView.Nodes.Add( result );

				// Always true here because the root was just added; the root is selected so the
				// actions adapt to the whole conflict set.
				if ( this.TreeView.Nodes.Count > 0 )
				{
					this.TreeView.SelectedNode = result;
				}

				result.Expand();

			}
			finally
			{
				// end of update 
				this.TreeView.EndUpdate();
			}
		}

		/// <summary>
		/// Count all features that are represented by the conflict explorer.
		/// </summary>
		/// <param name="treeNode">Tree node to update.</param>
		/// <returns>Returns the number of features behind the given treenode.</returns>
		public override int UpdateFeatureCount(object treeNode)
		{
			// Counts only nodes whose Tag is a ConflictExplorerNode; root, category and feature
			// class nodes add nothing. Throws if treeNode is null.
			return GetFeaturesForTreeNode((TreeNode)treeNode).Count;
		}

		///<exclude/>
		internal ConflictExplorerData<ConflictExplorerCategory<ConflictExplorerNode>> Data
		{
			get
			{
				return this.data;
			}
		}

		#endregion

		#region Private Properties

		/// <summary>
		/// Id of the action that undoes a modification.
		/// </summary>
		private const string cDeleteModificationAction = "TB_JOBMANAGER_ACT_DELETE_MODIFICATION";

		/// <summary>
		/// Represents the data behind this control.
		/// </summary>
		private ConflictExplorerData<ConflictExplorerCategory<ConflictExplorerNode>> data;

		#endregion

		#region Private Event Handlers

		/// <summary>
		/// Called before an menu item is shown in order to enable or disable it.
		/// </summary>
		/// <param name="sender">Action that called.</param>
		/// <param name="e">Argument to pass.</param>
		private void openGenericAction_AdaptActionToSelection(object sender, SelectionEventArgs e)
		{
			Action action = sender as Action;
			TreeNode node = e.TreeNode as TreeNode;

			if(node == null)
			{
				action.Enabled = false;
				return;
			}

			// the attribute dialog requires a layer, so we can not open a attribute dialog of a deleted feature that has been deleted before our recent job was created.
			if ( this.Document.Connection.Jobs.ShowDeletedRows == true || this.Data.JobConflictFeature.Feature != null)
			{
				// Enabled when at least one feature below the node is in the user's job category;
				// one such feature is enough.
				if ( NodesInMyJobCategory(node) == true )
				{
					action.Enabled = true;
				}
				else
				{
					action.Enabled = false;
				}
 
			}
			else
			{
				action.Enabled = false;
			}

		}

		/// <summary>
		/// Called before an menu item is shown in order to enable or disable it.
		/// </summary>
		/// <param name="sender">Action that called.</param>
		/// <param name="e">Argument to pass.</param>
		private void highlightAction_AdaptActionToSelection(object sender, SelectionEventArgs e)
		{
			Action action = sender as Action;
			TreeNode node = e.TreeNode as TreeNode;

			if(node == null)
			{
				action.Enabled = false;
				return;
			}

			// Highlighting needs a geometry, so a feature that is missing, or that has no
			// geometry, disables the action whatever node is selected.
			if ( this.Data.JobConflictFeature.Feature != null && this.Data.JobConflictFeature.Feature.Geometry != null )
			{
				if ( NodesInMyJobCategory(node) == true )
				{
					action.Enabled = true;
				}
				else
				{
					action.Enabled = false;
				}
			}
			else
			{
				action.Enabled = false;
			}
		}

		/// <summary>
		/// Called before an menu item is shown in order to enable or disable it.
		/// </summary>
		/// <param name="sender">Action that called.</param>
		/// <param name="e">Argument to pass.</param>
		private void unhighlightAction_AdaptActionToSelection(object sender, SelectionEventArgs e)
		{
			Action action = sender as Action;
			// Unhighlighting clears every highlight on the map, so it does not depend on the
			// selection.
			action.Enabled = true;
		}

		/// <summary>
		/// Called before an menu item is shown in order to enable or disable it.
		/// </summary>
		/// <param name="sender">Action that called.</param>
		/// <param name="e">Argument to pass.</param>
		private void zoomToAction_AdaptActionToSelection(object sender, SelectionEventArgs e)
		{
			Action action = sender as Action;
			TreeNode node = e.TreeNode as TreeNode;

			if(node == null)
			{
				action.Enabled = false;
				return;
			}
						
			// Same rule as highlighting: zooming uses the bounds of the geometry, which must
			// exist.
			if ( this.Data.JobConflictFeature.Feature != null && this.Data.JobConflictFeature.Feature.Geometry != null )
			{
				if ( NodesInMyJobCategory(node) == true )
				{
					action.Enabled = true;
				}
				else
				{
					action.Enabled = false;
				}
			}
			else
			{
				action.Enabled = false;
			}
		}

		/// <summary>
		/// Called before an menu item is shown in order to enable or disable it.
		/// </summary>
		/// <param name="sender">Action that called.</param>
		/// <param name="e">Argument to pass.</param>
		private void deleteModificationAction_AdaptActionToSelection(object sender, SelectionEventArgs e)
		{
			Action action = sender as Action;

			// Checked before the cast so a missing selection disables the action without walking
			// the tree.
			if(e.TreeNode == null)
			{
				action.Enabled = false;
				return;
			}

			TreeNode node = e.TreeNode as TreeNode;
			ICollection<ConflictExplorerNode> featureList = GetFeaturesForTreeNode(node);

			// determine whether the rollback is allowed 
			bool rollbackAllowed = false;
			// Two flags are kept so that a mixed selection disables the action. An empty selection
			// also leaves it disabled. Example: nodes with RollbackAllowed true, true and false
			// give true && !true = false.
			bool rollBackNotAllowed = false;
			foreach ( ConflictExplorerNode feature in featureList )
			{
				if ( feature.RollbackAllowed == true )
				{
					rollbackAllowed = true;
				}
				else
				{
					rollBackNotAllowed = true;
				}
			}
			
			action.Enabled = rollbackAllowed && ! rollBackNotAllowed;
		}

		/// <summary>
		/// Called when the action has been pressed in an menu or toolbox.
		/// </summary>
		/// <param name="sender">Action that called.</param>
		/// <param name="e">Argument to pass.</param>
		private void openGenericAction_Execute(object sender, SelectionEventArgs e)
		{
			this.OpenGenericDialog();
		}

		/// <summary>
		/// Called when the action has been pressed in an menu or toolbox.
		/// </summary>
		/// <param name="sender">Action that called.</param>
		/// <param name="e">Argument to pass.</param>
		private void highlightAction_Execute(object sender, SelectionEventArgs e)
		{
			TreeNode treeNode = e.TreeNode as TreeNode;

			Highlight(treeNode);
		}

		/// <summary>
		/// Called when the action has been pressed in an menu or toolbox.
		/// </summary>
		/// <param name="sender">Action that called.</param>
		/// <param name="e">Argument to pass.</param>
		private void unhighlightAction_Execute(object sender, SelectionEventArgs e)
		{
			TreeNode treeNode = e.TreeNode as TreeNode;

			Unhighlight(treeNode);
		}

		/// <summary>
		/// Called when the action has been pressed in an menu or toolbox.
		/// </summary>
		/// <param name="sender">Action that called.</param>
		/// <param name="e">Argument to pass.</param>
		private void zoomToAction_Execute(object sender, SelectionEventArgs e)
		{
			TreeNode treeNode = e.TreeNode as TreeNode;

			ZoomTo(treeNode);
		}

		/// <summary>
		/// Called when the action has been pressed in an menu or toolbox.
		/// </summary>
		/// <param name="sender">Action that called.</param>
		/// <param name="e">Argument to pass.</param>
		private void deleteModificationAction_Execute(object sender, SelectionEventArgs e)
		{
			TreeNode treeNode = e.TreeNode as TreeNode;

			if(treeNode != null)
			{
				DeleteModification(treeNode);
			}
		}

		#endregion

		#region Internal Methods

		/// <summary>
		/// Returns the list of features which are represented by this tree node.
		/// </summary>
		/// <param name="treeNode">Tree node from which to fetch the features.</param>
		/// <returns>Returns the list of features which are represented by this tree node.</returns>
		private ICollection<ConflictExplorerNode> GetFeaturesForTreeNode(TreeNode treeNode)
		{
			List<ConflictExplorerNode> result = new List<ConflictExplorerNode>();
			GetFeaturesForTreeNode(treeNode, result);
			return result;
		}

		/// <summary>
		/// Returns the list of features which are represented by this tree node.
		/// </summary>
		/// <param name="treeNode">Tree node from which to fetch the features.</param>		
		/// <param name="resultList">Existing list of features that are represented by</param>
		private void GetFeaturesForTreeNode(TreeNode treeNode, ICollection<ConflictExplorerNode> resultList )
		{
			// Recursion covers the whole subtree, so calling this on the root collects every
			// conflict node in the tree.
			if (treeNode==null)
			{
				throw new ArgumentNullException("treeNode");
			}

			// Category, container and feature class nodes carry other Tag types and are skipped,
			// but their children are still visited.
			ConflictExplorerNode feature = treeNode.Tag as ConflictExplorerNode;
			if(feature != null)
			{
				resultList.Add(feature);
			}

			foreach ( TreeNode childNode in treeNode.Nodes )
			{
				GetFeaturesForTreeNode(childNode, resultList);
			}
		}

		/// <summary>
		/// Creates node or jcf container node.
		/// </summary>
		/// <param name="jcfContainer">JcfContainer to build a tree.</param>
		/// <returns>root node with a jcf container as child.</returns>
		private static TreeNode  CreateJcfContainerNode(ConflictExplorerNode jcfContainer)
		{
			// root node, to add a popup menu item
			TreeNode root = new TreeNode();

			// create node for the feature class
			TreeNode caption = new TreeNode(jcfContainer.JobConflictFeature.FeatureClass.Caption);
			caption.Tag = jcfContainer.JobConflictFeature.FeatureClass;

			// create the node that represents the conflicting feature
			TreeNode node = new TreeNode();
			node.Text = jcfContainer.ToString();
			node.Tag = jcfContainer;
			caption.Nodes.Add(node);

			// add the nodes
			root.Nodes.Add(caption);

			return root;
		}

		/// <summary>
		/// Determines whether attributes can be shown.
		/// </summary>
		/// <param name="node">Node to examine.</param>
		/// <returns>Returns true if the attributes of the node can be shown.</returns>
		private bool NodesInMyJobCategory(TreeNode node)
		{
			// get all the features of this node
			ICollection<ConflictExplorerNode> features =GetFeaturesForTreeNode(node);

			foreach ( ConflictExplorerNode feature in features )
			{
				if (feature.InMyJobCategory == true)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Opens a generic dialog window with the first feature path that is represented by this view.
		/// </summary>
		protected void OpenGenericDialog()
		{
			Dialog dialog = this.Document.Dialogs.Item(this.Data.JobConflictFeature.FeatureClass);
			// Uses the invariant culture so the fid in the filter text never picks up locale digit
			// grouping.
			dialog.Filter = "fid = " + this.Data.JobConflictFeature.FID.ToString(System.Globalization.CultureInfo.InvariantCulture);
			dialog.Show();

		}


		/// <summary>
		/// Highlights the given feature
		/// </summary>
		/// <param name="treeNode">Tree node from which to get the feature that shall be highlighted.</param>
		protected void Highlight(TreeNode treeNode)
		{
			if ( treeNode == null )
			{
				throw new ArgumentNullException("treeNode");
			}

			if ( ! this.CheckConnectedToMap() )
			{
				return;
			}
			
			List<long> fidArray = new List<long>();
			// A single fid is enough because fids are unique per table and the explorer shows one
			// feature class.
			fidArray.Add(this.Data.JobConflictFeature.FID);

			// the conflict explorer contains only one feature class and fids are unique in every table.
			this.Document.Map.HighlightFeatures(fidArray.ToArray(), HighlightModes.Highlight, true);
			
		}

		/// <summary>
		/// Remove the highlight of a feature
		/// </summary>
		/// <param name="treeNode">Tree node from which to remove the highlight of the changed feature.</param>
		protected void Unhighlight(TreeNode treeNode)
		{
			if ( ! this.CheckConnectedToMap() )
			{
				return;
			}

			this.Document.Map.UnhighlightFeatures();
		}

		/// <summary>
		/// Zooms to the given tree node.
		/// </summary>
		/// <param name="treeNode">Tree node to zoom to.</param>
		protected void ZoomTo(TreeNode treeNode)
		{
			if ( treeNode == null )
			{
				throw new ArgumentNullException("treeNode");
			}

			if ( !this.CheckConnectedToMap() )
			{
				return;
			}
			
			if ( this.Data.JobConflictFeature.Feature != null && this.Data.JobConflictFeature.Feature.Geometry !=null )
			{
				// The view is fitted to the bounding box, from the minimum corner to the maximum
				// corner of the geometry's bounds.
				this.Document.Map.ZoomGoTo(new Autodesk.Map.IM.Graphic.Point(this.Data.JobConflictFeature.Feature.Geometry.Bounds.MinX, this.Data.JobConflictFeature.Feature.Geometry.Bounds.MinY),
					new Autodesk.Map.IM.Graphic.Point(this.Data.JobConflictFeature.Feature.Geometry.Bounds.MaxX, this.Data.JobConflictFeature.Feature.Geometry.Bounds.MaxY));
			}

		}

		/// <summary>
		/// Delete all features in the given tree node.
		/// </summary>
		/// <param name="treeNode">Tree node to delete.</param>
		protected void DeleteModification(TreeNode treeNode)
		{
			
			// Short-circuit order matters: the confirmation is only shown for a non-null node.
			if (treeNode != null && 
				ConfirmDelete(treeNode, Resources.UndoModifications, Resources.undoQuestion) == true)
			{
				// undo the feature defined by the selected tree node
				if (UndoFeature(this.Data.JobConflictFeature) == true)
				{
					// raise the NodeDeleted event that the selected treenode will be removed from tree
					DeleteNotificationArgument arg = new DeleteNotificationArgument(this.Data.JobConflictFeature);
					// NodeDeleted is raised only when there are subscribers. Removing the tree
					// entry is left to them.
					if (this.NodeDeleted != null)
					{
						this.NodeDeleted(this, arg);
					}				
				}
			}
		}

		/// <summary>
		/// Undo passed feature
		/// </summary>
		/// <param name="jobConflictFeature">JobConflictFeature to undo</param>
		/// <returns>Returns true if the rollback succeeded.</returns>
		protected bool UndoFeature(JobConflictFeature jobConflictFeature)
		{
			bool undo = false;

			// perform a rollback
			if ( jobConflictFeature.FeatureClass.IsJobEnabled == true )
			{
				// The rollback must run in the feature's own job; any other selected job throws
				// instead of returning false.
				if ( this.Document.Connection.Jobs.Selected.ID != jobConflictFeature.Job.ID )
				{
					throw new InvalidOperationException( string.Format(System.Globalization.CultureInfo.CurrentCulture,Resources.jobConflictExplorerWrongJobSelected) );
				}
				try
				{
					// Only JobTopicRollbackFailed is caught here. Other exceptions from Rollback
					// reach the caller and NodeDeleted is not raised.
					undo = jobConflictFeature.Rollback();
				}
				catch (JobTopicRollbackFailed ex)
				{					
					string message =  string.Format(System.Globalization.CultureInfo.CurrentCulture, Resources.rollbackFailedMessage, ex.JobTopic.Topic.Name);
					MessageBox.Show(message, Resources.rollbackFailedTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
					// After the error message has been shown, false is returned so the tree entry
					// stays.
					undo = false;
				}
			}

			return undo;
		}


		#endregion
	}
}
