using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Forms.UserControls.Tracing.DefaultControls;
using Autodesk.Map.IM.Forms.UserControls.Tracing.TopologyTracer;
using Autodesk.Map.IM.Tools.DataValidation;
using Autodesk.Map.IM.Tracing;

namespace Autodesk.Map.IM.Forms.UserControls.Tracing
{
	/// <summary>
	/// This class is the base implementation of a tracing controller. A tracing controller is responsible for creating and managing a Tracing-UserControl which is as well defined by a TracingConfiguration.
	/// The controller collects Data-Objects stores in an AbstractTracingData-instance from each Control and invokes it's Trace-method when TopologyManager.TraceFeature is called.
	/// </summary>
	public abstract class AbstractTracingController : ValidationBaseNotify
	{
		#region Members

		/// <summary>
		///  Documet
		/// </summary>
		private readonly Document						document;
		/// <summary>
		/// Topology which is used for tracing.
		/// </summary>
		private Topology								topology;

        /// <summary>
        /// Utility class of the Topology schema.
        /// </summary>
		private Utility							        utilityModel;
		/// <summary>
		/// The IContainerControl which holds all ContainerControls.
		/// </summary>
		private readonly ITracingContainer				tracingContainer;
		/// <summary>
		/// This is the ITracingData-instance which defines the data the TracingControl holds.
		/// </summary>
		private readonly ITracingContainerData			tracingContainerData;
		/// <summary>
		/// If true a progress bar is visualized during tracing; Default is enabled
		/// </summary>
		private bool									tracingWithProgressBar = true;
		/// <summary>
		/// The tracing settings.
		/// </summary>
		private readonly TracingSettingsData			tracingSettingsData;
		/// <summary>
		/// TracingTopologyManager class.
		/// </summary>
		private TopologyTraceManager					topologyTraceManager;
		/// <summary>
		/// List of features based on the tracing results.
		/// </summary>
		private IList<Feature>							tracingResultFeatures;
		/// <summary>
		/// Tracing result.
		/// </summary>
		private TracingResult							originalTracingResult;
		/// <summary>
		/// Holds the controls in the order they were added. mContainerDataList holds their data,
		/// keyed by the same control IDs.
		/// </summary>
		private readonly List<ITracingContainerControl> mContainerControls = new List<ITracingContainerControl>();
		/// <summary>
		/// The key for reading or writing the Id of the NetworkSearchTemplate-entity in the configuration database of the map document.
		/// </summary>
		private const string							SELECTEDTRACINGTEMPLATEKEY = "SELECTED_TRACING_TEMPLATE";
		/// <summary>
		/// The key for reading or writing the Ids of the NetworkSearchConditions-entities in the configuration database of the map document.
		/// </summary>
		private const string							SELECTEDUSERSTOPCONDITIONSKEY = "SELECTED_USER_STOPCONDITIONS";
		/// <summary>
		/// The key for reading or writing the Id of the NetworkSearchTemplate-Direction in the configuration database of the map document.
		/// </summary>
		private const string							SELECTEDDIRECTIONTOTRACEKEY = "SELECTED_DIRECTION_TO_TRACE";
		/// <summary>
		/// The key for reading or writing the Id of the NetworkSearchTemplate-IncludeStopFeatures flag in the configuration database of the map document.
		/// </summary>
		private const string							SELECTEDINCLUDESTOPFEATURESKEY = "SELECTED_INCLUDE_STOP_FEATURES";
        /// <summary>
        /// Keep the result features result after displaying trace result.
        /// </summary>
        private bool                                    isResultDisplayedInFeatureExplorer = true;
		#endregion

		#region Constants

