using System;
using System.Windows.Forms;
using ToolStripWeb = Autodesk.Map.IM.Forms.UserControls.ToolStripWeb;
using Autodesk.Map.IM.Data;
using AcProperties = Autodesk.Map.IM.Forms.UserControls.Properties;
using Autodesk.Map.IM.Collections.Generic;
using System.Globalization;


namespace Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.Web
{
	/// <summary>
	/// Dialog to confirm the delete command
	/// </summary>
	public class WebDeleteConfirmDialog : DocumentForm
	{
		/// <summary>
		/// FeatureExplorerController that lists features to delete
		/// </summary>
		private class WebDeleteFeatureExplorerController : AbstractWebFeatureExplorerController
		{
			/// <summary>
			/// The root node that contains features to delete.
			/// </summary>
			private TreeNode _rootNode;

			/// <summary>
			/// creates an object with a given document and fids
			/// </summary>
			/// <param name="document">document object to use</param>
			/// <param name="treeNodes">Result fids that we want to be delete them</param>
			internal WebDeleteFeatureExplorerController(Document document, TreeNodes treeNodes)
				: base(document, null, null)
			{
				// The root node is built here but only added to the tree in InitTree, because the
				// TreeView is not assigned until the user control's Controller setter runs.
				_rootNode = new TreeNode();
				_rootNode.Text = AcProperties.Resources.DeleteRootNode;
				// Each given node becomes a direct child of the root. The nodes are shown as they
				// are, with no grouping or count caption added.
				foreach (TreeNode child in treeNodes)
				{
					_rootNode.Nodes.Add(child);
				}
				_rootNode.Expanded = true;
			}

			/// <summary>
			/// creates an object with a given document and fids
			/// </summary>
			/// <param name="document">document object to use</param>
			/// <param name="treeNode">Result fids that we want to be delete them</param>
			internal WebDeleteFeatureExplorerController(Document document, TreeNode treeNode)
				: base(document, null, null)
			{
				_rootNode = new TreeNode();
				_rootNode.Text = AcProperties.Resources.DeleteRootNode;
				// The single given node is the only child of the root. Its own subnodes and text
				// are used unchanged.
				_rootNode.Nodes.Add(treeNode);
				_rootNode.Expanded = true;
			}

			/// <summary>
			/// creates a new object with a given document and feature list
			/// </summary>
			/// <param name="document">document that uses</param>
			/// <param name="featureList">featurelist is this class</param>
			internal WebDeleteFeatureExplorerController(Document document, FeatureList featureList)
				: base(document, null, null)
			{
				_rootNode = new TreeNode();
				_rootNode.Text = AcProperties.Resources.DeleteRootNode;

				// Features are grouped by feature class, so each class gets exactly one tree node
				// however many of its features appear in the list.
				MultiHashMap<FeatureClass, Feature, System.Collections.Generic.List<Feature>> tmpCols = new MultiHashMap<FeatureClass, Feature, System.Collections.Generic.List<Feature>>(
					EqualityComparers.DefaultEqualityComparer<FeatureClass>.Instance, ContainerManipulators.ListManipulator<Feature>.Instance);
				foreach (Feature feature in featureList)
				{
					tmpCols.PutValue(feature.FeatureClass, feature);
				}

				foreach (FeatureClass featureClass in tmpCols.Keys)
				{
					// The class node is added before its text is set, because the caption needs
					// the child count, which is known only after the loop below.
					TreeNode featureClassnode = new TreeNode();
					_rootNode.Nodes.Add(featureClassnode);

					foreach (Feature feature in tmpCols[featureClass])
					{
						string fidString;
						try
						{
							// The custom "fid" format is handled by the feature itself. If it
							// rejects the format with a FormatException, the plain FID number is
							// shown instead.
							fidString = string.Format(CultureInfo.CurrentCulture, "{0:fid}", feature);
						}
						catch (FormatException)
						{
                            fidString = feature.FID.ToString(CultureInfo.CurrentCulture);
						}

						TreeNode fidNode = new TreeNode();
						fidNode.Text = fidString;
						featureClassnode.Nodes.Add(fidNode);
					}

					// The caption combines the class caption with the number of FID nodes under
					// it, so a class with 3 features gets its caption formatted with 3.
					featureClassnode.Text = string.Format(CultureInfo.CurrentCulture,
						AcProperties.Resources.TreeNodeFeatureClassFormat, featureClass.Caption, featureClassnode.Nodes.Count);
				}
				_rootNode.Expanded = true;
			}

