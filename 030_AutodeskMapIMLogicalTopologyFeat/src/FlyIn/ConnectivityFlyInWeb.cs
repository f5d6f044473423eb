using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Security;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.Forms.FlyIns;
using Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.Web;
using Autodesk.Map.IM.LogicalTopology.FeatureRules.Properties;
using Autodesk.Map.IM.Forms.UserControls;

namespace Autodesk.Map.IM.LogicalTopology.FeatureRules.FlyIn
{
	using LogicalTopology = Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology;

	/// <summary>
	/// This fly-in allows the user to explore topological relations on the
	/// document. The fly-in contains a set of treeviews where each treeview is
	/// intended to display all the topological relations that are valid for a
	/// logical topology. Each treeview corresponds to one logical topology of
	/// the document. A fly-in is only available if there are one or more logical
	/// topologies defined for the document. A fly-in is shown when the user
	/// selects a feature on the document using the method ShowFlyIn. This method
	/// will first look up all logical topologies that are valid for the selected
	/// feature. For each topology, a FeatureExplorerController will be created
	/// which will be associated with the treeview by the method InitTree(). The
	/// ShowFlyIn method will find all topologies that are valid for the feature
	/// class of the selected feature. If no topologies are found for the selected
	/// feature, the fly-in will not be shown. The fly-in closes on all seperate
	/// tree views are initiated with a null value for the root node.
	/// </summary>
  	public class ConnectivityFlyInWeb : Autodesk.Map.IM.Forms.FlyIns.DocumentFlyIn
	{
    
		/// <summary>
    	/// Initializes a new instance of the <see cref="ConnectivityFlyInWeb"/> class.
    	/// </summary>
    	public ConnectivityFlyInWeb() 
		{		
			InitializeComponent();
			PreLoad += ConnectivityFlyIn_PreLoad;
			Text = Resources.FlyInNameWeb;
#if WEB_LAYER_OF_ANOTHER_VERSION // this version's web button has no indirect mode
			if (btnClose.Web != null) {
				btnClose.Web.IndirectMode = true;
			}
#endif
		}
		
		private void ConnectivityFlyIn_PreLoad(object sender, EventArgs e)
		{			
			if (base.IsAvailable) {
				List<LogicalTopology> topologies = this.FindTopologies();
        
				// With no logical topology the fly-in wires no toolbar button or connection
				// events, so it stays inert for this document.
				if (topologies.Count == 0) 
				{
					return;
				}
				this.InitToolBars += ConnectivityFlyIn_InitToolBars;
				
					Document.Connection.JobSelected += Connection_JobSelected;			
					Document.Connection.MetaTablesLoaded	+= Connection_MetaTablesLoaded;
				
	        	// Maps each feature class type to an icon file name relative to the pics
	        	// directory; a type stays unmapped when its file is missing.
	        	pictureFiles = new HashMap<FeatureClassType, string>();
	        	try
				{
					// The table holds type and base name in alternating slots, so it is read in
					// steps of two; an odd length would read past its end.
					for (int i = 0; i < typesAndImageNames.Length; i += 2) {
		            	FeatureClassType type = (FeatureClassType) typesAndImageNames[i];
		            	string basename = (string) typesAndImageNames[i + 1];
		            	if (basename != null) {
		              		var fileName = Application.PicsDirectory + basename + ".gif";
		              		if (File.Exists(fileName)) {
		                		pictureFiles.Add(type, basename + ".gif");
		              			}
		            		}
		          		}
		          	var defaultFileName = Application.PicsDirectory + cDefaultImageName;
		          	if (File.Exists(defaultFileName))
		          	{
		          		defaultPictureFile = cDefaultImageName;
		          	}
				} catch (IOException)
				{
		        	pictureFiles = new HashMap<FeatureClassType, string>();
					defaultPictureFile = null;
				}
				catch (SecurityException)
				{
		        	pictureFiles = new HashMap<FeatureClassType, string>();
					defaultPictureFile = null;
				}
			}
		}
	  