		/// <summary>
		/// This constant determines the id for a TracingTemplateSelectionControl.
		/// </summary>
		public const string TRACINGTEMPLATESELECTIONID = "TRACING_TEMPLATE_SELECTION";
		/// <summary>
		/// This constant determines the id for a TracingFeatureSelectionControl.
		/// </summary>
		public const string TRACINGFEATURESELECTIONID = "TRACING_FEATURE_SELECTION";
		/// <summary>
		/// This constant determines the id for a TracingOptionsControl.
		/// </summary>
		public const string TRACINGOPTIONSID = "TRACING_OPTIONS";

        /// <summary>
        /// The key for the start feature selection control.
        /// </summary>
        public const string SELECT_START_FEATURE = "SelectStartFeature";

        /// <summary>
        /// The key for the stop feature selection control.
        /// </summary>
        public const string SELECT_STOP_FEATURE = "SelectStopFeature";

        /// <summary>
        /// The key for the end feature selection control.
        /// </summary>
        public const string SELECT_END_FEATURE = "SelectEnd";

        /// <summary>
        /// The key for the end highlight a feature control.
        /// </summary>
        public const string HIGHLIGHT_FEATURE = "HighlightFeature";

        /// <summary>
        /// The key for the remove toolbar button.
        /// </summary>
        public const string REMOVE = "DeleteFeature";

        /// <summary>
        /// The key for the zoom in to start feature or stop feature.
        /// </summary>
        public const string ZOOM_IN_SELECTED = "ZoomInSelected";

        /// <summary>
        /// The key for the new feature push button.
        /// </summary>
        public const string NEW_RECORD = "NewRecord";

        /// <summary>
        /// The key for the edit feature push button.
        /// </summary>
        public const string EDIT_RECORD = "EditRecord";

        /// <summary>
        /// The key for delete feature push button in tree view toolbar.
        /// </summary>
        public const string DELETE = "Delete";
        #endregion
        #region Abstract Methods

        /// <summary>
		/// This method initializes the controls which will be displayed in this DlgController.
		/// </summary>
		protected abstract void InitDefaultControls(bool isThemeSupportable = false);
		/// <summary>
		/// This method shows the given error-message as a MessageBox.
		/// </summary>
		/// <param name="message">The error message.</param>
		protected abstract void ShowErrorMessage(string message);
		/// <summary>
		/// This method creates the TraceArgs out of the tracing data and calls tracingTopologyManager's TraceFeature-method which will trace the topology.
		/// </summary>
		/// <returns>If tracing was successfully</returns>
		public abstract bool Trace();
		#endregion 

		#region Fields

		/// <summary>
		/// This dictionary holds all ControlData keyed by the control-string.
		/// </summary>
		private readonly Dictionary<string, AbstractTracingData> mContainerDataList = new Dictionary<string, AbstractTracingData>();
        #endregion

        #region Constructors and Destructors

        /// <summary>
		/// Constructor of the AbstractTracingController.
		/// </summary>
		/// <param name="document">Current document</param>
		/// <param name="topology">The Topology-instance used for tracing.</param>
		/// <param name="tracingContainer">The IContainerControl-instance which holds the ITracingControls.</param>
		/// <param name="tracingSettingsData">The TracingSettingsData-instance which contains the tracing settings.</param>
        /// <param name="isThemeSupportable">Check if visualization theme support or not.</param>
		protected AbstractTracingController(Document document, Topology topology, ITracingContainer tracingContainer, TracingSettingsData tracingSettingsData, bool isThemeSupportable)
		{
            if (document == null)
            {
                throw new ArgumentNullException("document");
            }
			if(topology == null)
			{
				throw new ArgumentNullException("topology");
			}
			if(tracingContainer == null)
			{
				throw new ArgumentNullException("tracingContainer");
			}
			if(tracingSettingsData == null)
			{
				throw new ArgumentNullException("tracingSettingsData");
			}
			// All settings are read and written under this thema, so an empty value would make
			// them unusable.
			if(string.IsNullOrEmpty(tracingSettingsData.SettingsThema))
			{
				throw new ArgumentException("The settings thema cannot be null or empty.");
			}
            this.document = document;
            this.topology = topology;
			this.tracingContainer = tracingContainer;
			this.tracingSettingsData = tracingSettingsData;
			// The container data must exist before RetrieveSettings runs, because that method
			// returns without reading anything while TracingContainerData is null.
			this.tracingContainerData = new TracingContainerData(this);
			this.tracingContainerData.DataChanged += TracingContainerData_DataChanged;
			this.tracingContainer.Data = this.tracingContainerData;
            // Needs document and topology already assigned, because it reads them through the
            // Document and Topology properties.
            LoadUtilityModel();
			// Runs after LoadUtilityModel and before InitDefaultControls, so the default controls
			// are built against data that already holds the restored template, stop conditions,
			// direction and stop-feature option.
			this.RetrieveSettings();

			// This abstract call runs the derived override before the derived constructor body, so
			// fields that a subclass assigns in its own constructor are not yet set here.
			this.InitDefaultControls(isThemeSupportable);
		}