			/// <summary>
			/// Creates an object with a given document and fidTidArray
			/// </summary>
			/// <param name="document">document that uses</param>
			/// <param name="fidList">Result fids that we want to be delete them</param>
			internal WebDeleteFeatureExplorerController(Document document, FidTidArray fidList)
				: base(document, null, null)
			{
				_rootNode = new TreeNode();
				_rootNode.Text = AcProperties.Resources.DeleteRootNode;

				// FIDs are grouped by their TID (the feature class ID), so each class gets one
				// node even when its pairs are scattered through the array.
				MultiHashMap<long, long, System.Collections.Generic.List<long>> tmpCols = new MultiHashMap<long, long, System.Collections.Generic.List<long>>(
					EqualityComparers.DefaultEqualityComparer<long>.Instance, ContainerManipulators.ListManipulator<long>.Instance);
				foreach (FidTidPair fidTidPair in fidList.ToArray())
				{
					tmpCols.PutValue(fidTidPair.TID, fidTidPair.FID);
				}

				foreach (long tid in tmpCols.Keys)
				{
					FeatureClass featureClass = document.Connection.FeatureClasses[tid];
					// A TID that the connection does not resolve to a feature class is skipped.
					// Its FIDs then appear nowhere in the tree.
					if (featureClass == null)
					{
						continue;
					}

					TreeNode featureClassnode = new TreeNode();
					_rootNode.Nodes.Add(featureClassnode);

					foreach (long fid in tmpCols[tid])
					{
						string fidString = fid.ToString(CultureInfo.CurrentCulture);
						TreeNode fidNode = new TreeNode();
						fidNode.Text = fidString;
						featureClassnode.Nodes.Add(fidNode);
					}

					featureClassnode.Text = string.Format(CultureInfo.CurrentCulture,
						AcProperties.Resources.TreeNodeFeatureClassFormat, featureClass.Caption, featureClassnode.Nodes.Count);
				}
				_rootNode.Expanded = true;
			}

			/// <summary>
			/// initializes the member tree.
			/// Clears the tree, then adds the root node with the nodes from the list
			/// to the tree
			/// </summary>
			public override void InitTree()
			{
				// TreeView is only set by the user control's Controller setter, so calling this
				// before that assignment throws.
				if (TreeView == null)
				{
					throw new InvalidOperationException();
				}

				TreeView.ShowPictures = false;
				// The tree is cleared first so repeated calls do not stack several root nodes.
				TreeView.Nodes.Clear();

				TreeView.Nodes.Add(_rootNode);

				TreeView.Refresh();
			}

			/// <summary>
			/// the root node
			/// </summary>
			protected override TreeNode RootNode
			{
				get
				{
					return _rootNode;
				}
			}

			/// <summary>
			/// clears all actions
			/// </summary>
			/// <returns>the empty collection of actions</returns>
			public override System.Collections.Generic.ICollection<Action> InitActions()
			{
				// The delete list offers no actions, so neither toolbar buttons nor context menu
				// items are created for it.
				Actions.Clear();
				return Actions;
			}

			/// <summary>
			/// Double-clicking a node in the delete list deliberately does nothing.
			/// </summary>
			public override void PerformDoubleClick(TreeNode treeNode)
			{
			}
		}

		#region private fields

		/// <summary>
		/// the application object
		/// </summary>
		private Application _application;

		#endregion