      	private void ConnectivityFlyIn_InitToolBars(object sender, ToolBarsEventArgs e)
      	{
	        ToolBar toolBar = e.ToolBars.Item(DocumentToolbarType.Main);
	        toolBar.Buttons.Add(MainToolbarButton, cConnectivityIconName, Resources.ConnectivityExplorer);
#if WEB_LAYER_OF_ANOTHER_VERSION // this version has no cloud product, SVF viewer or miscellaneous toolbar
			// In the cloud product with the SVF viewer the same button also goes on the
			// miscellaneous toolbar, so it can appear twice.
			if (Config.ProductInfo.CurrentlyRunning == Config.Product.Cloud && Application.Web.WebViewerType == WebViewerType.Svf) {
				ToolBar topToolBar = e.ToolBars.Item(DocumentToolbarType.Miscellaneous);
				topToolBar.Buttons.Add(MainToolbarButton, cConnectivityIconName, Resources.ConnectivityExplorer);
			}
#endif
        	MainToolbarButton.Click += MainToolbarButton_Click;
      	}
			
     	private void MainToolbarButton_Click(object sender, EventArgs e)
		{
			// The interaction starts only once the map is connected; otherwise the click does
			// nothing.
			if (!Document.Map.IsConnected(true))
			{
			  return;
			}
        	this.Application.Interaction(InteractionSelectFeautre);
      	}
      	
      	private void btnClose_Click(object sender, EventArgs e)
		{
        	HideFlyIn();
      	}
		
		private void InteractionSelectFeautre(object sender, InteractionEventArgs e)
      	{
	        // Opens the placeholder tab first, so the fly-in is visible while the user picks a
	        // feature.
	        ShowSelectOne();
	        Feature feature = GetSelectedFeature();
	        FeatureClass fc;
			// A feature already selected on the map is used directly; the user is asked to choose
			// one only when none is selected.
			if (feature == null)
			{
		        Document.Map.ChooseFeature(Resources.SelectFeatureExploreConnectivity, out feature, out fc, out _, out _);
			}
      
		    if (feature != null) {
				if (ShowFlyIn(feature)) {
		          return;
		        }
	        // Reached only when a feature was chosen but belongs to no logical topology; the
	        // fly-in is then hidden as well.
	        this.Application.MessageBox(Resources.FeatureNotInLogicalTopology, Resources.ConnectivityExplorer);
      		}
	        HideFlyIn();
      	}

      	private Feature GetSelectedFeature()
      	{
            Feature feature = null;
	        FidTidArray selections = Document.Map.GetLinkInfo();
		        
	        // Only the first entry of a multiple selection is used.
	        if (selections != null && selections.Count > 0) {
	          	FidTidPair[] fidTids = selections.ToArray();
	          	FeatureClass fclass = Document.Connection.FeatureClasses[fidTids[0].TID];

	          	if (fclass != null) {
	            	feature = fclass.GetFeature(fidTids[0].FID);

				}	
	        }
	        return feature;
      	}
  		
      	private void btnHelp_Click(object sender, EventArgs e)
      	{
	        this.Application.ShowHelp(Resources.help_FlyIn);
      	}
 
		private void Connection_JobSelected(object sender, Autodesk.Map.IM.Events.JobEventArgs e)
		{
			if (this.IsAvailable) 
			{
				Feature feature = this.RootFeature;
				if (feature != null) {
					// After a job switch the root feature is read again through the connection; if
					// it no longer exists the fly-in closes, otherwise every current tab is
					// rebuilt.
					FeatureClass fc = Document.Connection.FeatureClasses[feature.FeatureClass.ID];
					Feature newFeature = fc.GetFeature(feature.FID);
					if (newFeature == null) {
						HideFlyIn();
					} else {				
						List<LogicalTopology> topologies = new List<LogicalTopology>();
						// The topologies of the open tabs are reused here, not looked up again for
						// the feature.
						foreach (var controller in controllers) 
						{
							topologies.Add(controller.Topology);
						}
						ReloadTree(topologies);
					}
				}
				Application.Documents.Refresh();
			}
		}

