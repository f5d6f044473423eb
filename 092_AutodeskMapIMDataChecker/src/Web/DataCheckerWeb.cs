using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Base;
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.Events;
using Document=Autodesk.Map.IM.Forms.Document;
using Label=Autodesk.Map.IM.Forms.Label;
using Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.Web;

namespace Autodesk.Map.IM.DataChecker.Web
{
	/// <summary>
	///  Represents a special DataChecker for the web. It displays a selection form for the interactive checks.
	/// </summary>
	internal class DataCheckerWeb : DataChecker
	{
		#region "Constructor"
		/// <summary>
		/// Creates a new DataCheckerWeb.
		/// </summary>
		public DataCheckerWeb(Document document) : base(document){}
		#endregion

		#region "Abstract methods"

		/// <summary>
		/// This is a special implementation for the web application. 
		/// Before executing the current checks we show up a selection form to select the checks
		/// </summary>
		internal override void ExecuteInteractiveChecks()
		{
			// This does not run any checks itself; it only opens the selection form, and running
			// starts from its Execute button.
			WebDataCheckerForm form = new WebDataCheckerForm(this);
			form.Show();
		}

		/// <summary>
		/// This method will display the results of the checks in the FeatureExplorer 
		/// of the DataCheckerResultForm
		/// </summary>
		internal override void DisplayDataCheckResults(ICollection<KeyValuePair<DataCheck, ICollection<DataCheckResult>>> results)
		{
			// Null results open no form at all.
			if (results != null)
			{
				WebDataCheckerResultForm resultForm = new WebDataCheckerResultForm(this.Document, results);
				resultForm.Show();
			}
		}

		/// <summary>
		/// Executes all DataChecks that are assigned to a certain JobStateTransition.
		/// </summary>
		internal override void ExecuteJobStateChangedChecks(JobStateCancelEventArgs e)
		{
			// Passing true makes the form preselect checks, and the prompt replaces the label's
			// resource text.
			WebDataCheckerForm form = new WebDataCheckerForm(this, Properties.Resources.PromptJobStateChanged, true);
			form.Show();
		}

		/// <summary>
		/// Executes all DataChecks that are assigned to a certain JobStateTransition.
		/// </summary>
		internal override void ExecuteJobTopicStateChangedChecks(JobTopicStateCancelEventArgs e)
		{
			WebDataCheckerForm form = new WebDataCheckerForm(this, Properties.Resources.PromptJobTopicStateChanged, true);
			form.Show();
		}

		#endregion
	}

	/// <summary>
	/// This form is necessary to select the interactive checks in the web maps
	/// </summary>
	internal class WebDataCheckerForm : DocumentForm
	{
		#region "Member variables"
		private System.ComponentModel.IContainer components = null;
		private WebDataChecksTreeView tvwChecks;
		private Label lblMessage;
		private Button btnExecute;	
		private Button btnClose;
		private Button btnHelp;

		private bool preselectChecks = false;
		private readonly DataChecker dataChecker;

		#endregion

		#region "Constructors"
		/// <summary>
		/// Creates a new WebDataCheckerForm.
		/// </summary>
		public WebDataCheckerForm(DataChecker dataChecker) : this(dataChecker, null, false){}

		/// <summary>
		/// Creates a new WebDataCheckerForm.
		/// </summary>
		public WebDataCheckerForm(DataChecker dataChecker, string labelMessage, bool preselectChecks) : base(dataChecker.Document)
		{
			this.dataChecker = dataChecker;
			this.preselectChecks = preselectChecks;
			InitializeComponent();

			// A null message keeps the label text applied from resources.
			if (labelMessage != null)
			{
				lblMessage.Text = labelMessage;
			}
		}
		#endregion

		#region "Eventhandling"

		private void WebDataCheckerForm_Load(object sender, EventArgs e)
		{
			// Inactive checks are excluded, and SelectedOnTriggered is applied only when
			// preselection was requested.
			tvwChecks.InitTreeView(Document.Connection.DataChecks.RootChecks, preselectChecks);
			tvwChecks.SelectRootNode();
		}