		#region public ctr
		/// <summary>
		/// creates a new object viewing a featurelist as delete list
		/// </summary>
		/// <param name="document">document that uses</param>
		/// <param name="featureList">The featurelist whoses features to be deleted</param>
		public WebDeleteConfirmDialog(Document document, FeatureList featureList)
			: base(document)
		{
			if (document == null)
			{
				throw new ArgumentNullException("document");
			}

			if (featureList == null)
			{
				throw new ArgumentNullException("featureList");
			}

			// The designer controls must exist before the explorer control is configured below.
			InitializeComponent();

			_application = document.ApplicationObject;
            _application.WorkspaceClosed += new System.EventHandler(application_WorkspaceClosed);

			WebDeleteFeatureExplorerController controller = new WebDeleteFeatureExplorerController(document, featureList);
			// The toolbar is hidden before the controller is set. The Controller setter then
			// rebuilds the toolbar with this flag already off and re-enables the control, which
			// the designer creates disabled.
			webFeatureExplorerUserControl.ShowToolBar = false;
            webFeatureExplorerUserControl.Controller = controller;
		}

		/// <summary>
		/// creates a new object with a given document and features to be deleted
		/// </summary>
		/// <param name="document">document that uses</param>
		/// <param name="features">The list of features to be deleted</param>
		public WebDeleteConfirmDialog(Document document, System.Collections.Generic.IList<FcFidPair> features)
			: base(document)
		{
			if (document == null)
			{
				throw new ArgumentNullException("document");
			}

			if (features == null)
			{
				throw new ArgumentNullException("features");
			}

			InitializeComponent();

			_application = document.ApplicationObject;
            _application.WorkspaceClosed += new System.EventHandler(application_WorkspaceClosed);

			// Null feature pairs are left out, so only real features are listed for deletion.
			FidTidArray fidTidArray = new FidTidArray();
			foreach (FcFidPair fcFidPair in features)
			{
				if (!fcFidPair.IsNullFeaturePair)
				{
					// The pair is stored as FID plus feature class ID, which the controller later
					// groups by class ID.
					fidTidArray.Add(fcFidPair.Fid, fcFidPair.FeatureClass.ID);
				}
			}

			WebDeleteFeatureExplorerController controller = new WebDeleteFeatureExplorerController(document, fidTidArray);
			webFeatureExplorerUserControl.ShowToolBar = false;
            webFeatureExplorerUserControl.Controller = controller;
		}

        /// <summary>
        /// Creates an object with a given document and objecs in FidTidArray
        /// </summary>
        /// <param name="document">document that uses</param>
        /// <param name="fidList">Features that we want to be deleted</param>
        public WebDeleteConfirmDialog(Document document, FidTidArray fidList)
            : base(document)
        {
            if (document == null)
            {
                throw new ArgumentNullException("document");
            }

            if (fidList == null)
            {
                throw new ArgumentNullException("fidList");
            }

            InitializeComponent();

            _application = document.ApplicationObject;
            _application.WorkspaceClosed += new System.EventHandler(application_WorkspaceClosed);

            WebDeleteFeatureExplorerController controller = new WebDeleteFeatureExplorerController(document, fidList);
			webFeatureExplorerUserControl.ShowToolBar = false;
            webFeatureExplorerUserControl.Controller = controller;
        }

		/// <summary>
		/// Creates an object with a given document and objecs in FidTidArray
		/// </summary>
		/// <param name="document">document that uses</param>
		/// <param name="treeNodes">nodes that we want to be deleted</param>
		internal WebDeleteConfirmDialog(Document document, TreeNodes treeNodes)
			: base(document)
		{
			if (document == null)
			{
				throw new ArgumentNullException("document");
			}

			if (treeNodes == null)
			{
				throw new ArgumentNullException("treeNodes");
			}

			InitializeComponent();

			_application = document.ApplicationObject;
            _application.WorkspaceClosed += new System.EventHandler(application_WorkspaceClosed);

			WebDeleteFeatureExplorerController controller = new WebDeleteFeatureExplorerController(document, treeNodes);
			webFeatureExplorerUserControl.ShowToolBar = false;
			webFeatureExplorerUserControl.Controller = controller;
		}