		private void Connection_MetaTablesLoaded(object sender, EventArgs e)
		{
			// After meta tables reload, the tabs are recreated only when the feature's topology
			// set no longer matches them; otherwise the controllers get the reloaded feature and
			// their trees are rebuilt.
			Feature feature = this.RootFeature;
			if (feature != null) {
				FeatureClass fc = Document.Connection.FeatureClasses[feature.FeatureClass.ID];
				Feature newFeature = fc.GetFeature(feature.FID);
				List<LogicalTopology> topologies = FindTopologiesFor(feature);
				if (topologies.Count == 0) 
				{
					HideFlyIn();
				}
				else if (!AreTabsMatching(topologies)) 
				{
					// A deleted feature (newFeature null) hides the fly-in, as ShowFlyIn rejects null.
					if (newFeature == null || !ShowFlyIn(newFeature)) {
						HideFlyIn();
					}
				}
				else
				{
					foreach (var controller in controllers)
					{
						// Controllers with no root feature keep none, so cleared tabs stay empty.
						if (controller.RootFeature != null)
						{
							controller.RootFeature = newFeature;
						}
					}
					ReloadTree(topologies);
				}
			}
			Application.Documents.Refresh();
		}
  		  		
    	#region  -- public interface --
    	
		/// <summary>
		/// True only if fly-in is available.
		/// </summary>
		public bool IsBaseAvailable
		{
			get
			{
				return base.IsAvailable;
			}
		}

    	
    	/// <summary>
    	/// Gets the FlyIn's root feature.
    	/// </summary>
    	/// <value>The root feature.</value>
    	public Feature RootFeature
    	{
    		get
    		{
      			// All controllers of the same showing share one root feature, so the first one
      			// stands for the fly-in.
      			if (!IsAvailable || controllers.Count == 0) {
        			return null;
      			}
      			return controllers[0].RootFeature;
    		}
    	}

    	/// <summary>
    	/// Makes the fly-in available with a single placeholder tab, so that the
    	/// user may select any feature on the map to explore.
    	/// </summary>
		/// <seealso cref="ShowFlyIn"/>
    	public void ShowSelectOne() {
			// Passing an empty list only clears the existing tabs and controllers.
			CreateTabs(new List<LogicalTopology>());
      		// A null topology makes this a placeholder controller with no root feature, shown in
      		// an untitled tab.
      		FeatureExplorerControllerWeb c = new FeatureExplorerControllerWeb(this.Document, null, pictureFiles, defaultPictureFile);
      		WebFeatureExplorerUserControl ctrl = new WebFeatureExplorerUserControl();
     		
        	// Leaves 20 pixels of the tab control's height for the tab headers.
        	Size size = new Size(tbcTopologies.Size.Width, tbcTopologies.Size.Height - 20);

			ctrl.Size = size;        	
      		ctrl.Name = "fx_Dummy";
			ctrl.ShowZoomOnClickButton = false;
			c.ZoomOnClick = false;
			ctrl.Controller = c;
      		TabPage page = new TabPage();

        	tbcTopologies.TabPages.Add(page);
        	tbcTopologies.SelectedTab = page;
        	page.Controls.Add(ctrl);
      		controllers.Add(c);
	        c.InitTree();
      		isAvailable = true;
       		this.Application.Documents.Refresh();
    	}
    	