		private void btnExecute_Click(object sender, EventArgs e)
		{
			// The root node carries no DataCheck tag, so checking it alone still yields an empty
			// list.
			List<DataCheck> selectedChecks = tvwChecks.SelectedChecks;
			if (selectedChecks.Count == 0)
			{
				Document.ApplicationObject.MessageBox(Properties.Resources.NoChecksSelected, Properties.Resources.MessageBoxTitle);
				return;
			}

			// The form closes before the checks start, and the finish handler still runs because
			// the checker holds a delegate to it.
			this.Close();

			// Subscribe before starting so a quickly finished background run cannot raise
			// ChecksFinished unheard.
			dataChecker.ChecksFinished += new EventHandler<DataCheckEventArgs>(dataChecker_ChecksFinished);
			dataChecker.ExecuteDataChecksInBackground(selectedChecks);
		}

		void dataChecker_ChecksFinished(object sender, DataCheckEventArgs e)
		{
			// Unsubscribing first means each Execute click gets exactly one completion callback,
			// even if the checker is reused.
			dataChecker.ChecksFinished -= new EventHandler<DataCheckEventArgs>(dataChecker_ChecksFinished);
			if (e.Exception != null)
			{
				// On failure only the exception message is shown and no results form opens.
				Document.ApplicationObject.MessageBox(string.Format(Properties.Resources.ExceptionOccurredDuringCheck, e.Exception.Message),
					Properties.Resources.MessageBoxTitle);
				return;
			}

			if (e.DataCheckResults != null)
			{
				dataChecker.DisplayDataCheckResults(e.DataCheckResults);
			}			
		}

		private void btnClose_Click(object sender, EventArgs e)
		{
			this.Close();
		}

		private void btnHelp_Click(object sender, EventArgs e)
		{
			Application.ShowHelp(Properties.Resources.DataCheckerHelpContextId);
		}
		#endregion

		#region "Domain code"
		/// <summary>
		///  Do not use this constructor, it is for the designer only.
		/// </summary>
		[Obsolete("Do not use this constructor, it is for the designer only.", true)]
		private WebDataCheckerForm()
		{
			InitializeComponent();
		}

		/// <summary>
		/// The finalizer passes false so managed components are not touched during finalization.
		/// </summary>
		~WebDataCheckerForm()
		{
			Dispose(false);
		}

		protected override void Dispose(bool disposing)
		{
			try
			{
				if (disposing)
				{
					if (components != null) 
					{
						components.Dispose();
						// Setting components to null makes a second Dispose call skip this block.
						components = null;
					}
				}
			}
			finally 
			{
				base.Dispose(disposing);
			}
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WebDataCheckerForm));

			this.tvwChecks = new WebDataChecksTreeView();
			
			this.lblMessage = new Autodesk.Map.IM.Forms.Label();
			this.btnExecute = new Autodesk.Map.IM.Forms.Button();
			this.btnClose = new Autodesk.Map.IM.Forms.Button();
			this.btnHelp = new Autodesk.Map.IM.Forms.Button();
						