		/// <summary>
		/// Creates an object with a given document and objecs in FidTidArray
		/// </summary>
		/// <param name="document">document that uses</param>
		/// <param name="treeNode">nodes that we want to be deleted</param>
		internal WebDeleteConfirmDialog(Document document, TreeNode treeNode)
			: base(document)
		{
			if (document == null)
			{
				throw new ArgumentNullException("document");
			}

			if (treeNode == null)
			{
				throw new ArgumentNullException("treeNode");
			}

			InitializeComponent();

			_application = document.ApplicationObject;
            _application.WorkspaceClosed += new System.EventHandler(application_WorkspaceClosed);

			WebDeleteFeatureExplorerController controller = new WebDeleteFeatureExplorerController(document, treeNode);
			webFeatureExplorerUserControl.ShowToolBar = false;
			webFeatureExplorerUserControl.Controller = controller;
		}
		#endregion

		#region public props
		/// <summary>
		/// The text of the question, in this case, do you really want to delete the selection.
		/// </summary>
		public string Question
		{
			get { return this.lblQuestion.Text; }
			set { this.lblQuestion.Text = value; }
		}

		/// <summary>
		/// The DeleteController where the real deletion is done.
		/// </summary>
		public AbstractWebFeatureExplorerController DeleteController
		{
			get
			{
				// This is the same controller that was assigned in the constructor, typed as the
				// abstract base.
				return webFeatureExplorerUserControl.Controller;
			}
		}
		#endregion

		#region Eventhandlers

        void application_WorkspaceClosed(object sender, EventArgs e)
        {
        }

		/// <summary>
		/// shows the help dialog
		/// </summary>
		private void btnHelp_Click(object sender, EventArgs e)
		{
            _application.ShowHelp(AcProperties.Resources.Help_WebDeleteConfirmDialog);
		}

		/// <summary>
		/// closes the dialog with ok
		/// </summary>
		private void btnOK_Click(object sender, EventArgs e)
		{
			// OK is the only result that confirms the deletion. Cancel and closing by other means
			// do not return it.
			this.Close(DialogResult.OK);
		}

		/// <summary>
		/// Closes the dialog with cancel
		/// </summary>
		private void btnCancel_Click(object sender, EventArgs e)
		{
			this.Close(DialogResult.Cancel);
		}
		#endregion

		#region GENERATED CODE

		#region Generated Class Members for Controls
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		private Label lblQuestion;
		private Button btnOK;
		private Button btnCancel;
		private Button btnHelp;
		private WebFeatureExplorerUserControl webFeatureExplorerUserControl;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			try
			{
				if (disposing)
				{
					if (components != null)
					{
						components.Dispose();
					}
				}
			}
			finally
			{
				base.Dispose(disposing);
			}
		}
		#endregion
		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			var resources = new System.ComponentModel.ComponentResourceManager(typeof(WebDeleteConfirmDialog));
			this.lblQuestion = new Label();
			this.btnOK = new Button();
			this.btnCancel = new Button();
			this.btnHelp = new Button();
			this.webFeatureExplorerUserControl = new WebFeatureExplorerUserControl();
			//
			// lblQuestion
			//
			resources.ApplyResources(this.lblQuestion, "lblQuestion");
			//
			// btnOK
			//
			resources.ApplyResources(this.btnOK, "btnOK");
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			//
			// btnCancel
			//
			resources.ApplyResources(this.btnCancel, "btnCancel");
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			//
			// btnHelp
			//
			resources.ApplyResources(this.btnHelp, "btnHelp");
			this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
			//
			// webFeatureExplorerUserControl
			//
			this.webFeatureExplorerUserControl.ContainerName = "chkBoxZoomOnClick";
			this.webFeatureExplorerUserControl.Controller = null;
			this.webFeatureExplorerUserControl.Enabled = false;
			resources.ApplyResources(this.webFeatureExplorerUserControl, "webFeatureExplorerUserControl");
			this.webFeatureExplorerUserControl.ShowZoomOnClickButton = false;
			this.webFeatureExplorerUserControl.TabIndex = 4;
			this.webFeatureExplorerUserControl.TabStop = false;
			//
			// WebDeleteConfirmDialog
			//
			this.ContainerName = "webFeatureExplorerUserControl";
			this.Controls.Add(this.lblQuestion);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnHelp);
			this.Controls.Add(this.webFeatureExplorerUserControl);
			resources.ApplyResources(this, "$this");
		}
		#endregion
		#endregion GENERATED CODE
	}
}