		/// <summary>
		/// Shows the fly-in with all valid topological relations for the given
		/// feature. All topological relations valid for the feature's feature
		/// class are searched for logical topologies in the connection of the
		/// feature.
		/// </summary>
		/// <param name="feature">
		/// The feature for which to obtain topological relations.
		/// </param>
		/// <returns>
		/// False when no topological relations are found for the given feature,
		/// true otherwise.
		/// </returns>
		public bool ShowFlyIn(Feature feature)
		{
      		// A null feature is rejected before any tab is changed.
      		if (feature == null) throw new ArgumentNullException();
        	List<LogicalTopology> topologies = FindTopologiesFor(feature);
        	if (topologies.Count == 0) {
          		return false;
        	}
			// Tabs are rebuilt only when the topology list differs in count or order, so repeated
			// showings keep the existing tab pages.
			if (!AreTabsMatching(topologies)) {
	        	CreateTabs(topologies);
			}
			foreach (FeatureExplorerControllerWeb controller in controllers) 
			{
				controller.RootFeature = feature;
				controller.InitTree();
			}

			int indexToSelect = -1;
			// Selects the first tab whose topology appears in the preferred topology ID list; when
			// none matches, the tab already selected keeps focus.
			foreach (long topologyId in this.usedTopologyIds) {
				for (int i = 0; i < controllers.Count; i++) {
					if (controllers[i].Topology.ID == topologyId) {
						indexToSelect = i;
						break;
					}
				}
				if (indexToSelect >= 0) {
					tbcTopologies.SelectedIndex = indexToSelect;
					break;
				}
			}
			isAvailable = true;
			this.Application.Documents.Refresh();

			if (indexToSelect < 0)
			{
				indexToSelect = tbcTopologies.SelectedIndex;	
			}
			// Highlighting applies only to the selected tab's controller.
			controllers[indexToSelect].HighlightAll();
       		return true;
		}
  		
    	/// <summary>
    	/// Checks whether the given feature is part of the tree of one of the
    	/// treeviews associated with this fly-in.
    	/// </summary>
    	/// <param name="feature">The feature.</param>
    	/// <returns><c>true</c> if feature is in tree; otherwise, <c>false</c>.</returns>
    	public bool IsInTree(Feature feature)
    	{
			if (!IsAvailable) {
	        	return false;
	      	}
	      	foreach (var controller in controllers) {
	        	if (controller.IsInTree(feature)) 
	        	{
		        	return true;
	        	}
	      	}
    		return false;
    	}
    	
    	/// <summary>
    	/// Reload tree of the specified topologies, if rebuilding treeview is
    	/// desired or neccessary, e.g. when connection is saved.
    	/// </summary>
    	/// <param name="topologies">The topologies.</param>
		public void ReloadTree(ICollection<LogicalTopology> topologies)
		{
			if (this.IsAvailable) {
				// Uses a set of IDs so each controller is checked with a single lookup; topologies
				// without a tab are ignored.
				Autodesk.Map.IM.Collections.Generic.HashSet<long> topologyIds = new Autodesk.Map.IM.Collections.Generic.HashSet<long>(topologies.Count);
	        	foreach (var topology in topologies) 
	        	{
	          		topologyIds.Put(topology.ID);
	        	}
				foreach (var controller in controllers) {
	          		if (topologyIds.Contains(controller.Topology.ID)) {
	           			controller.InitTree();
	          		}
	        	}
			}
		}
    	
		/// <summary>
    	/// Hides the fly-in.
    	/// </summary>
    	public void HideFlyIn()
    	{
      		// Clearing the root feature and reinitialising empties each tree; controllers with no
      		// root are skipped, since they are already empty.
      		foreach (var controller in controllers) {
          		if (controller.RootFeature != null) {
            		controller.RootFeature = null;
            		controller.InitTree();
          		}
      		}
			isAvailable = false;
			this.Application.Documents.Refresh();
    	}	
		
		/// <summary>
		/// Overrider for the IsAvailable property
		/// </summary>
		public override bool IsAvailable
		{
			get
			{
				return isAvailable;
			}
		}

    	#endregion  -- public interface --
  		
    	#region  -- private helpers --
    	