			// 
			// tvwChecks
			// 
			this.tvwChecks.CheckBoxes = true;
			this.tvwChecks.Connection = null;
			resources.ApplyResources(this.tvwChecks, "tvwChecks");
			this.tvwChecks.MenuFilter = ((System.Collections.Hashtable)(resources.GetObject("tvwChecks.MenuFilter")));
			this.tvwChecks.ShowPictures = false;
			// 
			// lblMessage
			// 
			resources.ApplyResources(this.lblMessage, "lblMessage");
			// 
			// btnExecute
			// 
			resources.ApplyResources(this.btnExecute, "btnExecute");
			this.btnExecute.Click += new System.EventHandler(this.btnExecute_Click);
			// 
			// btnClose
			// 
			resources.ApplyResources(this.btnClose, "btnClose");
			this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
			// 
			// btnHelp
			// 
			resources.ApplyResources(this.btnHelp, "btnHelp");
			this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
			// 
			// WebDataCheckerForm
			// 
			this.ClientSize = new System.Drawing.Size(292, 273);
			this.ContainerName = "btnExecute";
			this.Controls.Add(this.tvwChecks);
			this.Controls.Add(this.lblMessage);
			this.Controls.Add(this.btnExecute);
			this.Controls.Add(this.btnClose);
			this.Controls.Add(this.btnHelp);
			resources.ApplyResources(this, "$this");
			this.Load += new EventHandler(WebDataCheckerForm_Load);
		}

		#endregion
	}

	/// <summary>
	/// This Form displays the results of the checks.
	/// </summary>
	internal class WebDataCheckerResultForm : DocumentForm
	{
		#region "Member variables"
		private System.ComponentModel.IContainer components = null;
		private Autodesk.Map.IM.Forms.Label lblMessage;
		private WebFeatureExplorerUserControl featureExplorer;		
		private Autodesk.Map.IM.Forms.Button btnClose;
		private Autodesk.Map.IM.Forms.Button btnHelp;
		#endregion

		#region "Constructors"
		/// <summary>
		/// Creates a new WebDataCheckerResultForm which contains a feature explorer
		/// </summary>
		public WebDataCheckerResultForm(Document doc, ICollection<KeyValuePair<DataCheck, ICollection<DataCheckResult>>> data) : base(doc)
		{
			InitializeComponent();
			// The controller is built after InitializeComponent because it needs the
			// featureExplorer created there.
			DataCheckerController fec = new DataCheckerController(Document, featureExplorer, Properties.Resources.RootNode);
			fec.ShowResults(data);
		}
		#endregion

		#region "Eventhandling"
		private void btnClose_Click(object sender, EventArgs e)
		{
			this.Close();
		}

		private void btnHelp_Click(object sender, EventArgs e)
		{
			Application.ShowHelp(Properties.Resources.DataCheckerHelpContextId);
		}
		#endregion

		#region "Domain code"

		/// <summary>
		///  Do not use this constructor, it is for the designer only.
		/// </summary>
		[Obsolete("Do not use this constructor, it is for the designer only.", true)]
		private WebDataCheckerResultForm()
		{
			InitializeComponent();
		}

		~WebDataCheckerResultForm()
		{
			Dispose(false);
		}

		protected override void Dispose(bool disposing)
		{
			try
			{
				if (disposing)
				{
					if (components != null) 
					{
						components.Dispose();
						components = null;
					}
				}
			}
			finally 
			{
				base.Dispose(disposing);
			}
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WebDataCheckerResultForm));

			this.lblMessage = new Autodesk.Map.IM.Forms.Label();
			this.featureExplorer = new WebFeatureExplorerUserControl();			
			this.btnClose = new Autodesk.Map.IM.Forms.Button();
			this.btnHelp = new Autodesk.Map.IM.Forms.Button();
			
			// 
			// lblMessage
			// 
			resources.ApplyResources(this.lblMessage, "lblMessage");
			// 
			// featureExplorer
			//
			this.featureExplorer.AutoScroll = false;
			this.featureExplorer.ContainerName = "panelZoomOnClick";
			this.featureExplorer.Controller = null;
			this.featureExplorer.Enabled = false;
			resources.ApplyResources(this.featureExplorer, "featureExplorer");
			this.featureExplorer.ShowZoomOnClickButton = true;
			this.featureExplorer.TabIndex = 9;
			this.featureExplorer.TabStop = false;
			// 
			// btnClose
			// 
			resources.ApplyResources(this.btnClose, "btnClose");
			this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
			// 
			// btnHelp
			// 
			resources.ApplyResources(this.btnHelp, "btnHelp");
			this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
			// 
			// WebDataCheckerResultForm
			// 
			this.ClientSize = new System.Drawing.Size(292, 273);
			this.ContainerName = "btnHelp";
			this.Controls.Add(this.lblMessage);
			this.Controls.Add(this.featureExplorer);
			this.Controls.Add(this.btnClose);
			this.Controls.Add(this.btnHelp);
			resources.ApplyResources(this, "$this");
		}
		#endregion
	}

	/// <summary>
	/// Class to display the datachecks in a treeview and select the interactive checks.
	/// </summary>
	internal class WebDataChecksTreeView : TreeView
	{
		/// <summary>
		/// The root node is created once and reused, and each InitTreeView refills its children.
		/// </summary>
		private readonly TreeNode rootNode;

		/// <summary>
		/// Creates a new WebDataChecksTreeView
		/// </summary>
		public WebDataChecksTreeView()
		{
			// The root node gets no Tag, which is how SelectedChecks leaves it out.
			rootNode = new TreeNode();
			rootNode.Text = Properties.Resources.RootNode;
			ShowPictures = false;
			CheckBoxes = true;
			rootNode.Clickable = true;
		}

		/// <summary>
		/// Creates a new WebDataChecksTreeView
		/// </summary>
		public WebDataChecksTreeView(TBConnection connection, Autodesk.Map.IM.Data.DataChecks dataChecks, bool initCheckBoxes) : this()
		{
			Connection = connection;
			InitTreeView(dataChecks, initCheckBoxes, false);
		}

		/// <summary>
		/// Creates a new WebDataChecksTreeView
		/// </summary>
		public WebDataChecksTreeView(TBConnection connection, Autodesk.Map.IM.Data.DataChecks dataChecks, bool initCheckBoxes, bool includeInactiveDataChecks) : this()
		{
			Connection = connection;
			InitTreeView(dataChecks, initCheckBoxes, includeInactiveDataChecks);
		}

		/// <summary>
		/// Initializes the treeview using (default values): CheckBoxes = false; includeInactiveDataChecks = false;
		/// </summary>
		public void InitTreeView(IEnumerable<DataCheck> dataChecks)
		{
			InitTreeView(dataChecks, false, false);
		}

		/// <summary>
		/// Initializes the treeview using (default values): includeInactiveDataChecks = false;
		/// </summary>
		public void InitTreeView(IEnumerable<DataCheck> dataChecks, bool initCheckBoxes)
		{
			InitTreeView(dataChecks, initCheckBoxes, false);
		}

		/// <summary>
		/// Initializes the treeview with the root checks of the given data checks.
		/// </summary>
		public void InitTreeView(Autodesk.Map.IM.Data.DataChecks dataChecks, bool initCheckBoxes, bool includeInactiveDataChecks)
		{
			InitTreeView(dataChecks.GetRootChecks(includeInactiveDataChecks), initCheckBoxes, includeInactiveDataChecks);
		}

		/// <summary>
		/// Initializes the treeview with the given checks.
		/// </summary>
		public void InitTreeView(IEnumerable<DataCheck> dataChecks, bool initCheckBoxes, bool includeInactiveDataChecks)
		{
			// Both the tree and the root's children are cleared, so repeated initialization does
			// not duplicate nodes.
			Nodes.Clear();
			rootNode.Nodes.Clear();
			AddNodesForChecks(dataChecks, rootNode, initCheckBoxes, includeInactiveDataChecks);
			rootNode.Expanded = true;
			Nodes.Add(rootNode);
			this.Refresh();
		}

		/// <summary>
		/// Selects the root node of the treeview.
		/// </summary>
		public void SelectRootNode()
		{
			this.SelectedNode = rootNode;
		}

		/// <summary>
		/// Gets or sets the connection to the database. The connection is needed to add the interactive flags.
		/// </summary>
		public TBConnection Connection
		{
			get;
			set;
		}

		/// <summary>
		/// Returns the selected checks in a list
		/// </summary>
		public List<DataCheck> SelectedChecks
		{
			get
			{
				List<DataCheck> dataChecks = new List<DataCheck>();
				foreach (TreeNode t in CheckedNodes)
				{
					DataCheck d = t.Tag as DataCheck;
					if (d != null)
					{
					   dataChecks.Add(d);
					}
				}
				return dataChecks;
			}
		}

		private static void AddNodesForChecks(IEnumerable<DataCheck> checks, TreeNode rootNode, bool initCheckBoxes, bool includeInactiveDataChecks)
		{
			foreach(DataCheck check in checks)
			{
				// Skipping an inactive check also skips its whole subtree, since its children are
				// never visited.
				if (!includeInactiveDataChecks && !check.Active)
				{
					continue;
				}
				TreeNode node = new TreeNode();
				node.Text = check.Caption;
				node.Tag = check;
				node.ToolTipText = check.Description;
				node.Clickable = true;
				if (initCheckBoxes)
				{
					// Without initCheckBoxes the node keeps its default unchecked state.
					node.Checked = check.SelectedOnTriggered;
				}
				// Children are built before the node is attached, so nesting depth follows the
				// check hierarchy.
				AddNodesForChecks(check.GetChildDataChecks(includeInactiveDataChecks), node, initCheckBoxes, includeInactiveDataChecks);
				rootNode.Nodes.Add(node);
				node.Expanded = true;
			}
		}
	}
}