        /// <summary>
        /// Same as the main constructor, with theme support off.
        /// </summary>
        protected AbstractTracingController(Document document, Topology topology, ITracingContainer tracingContainer, TracingSettingsData tracingSettingsData) : this(document, topology, tracingContainer, tracingSettingsData, false) { }

        /// <summary>
        /// Load utility object.
        /// </summary>
        private void LoadUtilityModel()
        {
            // The first utility whose topology ID matches wins. If none matches, utilityModel
            // stays null.
            foreach (Utility utilityEntity in this.Document.Connection.Utilities)
            {
                if (Topology.ID == utilityEntity.Topology.ID)
                {
                    this.utilityModel = utilityEntity;
                    return;
                }
            }
        }
        #endregion

        #region Events

        /// <summary>
		/// This event is fired when the initialization of the controller has finished.
		/// </summary>
		public event EventHandler<EventArgs> Initialized;

		#endregion
		#region Methods
		/// <summary>
		/// This method validates the tracing conditions.
		/// If any ContainerControl's data has an error message set, the container is disabled, the first error message is shown by calling ShowErrorMessage() and the method returns false.
		/// </summary>
		/// <returns>True if the tracing conditions are fulfilled.</returns>
		private bool CheckInitialTracingConditions()
		{
			// Only the first error in dictionary enumeration order is shown. The container stays
			// disabled after a failure.
			foreach(AbstractTracingData controlData in ContainerDataList.Values)
			{
				if(!string.IsNullOrEmpty(controlData.ErrorMessage))
				{
					TracingContainer.EnableContainer = false;
					this.ShowErrorMessage(controlData.ErrorMessage);
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// This method fires the Initialized-event if there are any handlers attached.
		/// </summary>
		private void FireInitializedEvent()
		{
			if(this.Initialized != null)
			{
				this.Initialized(this, EventArgs.Empty);
			}
		}

        #endregion
        #region Properties

		/// <summary>
		/// Gets document.
		/// </summary>
        public Document Document
        {
            get { return document; }
        }

		/// <summary>
		/// Gets or sets Topology Record.
		/// </summary>
		public Topology Topology
		{
			get { return topology; }
			// Setting this reloads neither UtilityModel nor the stored settings, which both still
			// reflect the topology given to the constructor.
			set { topology = value; }
		}
        
        /// <summary>
        /// Gets Utility Record.
        /// </summary>
        public Utility UtilityModel
        {
            get { return utilityModel; }
        }

		/// <summary>
		/// Gets the IContainerControl-instance.
		/// </summary>
		public ITracingContainer TracingContainer
		{
			get { return this.tracingContainer; }
		}

		/// <summary>
		/// Gets the ITracingData-instance.
		/// </summary>
		public ITracingContainerData TracingContainerData
		{
			get { return this.tracingContainerData; }
		}

		/// <summary>
		/// Gets the topology tracer.
		/// </summary>
		public ITopologyTracer TopologyTracer
		{
			get
			{
				// With no topology there is no tracer, and callers get null.
				if(Topology == null)
				{
					return null;
				}

				if(this.topologyTraceManager == null)
				{
					this.topologyTraceManager = new TopologyTraceManager();
				}

				// The manager is created once and then reused. The tracer is looked up again on
				// every call, using the current topology type.
				return topologyTraceManager.GetTopologyTracer(Topology.Type);
			}
		}

		/// <summary>
		/// Gets list of features based on the tracing results.
		/// </summary>
		/// <value>The tracing result features.</value>
		public IList<Feature> TracingResultFeatures
		{
			get
			{
				return tracingResultFeatures;
			}
			protected set
			{
				tracingResultFeatures = value;
			}
		}

		/// <summary>
		/// Gets tracing result. This is not just geometries of the tracing result.
		/// </summary>
		/// <value>The original tracing result.</value>
		public TracingResult OriginalTracingResult
		{
			get
			{
				return originalTracingResult;
			}
			protected set
			{
				originalTracingResult = value;
			}
		}

		/// <summary>
		/// Delegates to the container data. This controller does not evaluate the conditions
		/// itself.
		/// </summary>
		public bool IsTracingConditionFulfilled
		{
			get
			{
				return this.TracingContainerData.IsTracingConditionFulfilled;
			}
		}

		/// <summary>
		/// Gets or sets whether a progress bar is used during tracing or not.
		/// </summary>
		public bool TracingWithProgressBar
		{
			get { return tracingWithProgressBar; }
			set { tracingWithProgressBar = value; }
		}

        /// <summary>
        /// Gets whether tracing result will be displayed in Feature Explorer or not.
        /// </summary>
        public bool IsResultDisplayedInFeatureExplorer
        {
            get { return isResultDisplayedInFeatureExplorer; }
            set { isResultDisplayedInFeatureExplorer = value;}
        }

		/// <summary>
		/// Gets the list containing the tracing containers.
		/// </summary>
		private IList<ITracingContainerControl> ContainerControls
		{
			get { return mContainerControls; }
		}

		/// <summary>
		/// Gets the dictionary containing the control Id and corresponding tracing data.
		/// </summary>
		private Dictionary<string, AbstractTracingData> ContainerDataList
		{
			get { return mContainerDataList; }
		}

		/// <summary>
		/// Gets the tracing settings.
		/// </summary>
		private TracingSettingsData TracingSettingsData
		{
			get { return tracingSettingsData; }
		}

		/// <summary>
		/// Gets the key for reading or writing the Id of the NetworkSearchTemplate value in the configuration database of the map document.
		/// </summary>
		private string TracingTemplateKey
		{
			// An empty or null key in the settings data falls back to the built-in default key.
			// The same rule applies to the three keys below.
			get { return string.IsNullOrEmpty(tracingSettingsData.TracingTemplateKey) ? SELECTEDTRACINGTEMPLATEKEY : tracingSettingsData.TracingTemplateKey; }
		}

		/// <summary>
		/// Gets the key for reading or writing the Id of the NetworkSearchCondition values in the configuration database of the map document.
		/// </summary>
		private string TracingStopConditionsKey
		{
			get { return string.IsNullOrEmpty(tracingSettingsData.TracingStopConditionsKey) ? SELECTEDUSERSTOPCONDITIONSKEY : tracingSettingsData.TracingStopConditionsKey; }
		}

		/// <summary>
		/// Gets the key for reading or writing the Id of the NetworkSearchTemplate direction value in the configuration database of the map document.
		/// </summary>
		private string TracingDirectionKey
		{
			get { return string.IsNullOrEmpty(tracingSettingsData.TracingDirectionKey) ? SELECTEDDIRECTIONTOTRACEKEY : tracingSettingsData.TracingDirectionKey; }
		}

		/// <summary>
		/// Gets the key for reading or writing the Id of the NetworkSearchTemplate IncludeStopFeatures value in the configuration database of the map document.
		/// </summary>
		private string TracingIncludeStopFeaturesKey
		{
			get { return string.IsNullOrEmpty(tracingSettingsData.TracingIncludeStopFeaturesKey) ? SELECTEDINCLUDESTOPFEATURESKEY : tracingSettingsData.TracingIncludeStopFeaturesKey; }
		}

		/// <summary>
		/// This method initializes the controller. Controller initilization will fail if the tracing conditions are not valid. 
		/// A message box will appear displaying the error meessage(s).
		/// </summary>
		/// <returns>True if initialization (including the tracing conditions) were valid.</returns>
		public bool Initialize()
		{
			// before actual initialization check if tracing conditions are fulfilled
			if(!CheckInitialTracingConditions())
			{
				return false;
			}

			// Controls reach the container in the order they were passed to AddControl.
			foreach(ITracingContainerControl control in ContainerControls)
			{
				this.TracingContainer.AddControl(control);
			}

			this.FireInitializedEvent();

			return true;
		}

		/// <summary>
		/// This method initializes the controller. Controller initilization will fail if the tracing conditions are not valid. 
		/// A message box will appear displaying the error meessage(s).
		/// </summary>
		/// <returns>True if initialization (including the tracing conditions) were valid.</returns>
		public bool Initialize(NetworkSearchTemplate preselectedNetworkSearchTemplate, bool isTracingTemplateControlVisible)
		{
			// before actual initialization check if tracing conditions are fulfilled
			if(!CheckInitialTracingConditions())
			{
				return false;
			}

			// The null check comes after the condition check, so a failing condition returns false
			// even when the template is null.
			if(preselectedNetworkSearchTemplate == null)
			{
				throw new ArgumentNullException("preselectedNetworkSearchTemplate");
			}

			foreach(ITracingContainerControl control in ContainerControls)
			{
				if(control.ID.Equals(TRACINGTEMPLATESELECTIONID))
                {
                    TracingTemplateSelectionData data = control.Data as TracingTemplateSelectionData;
					if(data != null)
					{
						// The exception below is thrown part-way through the loop, after earlier
						// controls in the list have already been added to the container.
						if(data.NetworkSearchTemplates.Contains(preselectedNetworkSearchTemplate))
						{
							data.SelectedNetworkSearchTemplate = preselectedNetworkSearchTemplate;
							data.IsTracingControlVisible = isTracingTemplateControlVisible;

							if(data.IsTracingControlVisible)
							{
								// The template control is shown but disabled, so the user cannot
								// change the preselected template.
								TracingContainer.AddControl(control);
								data.IsTracingControlEnabled = false;
							}
						}
						else
						{
							throw new InvalidOperationException("The passed NetworkSearchTemplate is not found in the collection of NetworkSearchTemplates in the TracingTemplateSelectionData object.");
						}
					}
				}
				else
				{
					TracingContainer.AddControl(control);
				}
			}

			if(!isTracingTemplateControlVisible)
			{
				// This removes the control and its data only from this controller's lists. The
				// container is not touched.
				this.RemoveControl(TRACINGTEMPLATESELECTIONID);
			}

			this.FireInitializedEvent();

			return true;
		}

		/// <summary>
		/// This method relayout all controls to make it high resolution supporting.
		/// </summary>
		/// <param name="userControl">The user control to re-layout.</param>
		private void ReLayoutControl(System.Windows.Forms.UserControl userControl)
		{
			// Declaring the standard DPI as the design baseline lets Windows Forms scale the
			// control from that baseline to the current display DPI. Layout is performed after
			// both values are set.
			userControl.AutoScaleDimensions = new System.Drawing.SizeF(ControlHiPPIHelper.StandardDPIX, ControlHiPPIHelper.StandardDPIY);
			userControl.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			userControl.PerformLayout();
		}
		/// <summary>
		/// This method is responsible for adding an IContainerControl.
		/// The IContainerControl's UserControl will be added to this Controller's IContainerControl.
		/// The IContainerControl's Data-instance will be added to this Controller's ContainerDataList.
		/// </summary>
		/// <param name="containerControl">The IContainerControl to add.</param>
		public void AddControl(ITracingContainerControl containerControl)
		{
			if(containerControl == null)
			{
				throw new ArgumentNullException("containerControl");
			}

			// GetControl throws ArgumentNullException for a null or empty ID, so such a control is
			// rejected before anything is stored.
			ITracingContainerControl existingControl = this.GetControl(containerControl.ID);

			if(existingControl != null)
			{
				throw new ArgumentException("A control with the same ID already exists.");
			}

			// Rejected before the control is stored, so every entry in ContainerControls has a
			// matching entry in ContainerDataList.
			if(containerControl.Data == null)
			{
				throw new ArgumentException("The given control doesn't have any Data object associated.");
			}
			// Re-layout control to fit high resolution
			System.Windows.Forms.UserControl containerUserControl = containerControl as System.Windows.Forms.UserControl;
			if (containerUserControl != null)
			{
				ReLayoutControl(containerUserControl);
			}

			this.ContainerControls.Add(containerControl);

			if(this.ContainerDataList.ContainsKey(containerControl.ID))
			{
				throw new ArgumentException("A ITracingContainerControl-DataObject with the same ID already exists.");
			}

			this.ContainerDataList.Add(containerControl.ID, containerControl.Data);
		}

		/// <summary>
		/// This method is responsible for removing ITracingContainerControl-instance. 
		/// When the ITracingContainerControl was actual added, the Data-instance will be removed to this Controller's ContainerDataList.
        /// </summary>
		/// <param name="containerControl">The IContainerControl to remove.</param>
		public void RemoveControl(ITracingContainerControl containerControl)
		{
			if(containerControl == null)
			{
				throw new ArgumentNullException("containerControl");
			}

			// Neither call throws when the control or its ID is absent, so removing a control that
			// was never added does nothing.
			this.ContainerControls.Remove(containerControl);
			this.ContainerDataList.Remove(containerControl.ID);
		}

		/// <summary>
		/// This method removes a ITracingContainerControl which is associated with the given id.
		/// When the ITracingContainerControl was actual added, the Data-instance will be removed to this Controller's ContainerDataList.
		/// </summary>
		/// <param name="id">The id of the IContainerControl which should be removed.</param>
		public void RemoveControl(string id)
		{
			if(string.IsNullOrEmpty(id))
			{
				// An empty ID is also reported as ArgumentNullException.
				throw new ArgumentNullException("id");
			}

			ITracingContainerControl containerControl = this.GetControl(id);
			if (containerControl != null)
            {
                this.ContainerControls.Remove(containerControl);
                this.ContainerDataList.Remove(containerControl.ID);
			}
		}

		/// <summary>
		/// Removes all added controls from the controller.
		/// </summary>
		public void RemoveAllControls()
		{
			this.ContainerControls.Clear();
			this.ContainerDataList.Clear();
		}

		/// <summary>
		/// This method retrieves the IContainerControl's UserControl by its control id.
		/// </summary>
		/// <param name="id">The control id of the requested IContainerControl.</param>
		/// <returns>The corresponding IContainerControl if it is available in this.ContainerControls, else null.</returns>
		public ITracingContainerControl GetControl(string id)
		{
			if(string.IsNullOrEmpty(id))
			{
				throw new ArgumentNullException("id");
			}

			foreach(ITracingContainerControl control in mContainerControls)
			{
                // string.Equals compares ordinally and case-sensitively, so IDs must match
                // exactly.
                if(id.Equals(control.ID))
                {
					return control;
				}
			}

			return null;
		}

		/// <summary>
		/// This method writes the current selected NetworkSearchTemplate and NetworkSearchConditions to the MapDocument configuration table.
		/// </summary>
		public void SaveSettings()
		{
			// The constructor already guarantees SettingsThema is non-empty, so normally only the
			// container data or document could stop the save here.
			if(this.TracingSettingsData == null || this.TracingSettingsData.SettingsThema == null || this.TracingContainerData == null || this.Document == null)
			{
				return;
			}

			// Without a selected template nothing is written, and the previously stored template
			// ID stays in the settings.
			if(this.TracingContainerData.SelectedNetworkSearchTemplate != null)
			{
				this.Document.Settings.Write(this.TracingSettingsData.SettingsThema, this.TracingTemplateKey, Settings.Dependency.AllUsers, this.TracingContainerData.SelectedNetworkSearchTemplate.ID);
			}

			if(this.TracingContainerData.StopConditions != null && this.TracingContainerData.StopConditions.Count > 0)
			{
				CultureInfo culture = CultureInfo.InvariantCulture;
				// IDs are joined with ';' in invariant culture, and the trailing separator is cut
				// afterwards. For example, IDs 12 and 7 become "12;7". Conditions with an empty or
				// null name are not stored.
				StringBuilder conditionIds = new StringBuilder();
				foreach(NetworkSearchCondition stopCondition in this.TracingContainerData.StopConditions)
				{
					if(!string.IsNullOrEmpty(stopCondition.Name))
					{
						conditionIds.Append(stopCondition.ID.ToString(culture)).Append(";");
					}
				}

				if(conditionIds.Length > 0)
				{
					conditionIds.Length--;
				}

				this.Document.Settings.Write(this.TracingSettingsData.SettingsThema, this.TracingStopConditionsKey, Settings.Dependency.AllUsers, conditionIds.ToString());
			}
			else
			{
				// Writing an empty string clears any earlier selection, so RetrieveSettings
				// restores no stop conditions.
				this.Document.Settings.Write(this.TracingSettingsData.SettingsThema, this.TracingStopConditionsKey, Settings.Dependency.AllUsers, string.Empty);
			}

			// NotSet is never written, so a direction stored earlier is kept.
			if(this.TracingContainerData.TraceDirection != default(NetworkSearchTemplate.TraceDirection))
			{
				this.Document.Settings.Write(this.TracingSettingsData.SettingsThema, this.TracingDirectionKey, Settings.Dependency.AllUsers, (int)this.TracingContainerData.TraceDirection);
			}

			// bool.ToString() writes "True" or "False", the form RetrieveSettings parses back.
			this.Document.Settings.Write(this.TracingSettingsData.SettingsThema, this.TracingIncludeStopFeaturesKey, Settings.Dependency.AllUsers, this.TracingContainerData.IncludeStopFeatures.ToString());
		}
        
		/// <summary>
		/// This method reads stored settings of the current selected NetworkSearchTemplate and NetworkSearchConditions from the MapDocument configuration table.
		/// </summary>
		public void RetrieveSettings()
		{
			// No check is made here for whether controls exist, so this can run from the
			// constructor before InitDefaultControls.
			if(this.TracingSettingsData == null || this.TracingSettingsData.SettingsThema == null || this.TracingContainerData == null || this.Document == null || this.Topology == null)
			{
				return;
			}

			try
			{
				string tracingTemplateString = this.Document.Settings.ReadString(this.TracingSettingsData.SettingsThema, this.TracingTemplateKey, Settings.Dependency.AllUsers);
				NetworkSearchTemplate tracingTemplate = null;
				if(!string.IsNullOrEmpty(tracingTemplateString))
				{
					// A non-numeric stored ID throws FormatException, which is caught below. Every
					// later setting is then skipped, while values applied before the failure stay.
					long tracingTemplateId = System.Convert.ToInt64(tracingTemplateString);
					tracingTemplate = this.Topology.NetworkSearchTemplates[tracingTemplateId];
                    if (tracingTemplate != null)
					{
                        if (tracingTemplate.TopologyId == this.Topology.ID)
						{
							this.TracingContainerData.SelectedNetworkSearchTemplate = tracingTemplate;
						}
						else
						{
							// Template's topology id does not match with the currently used topology object's Id. 
							tracingTemplate = null;
						}
					}
				}
				
				CultureInfo culture = CultureInfo.InvariantCulture;
				// Keys use the same invariant-culture ID text that SaveSettings writes, so a
				// stored entry like "12" finds the condition whose ID is 12.
				SortedList conditionKeys = new SortedList();

				foreach (NetworkSearchCondition condition in this.Topology.NetworkSearchConditions)
				{
					conditionKeys.Add(condition.ID.ToString(culture), condition);
				}

				string tracingStopConditionsString = this.Document.Settings.ReadString(this.TracingSettingsData.SettingsThema, this.TracingStopConditionsKey, Settings.Dependency.AllUsers);
				// Nothing is restored when the topology has no conditions or the stored string is
				// empty.
				if(conditionKeys.Count > 0 && !string.IsNullOrEmpty(tracingStopConditionsString))
				{
					List<NetworkSearchCondition> stopConditions = new List<NetworkSearchCondition>();
					foreach(string conditionString in tracingStopConditionsString.Split(';'))
					{
						if(!string.IsNullOrEmpty(conditionString))
						{
							// The non-generic SortedList returns null for a missing key, so stored
							// IDs of conditions no longer in the topology are dropped silently.
							NetworkSearchCondition stopCondition = conditionKeys[conditionString] as NetworkSearchCondition;
							if (stopCondition != null)
							{
								stopConditions.Add(stopCondition);
							}
						}
					}

					// Existing stop conditions are replaced only when at least one stored ID still
					// matches.
					if (stopConditions.Count > 0)
					{
						this.TracingContainerData.StopConditions = stopConditions;
					}
				}

				string tracingDirectionString = this.Document.Settings.ReadString(this.TracingSettingsData.SettingsThema, this.TracingDirectionKey, Settings.Dependency.AllUsers);
				if(!string.IsNullOrEmpty(tracingDirectionString))
				{
                    if (this.TracingContainerData.SupportsDirections)
                    {
                        // A restored template's own direction takes precedence over the stored
                        // direction value. The stored value is read only when the template was
                        // missing, unreadable or belonged to another topology. In every case a
                        // direction is applied only when a stored direction string exists.
                        if (tracingTemplate != null)
                        {
                            this.TracingContainerData.TraceDirection = tracingTemplate.Direction;
                        }
                        else
                        {
                            // The direction is stored as the enum's integer value. A number that
                            // matches no TraceDirection member leaves the current direction
                            // unchanged.
                            short tracingDirection = System.Convert.ToInt16(tracingDirectionString);
                            foreach (NetworkSearchTemplate.TraceDirection direction in System.Enum.GetValues(typeof(NetworkSearchTemplate.TraceDirection)))
                            {
                                if (((int)direction).Equals(tracingDirection))
                                {
                                    this.TracingContainerData.TraceDirection = direction;
                                    break;
                                }
                            }
                        }
					}
				}

				string tracingIncludeStopFeaturesString = this.Document.Settings.ReadString(this.TracingSettingsData.SettingsThema, this.TracingIncludeStopFeaturesKey, Settings.Dependency.AllUsers);
				if(!string.IsNullOrEmpty(tracingIncludeStopFeaturesString))
				{
					// Accepts the "True" or "False" text written by SaveSettings, in any letter
					// case. Any other text throws FormatException, which ends the retrieval.
					this.TracingContainerData.IncludeStopFeatures = System.Convert.ToBoolean(tracingIncludeStopFeaturesString).Equals(true);
				}
			}
			catch(InvalidCastException)
			{
				// Ignore any invalid cast exceptions
			}
			catch(FormatException)
			{
				// Ignore any format excpetions
			}
		}

		private void TracingContainerData_DataChanged(object sender, EventArgs e)
		{
			// Any change in the container data is forwarded as a change notification of this
			// controller.
			NotifyPropertyChanged("");
		}
		#endregion
    }
}