    	private List<LogicalTopology> FindTopologies()
    	{
        	List<LogicalTopology> topologies = new List<LogicalTopology>();
        	foreach (Autodesk.Map.IM.Data.Doc.Topologies.Topology topology in Document.Connection.Topologies) 
        	{
		        if (topology.Type == TopologyType.Logical) {
		          	topologies.Add((LogicalTopology) topology);
		        }
      		}
      		return topologies;
    	}
    	
    	private List<LogicalTopology> FindTopologiesFor(Feature feature)
    	{
        	List<LogicalTopology> topologies = new List<LogicalTopology>();
        	foreach (Autodesk.Map.IM.Data.Doc.Topologies.Topology topology in Document.Connection.Topologies) 
        	{
	          	if (topology.Type == TopologyType.Logical) {
	           		LogicalTopology logicalTpl = (LogicalTopology) topology;
	            	foreach (FeatureClass fc in logicalTpl.BaseClasses) {
	              		if (fc.ID == feature.FeatureClass.ID) {
	                		topologies.Add(logicalTpl);
	                		break;
	              		}
	            	}
	          	}
        	}
      		return topologies;
    	}
    	
      	private bool AreTabsMatching(List<LogicalTopology> topologies)
      	{
        	// Matching needs the same count and the same IDs in the same order; a placeholder
        	// controller with a null topology never matches.
        	if (topologies.Count != this.controllers.Count) {
          		return false;
        	}
        	for (int i = 0; i < topologies.Count; i++) {
          		LogicalTopology controllerTopology = controllers[i].Topology;
          		if (controllerTopology == null || topologies[i].ID != controllerTopology.ID) {
            		return false;
          		}
        	}
        	return true;
     	}

      	private void CreateTabs(List<LogicalTopology> topologies)
      	{
			// Old trees are emptied before the controllers are discarded, so no stale tree stays
			// loaded.
			foreach (var controller in controllers) {
		        controller.RootFeature = null;
		        controller.InitTree();
	     	}
	      	controllers.Clear();
	      	tbcTopologies.TabPages.Clear();
	      	
	        foreach (LogicalTopology topology in topologies) {
	          	FeatureExplorerControllerWeb controller = new FeatureExplorerControllerWeb(this.Document, topology, pictureFiles, defaultPictureFile);
	          	WebFeatureExplorerUserControl ctrl = new WebFeatureExplorerUserControl();
	        	Size size = new Size(tbcTopologies.Size.Width, tbcTopologies.Size.Height - 20);
	          	
				ctrl.Size = size;	 
	          	// The control name comes from the topology name and the tab caption from its
	          	// caption; tabs are added in the order of the list.
	          	ctrl.Name = "fex_" + topology.Name;
			  	ctrl.ShowZoomOnClickButton = false;
			  	controller.ZoomOnClick = false;
			  	ctrl.Controller = controller;
	          	TabPage page = new TabPage();
	          	page.Name = topology.Caption;
	          	page.Text = topology.Caption;		          	
	          	tbcTopologies.TabPages.Add(page);
	          	page.Controls.Add(ctrl);
	          	controllers.Add(controller);
	        }
	      }
    	
    	#endregion  -- private helpers --
    	
    		
        #region clean up
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
        
        #endregion

      private const string cDefaultImageName = "ClosedFolder.gif";
      
      private readonly List<FeatureExplorerControllerWeb> controllers = new List<FeatureExplorerControllerWeb>();
      
      /// <summary>
      /// Preferred topology IDs for choosing the initial tab, tried in list order.
      /// </summary>
      private readonly Autodesk.Map.IM.Collections.Generic.LinkedList<long> usedTopologyIds = new Autodesk.Map.IM.Collections.Generic.LinkedList<long>();
      
      private bool isAvailable;
      private HashMap<FeatureClassType, string> pictureFiles;
      private string defaultPictureFile;
      public ToolBarButton MainToolbarButton = new ToolBarButton();
		private const string cConnectivityIconName = "ValidateConnectivity";
		
		/// <summary>
		/// Pairs of feature class type and icon base name; the order must stay type, then name.
		/// </summary>
		private static readonly object[] typesAndImageNames = new object[] {
			            FeatureClassType.Attribute, "Attribute",
			            FeatureClassType.Centroid, "Centroid",
			            FeatureClassType.Collection, "Collection",
			            FeatureClassType.CompoundLineString, "CompoundLineString",
			            FeatureClassType.CompoundPolygon, "CompoundSurface",
			            FeatureClassType.Dimension, "Dimension",
			            FeatureClassType.Label, "Label",
			            FeatureClassType.LineString, "LineString",
			            FeatureClassType.Point, "Point",
			            FeatureClassType.Polygon, "Polygon"
			          };
		
	    private System.ComponentModel.IContainer components;
		private Autodesk.Map.IM.Forms.Button btnHelp;
		private Autodesk.Map.IM.Forms.TabControl tbcTopologies;
		private Autodesk.Map.IM.Forms.Button btnClose;
		private Autodesk.Map.IM.Forms.Label label1;

		private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConnectivityFlyInWeb));
            this.btnHelp = new Autodesk.Map.IM.Forms.Button();
            this.tbcTopologies = new Autodesk.Map.IM.Forms.TabControl();
           this.btnClose = new Autodesk.Map.IM.Forms.Button();
            this.label1 = new Autodesk.Map.IM.Forms.Label();
            resources.ApplyResources(this.btnHelp, "btnHelp");
            btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
            resources.ApplyResources(this.tbcTopologies, "tbcTopologies");
            resources.ApplyResources(this.btnClose, "btnClose");
            btnClose.Click += new System.EventHandler(this.btnClose_Click);
            resources.ApplyResources(this.label1, "label1");
            this.ContainerName = "btnClose";
            this.Controls.Add(this.btnHelp);
            this.Controls.Add(this.tbcTopologies);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.label1);
            resources.ApplyResources(this, "$this");
   		   		}
#if OTHER_VERSION_CONTROLLER // another version of FeatureExplorerControllerWeb.cs (on WebDocumentFeatureExplorerController and Data.Doc.DocumentDataProvider, which no part holds); the fly-in builds on that file's controller
    	private class FeatureExplorerControllerWeb : WebDocumentFeatureExplorerController 
    	{
    		public FeatureExplorerControllerWeb(Autodesk.Map.IM.Data.Doc.DocumentDataProvider dataProvider, LogicalTopology topology, HashMap<FeatureClassType, string> pictureFiles, string defaultPictureFile)
        	: base(dataProvider)
      		{
        		// The setter below also clears RootFeature, so a root feature must be set after
        		// construction.
        		this.topology = topology;
        		Topology = topology;
        		this.pictureFiles = pictureFiles;		        		
	    		this.defaultPictureFile = defaultPictureFile;
	    		this.ZoomOnClick = false;
			}
    		
			public LogicalTopology Topology
			{
				get
				{
					return this.topology;
				}
	        	set
	        	{
					this.topology = value;
					if (value != null) {
						this.Name = value.Name;
						this.RootFeature = null;
					}
				}
			}
			
	    	/// <summary>
	    	/// Gets used icon file by feature class type.
	    	/// </summary>
	    	/// <param name="type">Type.</param>
	    	/// <returns>Icon file name.</returns>
	    	protected override string GetImageByType(FeatureClassType type)
	    	{
				string temp;
				// Unmapped types return null, and the base explorer falls back to its default
				// image.
				if (!pictureFiles.TryGetValue(type, out temp))
				{
					return null;
				}
				return temp;
	    	}
	    	
	    	/// <summary>
	    	/// Gets used default icon file.
	    	/// </summary>
	    	/// <returns>File name.</returns>
	    	protected override string GetDefaultImage()
	    	{
	    		return defaultPictureFile;
	    	}
	    	
	    	private LogicalTopology topology;
	    	private HashMap<FeatureClassType, string> pictureFiles;
    		private string defaultPictureFile;
    	}
#endif
    }
}
