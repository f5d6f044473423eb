/*
 * Registers the wastewater acquisition and report workflows and carries each one from a start
 * check, through a workflow container shown in the workflow explorer fly-in, to map interactions
 * that digitize, select or link features. Every public workflow method first calls
 * CheckWorkflowStartConditions, then builds a container of workflow data and controls; its Closed
 * handler, or a double-click on a chooser control, starts an interaction that reads the user's
 * choices. Several choices are kept in shared fields (cover, detail, site, geometry type, chosen
 * point class) so that digitizing loops can reuse them each time they re-enter themselves after a
 * feature. The remove workflows trace the network from chosen features and list the traced and
 * dependent features in a feature explorer. The calculation methods derive intermediate points
 * where a new section crosses the outline of the manhole at either end.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;
using JetBrains.Annotations;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Data.Util;
using static Autodesk.Map.IM.Data.Workflow;
using Autodesk.Map.IM.Events;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.Forms.Report;
using Autodesk.Map.IM.Forms.UserControls;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Modules.Common;
using Autodesk.Map.IM.Modules.WasteWater.API;
using Autodesk.Map.IM.Modules.WasteWater.Forms;
using Autodesk.Map.IM.PlaneGeometry;
using Autodesk.Map.IM.SpaceGeometry;
using Autodesk.Map.IM.Tracing;
using Autodesk.Map.IM.Tracing.Data;
using Autodesk.Map.IM.Update;
using Autodesk.Map.IM.Utilities;
using Autodesk.Map.IM.Utilities.App;
using Autodesk.Map.IM.Utilities.App.Tracing;
using Autodesk.Map.IM.Workflows;
using Autodesk.Map.IM.Workflows.Forms;
using Autodesk.Map.IM.Workflows.Forms.Predefined;
using ReportForm = Autodesk.Map.IM.Forms.Report.Report;
using Autodesk.Map.IM.Profile;
using Autodesk.Map.IM.LogicalTopology.Tracing;

namespace Autodesk.Map.IM.Modules.WasteWater.Workflows {
	/// <summary>
	/// Defines the workflows for Acquisition.
	/// </summary>
	public sealed class AcquisitionWorkflows : WorkflowPlugIn {
		#region Constants

		/// <summary>
		/// Parent node under which every acquisition workflow in this class is grouped through its
		/// ParentWorkflowName; internal, so other code in the assembly can refer to the same node.
		/// </summary>
		internal const string WorkflowNameParentNode = "WW ACQUISITION ParentNode";
		private const string WorkflowNameManholeCreation = "WW ACQUISITION ManholeCreation";
		private const string WorkflowNameNetworkPointCreation = "WW ACQUISITION NetworkPointCreation";
		private const string WorkflowNameSectionCreation = "WW ACQUISITION SectionCreation";
		private const string WorkflowNameSectionRemove = "WW ACQUISITION SectionRemove";
		private const string WorkflowNameHouseConnectionRemove = "WW ACQUISITION HouseConnectionRemove";
		private const string WorkflowNameSubDrainAreaCreation = "WW ACQUISITION SubDrainAreaCreation";
		private const string WorkflowNameSiteCreation = "WW ACQUISITION SiteCreation";
		private const string WorkflowNameAdministrativeInformationCreation
			= "WW ACQUISITION AdministrativeInformationCreation";
		private const string WorkflowNameProtectionCreation = "WW ACQUISITION ProtectionCreation";

		/// <summary>
		/// Parent node of the report workflows; ReportGeneration is the only method attached to it
		/// here.
		/// </summary>
		internal const string WorkflowNameReportParentNode = "WW REPORT ParentNode";
		private const string WorkflowNameReportGenerateReport = "WW REPORT GenerateReport";

		/// <summary>
		/// Stop condition template: {0} is the point feature class name, {1} the node alias
		/// returned by CreateStopConditionSkeleton, {2} the connectivity table; it matches a node
		/// with more than two connectivity rows, e.g. a node appearing as fid_from or fid_to in
		/// three rows gives count 3 &gt; 2, so tracing stops at branch nodes.
		/// </summary>
		private const string NODE_WITH3_EDGES_OR_MORE_CONDITION_TEMPLATE =
			"select 1 from {0} f where f.fid={1} and (select count(*) from {2} where fid_from=f.FID or fid_to=f.FID) > 2";

		#endregion

		#region Private Fields

		/// <summary>
		/// Cached "WW" utility; Connection_MetaTablesLoaded sets it back to null so the next
		/// Utility access looks it up again.
		/// </summary>
		private Data.Utility _utility;
		/// <summary>
		/// Handler reference kept in a field so Utility subscribes to MetaTablesLoaded only once; a
		/// null field means no subscription yet.
		/// </summary>
		private EventHandler _metaTablesLoaded;
		/// <summary>
		/// Site choice of the network point workflow; set when the point container is built and set
		/// again from the container's DataList when it is closed with OK or double-clicked, then
		/// passed to AddSite for each accepted point.
		/// </summary>
		private ConnectPointRBData _siteData;
		/// <summary>
		/// Site geometry type paired with _siteData; siteData_DataChanged enables its control only
		/// while the site "digitize" item is checked.
		/// </summary>
		private GeometryTypeRBData _geomData;
		/// <summary>
		/// Detail choice shared by the manhole and the network point workflows; whichever workflow
		/// was built last owns it, and each accepted point passes it to DigitizeDetail.
		/// </summary>
		private GeometryTypeCBData _detailData;
		/// <summary>
		/// Cover choice used only by the manhole workflow; every accepted manhole passes it to
		/// AddCover.
		/// </summary>
		private ConnectPointRBData _coverData;
		/// <summary>
		/// Point class chooser of the network point workflow; DigitizePoint always digitizes into
		/// its first selected class and stops silently when nothing is selected.
		/// </summary>
		private ChooseFeatureClassData _chooseFCData;

		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="AcquisitionWorkflows">Workflows</see> class.
		/// </summary>
		public AcquisitionWorkflows() {
		}

		#endregion

		#region Private Properties

		/// <summary>
		/// Lazily subscribes the reset handler on first access, then resolves the "WW" utility; the
		/// 'as' cast turns a utility of another type into null, which CheckWorkflowStartConditions
		/// reports as an invalid data model.
		/// </summary>
		private Data.Utility Utility {
			get {
				if (this._metaTablesLoaded == null) {
					this._metaTablesLoaded = this.Connection_MetaTablesLoaded;
					this.Document.Connection.MetaTablesLoaded += this._metaTablesLoaded;
				}
				// Looked up again only after Connection_MetaTablesLoaded has cleared the cache, so
				// reloaded metadata yields a fresh utility object.
				if (this._utility == null) {
					this._utility = this.Document.Connection.Utilities["WW"] as Data.Utility;
				}
				return this._utility;
			}
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// Drops the cached utility; the Utility getter looks it up again on its next call.
		/// </summary>
		private void Connection_MetaTablesLoaded(object sender, EventArgs e) {
			this._utility = null;
		}

		/// <summary>
		/// Check whether the workflow can be started.
		/// </summary>
		/// <param name="document"></param>
		/// <param name="utilityToCheck"></param>
		/// <param name="workflowMethod"></param>
		/// <param name="checkGraphic"></param>
		/// <param name="checkTopology"></param>
		/// <returns></returns>
		internal static bool CheckWorkflowStartConditions(
			[NotNull] Autodesk.Map.IM.Forms.Document document,
			[CanBeNull] Data.Utility utilityToCheck,
			[CanBeNull] GenericDelegate workflowMethod,
			bool checkGraphic, bool checkTopology) {
			// Checks run in a fixed order and the first failure shows a message box and returns
			// false: module loaded, utility present, topology initialized, location allowed, map
			// connected. The graphic check is the only one that fails without a message from this
			// method.
			DocumentPlugIn moduleDocumentPlugin = DocumentPlugIn.GetLoadedInstance(document);
			if (moduleDocumentPlugin == null) {
				document.ApplicationObject.MessageBox(
					Properties.Resources.ErrorModuleDeactivated, Properties.Resources.ModuleName);
				return false;
			}
			// A null utility means the "WW" lookup failed or gave a different type; no later check
			// may run, because they all use it.
			if (utilityToCheck == null) {
				document.ApplicationObject.MessageBox(
					Properties.Resources.ErrorDataModelInvalid, Properties.Resources.ModuleName);
				return false;
			}
			// Only runs when checkTopology is true; a utility without a topology passes this
			// check.
			if (checkTopology && utilityToCheck.Topology != null && !utilityToCheck.Topology.Initialized) {
				document.ApplicationObject.MessageBox(
					String.Format(CultureInfo.CurrentCulture, Properties.Resources.ErrorTopologyNotInitialized,
						utilityToCheck.Topology.Name), Properties.Resources.ModuleName);
				return false;
			}

			// The delegate's target method is inspected for WorkflowAlternativeLocationAttribute;
			// a null delegate or method skips the location check.
			if (workflowMethod != null && workflowMethod.Method != null) {
				object[] attributes = workflowMethod.Method.GetCustomAttributes(
					typeof(WorkflowAlternativeLocationAttribute), false);

				// Without the attribute a workflow runs only while the selected location
				// definition is the default one.
				if (attributes.Length == 0) {
					if (document.Connection.LocationDefs.Selected != document.Connection.LocationDefs.DefaultLocationDef) {
						document.ApplicationObject.MessageBox(Properties.Resources.WorkflowNotExecutableInAlternativeLocation,
							Properties.Resources.ModuleName);
						return false;
					}
				} else {
					// With the attribute only the first instance counts (inherited ones are not
					// searched); IsEnabledForAlternativeLocation true lets it run in any location,
					// false limits it to the default one.
					WorkflowAlternativeLocationAttribute attribute = attributes[0] as WorkflowAlternativeLocationAttribute;
					if (document.Connection.LocationDefs.Selected != document.Connection.LocationDefs.DefaultLocationDef
						&& !attribute.IsEnabledForAlternativeLocation) {
						document.ApplicationObject.MessageBox(Properties.Resources.WorkflowNotExecutableInAlternativeLocation,
							Properties.Resources.ModuleName);
						return false;
					}
				}
			}

			// Runs only when checkGraphic is true; every acquisition workflow here passes true,
			// the report workflow passes false.
			if (checkGraphic && !document.Map.IsConnected(true)) {
				return false;
			}

			return true;
		}

		#region Manhole

		/// <summary>
		/// Provides the workflow method for the manhole digitize workflow.
		/// </summary>
		[WorkflowMethodDescription(
			WorkflowNameManholeCreation, "WorkflowNameManholeCreation", "WastewaterManholeCreation",
			0, ParentWorkflowName = WorkflowNameParentNode, IsSystem = true, Target = ExecutionTarget.Client)]
		public void ManholeCreation() {
			// Parameterless entry called by the workflow framework; delegates with no preset
			// feature class name.
			this.ManholeCreation(null);
		}

		/// <summary>
		/// Builds a container with a reference-feature chooser, a cover choice and a detail choice;
		/// digitizing starts only after the user closes it with OK.
		/// </summary>
		internal void ManholeCreation(string fcNameOrNull) {
			// checks
			if (!CheckWorkflowStartConditions(
					this.Document, this.Utility, this.ManholeCreation, true, false)) {
				return;
			}

			// The last argument to WorkflowContainerFactory.Create is false in every container
			// this class creates.
			IWorkflowContainer container = WorkflowContainerFactory.Create(this.WorkflowSupport, ContainerButtons.OkCancel,
				Helper.ModuleName, false);
			// Closing continues in createManholeContainer_Closed, which reads no DataList; the
			// choices reach DigitizeManhole through _coverData and _detailData, the same objects
			// added here.
			container.Closed += this.createManholeContainer_Closed;

			// create user controls
			FeatureClass fc = this.Document.Connection.FeatureClasses["WW_MANHOLE"];
			string title = string.Format(Properties.Resources.ChooseReferenceOf, fc.Caption);
			// "refData" is the DataList key under which other handlers find this data; the title
			// names the manhole class.
			RefFeatureData refData = new RefFeatureData(this.WorkflowSupport, "refData", fc, title);
			IWorkflowUserControl refDataControl = WorkflowUserControlFactory.Create(refData);
			container.AddUserControl(refDataControl);


			FeatureClass coverFC = this.Document.Connection.FeatureClasses["WW_COVER"];
			// Stored in a field because DigitizeManhole re-enters itself for every manhole and
			// needs the same cover choice each time.
			_coverData = new ConnectPointRBData(this.WorkflowSupport, "coverData", coverFC.Caption,
				"Autodesk.Map.IM.Modules.WasteWater", "CreateManholeCover");
			IWorkflowUserControl coverControl = WorkflowUserControlFactory.Create(_coverData);
			container.AddUserControl(coverControl);

			_detailData = new GeometryTypeCBData(this.WorkflowSupport, "detailData", Properties.Resources.Detail,
				"Autodesk.Map.IM.Modules.WasteWater", "CreateManholeDetail");
			IWorkflowUserControl detailControl = WorkflowUserControlFactory.Create(_detailData);
			container.AddUserControl(detailControl);


			// Nothing is digitized until the container closes.
			this.WorkflowSupport.WorkflowExplorerFlyIn.ShowWorkflowContainer(container);
		}

		/// <summary>
		/// OK starts the manhole interaction; any other result hides the fly-in controls and ends
		/// the workflow.
		/// </summary>
		private void createManholeContainer_Closed(object sender, EventArgs e) {
			IWorkflowContainer container = sender as IWorkflowContainer;
			if (container.DialogResult == DialogResult.OK) {
				this.Application.Interaction(this.DigitizeManholeInteraction);
			} else {
				this.WorkflowSupport.WorkflowExplorerFlyIn.HideUserControls();
			}
		}

		private void DigitizeManholeInteraction(object sender, InteractionEventArgs e) {
			this.DigitizeManhole();
		}

		/// <summary>
		/// Digitizes one manhole and decides by section position: no section, or a free start or
		/// end, accepts it; an end already taken by another point deletes it and warns; a position
		/// inside a section asks for a split method. Each accepted manhole re-enters this method,
		/// so the loop ends only when Digitize returns null.
		/// </summary>
		private void DigitizeManhole() {
			FeatureClass manholeFC = this.Document.Connection.FeatureClasses["WW_MANHOLE"];
			UtilityFeatureClass ufc = UtilityFeatureClassFactory.GetInstance(manholeFC);

			this.WorkflowSupport.WorkflowExplorerFlyIn.ShowMessage(Properties.Resources.DigitizeManhole);

			// A null result, including a feature that is not a UtilityPoint, ends the loop.
			UtilityPoint digitizedManhole =
				ufc.Digitize(this.Document, SuppressMode.None) as UtilityPoint;

			if (digitizedManhole == null) {
				this.WorkflowSupport.WorkflowExplorerFlyIn.HideUserControls();
				return;
			}

			// GetSection returns null when no section is found for the point; that case accepts
			// the manhole without any split.
			var manhole = new WasteWaterPoint(this.Document, this.WorkflowSupport, digitizedManhole);
			UtilityLine section = manhole.GetSection();
			// Registering, adding the cover and the detail, then recursing: the same three steps
			// follow in both free start and free end cases.
			if (section == null) {
				this.WorkflowSupport.WorkflowExplorerFlyIn.RegisterFeatureForLaterDisplay(digitizedManhole.AttrFeature);
				manhole.AddCover(this._coverData);
				manhole.DigitizeDetail(this._detailData);
				this.DigitizeManhole();
				return;
			}

			// An existing start point with the same FID as the new manhole is accepted; only a
			// different point already at that end rejects it.
			if (section.IsPointOnStartOfLine(digitizedManhole)) {
				if (section.GetStartPoint() != null
					&& section.GetStartPoint().AttrFeature.FID != digitizedManhole.AttrFeature.FID) {
					// The inserted manhole is deleted before the message, so a rejected point does
					// not remain in the data.
					digitizedManhole.UtilityFeatureClass.DeleteFeature(digitizedManhole);
					this.Application.MessageBox(Properties.Resources.NetworkPointOnEndOfPipe, Properties.Resources.ModuleName);
					this.DigitizeManhole();
					return;
				}

				this.WorkflowSupport.WorkflowExplorerFlyIn.RegisterFeatureForLaterDisplay(digitizedManhole.AttrFeature);
				manhole.AddCover(this._coverData);
				manhole.DigitizeDetail(this._detailData);
				this.DigitizeManhole();
				return;
			}

			// Mirrors the start-point case for the end of the section.
			if (section.IsPointOnEndOfLine(digitizedManhole)) {
				if (section.GetEndPoint() != null
					&& section.GetEndPoint().AttrFeature.FID != digitizedManhole.AttrFeature.FID) {
					digitizedManhole.UtilityFeatureClass.DeleteFeature(digitizedManhole);
					this.Application.MessageBox(Properties.Resources.NetworkPointOnEndOfPipe, Properties.Resources.ModuleName);
					this.DigitizeManhole();
					return;
				}

				this.WorkflowSupport.WorkflowExplorerFlyIn.RegisterFeatureForLaterDisplay(digitizedManhole.AttrFeature);
				manhole.AddCover(this._coverData);
				manhole.DigitizeDetail(this._detailData);
				this.DigitizeManhole();
				return;
			}

			// Reached only when the manhole lies on the section but at neither end, so the section
			// has to be split at it.
			var containerSplit = WorkflowContainerFactory.Create(this.WorkflowSupport, ContainerButtons.OkCancel,
				Helper.ModuleName, false);

			containerSplit.Closed += this.ManholeSplitContainer_Closed;

			var splitData = new RadioButtonData(this.WorkflowSupport, "splitData", 
				Properties.Resources.ChooseSplitMethod, "Autodesk.Map.IM.Modules.WasteWater", "CreateManholeSplit");
			// The tags "soft" and "hard" are compared as strings in ManholeSplitContainer_Closed.
			splitData.AvailableItems = new[]
																 {
																	 new RadioButtonData.DataItem(Properties.Resources.SoftSplit, "soft"),
																	 new RadioButtonData.DataItem(Properties.Resources.HardSplit, "hard")
																 };
			var splitUserControl = WorkflowUserControlFactory.Create(splitData);

			// Tag order is a contract with the Closed handler: [0] the WasteWaterPoint, [1] the
			// UtilityLine to split.
			containerSplit.Tag = new object[] { manhole, section };
			containerSplit.AddUserControl(splitUserControl);
			this.WorkflowSupport.WorkflowExplorerFlyIn.ShowWorkflowContainer(containerSplit);
		}

		/// <summary>
		/// Unpacks the manhole and section from the container Tag; on cancel the manhole already
		/// inserted is kept and the digitizing loop ends.
		/// </summary>
		private void ManholeSplitContainer_Closed(object sender, EventArgs e) {
			IWorkflowContainer container = sender as IWorkflowContainer;
			object[] tagData = container.Tag as object[];
			WasteWaterPoint manhole = tagData[0] as WasteWaterPoint;
			UtilityLine section = tagData[1] as UtilityLine;

			if (container.DialogResult != DialogResult.OK) {
				this.WorkflowSupport.WorkflowExplorerFlyIn.HideUserControls();
				return;
			}

			RadioButtonData splitChoice = container.DataList["splitData"] as RadioButtonData;
			// Defaults to a hard split; only the tag "soft" selects a soft one.
			bool hardSplit = true;
			if ((string)splitChoice.CheckedItem.Tag == "soft") {
				hardSplit = false;
			}

			UtilityFeatureClass ufc = manhole.UtilityPoint.UtilityFeatureClass;
			// While splitting, every insert into the point's geometry class is cancelled by
			// GeomFeatureClass_Inserting, so the split adds no new point geometry where the
			// manhole already sits.
			ufc.GeomFeatureClass.Inserting += this.GeomFeatureClass_Inserting;
			bool splitSucceeded;
			try {
				UtilityLine sectionLeft;
				UtilityLine sectionRight;
				// sectionLeft and sectionRight are not used further; only the success flag decides
				// what follows.
				splitSucceeded = section.Split(this.Document, manhole.Point, out sectionLeft, out sectionRight, hardSplit);
			}
			finally {
				// Unsubscribing in finally matters: a handler left attached after an exception
				// would cancel every later insert into that class.
				ufc.GeomFeatureClass.Inserting -= this.GeomFeatureClass_Inserting;
			}

			// Cover and detail are added only after a successful split; the loop continues in
			// either case.
			if (splitSucceeded) {
				this.WorkflowSupport.WorkflowExplorerFlyIn.RegisterFeatureForLaterDisplay(manhole.UtilityPoint.AttrFeature);
				manhole.AddCover(this._coverData);
				manhole.DigitizeDetail(this._detailData);
			}

			this.DigitizeManhole();
		}

		#endregion

		#region Network Point
		
		/// <summary>
		/// Provides the workflow method for the network point digitize workflow.
		/// </summary>
		[WorkflowMethodDescription(
			WorkflowNameNetworkPointCreation, "WorkflowNameNetworkPointCreation", "WastewaterNetworkPointCreation",
			1, ParentWorkflowName = WorkflowNameParentNode, IsSystem = true, Target = ExecutionTarget.Client)]
		public void NetworkPointCreation() {
			// Parameterless framework entry; no preset point class.
			this.NetworkPointCreation(null);
		}

		/// <summary>
		/// Builds the network point container: a fixed class when fcNameOrNull names an attribute
		/// feature class, otherwise a class chooser; then reference, detail, site and site geometry
		/// controls. Digitizing starts from createPointContainer_Closed or from a double-click on
		/// the chooser.
		/// </summary>
		internal void NetworkPointCreation(string fcNameOrNull) {
			// checks
			if (
				!CheckWorkflowStartConditions(this.Document, this.Utility, this.NetworkPointCreation,
					true, false)) { return; }

			// Every point feature class of the utility dictionary is offered in the chooser.
			IList<FeatureClass> wwPointFeatureClasses = this.Utility.Dictionary.GetFeatureClasses(FeatureClassType.Point);
			IWorkflowContainer wfContainer = WorkflowContainerFactory.Create(this.WorkflowSupport,
				ContainerButtons.OkCancel, Helper.ModuleName, false
			);
			wfContainer.Closed += this.createPointContainer_Closed;

			FeatureClass siteFC = this.Document.Connection.FeatureClasses["WW_SITE"];
			// The site data is created before the class controls but its control is added after
			// the detail control.
			this._siteData = new ConnectPointRBData(WorkflowSupport, "siteData", siteFC.Caption,
				"Autodesk.Map.IM.Modules.WasteWater", "CreatePointSite");
			IWorkflowUserControl siteControl = WorkflowUserControlFactory.Create(this._siteData);
			// Keeps the site geometry control enabled only while the site digitize item is
			// checked.
			this._siteData.DataChanged += this.siteData_DataChanged;

			FeatureClass userSetFC = null;
			if (!string.IsNullOrEmpty(fcNameOrNull)) {
				userSetFC = this.Document.Connection.FeatureClasses[fcNameOrNull];
			}
			// A name that resolves to nothing or to a non-attribute class falls back to the
			// chooser branch.
			if (userSetFC != null && userSetFC.Type == FeatureClassType.Attribute) {
				// Nominate specific point type and skip chose point feature class step

				var chooseFCData = new ChooseFeatureClassData(WorkflowSupport, "chooseFCData",
					wwPointFeatureClasses, false, "Autodesk.Map.IM.Modules.WasteWater", "CreatePointFeatureClasses");
				// Preselects the given class, so DigitizePoint always uses it.
				chooseFCData.SelectedFeatureClasses = new List<FeatureClass>
				                                      {
				                                      	userSetFC
				                                      };
				// Added as data without a control: the user cannot change the class, but handlers
				// still find it under "chooseFCData".
				wfContainer.AddWorkflowData(chooseFCData);

				string title = string.Format(Properties.Resources.ChooseReferenceOf, userSetFC.Caption);
				RefFeatureData refData = new RefFeatureData(this.WorkflowSupport, "refData", userSetFC, title);
				IWorkflowUserControl refDataControl = WorkflowUserControlFactory.Create(refData);
				wfContainer.AddUserControl(refDataControl);
			} else {
				// chose point type
				userSetFC = null;

				// Fills the chooser with every point class of the utility.
				ChooseFeatureClassData chooseFCData = new ChooseFeatureClassData(WorkflowSupport, "chooseFCData",
					wwPointFeatureClasses, false, false, true, "Autodesk.Map.IM.Modules.WasteWater", "CreatePointFeatureClasses");

				IChooseFeatureClassControl fcControl = WorkflowUserControlFactory.Create(chooseFCData)
				                                       	as IChooseFeatureClassControl;

				// Selection changes retarget the reference control; a double-click digitizes at
				// once without closing the container.
				chooseFCData.DataChanged += this.chooseFCData_DataChanged;
				fcControl.DoubleClick += this.chooseFCControl_DoubleClick;

				// The initial reference title follows the preselected class, or the first offered
				// class when none is selected; chooseFCData_DataChanged keeps it in sync
				// afterwards.
				FeatureClass selectedFeatureClass = null;
				IList<FeatureClass> selectedFCs = chooseFCData.SelectedFeatureClasses;
				if (selectedFCs.Count > 0) {
					selectedFeatureClass = selectedFCs[0];
				} else {
					selectedFeatureClass = chooseFCData.FeatureClasses[0];
				}

				wfContainer.AddUserControl(fcControl);

				string title = string.Format(Properties.Resources.ChooseReferenceOf, selectedFeatureClass.Caption);
				RefFeatureData refData = new RefFeatureData(this.WorkflowSupport, "refData", selectedFeatureClass, title);
				IWorkflowUserControl refDataControl = WorkflowUserControlFactory.Create(refData);
				wfContainer.AddUserControl(refDataControl);
			}

			// Replaces any detail data left in the field by the manhole workflow.
			this._detailData = new GeometryTypeCBData(this.WorkflowSupport, "detailData", Properties.Resources.Detail,
				"Autodesk.Map.IM.Modules.WasteWater", "CreatePointDetail");
			IWorkflowUserControl detailControl = WorkflowUserControlFactory.Create(this._detailData);
			wfContainer.AddUserControl(detailControl);

			wfContainer.AddUserControl(siteControl);

			// Site geometry choice, captioned with the site class.
			this._geomData = new GeometryTypeRBData(this.WorkflowSupport, "geomData", siteFC.Caption,
				"Autodesk.Map.IM.Modules.WasteWater", "CreatePointGTSite");
			IWorkflowUserControl geomControl = WorkflowUserControlFactory.Create(this._geomData);
			wfContainer.AddUserControl(geomControl);

			// Starts disabled unless the site digitize item is already checked;
			// siteData_DataChanged updates it afterwards.
			if (!this._siteData.DigitizeItem.Checked) {
				this._geomData.ControlEnabled = false;
			}

			this.WorkflowSupport.WorkflowExplorerFlyIn.ShowWorkflowContainer(wfContainer);
		}

		/// <summary>
		/// Points the reference control at the first selected class and renames its title; an empty
		/// selection leaves the reference unchanged.
		/// </summary>
		private void chooseFCData_DataChanged(WorkflowData data, EventArgs e) {
			ChooseFeatureClassData chooseFCData = data as ChooseFeatureClassData;
			if (chooseFCData == null) { return; }
			if (chooseFCData.SelectedFeatureClasses.Count == 0) {
				return;
			}

			IList<FeatureClass> selectedFCs = chooseFCData.SelectedFeatureClasses;
			if (selectedFCs.Count > 0) {
				FeatureClass selectedFeatureClass = selectedFCs[0];
				// The reference data is reached through the chooser's DataList, which is the
				// container's shared list; if it is missing, nothing changes.
				RefFeatureData refData = chooseFCData.DataList["refData"] as RefFeatureData;
				if (refData != null) {
					refData.FeatureClass = selectedFeatureClass;
					refData.Title = String.Format(Properties.Resources.ChooseReferenceOf, selectedFeatureClass.Caption);
				}
			}
		}

		/// <summary>
		/// Enables the site geometry control only while "digitize new site" is checked; any other
		/// site choice disables it.
		/// </summary>
		private void siteData_DataChanged(WorkflowData data, EventArgs e) {
			ConnectPointRBData siteData = data as ConnectPointRBData;
			if (siteData == null) {
				return;
			}
			WorkflowDataList dataList = data.DataList;
			GeometryTypeRBData geomData = dataList["geomData"] as GeometryTypeRBData;

			if (geomData == null) {
				return;
			}

			if (siteData.DigitizeItem.Checked) {
				geomData.ControlEnabled = true;
			} else {
				geomData.ControlEnabled = false;
			}
		}

		/// <summary>
		/// Double-click shortcut: reads the choices from the shared DataList and digitizes
		/// directly, without Application.Interaction and without closing the container.
		/// </summary>
		private void chooseFCControl_DoubleClick(object sender, EventArgs e) {
			IWorkflowUserControl userControl = sender as IWorkflowUserControl;
			ChooseFeatureClassData chooseData = userControl.Data as ChooseFeatureClassData;

			WorkflowDataList dataList = chooseData.DataList;
			this._siteData = dataList["siteData"] as ConnectPointRBData;
			// A missing site choice ignores the double-click.
			if ((this._siteData).CheckedItem == null) {
				return;
			}
			this._geomData = dataList["geomData"] as GeometryTypeRBData;
			// A new site also needs a geometry type; without one the double-click is ignored.
			if (this._siteData.DigitizeItem.Checked && (this._geomData).CheckedItem == null) {
				return;
			}
			this._detailData = dataList["detailData"] as GeometryTypeCBData;
			this._chooseFCData = chooseData;
			// _chooseFCData must be set first, because DigitizePoint reads its selection.
			this.DigitizePoint();
		}

		/// <summary>
		/// On OK copies the site, geometry and class choices from the DataList into the fields;
		/// _detailData still refers to the object created when the container was built.
		/// </summary>
		private void createPointContainer_Closed(object sender, EventArgs e) {
			IWorkflowContainer container = sender as IWorkflowContainer;
			if (container.DialogResult != DialogResult.OK) {
				this.WorkflowSupport.WorkflowExplorerFlyIn.HideUserControls();
				return;
			}

			// Keys must match those given when the data objects were created: "siteData",
			// "geomData", "chooseFCData".
			WorkflowDataList dataList = container.DataList;
			this._siteData = dataList["siteData"] as ConnectPointRBData;
			this._geomData = dataList["geomData"] as GeometryTypeRBData;

			this._chooseFCData = dataList["chooseFCData"] as ChooseFeatureClassData;

			// The interaction runs DigitizePoint with the fields set above.
			this.Application.Interaction(this.DigitizePointInteraction);
		}

		private void DigitizePointInteraction(object sender, InteractionEventArgs e) {
			this.DigitizePoint();
		}

		/// <summary>
		/// Same decision path as DigitizeManhole but for the chosen point class, adding a site
		/// instead of a cover; a point inside a section goes to SplitPipe instead of re-entering
		/// here. Exceptions go to HandleException and are rethrown only when it reports them
		/// unhandled.
		/// </summary>
		private void DigitizePoint() {
			try {
				// An empty class selection ends the workflow silently, without hiding the fly-in
				// controls.
				if (this._chooseFCData.SelectedFeatureClasses.Count == 0) {
					return;
				}

				// Only the first selected class is used.
				FeatureClass pointFC = this._chooseFCData.SelectedFeatureClasses[0];
				UtilityFeatureClass ufc = UtilityFeatureClassFactory.GetInstance(pointFC);
				this.WorkflowSupport.WorkflowExplorerFlyIn.ShowMessage(Properties.Resources.DigitizePoint);

				UtilityPoint digitizedPoint =
					ufc.Digitize(this.Document, SuppressMode.None) as UtilityPoint;

				if (digitizedPoint == null) {
					this.WorkflowSupport.WorkflowExplorerFlyIn.HideUserControls();
					return;
				}

				var point = new WasteWaterPoint(this.Document, this.WorkflowSupport, digitizedPoint);
				// No section for the point accepts it and digitizes the next one.
				UtilityLine section = point.GetSection();
				if (section == null) {
					this.WorkflowSupport.WorkflowExplorerFlyIn.RegisterFeatureForLaterDisplay(digitizedPoint.AttrFeature);
					point.AddSite(this._siteData, this._geomData);
					point.DigitizeDetail(this._detailData);
					this.DigitizePoint();
					return;
				}

				if (section.IsPointOnStartOfLine(digitizedPoint)) {
					if (section.GetStartPoint() != null
						&& section.GetStartPoint().AttrFeature.FID != digitizedPoint.AttrFeature.FID) {
						// If we want to connect a new point to a section, we have to check whether the point 
						// will be the first or the end point of the section. If the point will replace the first 
						// point of the line then we have to ask the user whether he/she really wants to do that. 

						digitizedPoint.UtilityFeatureClass.DeleteFeature(digitizedPoint);
						this.Application.MessageBox(Properties.Resources.NetworkPointOnEndOfPipe, Autodesk.Map.IM.Modules.WasteWater.Properties.Resources.ModuleName);
						this.DigitizePoint();
						return;
					}

					this.WorkflowSupport.WorkflowExplorerFlyIn.RegisterFeatureForLaterDisplay(digitizedPoint.AttrFeature);
					point.AddSite(this._siteData, this._geomData);
					point.DigitizeDetail(this._detailData);
					this.DigitizePoint();
					return;
				}

				if (section.IsPointOnEndOfLine(digitizedPoint)) {
					if (section.GetEndPoint() != null
						&& section.GetEndPoint().AttrFeature.FID != digitizedPoint.AttrFeature.FID) {
						digitizedPoint.UtilityFeatureClass.DeleteFeature(digitizedPoint);
						this.Application.MessageBox(Properties.Resources.NetworkPointOnEndOfPipe, Autodesk.Map.IM.Modules.WasteWater.Properties.Resources.ModuleName);
						this.DigitizePoint();
						return;
					}

					this.WorkflowSupport.WorkflowExplorerFlyIn.RegisterFeatureForLaterDisplay(digitizedPoint.AttrFeature);
					point.AddSite(this._siteData, this._geomData);
					point.DigitizeDetail(this._detailData);
					this.DigitizePoint();
					return;
				}

				// Registered before the split prompt; cancelling that prompt deletes the point
				// again in SplitPipeInteraction.
				this.WorkflowSupport.WorkflowExplorerFlyIn.RegisterFeatureForLaterDisplay(digitizedPoint.AttrFeature);

				// The loop is not re-entered here; SplitPipeInteraction calls DigitizePoint after
				// the user answers.
				this.SplitPipe(point, section);
			}
			catch(System.Exception exp) {
				// HandleException decides whether the error was dealt with; otherwise the original
				// exception propagates.
				if (!exp.HandleException(Document, ProductInfo.GeneralProductName)) { throw; }
			}
		}

		/// <summary>
		/// Shows a soft/hard split choice for a point that lies inside a section; the Tag carries
		/// [0] the point and [1] the section to SplitPipeInteraction.
		/// </summary>
		private void SplitPipe(WasteWaterPoint wwPoint, UtilityLine section) {
			var container = WorkflowContainerFactory.Create(
				this.WorkflowSupport, ContainerButtons.OkCancel,
				Properties.Resources.ModuleName, false);
			container.Closed += this.SplitControl_Closed;

			var splitData = new RadioButtonData(this.WorkflowSupport, "splitData", Properties.Resources.ChooseSplitMethod, "Autodesk.Map.IM.Modules.WasteWater", "CreatePointSplit");
			splitData.AvailableItems = new[]
                                                 {
                                                     new RadioButtonData.DataItem(Properties.Resources.SoftSplit,
                                                                                  "soft"),
                                                     new RadioButtonData.DataItem(Properties.Resources.HardSplit,
                                                                                  "hard")
                                                 };

			IWorkflowUserControl splitControl = WorkflowUserControlFactory.Create(splitData);

			// Order of this array is read by index in SplitPipeInteraction.
			object[] tagData = new object[] { wwPoint, section, };

			container.Tag = tagData;
			container.AddUserControl(splitControl);

			this.WorkflowSupport.WorkflowExplorerFlyIn.ShowWorkflowContainer(container);
		}

		/// <summary>
		/// Passes the container as interaction data, so SplitPipeInteraction finds it through
		/// e.Data rather than through sender.
		/// </summary>
		private void SplitControl_Closed(object sender, EventArgs e) {
			this.Application.Interaction(this.SplitPipeInteraction, sender);
		}

		/// <summary>
		/// Cancel deletes the point and ends the loop; OK splits the section at the point, adds
		/// site and detail on success and digitizes the next point.
		/// </summary>
		private void SplitPipeInteraction(object sender, InteractionEventArgs e) {
			IWorkflowContainer container = e.Data as IWorkflowContainer;

			object[] tagData = container.Tag as object[];
			WasteWaterPoint wwPoint = tagData[0] as WasteWaterPoint;
			UtilityLine section = tagData[1] as UtilityLine;

			// The point was already inserted by DigitizePoint, so cancelling removes it.
			if (container.DialogResult != DialogResult.OK) {
				wwPoint.UtilityPoint.UtilityFeatureClass.DeleteFeature(wwPoint.UtilityPoint);
				this.WorkflowSupport.WorkflowExplorerFlyIn.HideUserControls();
				return;
			}

			RadioButtonData splitChoice = container.DataList["splitData"] as RadioButtonData;
			// Only the tag "hard" gives a hard split; unlike the manhole handler, any other tag
			// means soft.
			bool hardSplit = ((string) splitChoice.CheckedItem.Tag).Equals("hard");

			UtilityFeatureClass ufc = wwPoint.UtilityPoint.UtilityFeatureClass;
			// Inserts into the point's geometry class are cancelled during the split, as in the
			// manhole split; the finally block removes the handler.
			ufc.GeomFeatureClass.Inserting += this.GeomFeatureClass_Inserting;
			bool splitSucceeded = false;
			try {
				UtilityLine sectionLeft, sectionRight;
				splitSucceeded = section.Split(this.Document, wwPoint.Point, out sectionLeft, out sectionRight, hardSplit);
			}
			catch (System.Exception exp) {
				if (!exp.HandleException(Document, ProductInfo.GeneralProductName)) { throw; }
			}
			finally {
				ufc.GeomFeatureClass.Inserting -= this.GeomFeatureClass_Inserting;
			}

			if (splitSucceeded) {
				wwPoint.AddSite(this._siteData, this._geomData);
				wwPoint.DigitizeDetail(this._detailData);
			}

			// Re-enters the loop whatever the split result.
			this.DigitizePoint();
		}

		#endregion

		#region Section

		/// <summary>
		/// Provides the workflow method for the section digitize workflow.
		/// </summary>
		[WorkflowMethodDescription(
			WorkflowNameSectionCreation, "WorkflowNameSectionCreation", "WastewaterSectionCreation",
			2, ParentWorkflowName = WorkflowNameParentNode, IsSystem=true, Target = ExecutionTarget.Client)]
		public void SectionCreation() {
			this.SectionCreation(null);
		}

		/// <summary>
		/// Shows one yes/no choice whether intermediate points are created at the section ends;
		/// fcNameOrNull is not read.
		/// </summary>
		internal void SectionCreation([CanBeNull] string fcNameOrNull) {
			// checks
			if (!CheckWorkflowStartConditions(
					this.Document, this.Utility, this.SectionCreation, true, false)) {
				return;
			}

			var containerSectionCreation = WorkflowContainerFactory.Create(
				this.WorkflowSupport, ContainerButtons.OkCancel,
				Helper.ModuleName, false);
			containerSectionCreation.Closed += this.createSectionContainer_Closed;

			// Key "interPointData" is how createSectionContainer_Closed finds this choice; tags
			// "yes" and "no".
			var radioShowSplittingPoints = new RadioButtonData(this.WorkflowSupport, "interPointData", Properties.Resources.CreateIntermediatePoints, "Autodesk.Map.IM.Modules.WasteWater", "CreateSectionInterPoint");
			radioShowSplittingPoints.AvailableItems = new[]
                                                 {
                                                     new RadioButtonData.DataItem(Properties.Resources.Yes,
                                                                                  "yes"),
                                                     new RadioButtonData.DataItem(Properties.Resources.No,
                                                                                  "no")
                                                 };

			var userControl = WorkflowUserControlFactory.Create(radioShowSplittingPoints);

			containerSectionCreation.AddUserControl(userControl);

			this.WorkflowSupport.WorkflowExplorerFlyIn.ShowWorkflowContainer(containerSectionCreation);
		}

		/// <summary>
		/// On OK hands the yes/no data to the interaction as its data object.
		/// </summary>
		private void createSectionContainer_Closed([NotNull] object sender, [NotNull] EventArgs e) {
			var container = (IWorkflowContainer) sender;
			if (container.DialogResult == DialogResult.OK) {
				var interPointChoiceData = (RadioButtonData) container.DataList["interPointData"];
				// The radio data travels in e.Data, so no field is needed for this workflow.
				this.Application.Interaction(this.CreateSectionInteraction, interPointChoiceData);
			} else {
				this.WorkflowSupport.WorkflowExplorerFlyIn.HideUserControls();
			}
		}

		/// <summary>
		/// Digitizes sections until Digitize returns null, optionally splitting each one at the
		/// intermediate points near its end manholes, then opens one generic dialog for every
		/// collected section piece. The finally block hides the controls on every exit.
		/// </summary>
		private void CreateSectionInteraction([NotNull] object sender, [NotNull] InteractionEventArgs e) {
			var interPointChoiceData = (RadioButtonData) e.Data;
			// Collects every finished section piece of this run; it is empty when the user
			// digitized nothing, and no dialog opens then.
			ArrayList digitizeQueue = new ArrayList();
			this.WorkflowSupport.WorkflowExplorerFlyIn.ShowMessage(Properties.Resources.DigitizeSection);
			FeatureClass sectionFC = this.Document.Connection.FeatureClasses.Get("WW_SECTION");
			UtilityFeatureClass ufc = UtilityFeatureClassFactory.GetInstance(sectionFC);

			try {
				while (true) {
					// Each pass digitizes one section; null ends the run.
					UtilityLine line = ufc.Digitize(this.Document) as UtilityLine;

					// Ending with pieces queued opens their dialog; the queue is converted to
					// UtilityFeature[] for OpenGenericDialog.
					if (line == null) {
						if (digitizeQueue.Count > 0) {
							UtilityFeature[] utilityFeatures = (UtilityFeature[])
							                                   digitizeQueue.ToArray(typeof (UtilityFeature));

							this.Document.OpenGenericDialog(utilityFeatures);
						}
						return;
					}

					// Tag is compared with object.Equals, so only the exact string "yes" enables
					// intermediate points.
					if (interPointChoiceData.CheckedItem.Tag.Equals("yes")) {
						var section = new Section(line.AttrFeature);

						// The points are computed once on the section as digitized; [0] lies near
						// the start manhole, [1] near the end one, either may be null.
						Autodesk.Map.IM.Graphic.Point[] pointsOnSection = this.CalculateIntermediatePointsOnSection(section);

						UtilityLine firstSectionBeforeSplit, secondSectionAfterSplit;

						FeatureClass intermediatePointFc =
							this.Document.Connection.FeatureClasses.Get("WW_INTERMEDIATE_POINT");
						UtilityFeatureClass ufcIntermediatePoint = UtilityFeatureClassFactory.GetInstance(intermediatePointFc);

						// For the start end: inserts an intermediate point; when the split
						// succeeds the piece before it is finished and the remainder becomes the
						// current line.
						if (pointsOnSection[0] != null) {
							UtilityFeature intermediatePoint = ufcIntermediatePoint.Create();
							intermediatePoint.GeomFeature.Geometry = pointsOnSection[0];
							ufcIntermediatePoint.InsertFeature(intermediatePoint);

							// The split only happens when the new point touches fewer than two
							// lines; otherwise the point is kept but the line stays whole at that
							// spot.
							if (((UtilityPoint) intermediatePoint).GetConnectedLines().Length < 2) {
								if (line.Split(this.Document, pointsOnSection[0], out firstSectionBeforeSplit,
								               out secondSectionAfterSplit, false)) {
									// Example: section A–B with points p0 and p1 queues A–p0 here,
									// p1–B at the end split, and p0–p1 last.
									digitizeQueue.Add(firstSectionBeforeSplit);
									line = secondSectionAfterSplit;
								}
							}
						}

						// For the end: the piece after the point is finished and the part before
						// it stays current.
						if (pointsOnSection[1] != null) {
							UtilityFeature intermediatePoint = ufcIntermediatePoint.Create();
							intermediatePoint.GeomFeature.Geometry = pointsOnSection[1];
							ufcIntermediatePoint.InsertFeature(intermediatePoint);

							if (((UtilityPoint) intermediatePoint).GetConnectedLines().Length < 2) {
								if (line.Split(this.Document, pointsOnSection[1], out firstSectionBeforeSplit,
								               out secondSectionAfterSplit, false)) {
									digitizeQueue.Add(secondSectionAfterSplit);
									line = firstSectionBeforeSplit;
								}
							}
						}
						// The remaining middle piece, or the whole line when nothing was split, is
						// queued last.
						digitizeQueue.Add(line);
					} else {
						digitizeQueue.Add(line);
					}
				}
			}
			finally {
				// Runs after the return in the loop, and on exceptions too.
				this.WorkflowSupport.WorkflowExplorerFlyIn.HideUserControls();
			}
		}

		#endregion

		#region Section Remove

		/// <summary>
		/// Provides the workflow method for removing a section.
		/// </summary>
		[WorkflowMethodDescription(WorkflowNameSectionRemove, "WorkflowNameSectionRemove",
 			"WastewaterRemoveSection", 4, ParentWorkflowName = WorkflowNameParentNode, IsSystem=true, Target = ExecutionTarget.Client)]
		public void SectionRemove() {
			this.SectionRemove(null);
		}

		/// <summary>
		/// Starts the interaction directly; the start checks run inside the interaction.
		/// </summary>
		internal void SectionRemove(string fcNameOrNull) {
			this.Application.Interaction(this.SectionRemoveInteraction);
		}

		/// <summary>
		/// Runs the section remove steps inside an interaction; start checks fail silently back to
		/// the map except for their own message boxes.
		/// </summary>
		private void SectionRemoveInteraction(object sender, InteractionEventArgs e) {
			// checks
			if (!CheckWorkflowStartConditions(
					this.Document, this.Utility, this.SectionRemove, true, false)) {
				return;
			}

			try {
				/* 1. Infos - User Interface
				 * Ask the user to choose the lines he/she wants to remove. 
				 * The lines must be selectable to compare them afterwards to the tracing results.
				 * 
				 * Attention: Through a Spatial Join of FID_SECTION in WW_NODE_FEATURE and WW_POINT_DETAIL_LINE
				 * sections can be connected to each other, but connected objects, which are attached on these
				 * sections, can NOT be removed. Therefore the results of the tracing must be reduced by
				 * all node and detail features which are located on another section.
				 */
				UtilityFeature[] chosenUtilityLines = this.ChooseUtilityFeatures(Properties.Resources.ChooseSectionToRemove,
				                                                                 "WW_SECTION",
				                                                                 Properties.Resources.
				                                                                 	NoSectionSelectedRemove);
				// An empty array means the user declined to choose again; nothing is traced.
				if (chosenUtilityLines.Length == 0) {
					this.WorkflowSupport.WorkflowExplorerFlyIn.HideUserControls();
					return;
				}

				/* 2. Tracings - Preparation
				 * Prepare the tracing for all chosen lines.
				 * 
				 * Attention: Chosen Lines and Tracingresults are NOT the same.
				 * During this operation it is necessary to stop the tracing at the separation point.
				 * 
				 */
				List<UtilityFeature> linesWithoutStartEndNode;
				// One prepared tracing per chosen line, each with its own stop conditions.
				List<UtilityTracing> preparedTracings = this.GetPreparedTracingsOfRemoveSectionWorkflow(chosenUtilityLines,
				                                                                                        out
				                                                                                        	linesWithoutStartEndNode);

				/* 3. Tracings - Execution
				 * Execute the tracings and collect the results
				 */
				List<UtilityFeature> foundFeatures = this.ExecutePreparedTracings(preparedTracings);


				/* Add all lines without start or end node to the results */
				foundFeatures.AddRange(linesWithoutStartEndNode);

				/* 4. Results - Logic
				 * Get all features, which are located in the results list
				 */
				List<Data.Feature> relatedFeatures = this.GetRelatedFeatures(foundFeatures);

				/* 5. Results - Reports
				 * Show the results in the feature explorer
				 */
				this.ShowFeatureExplorer(relatedFeatures, foundFeatures);
			}
			catch {
				// Hides the fly-in controls before rethrowing the same exception, so a failed step
				// does not leave a stale message displayed.
				this.WorkflowSupport.WorkflowExplorerFlyIn.HideUserControls();
				throw;
			}
		}

		/// <summary>
		/// Prepares the tracings for the remove section workflow.
		/// </summary>
		/// <param name="chosenUtilityLines"></param>
		/// <param name="linesWithoutStartEndNode"></param>
		/// <returns></returns>
		private List<UtilityTracing> GetPreparedTracingsOfRemoveSectionWorkflow(
			IEnumerable<UtilityFeature> chosenUtilityLines, out List<UtilityFeature> linesWithoutStartEndNode) {
			// Builds one FindConnected tracing per chosen line; all share the branch-node stop
			// condition and each may add a condition limiting it to its own section and one
			// stopping at its connected end nodes.
			linesWithoutStartEndNode = new List<UtilityFeature>();

			// Shared by every tracing built in this call.
			NetworkSearchCondition missingStartOrEndNodeCondition = new NetworkSearchCondition();
			missingStartOrEndNodeCondition.IsCost = false;
			missingStartOrEndNodeCondition.Type = NetworkSearchCondition.ConditionType.EdgeCondition;
			string sqlSkeleton, nodeAlias;
			// The skeleton is a format string whose {0} receives the inner SQL; nodeAlias is the
			// expression the inner SQL uses for the traced element.
			sqlSkeleton = LogicalTracing.CreateStopConditionSkeleton(this.Utility.PointFeatureClass, out nodeAlias);
			// Example: with the template, the inner SQL becomes "select 1 from <points> f where
			// f.fid=<alias> and (select count(*) from <connectivity> ...) > 2".
			string tracingCondition = String.Format(CultureInfo.InvariantCulture,
				NODE_WITH3_EDGES_OR_MORE_CONDITION_TEMPLATE,
				this.Utility.PointFeatureClass.Name, nodeAlias, this.Utility.Topology.ConnectivityClass.Name);
			missingStartOrEndNodeCondition.SqlStatement = String.Format(CultureInfo.InvariantCulture, sqlSkeleton,
				tracingCondition);

			List<UtilityTracing> preparedTracings = new List<UtilityTracing>();
			// Each element must be a UtilityLine; the foreach cast throws on any other feature
			// type.
			foreach (UtilityLine line in chosenUtilityLines) {
				/* 2.1. select only flowmapped lines
				 */
				NetworkSearchCondition flowMappedCondition = null;
				// Built only when the line has an attribute feature; otherwise the tracing has no
				// such condition.
				if (line.AttrFeature != null) {
					flowMappedCondition = new NetworkSearchCondition();
					flowMappedCondition.IsCost = false;
					flowMappedCondition.Type = NetworkSearchCondition.ConditionType.NodeCondition;
					sqlSkeleton = LogicalTracing.CreateStopConditionSkeleton(this.Utility.LineFeatureClass, out nodeAlias);
					// Matches a row of the line class whose fid is the traced element and whose
					// fid_attr differs from this line's attribute FID; for attribute FID 42 the
					// inner SQL ends with "AND 42 <> fid_attr".
					flowMappedCondition.SqlStatement = String.Format(CultureInfo.InvariantCulture, sqlSkeleton,
						String.Format("SELECT 1 FROM {0} WHERE fid={1} AND {2} <> fid_attr",
							this.Utility.LineFeatureClass.Name, nodeAlias, line.AttrFeature.FID));
				}

				/* 2.2 search for lines, which are not connected (i.e. lacking one ore both nodes)
				*/
				UtilityPoint startPoint, endPoint;
				// Either out point may be null when that end of the line has no node.
				line.GetExteriorPointsOfLine(out startPoint, out endPoint);

				// execution of search for not connected lines is only necessary, if start- or endpoint is null
				NetworkSearchCondition notConnectedMustBeContainedCondition = null;
				// Skipped when both ends are missing; the line is then traced with the other
				// conditions only.
				if (startPoint != null || endPoint != null) {
					string inCondition = null;
					// "{1}" is left literal here and becomes the node alias in the later
					// String.Format; for end points with FIDs 10 and 11 the result is "{1}=10 OR
					// {1}=11".
					if (startPoint != null) {
						inCondition = "{1}=" + startPoint.GeomFeature.FID.ToString(CultureInfo.InvariantCulture);
					}
					if (endPoint != null) {
						if (inCondition == null) {
							inCondition = "{1}=" + endPoint.GeomFeature.FID.ToString();
						} else {
							inCondition += " OR {1}=" + endPoint.GeomFeature.FID.ToString(CultureInfo.InvariantCulture);
						}
					}
					notConnectedMustBeContainedCondition = new NetworkSearchCondition();
					notConnectedMustBeContainedCondition.IsCost = false;
					notConnectedMustBeContainedCondition.Type = NetworkSearchCondition.ConditionType.NodeCondition;
					sqlSkeleton = LogicalTracing.CreateStopConditionSkeleton(this.Utility.PointFeatureClass, out nodeAlias);
					// Matches a node that is one of this line's end points and has more than one
					// connectivity row, so tracing stops where the line's end node is shared with
					// other lines.
					var innerSql = "SELECT 1 FROM {0} f WHERE f.fid={1} AND (" + inCondition +
					               ") AND (SELECT COUNT(*) FROM {2} WHERE fid_from=f.fid OR fid_to=f.fid) > 1";
					string sql = String.Format(CultureInfo.InvariantCulture, innerSql, this.Utility.PointFeatureClass.Name,
						nodeAlias, this.Utility.Topology.ConnectivityClass.Name);
					notConnectedMustBeContainedCondition.SqlStatement = String.Format(CultureInfo.InvariantCulture, sqlSkeleton,
						sql);
				}

				/* 2.3. Create a tracing for each line, which is chosen by user and execute it. Then collect the results.
				 */
				List<NetworkSearchCondition> conditions = new List<NetworkSearchCondition>();
				// Condition order: branch nodes, own section, end nodes, with the last two only
				// when built.
				conditions.Add(missingStartOrEndNodeCondition);
				if (flowMappedCondition != null) {
					conditions.Add(flowMappedCondition);
				}
				if (notConnectedMustBeContainedCondition != null) {
					conditions.Add(notConnectedMustBeContainedCondition);
				}

				// Tracing starts from the line's geometry feature.
				var tracing = new FindConnected(this.Document, this.Utility, line.GeomFeature, false);
				// Replaces any stop conditions FindConnected may already hold.
				tracing.StopConditions = conditions;
				preparedTracings.Add(tracing);
			}

			return preparedTracings;
		}

		#endregion

		#region HouseConnection Remove

		/// <summary>
		/// Provides the workflow method for removing a section.
		/// </summary>
		[WorkflowMethodDescription(WorkflowNameHouseConnectionRemove, "WorkflowNameHouseConnectionRemove",
 			"HouseConnectionRemove", 5, ParentWorkflowName = WorkflowNameParentNode, IsSystem=true, Target = ExecutionTarget.Client)]
		public void HouseConnectionRemove() {
			this.Application.Interaction(this.HouseConnectionRemoveInteraction);
		}

		/// <summary>
		/// Same five steps as section removal, starting from chosen house connectors.
		/// </summary>
		private void HouseConnectionRemoveInteraction(object sender, InteractionEventArgs e) {
			// checks
			if (!CheckWorkflowStartConditions(
					this.Document, this.Utility, this.HouseConnectionRemove, true, false)) {
				return;
			}

			try {
				/* 1. Infos - User Interface
				 * Ask the user to choose the lines he/she wants to remove. 
				 * The lines must be selectable to compare them afterwards to the tracing results.
				 * 
				 * Attention: Through a Spatial Join of FID_SECTION in WW_NODE_FEATURE and WW_POINT_DETAIL_LINE
				 * sections can be connected to each other, but connected objects, which are attached on these
				 * sections, can NOT be removed. Therefore the results of the tracing must be reduced by
				 * all node and detail features which are located on another section.
				 */
				UtilityFeature[] chosenUtilityFeatures = this.ChooseUtilityFeatures(Properties.Resources.ChooseHouseConnector,
				                                                                    "WW_HOUSE_CONNECTOR",
				                                                                    Properties.Resources.
				                                                                    	NoHouseConnectorSelected);
				// The user declined to choose again.
				if (chosenUtilityFeatures.Length == 0) {
					this.WorkflowSupport.WorkflowExplorerFlyIn.HideUserControls();
					return;
				}


				/* 2. Tracings - Preparation
				 * Prepare the tracing for all chosen lines.
				 * 
				 * Attention: There are no additional stop conditions necessary.
				 */
				List<UtilityTracing> preparedTracings = this.GetPreparedTracingsOfRemoveHouseConnectionWorkflow(
					chosenUtilityFeatures);

				/* 3. Tracings - Execution
				 * Execute the tracings and collect the results
				 */
				List<UtilityFeature> foundFeatures = this.ExecutePreparedTracings(preparedTracings);

				/* 4. Results - Logic
				 * Get all features, which are located in the results list
				 */
				List<Data.Feature> relatedFeatures = this.GetRelatedFeatures(foundFeatures);

				/* 5. Results - Reports
				 * Show the results in the feature explorer
				 */
				this.ShowFeatureExplorer(relatedFeatures, foundFeatures);
			}
			catch {
				this.WorkflowSupport.WorkflowExplorerFlyIn.HideUserControls();
				throw;
			}
		}

		/// <summary>
		/// Prepares the tracings for the remove house connection workflow.
		/// </summary>
		/// <param name="chosenFeatures"></param>
		/// <returns></returns>
		private List<UtilityTracing> GetPreparedTracingsOfRemoveHouseConnectionWorkflow(
			IEnumerable<UtilityFeature> chosenFeatures) {
			// Builds the same branch-node edge condition as the section workflow and uses it as
			// the only stop condition.
			NetworkSearchCondition missingStartOrEndNodeCondition = new NetworkSearchCondition();
			missingStartOrEndNodeCondition.IsCost = false;
			missingStartOrEndNodeCondition.Type = NetworkSearchCondition.ConditionType.EdgeCondition;
			string sqlSkeleton, nodeAlias;
			sqlSkeleton = LogicalTracing.CreateStopConditionSkeleton(this.Utility.PointFeatureClass, out nodeAlias);
			string tracingCondition = String.Format(CultureInfo.InvariantCulture,
				NODE_WITH3_EDGES_OR_MORE_CONDITION_TEMPLATE,
				this.Utility.PointFeatureClass.Name, nodeAlias, this.Utility.Topology.ConnectivityClass.Name);
			missingStartOrEndNodeCondition.SqlStatement = String.Format(CultureInfo.InvariantCulture, sqlSkeleton,
				tracingCondition);

			List<UtilityTracing> preparedTracings = new List<UtilityTracing>();
			// Each chosen feature must be a UtilityPoint; the foreach cast throws otherwise.
			foreach (UtilityPoint point in chosenFeatures) {
				var tracing = new FindConnected(this.Document, this.Utility, point.GeomFeature, false);
				// Added to the tracing's existing StopConditions list rather than replacing it.
				tracing.StopConditions.Add(missingStartOrEndNodeCondition);
				preparedTracings.Add(tracing);
			}

			return preparedTracings;
		}

		#endregion

		#region Remove Workflows

		/// <summary>
		/// Choose utility features.
		/// </summary>
		/// <returns></returns>
		private UtilityFeature[] ChooseUtilityFeatures(string chooseFeaturesMessage, string chooseFeaturesAttrFClassName, string noFeaturesSelectedWarning) {
			// Keeps asking until at least one feature is selected; declining the confirm box
			// returns an empty array, which callers treat as cancel.
			this.WorkflowSupport.WorkflowExplorerFlyIn.ShowMessage(chooseFeaturesMessage);
			var ufc = UtilityFeatureClassFactory.GetInstance(
				this.Document.Connection.FeatureClasses[chooseFeaturesAttrFClassName]);

			UtilityFeature[] chosenUtilityFeatures;
			do {
				// Features are picked in the graphic from the class named by
				// chooseFeaturesAttrFClassName.
				chosenUtilityFeatures = ufc.SelectMultipleFeaturesInGraphic(this.Document);

				if (chosenUtilityFeatures.Length == 0) {
					// MessageBox if no features were chosen
					bool noFeaturesSelectedExitWorkflow = this.Application.ConfirmBox(noFeaturesSelectedWarning,
																																						Autodesk.Map.IM.Modules.WasteWater.Properties.Resources.ModuleName);
					// ConfirmBox returns true when the user wants to select again.
					if (!noFeaturesSelectedExitWorkflow) {
						// user don't want to choose again
						return new UtilityFeature[0];
					}
					// Clears the previous highlighting before the next selection attempt.
					this.Document.Map.UnhighlightFeatures();
				}
			} while (chosenUtilityFeatures.Length == 0); // so long until any features are chosen
			return chosenUtilityFeatures;
		}

		/// <summary>
		/// Executes all prepared tracings
		/// </summary>
		/// <param name="preparedTracings"></param>
		/// <returns></returns>
		private List<UtilityFeature> ExecutePreparedTracings(List<UtilityTracing> preparedTracings) {
			// Runs every prepared tracing, then concatenates their found features; a feature found
			// by several tracings appears once per tracing.
			List<UtilityFeature> foundFeatures = new List<UtilityFeature>();

			// Outside Civil the tracings run as a background job behind a status form with a
			// cancel button; under Civil they run synchronously here.
			if (ProductInfo.CurrentlyRunning != Product.Civil) {
				StatusForm<UtilityTracing> statusForm =
						new StatusForm<UtilityTracing>(ExecutePreparedTracings_BackgroundJob);
				statusForm.CancelButtonEnabled = true;
				// With AbortThreadOnCancel false, cancelling is noticed only between tracings, so
				// a started trace runs to its end.
				statusForm.AbortThreadOnCancel = false;
				statusForm.SetParameters(preparedTracings.ToArray());
				statusForm.Status = Autodesk.Map.IM.Modules.WasteWater.Properties.Resources.LookingForConnectedFeatures;

				// Any result other than OK discards all results, including tracings that had
				// already finished.
				if (DialogResult.OK != statusForm.ShowDialog()) {
					return foundFeatures;
				}
			}
			else {
				// Synchronous path: no progress display and no cancel.
				foreach (UtilityTracing tracing in preparedTracings) {
					tracing.StartTrace();
				}
			}

			/* 3.2 fill the results list
			 */
			foreach (UtilityTracing tracing in preparedTracings) {
				// Collected in the order of preparedTracings.
				foundFeatures.AddRange(tracing.FoundFeatures);
			}
			return foundFeatures;
		}

		/// <summary>
		/// Opens a statusform to execute tracing for section remove workflow.
		/// </summary>
		/// <param name="form"></param>
		/// <param name="parameters"></param>
		private void ExecutePreparedTracings_BackgroundJob(IStatusDisplay form, params UtilityTracing[] parameters) {
			// One progress step per tracing; with three tracings the bar moves at 1, 2 and 3.
			form.Maximum = parameters.Length;

			foreach (UtilityTracing tracing in parameters) {
				// After a cancel the remaining tracings are never started.
				if (form.CancelRequested) {
					return;
				}
				tracing.StartTrace();
				form.PerformStep();
			}
		}

		/// <summary>
		/// Collects features that depend on traced elements: for a point its covers and site (when
		/// not shared), markers and point details; for a line its casings and anodes. Duplicates
		/// are kept.
		/// </summary>
		private List<Data.Feature> GetRelatedFeatures(List<UtilityFeature> utilityFeatures) {
			List<Data.Feature> relatedFeatures = new List<Data.Feature>();
			foreach (UtilityFeature utilityFeature in utilityFeatures) {
				UtilityPoint utilityPoint = utilityFeature as UtilityPoint;
				if (utilityPoint != null) {
					// get NodeFeature which refers to the affected point
					var node = NodeFeature.Create(utilityPoint);

					// Covers
					foreach (Autodesk.Map.IM.Modules.WasteWater.API.Cover cover in node.CoverList) {
						// Covers connected to more than this one node are not collected.
						if (cover.ConnectedNodes.Count == 1) {
							relatedFeatures.Add(cover.Feature);
						}
					}

					// Site an SubSites
					WWSite site = node.Site;
					// A site is collected, with all its sub-features, only when this node is its
					// sole manhole.
					if (site != null && site.ManholeList.Count == 1) {
						relatedFeatures.Add(site.Feature);
						foreach (Data.Feature feature in ((Autodesk.Map.IM.Modules.Common.API.Site)site).AllSubFeatures) {
							relatedFeatures.Add(feature);
						}
					}

					// Markers
					foreach (Autodesk.Map.IM.Modules.WasteWater.API.Marker marker in node.MarkerList) {
						relatedFeatures.Add(marker.Feature);
					}

					// PointDetails
					if (utilityPoint.GeomFeature != null) {
						// Point details are looked up by the point's geometry FID.
						IList<PointDetail> pointDetails =
							PointDetail.GetPointDetails(this.Document.Connection, utilityPoint.GeomFeature.FID);

						foreach (PointDetail pointDetail in pointDetails) {
							relatedFeatures.Add(pointDetail.DetailFeature);
						}
					}
				}
				else {
					// Any non-point feature is treated as a line.
					UtilityLine utilityLine = utilityFeature as UtilityLine;
					// LineDetails
					if (utilityLine.AttrFeature != null) {
						// Casings and anodes are read through a Section built from the line's
						// attribute feature; a line without one adds nothing.
						Section section = new Section(utilityLine.AttrFeature);

						foreach (Autodesk.Map.IM.Modules.Common.API.IFeatureItem casingFeature in section.Casings) {
							relatedFeatures.Add(casingFeature.Feature);
						}
						foreach (Autodesk.Map.IM.Modules.Common.API.IFeatureItem anodeFeature in section.Anodes) {
							relatedFeatures.Add(anodeFeature.Feature);
						}
					}
				}
			}
			return relatedFeatures;
		}

		/// <summary>
		/// Shows the related features plus the geometry feature of every traced feature under one
		/// root node in a close-only container; either list may be null.
		/// </summary>
		private void ShowFeatureExplorer(List<Data.Feature> features, List<UtilityFeature> utilityFeatures) {
			List<Data.Feature> featureList = new List<Data.Feature>();

			if (features != null) {
				featureList.AddRange(features);
			}

			if (utilityFeatures != null) {
				foreach (UtilityFeature utilityFeature in utilityFeatures) {
					// Traced features are listed by their geometry features, related ones as
					// given.
					featureList.Add(utilityFeature.GeomFeature);
				}
			}

			// user interface
			var container = WorkflowContainerFactory.Create(
				this.WorkflowSupport, ContainerButtons.Close, Properties.Resources.ModuleName,
				false);
			// Closing only hides the fly-in controls.
			container.Closed += this.closeContainer_Closed;
			FeatureExplorerData fxData = new FeatureExplorerData(this.WorkflowSupport, "FeatureExplorerData",
				Properties.Resources.RootNodeNameOfConnectedFeatures, featureList);
			var fxControl = WorkflowUserControlFactory.Create(fxData);
			container.AddUserControl(fxControl);
			this.WorkflowSupport.WorkflowExplorerFlyIn.ShowWorkflowContainer(container);
		}

		/// <summary>
		/// Ends the remove workflows after the explorer is closed.
		/// </summary>
		private void closeContainer_Closed(object sender, EventArgs e) {
			this.WorkflowSupport.WorkflowExplorerFlyIn.HideUserControls();
		}

		#endregion

		#region SubDrainArea create

		/// <summary>
		/// Provides the workflow method for the drainage area create workflow.
		/// </summary>
		[WorkflowMethodDescription(
			WorkflowNameSubDrainAreaCreation, "WorkflowNameSubDrainAreaCreation",
			"WastewaterSubDrainAreaCreation",
			6, ParentWorkflowName = WorkflowNameParentNode, IsSystem=true, Target = ExecutionTarget.Client)]
		public void SubDrainAreaCreation() {
			this.SubDrainAreaCreation(null);
		}

		/// <summary>
		/// Shows one choice between connecting to an existing drain area and digitizing a new one;
		/// the sub drain areas are digitized afterwards in CreateSubDrainAreaInteraction.
		/// </summary>
		internal void SubDrainAreaCreation(string fcNameOrNull) {
			// checks
			if (!CheckWorkflowStartConditions(
					this.Document, this.Utility, this.SubDrainAreaCreation, true, false)) {
				return;
			}

			var container = WorkflowContainerFactory.Create(
				this.WorkflowSupport, ContainerButtons.OkCancel, Helper.ModuleName, false);
			container.Closed += this.createSubDrainAreaContainer_Closed;

			FeatureClass drainAreaFC = this.Document.Connection.FeatureClasses["WW_DRAIN_AREA"];
			// Key "drainData" is read back in createSubDrainAreaContainer_Closed and passed on as
			// interaction data.
			ConnectPointRBData drainData = new ConnectPointRBData(this.WorkflowSupport, "drainData", drainAreaFC.Caption,
				"Autodesk.Map.IM.Modules.WasteWater", "CreateSubDrainAreaDrain");
			var drainControl = WorkflowUserControlFactory.Create(drainData);
			container.AddUserControl(drainControl);

			this.WorkflowSupport.WorkflowExplorerFlyIn.ShowWorkflowContainer(container);
		}

		private void createSubDrainAreaContainer_Closed(object sender, EventArgs e) {
			IWorkflowContainer container = sender as IWorkflowContainer;
			if (container.DialogResult == DialogResult.OK) {
				ConnectPointRBData drainData = container.DataList["drainData"] as ConnectPointRBData;
				this.Application.Interaction(this.CreateSubDrainAreaInteraction, drainData);
			} else {
				this.WorkflowSupport.WorkflowExplorerFlyIn.HideUserControls();
			}
		}

		/// <summary>
		/// Resolves the parent drain area (picked or digitized), then digitizes sub drain areas,
		/// links each to the parent through FID_DRAIN_AREA and finally opens the parent's dialog.
		/// </summary>
		private void CreateSubDrainAreaInteraction(object sender, InteractionEventArgs e) {
			ConnectPointRBData drainData = e.Data as ConnectPointRBData;
			FeatureClass drainAreaFC = this.Document.Connection.FeatureClasses["WW_DRAIN_AREA"];
			Data.Feature drain = null;
			RadioButtonData.DataItem checkedItemType = drainData.CheckedItem;

			try {
				// Checked items are compared by reference with the data's own items.
				if (checkedItemType == drainData.ConnectToItem) { // connect to existing
					this.WorkflowSupport.WorkflowExplorerFlyIn.ShowMessage(Properties.Resources.ConnectToDrainArea);

					FeatureList fl = this.Document.Map.GetGeometricRelatedFeatures(drainAreaFC);
					// Only exactly one related drain area is accepted; none or several leave drain
					// null.
					if (fl.Count == 1) {
						drain = fl[0];
					}
				} else if (checkedItemType == drainData.DigitizeItem) { // digitize new
					this.WorkflowSupport.WorkflowExplorerFlyIn.ShowMessage(Properties.Resources.DigitizeDrainArea);

					// The new drain area is digitized as a polygon; again only a single result is
					// used.
					FeatureList fl = this.Document.Map.DigitizeFeatures(drainAreaFC, FeatureClassType.Polygon,
						Properties.Resources.DigitizeArea, string.Empty, true);

					if (fl.Count == 1) {
						drain = fl[0];
					}
				}

				this.WorkflowSupport.WorkflowExplorerFlyIn.ShowMessage(Properties.Resources.DigitizeSubDrainsESC); // subdrains
				FeatureClass subDrainAreaFC = this.Document.Connection.FeatureClasses["WW_SUB_DRAIN_AREA"];
				// Sub drains are digitized even when no parent was found; they are then registered
				// without a link.
				FeatureList subDrains = this.Document.Map.DigitizeFeatures(subDrainAreaFC, FeatureClassType.Polygon,
					Properties.Resources.DigitizeSubDrain, string.Empty, false);

				if (subDrains.Count != 0) {
					// featureclass subarea
					foreach (Data.Feature feature in subDrains) {
						Data.Feature updateSubDrain = feature;

						// The attribute is set and the feature updated only when a parent exists.
						if (drain != null) {
							Data.Attribute attribute = updateSubDrain.Attributes["FID_DRAIN_AREA"];
							attribute.Value = drain.FID;
							updateSubDrain.FeatureClass.UpdateFeature(ref updateSubDrain);
						}

						this.WorkflowSupport.WorkflowExplorerFlyIn.RegisterFeatureForLaterDisplay(updateSubDrain);
					}
				}
			}
			finally {
				this.WorkflowSupport.WorkflowExplorerFlyIn.HideUserControls();
			}

			// Runs after the controls are hidden, so the dialog opens on a cleared fly-in.
			if (drain != null) {
				Dialog dialog = this.Document.Dialogs.Item(drainAreaFC);
				dialog.Show(new[] { drain.FID });
			}
		}

		#endregion

		#region Site create

		/// <summary>
		/// Provides the workflow method for the site create workflow.
		/// </summary>
		[WorkflowMethodDescription(
			WorkflowNameSiteCreation, "WorkflowNameSiteCreation", "SiteCreation",
			7, ParentWorkflowName = WorkflowNameParentNode, IsSystem=true, Target = ExecutionTarget.Client)]
		public void SiteCreation() {
			this.SiteCreation(null);
		}

		/// <summary>
		/// A named non-attribute class is digitized directly; a missing name, an unknown name or an
		/// attribute class shows a geometry type choice first.
		/// </summary>
		internal void SiteCreation(string fcNameOrNull) {
			// checks
			if (
				!CheckWorkflowStartConditions(
					this.Document, this.Utility, this.SiteCreation, true, false)) { return; }

			FeatureClass siteAttrFc = null;
			if (fcNameOrNull != null) {
				siteAttrFc = this.Document.Connection.FeatureClasses[fcNameOrNull];
			}
			// FeatureClasses[...] is not queried when fcNameOrNull is null, so the choice
			// container is shown.
			if (siteAttrFc == null || siteAttrFc.Type == FeatureClassType.Attribute) {
				// either because chose geometry request or fcName not valid
				var wfContainer = WorkflowContainerFactory.Create(
					this.WorkflowSupport, ContainerButtons.OkCancel, Helper.ModuleName, false
				);
				wfContainer.Closed += this.siteContainer_Closed;

				FeatureClass siteFC = this.Document.Connection.FeatureClasses["WW_SITE"];
				// Key "siteData" here holds geometry type data, not the site choice used by the
				// network point workflow; the two live in separate containers.
				GeometryTypeRBData geomData = new GeometryTypeRBData(this.WorkflowSupport, "siteData", siteFC.Caption,
					"Autodesk.Map.IM.Modules.WasteWater", "CreateSiteSite");
				IWorkflowUserControl geomControl = WorkflowUserControlFactory.Create(geomData);
				wfContainer.AddUserControl(geomControl);

				this.WorkflowSupport.WorkflowExplorerFlyIn.ShowWorkflowContainer(wfContainer);
			} else {
				// The given class is passed as interaction data and digitized with its own
				// geometry type.
				this.Application.Interaction(this.DigitizeSiteInteraction, siteAttrFc);
			}
		}

		/// <summary>
		/// Maps the chosen geometry type to WW_SITE_POINT, WW_SITE_LINE or WW_SITE_POLYGON; no
		/// choice shows a message and ends the workflow.
		/// </summary>
		private void siteContainer_Closed(object sender, EventArgs e) {
			IWorkflowContainer container = sender as IWorkflowContainer;
			if (container.DialogResult != DialogResult.OK) {
				this.WorkflowSupport.WorkflowExplorerFlyIn.HideUserControls();
				return;
			}

			GeometryTypeRBData geometryType = container.DataList["siteData"] as GeometryTypeRBData;
			if (geometryType == null) {
				this.Application.MessageBox(Autodesk.Map.IM.Modules.WasteWater.Properties.Resources.DataCantBeRead,
					Autodesk.Map.IM.Modules.WasteWater.Properties.Resources.ModuleName);
				this.WorkflowSupport.WorkflowExplorerFlyIn.HideUserControls();
				return;
			}

			FeatureClass siteAttrFc = null;
			RadioButtonData.DataItem checkedItemType = geometryType.CheckedItem;

			// Items are compared by reference with the data's PointItem, LineStringItem and
			// PolygonItem.
			if (checkedItemType == geometryType.PointItem) { // point
				siteAttrFc = this.Document.Connection.FeatureClasses["WW_SITE_POINT"];
			} else if (checkedItemType == geometryType.LineStringItem) { // linestring
				siteAttrFc = this.Document.Connection.FeatureClasses["WW_SITE_LINE"];
			} else if (checkedItemType == geometryType.PolygonItem) {
				siteAttrFc = this.Document.Connection.FeatureClasses["WW_SITE_POLYGON"];
			} else {
				this.Application.MessageBox(Autodesk.Map.IM.Modules.WasteWater.Properties.Resources.NoSiteGeometryTypeWasChosen,
					Autodesk.Map.IM.Modules.WasteWater.Properties.Resources.ModuleName);
				this.WorkflowSupport.WorkflowExplorerFlyIn.HideUserControls();
				return;
			}

			this.Application.Interaction(this.DigitizeSiteInteraction, siteAttrFc);
		}

		/// <summary>
		/// For each digitized site geometry, creates a WW_SITE feature, links the geometry to it
		/// through FID_SITE, then asks for a WW_POINT to link to the same site. Repeats until
		/// nothing is digitized.
		/// </summary>
		private void DigitizeSiteInteraction(object sender, InteractionEventArgs e) {
			FeatureClass selectedFeatureClass = e.Data as FeatureClass;
			try {
				while (true) { // digitize whole time
					this.WorkflowSupport.WorkflowExplorerFlyIn.ShowMessage(Properties.Resources.DigitizeSiteESC);
					// The digitizing type is taken from the chosen class itself.
					FeatureList siteList = this.Document.Map.DigitizeFeatures(selectedFeatureClass,
						selectedFeatureClass.Type, Properties.Resources.DigitizeSite, String.Empty, true);

					if (siteList.Count == 0) { // if nothing digitized, break out
						return;
					}

					Data.Feature siteAttr = siteList[0];
					FeatureClass siteFC = this.Document.Connection.FeatureClasses["WW_SITE"];
					// The site FID is read before InsertFeature, so the link relies on
					// CreateFeature giving the new feature its FID.
					Data.Feature site = siteFC.CreateFeature();

					Data.Attribute siteRef = siteAttr.Attributes["FID_SITE"];
					// Without a FID_SITE attribute the workflow stops and the created site is
					// never inserted.
					if (siteRef == null) {
						this.Application.MessageBox(Autodesk.Map.IM.Modules.WasteWater.Properties.Resources.AttributeFault,
							Autodesk.Map.IM.Modules.WasteWater.Properties.Resources.ModuleName);
						return;
					}

					// The geometry feature is updated before the site is inserted.
					siteRef.Value = site.FID;
					siteAttr.FeatureClass.UpdateFeature(ref siteAttr);
					siteFC.InsertFeature(ref site);

					this.WorkflowSupport.WorkflowExplorerFlyIn.RegisterFeatureForLaterDisplay(site);
					this.WorkflowSupport.WorkflowExplorerFlyIn.RegisterFeatureForLaterDisplay(siteAttr);
					this.WorkflowSupport.WorkflowExplorerFlyIn.ShowMessage(Properties.Resources.ChoosePointConnect);

					FeatureClass pointFC = this.Document.Connection.FeatureClasses["WW_POINT"];
					Data.Feature point = null;
					bool searching = true;
					// Repeats until a WW_POINT is linked or the user declines another attempt.
					while (searching) {
						this.Document.Map.ChooseFeature(Properties.Resources.ChoosePoint, out point, out pointFC, out _, out _);

						// Only a chosen feature from WW_POINT is accepted; anything else or
						// nothing asks whether to choose again.
						if (point != null && String.Compare(pointFC.Name, "WW_POINT", StringComparison.Ordinal) == 0) {
							Data.Attribute pointAttribute = point.Attributes["FID_SITE"];
							bool replace = true;
							// A point already linked to a site asks before overwriting; declining
							// keeps the search going.
							if (!pointAttribute.IsDBNull) {
								replace = this.Application.ConfirmBox(Autodesk.Map.IM.Modules.WasteWater.Properties.Resources.
									SelectedPointAlreadySiteReplace, Autodesk.Map.IM.Modules.WasteWater.Properties.Resources.
									SelectedPointAlreadySite);
							}
							// Overwrites FID_SITE with the new site's FID and ends the search.
							if (replace) {
								pointAttribute.Value = site.FID;
								point.FeatureClass.UpdateFeature(ref point);
								searching = false;
							}
						} else {
							// no point selected, select again?
							searching = this.Application.ConfirmBox(Properties.Resources.NoPointSelectedSelect,
								Properties.Resources.NoPointSelected);
						}
					}
				}
			}
			finally {
				this.WorkflowSupport.WorkflowExplorerFlyIn.HideUserControls();
			}
		}

		#endregion

		#region Administrative Information Create

		/// <summary>
		/// Provides the workflow method for the Administrative Information create workflow.
		/// </summary>
		[WorkflowMethodDescription(
			WorkflowNameAdministrativeInformationCreation, "WorkflowNameAdministrativeInformationCreation", "Workflow",
			8, ParentWorkflowName = WorkflowNameParentNode, IsSystem=true, Target = ExecutionTarget.Client)]
		public void AdministrativeInformationCreation() {
			this.AdministrativeInformationCreation(null);
		}

		/// <summary>
		/// A null class name shows a chooser of six administrative classes; a given name is
		/// digitized directly.
		/// </summary>
		internal void AdministrativeInformationCreation(string fcNameOrNull) {
			// checks
			if (
				!CheckWorkflowStartConditions(
					this.Document, this.Utility, this.AdministrativeInformationCreation, true, false)
				) { return; }

			// A non-null name is used without checking that it resolves to a class.
			if (fcNameOrNull == null) {
				var container = WorkflowContainerFactory.Create(
					this.WorkflowSupport, ContainerButtons.OkCancel,
			Helper.ModuleName, false);
				container.Closed += this.infoContainer_Closed;

				// create workflow data
				List<FeatureClass> availableFeatureClasses = new List<FeatureClass>();
				FeatureClass infoFc = this.Document.Connection.FeatureClasses["WW_ADMIN_AREA"]; // Umgriffene Anlage
				availableFeatureClasses.Add(infoFc);
				FeatureClass washFc = this.Document.Connection.FeatureClasses["WW_WASHING_AREA"]; // Waschplatz
				availableFeatureClasses.Add(washFc);
				FeatureClass protectionFc = this.Document.Connection.FeatureClasses["WW_PROTECTION_AREA"]; // Schutzgebiet
				availableFeatureClasses.Add(protectionFc);
				FeatureClass contactFc = this.Document.Connection.FeatureClasses["WW_CONTACT"]; // Kontaktperson
				availableFeatureClasses.Add(contactFc);
				FeatureClass illegalDischargingFc = this.Document.Connection.FeatureClasses["WW_LOCATION"]; // Einleitung/Illegal
				availableFeatureClasses.Add(illegalDischargingFc);
				FeatureClass techDeviceFc = this.Document.Connection.FeatureClasses["WW_MANUFACTURER"]; // Technische Einrichtung
				availableFeatureClasses.Add(techDeviceFc);

				// Key "chooseFCData" is read back in DigitizeInformation.
				var chooseFCData = new ChooseFeatureClassData(WorkflowSupport, "chooseFCData",
					availableFeatureClasses, false, "Autodesk.Map.IM.Modules.WasteWater", "CreateInformationSelectedFC");
				IChooseFeatureClassControl fcControl = WorkflowUserControlFactory.Create(chooseFCData)
				                                       	as IChooseFeatureClassControl;
				// Double-click digitizes using the control's container DataList, without closing
				// the container.
				fcControl.DoubleClick += this.chooseFCInfoControl_DoubleClick;

				container.AddUserControl(fcControl);

				this.WorkflowSupport.WorkflowExplorerFlyIn.ShowWorkflowContainer(container);
			} else {
				// The named class is passed as interaction data.
				FeatureClass informationFC = this.Document.Connection.FeatureClasses[fcNameOrNull];

				this.Application.Interaction(this.DigitizeInformationInteraction, informationFC);
			}
		}

		/// <summary>
		/// Uses the same DataList as the OK path through DigitizeInformation.
		/// </summary>
		private void chooseFCInfoControl_DoubleClick(object sender, EventArgs e) {
			IWorkflowUserControl userControl = sender as IWorkflowUserControl;
			this.DigitizeInformation(userControl.WorkflowContainer.DataList);
		}

		private void infoContainer_Closed(object sender, EventArgs e) {
			IWorkflowContainer container = sender as IWorkflowContainer;
			if (container.DialogResult == DialogResult.OK) {
				WorkflowDataList dataList = container.DataList;
				this.DigitizeInformation(dataList);
			} else {
				this.WorkflowSupport.WorkflowExplorerFlyIn.HideUserControls();
			}
		}

		/// <summary>
		/// Starts the digitize interaction for the first selected class; an empty selection returns
		/// without hiding the controls.
		/// </summary>
		private void DigitizeInformation(WorkflowDataList dataList) {
			ChooseFeatureClassData chooseData = dataList["chooseFCData"] as ChooseFeatureClassData;
			// The 'as' cast assumes the key exists; a missing entry would throw on Count.
			if (chooseData.SelectedFeatureClasses.Count == 0) {
				return;
			}
			FeatureClass dataFC = chooseData.SelectedFeatureClasses[0];
			this.Application.Interaction(this.DigitizeInformationInteraction, dataFC);
		}

		/// <summary>
		/// Classes with geometry are digitized as polygons repeatedly until nothing is drawn;
		/// attribute tables get one empty record inserted and its dialog opened.
		/// </summary>
		private void DigitizeInformationInteraction(object sender, InteractionEventArgs e) {
			var fc = e.Data as FeatureClass;
			if (!fc.IsAttributeTable) {
				this.WorkflowSupport.WorkflowExplorerFlyIn.ShowMessage(String.Format(Properties.Resources.
				                                                                      	DigitizeAdministrativeInformationESC,
				                                                                      fc.Caption));

				// in loop and repeatable
				while (true) {
					// Always digitized as a polygon, whatever the class's own geometry type.
					FeatureList featList = this.Document.Map.DigitizeFeatures
					                       	(fc, FeatureClassType.Polygon, Properties.Resources.DigitizeArea, string.Empty, true);

					if (featList.Count == 0) {
						break;
					}

					this.WorkflowSupport.WorkflowExplorerFlyIn.RegisterFeatureForLaterDisplay(featList[0]);
				}

				this.WorkflowSupport.WorkflowExplorerFlyIn.HideUserControls();
			} else {
				// Attribute branch: no geometry to digitize, so an empty feature is inserted and
				// its dialog opened for editing.
				Data.Feature feature = fc.CreateFeature();
				try {
					fc.InsertFeature(ref feature);
				}
				catch (System.Exception ex) {
					// A handled insert failure stops without opening a dialog; an unhandled one is
					// rethrown.
					if (!ex.HandleException(Document, ProductInfo.GeneralProductName)) { throw; }
					//exception caught, don't open a new dialog, instead stop
					return;
				}
				Dialog dialog = this.Document.Dialogs.Item(feature);

				dialog.Show(new[] { feature.FID });
			}
		}

		#endregion

		#region Protection Create

		/// <summary>
		/// Provides the workflow method for the Protection create workflow.
		/// </summary>
		[WorkflowMethodDescription(
			WorkflowNameProtectionCreation, "WorkflowNameProtectionCreation", "ProtectionCreation",
			9, ParentWorkflowName = WorkflowNameParentNode, IsSystem=true, Target = ExecutionTarget.Client)]
		public void ProtectionCreation() {
			this.ProtectionCreation(null);
		}

		/// <summary>
		/// Interaction data is an object[]: one element [class] means a section must be selected
		/// first, two elements [section, class] reuse a section.
		/// </summary>
		internal void ProtectionCreation(string fcNameOrNull) {
			// checks
			if (!CheckWorkflowStartConditions(
					this.Document, this.Utility, this.ProtectionCreation, true, false)) {
				return;
			}

			// Without a class name, the user chooses between anode and casing.
			if (fcNameOrNull == null) {
				var container = WorkflowContainerFactory.Create(
					this.WorkflowSupport, ContainerButtons.OkCancel, Helper.ModuleName, false);
				container.Closed += this.createProtectionContainer_Closed;
				var protectionData =
					new ProtectionRBData(this.WorkflowSupport, "protectionData", Properties.Resources.ChooseProtectionType,
					"Autodesk.Map.IM.Modules.WasteWater", "CreateProtection");

				IWorkflowUserControl userControl = WorkflowUserControlFactory.Create(protectionData);
				container.AddUserControl(userControl);

				this.WorkflowSupport.WorkflowExplorerFlyIn.ShowWorkflowContainer(container);
			} else {
				FeatureClass protectionFC = this.Document.Connection.FeatureClasses[fcNameOrNull];
				// Single-element array: DigitizeProtectionInteraction will ask for a section.
				object[] objectArray = new object[] { protectionFC };

				this.Application.Interaction(this.DigitizeProtectionInteraction, objectArray);
			}
		}

		/// <summary>
		/// Anode item maps to WW_ANODE; any other choice, including none, maps to WW_CASING.
		/// </summary>
		private void createProtectionContainer_Closed(object sender, EventArgs e) {
			IWorkflowContainer container = sender as IWorkflowContainer;
			if (container.DialogResult != DialogResult.OK) {
				this.WorkflowSupport.WorkflowExplorerFlyIn.HideUserControls();
				return;
			}

			WorkflowDataList dataList = container.DataList;
			ProtectionRBData protectionData = dataList["protectionData"] as ProtectionRBData;

			FeatureClass protectionFC;
			// Compared by reference with the data's AnodeItem.
			if (protectionData.CheckedItem == protectionData.AnodeItem) {
				protectionFC = this.Document.Connection.FeatureClasses["WW_ANODE"];
			} else {
				protectionFC = this.Document.Connection.FeatureClasses["WW_CASING"];
			}
			object[] objectArray = new object[] { protectionFC };

			this.Application.Interaction(this.DigitizeProtectionInteraction, objectArray);
		}

		/// <summary>
		/// Asks for one section until one is selected; declining returns null, which
		/// DigitizeProtection treats as cancel.
		/// </summary>
		private UtilityFeature SelectLine() {
			this.WorkflowSupport.WorkflowExplorerFlyIn.ShowMessage(Properties.Resources.SelectLine);
			FeatureClass sectionFC = this.Document.Connection.FeatureClasses["WW_SECTION"];
			UtilityFeatureClass ufc = UtilityFeatureClassFactory.GetInstance(sectionFC);

			UtilityFeature option = null;
			// Null means nothing was selected in this pass.
			while (option == null) {
				option = ufc.SelectSingleFeatureInGraphic(this.Document);

				if (option == null) { // messagebox if no feature was chosen
					bool noSectionSelected = this.Document.ApplicationObject.ConfirmBox(Properties.Resources.
					                                                                    	NoSectionSelectedCreateProtection,
					                                                                    Properties.Resources.NoSectionSelected);

					// ConfirmBox returns false when the user does not want to select again.
					if (!noSectionSelected) {// user don't want
						return null;
					}
					this.Document.Map.UnhighlightFeatures();
				}
			}

			return option;
		}

		/// <summary>
		/// Array length decides the source of the section: one element asks for it, otherwise [0]
		/// is the section and [1] the class.
		/// </summary>
		private void DigitizeProtectionInteraction(object sender, InteractionEventArgs e) {
			object[] data = e.Data as object[];
			UtilityFeature section;
			FeatureClass fc;
			// New section selection; the class sits at index 0.
			if (data.Length == 1) {
				section = this.SelectLine();
				fc = data[0] as FeatureClass;
			} else {
				section = data[0] as UtilityFeature;
				fc = data[1] as FeatureClass;
			}

			this.DigitizeProtection(section, fc);
		}

		/// <summary>
		/// Digitizes one protection feature, links it to the section's attribute feature through
		/// FID_SECTION, then asks what to do next. Null section or class hides the controls and
		/// stops.
		/// </summary>
		private void DigitizeProtection(UtilityFeature section, FeatureClass protectionFC) {
			if (section == null) {
				this.WorkflowSupport.WorkflowExplorerFlyIn.HideUserControls();
				return;
			}
			if (protectionFC == null) {
				this.WorkflowSupport.WorkflowExplorerFlyIn.HideUserControls();
				return;
			}

			this.WorkflowSupport.WorkflowExplorerFlyIn.ShowMessage(Properties.Resources.DigitizeProtection);

			// Digitized with the protection class's own geometry type.
			FeatureList newFeature =
				this.Document.Map.DigitizeFeatures(protectionFC, protectionFC.Type, Autodesk.Map.IM.Modules.WasteWater.Properties.Resources.DigitizeProtection, String.Empty, true);

			if (newFeature.Count > 0) {
				Data.Feature feature = newFeature[0];
				// Only the first digitized feature is linked; the continue prompt appears even
				// when nothing was digitized.
				feature.Attributes["FID_SECTION"].Value = section.AttrFeature.FID;
				protectionFC.UpdateFeature(ref feature);
				this.WorkflowSupport.WorkflowExplorerFlyIn.RegisterFeatureForLaterDisplay(feature);
			}

			// The continue prompt's Tag carries [0] section and [1] class to
			// createProtectionContinueContainer_Closed.
			var container = WorkflowContainerFactory.Create(
				this.WorkflowSupport, ContainerButtons.OkCancel, Helper.ModuleName, false);
			container.Closed += this.createProtectionContinueContainer_Closed;

			var contData =
				new RadioButtonData(this.WorkflowSupport, "continueData", Properties.Resources.NextAction, "Autodesk.Map.IM.Modules.WasteWater", "continueData");

			contData.AvailableItems = new[]
                                                    {
                                                        new RadioButtonData.DataItem(Properties.Resources.OpenDialog,
                                                                                     "openDialog"),
                                                        new RadioButtonData.DataItem(Properties.Resources.CreateNew,
                                                                                     "createNew"),
                                                        new RadioButtonData.DataItem(Properties.Resources.CreateNewSameSection,
                                                                                     "createNewSameSection")
                                                    };

			IWorkflowUserControl userControl = WorkflowUserControlFactory.Create(contData);

			// Index order must match the casts in createProtectionContinueContainer_Closed.
			container.Tag = new object[] { section, protectionFC, };
			container.AddUserControl(userControl);
			this.WorkflowSupport.WorkflowExplorerFlyIn.ShowWorkflowContainer(container);
		}

		/// <summary>
		/// Cancel or "openDialog" hides the controls and ends; "createNew" asks for a new section;
		/// any other tag, "createNewSameSection" here, reuses the section in the Tag.
		/// </summary>
		private void createProtectionContinueContainer_Closed(object sender, EventArgs e) {
			IWorkflowContainer container = sender as IWorkflowContainer;
			object[] tagData = (object[])container.Tag;
			UtilityFeature utilitySection = (UtilityFeature)tagData[0];
			FeatureClass protectionFC = (FeatureClass)tagData[1];

			WorkflowDataList dataList = container.DataList;
			RadioButtonData continueData = dataList["continueData"] as RadioButtonData;

			// Tag and DataList are read before this check, so they are unpacked even on cancel.
			if (container.DialogResult != DialogResult.OK || ((string)continueData.CheckedItem.Tag).Equals("openDialog")) {
				this.WorkflowSupport.WorkflowExplorerFlyIn.HideUserControls();
				return;
			}

			object[] dataObjectArray;
			// One-element array: the next protection starts with a section selection.
			if (((string)continueData.CheckedItem.Tag).Equals("createNew")) {
				dataObjectArray = new object[]
						 {
								 protectionFC
						 };
				this.Application.Interaction(this.DigitizeProtectionInteraction, dataObjectArray);
			} else {
				dataObjectArray = new object[]
						 {
								 utilitySection, protectionFC
						 };
				this.Application.Interaction(this.DigitizeProtectionInteraction, dataObjectArray);
			}
		}

		#endregion

		#region Report Generation

		/// <summary>
		/// Provides the workflow method for the report generation workflow.
		/// </summary>
		[WorkflowMethodDescription(
			WorkflowNameReportGenerateReport, "WorkflowNameReportGeneration", "GenerateReport",
			0, ParentWorkflowName = WorkflowNameReportParentNode, IsSystem=true, Target = ExecutionTarget.Client),
		WorkflowAlternativeLocation(true)]
		public void ReportGeneration() {
			// checks
			if (!CheckWorkflowStartConditions(
					this.Document, this.Utility, this.ReportGeneration, false, false)) {
				return;
			}

			// The only workflow here that skips the graphic check and carries the alternative
			// location attribute, so it can run without a connected map and outside the default
			// location.
			var container = WorkflowContainerFactory.Create(
				this.WorkflowSupport, ContainerButtons.OkCancel, Helper.ModuleName, false);
			container.Closed += this.generateReportContainer_Closed;

			Autodesk.Map.IM.Forms.Report.Reports reports = this.Document.ReportEngine.Reports();
			ChooseReportData reportData = new ChooseReportData(this.WorkflowSupport, "chooseReportData", reports, "Autodesk.Map.IM.Modules.WasteWater", "chooseReportData");
			IChooseReportControl uc = WorkflowUserControlFactory.Create(reportData) as IChooseReportControl;
			// Double-click previews the selected report without closing the container.
			uc.DoubleClick += this.reportControl_DoubleClick;
			
			container.AddUserControl(uc);
			this.WorkflowSupport.WorkflowExplorerFlyIn.ShowWorkflowContainer(container);
		}

		/// <summary>
		/// Previews the selected report on OK; any other result hides the controls.
		/// </summary>
		private void generateReportContainer_Closed(object sender, EventArgs e) {
			IWorkflowContainer container = sender as IWorkflowContainer;
			WorkflowDataList dataList = container.DataList;
			ChooseReportData chooseData = dataList["chooseReportData"] as ChooseReportData;

			// The DataList is read before this check, but used only on OK.
			if (container.DialogResult != DialogResult.OK) {
				this.WorkflowSupport.WorkflowExplorerFlyIn.HideUserControls();
				return;
			}

			ReportForm rForm = chooseData.SelectedReport;
			this.ShowReport(rForm);
		}

		/// <summary>
		/// Same preview as the OK path, triggered from the chooser control itself.
		/// </summary>
		private void reportControl_DoubleClick(object sender, EventArgs e) {
			IWorkflowUserControl userControl = sender as IWorkflowUserControl;
			ChooseReportData chooseData = (ChooseReportData)userControl.Data;

			ReportForm rForm = chooseData.SelectedReport;
			this.ShowReport(rForm);
		}

		/// <summary>
		/// A null report, i.e. no selection, does nothing and leaves the container shown; otherwise
		/// controls are hidden before the preview opens.
		/// </summary>
		private void ShowReport(ReportForm report) {
			if (report != null) {
				this.WorkflowSupport.WorkflowExplorerFlyIn.HideUserControls();
				report.PreView();
			}
		}

		#endregion

		#endregion

		#region Calculation

		/// <summary>
		/// Determines the intermediate point on both ends of a section.
		/// </summary>
		/// <param name="section">The section to calculate the intermediate point for.</param>
		/// <returns>A array of Point objects, where first element is first section's end point and
		/// second element is the second section's start point.</returns>
		[NotNull]
		private Autodesk.Map.IM.Graphic.Point[] CalculateIntermediatePointsOnSection(
			[NotNull] Section section) {
			// For each end manhole collects outline polygons, either its point detail polygons or
			// an outline built from its dimensions, and returns the crossing of the section with
			// them: [0] near the start, [1] near the end, either null when none is found.
			var firstPoint = section.StartManhole;
			var secondPoint = section.EndManhole;
			var pointDetailFC = this.Document.Connection.FeatureClasses.Get("WW_POINT_DETAIL_POLYGON");
			FeatureList firstPointDetail = new FeatureList();
			FeatureList secondPointDetail = new FeatureList();
			// A missing start manhole or geometry leaves the detail list empty, and
			// CreatePolygonForPoint(null) then yields no polygon, so [0] is null.
			if (firstPoint != null && firstPoint.GeomFeature != null) {
				firstPointDetail = pointDetailFC.GetFeatures("FID_POINT = " + firstPoint.GeomFeature.FID);
			}
			if (secondPoint != null && secondPoint.GeomFeature != null) {
				secondPointDetail = pointDetailFC.GetFeatures("FID_POINT = " + secondPoint.GeomFeature.FID);
			}

			IList<Polygon> firstPolygons = new List<Polygon>();
			IList<Polygon> secondPolygons = new List<Polygon>();

			// Detail polygons take priority; the generated outline is used only when the point has
			// none.
			if (firstPointDetail.Count == 0) { // Point has no PointDetail
				Polygon polygon = this.CreatePolygonForPoint(firstPoint);
				if (polygon != null) {
					firstPolygons.Add(polygon);
				}
			} else { // Points Detail Geometry Polygon
				for (int i = 0; i < firstPointDetail.Count; i++) {
					firstPolygons.Add(firstPointDetail[i].Geometry as Polygon);
				}
			}

			// start point --> Calculate Intermediate Point
			Autodesk.Map.IM.Graphic.Point intermediateFirstPoint =
				(this.Document.Connection.DefaultDimension == 2)
					? CalculateIntermediatePointWithPolygons(section, firstPolygons, true)
					: CalculateIntermediatePointWithPolygons3D(section, firstPolygons, true);
			// DefaultDimension 2 uses the 2D calculation, any other value the 3D one.
			if (secondPointDetail.Count == 0) { // Point has no PointDetail
				Polygon polygon = this.CreatePolygonForPoint(secondPoint);
				if (polygon != null) {
					secondPolygons.Add(polygon);
				}
			} else { // Points Detail Geometry Polygon
				for (int i = 0; i < secondPointDetail.Count; i++) {
					secondPolygons.Add(secondPointDetail[i].Geometry as Polygon);
				}
			}

			// end point -->Calculate Intermediate Point
			Autodesk.Map.IM.Graphic.Point intermediateSecondPoint =
				(this.Document.Connection.DefaultDimension == 2)
					? CalculateIntermediatePointWithPolygons(section, secondPolygons, false)
					: CalculateIntermediatePointWithPolygons3D(section, secondPolygons, false);

			// Two-element array, never null, even when both points are null.
			return new[] { intermediateFirstPoint, intermediateSecondPoint, };
		}

		/// <summary>
		/// Creates a polygon for given point.
		/// To do this it uses an attribute called "orientation" which has to contain the point's orientation in regard of
		/// the position of the ground of the manhole. It is used to get the direction of the point's
		/// diameter/width.
		/// </summary>
		/// <param name="point">
		/// The point feature for which the polygon is created.
		/// </param>
		/// <returns>The created polygon. Is always a closed ring. Null if none could be created.</returns>
		[CanBeNull]
		private Polygon CreatePolygonForPoint([CanBeNull] NodeFeature point) {
			// Builds a 2D outline from DIMENSION_1 (diameter or length) and DIMENSION_2 (width): a
			// rectangle rotated by ORIENTATION when both are positive, a circle of diameter
			// DIMENSION_1 when only it is. Returns null without a positive DIMENSION_1.
			if (this.Document.Connection.DefaultDimension == 3) {
				return this.CreatePolygonForPoint3D(point);
			}

			// Null point, geometry or point coordinate gives no polygon.
			if (point == null || point.GeomFeature == null || point.UtilityPoint.Point == null) {
				return null;
			}

			Polygon polygon = null;

			Data.Feature attr = point.AttrFeature;
			Data.Attribute diameterAttr = attr.Attributes["DIMENSION_1"];
			Data.Attribute widthAttr = attr.Attributes["DIMENSION_2"];

			// A missing, null or non-positive DIMENSION_1 leaves polygon null.
			if (diameterAttr != null) {
				if (diameterAttr.ValueNullableDouble.HasValue) {
					if (diameterAttr.ValueNullableDouble.Value > 0) {
						double diameter = diameterAttr.ValueDouble;
						// Values with a known unit are converted to the connection's length unit;
						// unknown units are used as stored.
						if (diameterAttr.Unit.Unit != MeasuringUnit.Unknown) {
							diameter = Conversion.FromUnitToUnit(diameter, diameterAttr.Unit.Unit,
							                                     this.Document.Connection.GetUnit(MeasuringUnitType.Length));
						}
						Point2D center = point.UtilityPoint.Point.ToPoint2D();
						IList<LineSegment2D> partialLines = new List<LineSegment2D>();
						bool rectangleCreated = false;
						// A missing, null or non-positive width falls through to the circle.
						if (widthAttr != null) {
							if (widthAttr.ValueNullableDouble.HasValue) {
								if (widthAttr.ValueNullableDouble.Value > 0) {
									double width = widthAttr.ValueDouble;
									if (widthAttr.Unit.Unit != MeasuringUnit.Unknown) {
										width = Conversion.FromUnitToUnit(width, widthAttr.Unit.Unit,
										                                  this.Document.Connection.GetUnit(MeasuringUnitType.Length));
									}

									double dist = diameter;
									double len = width;

									Vector2D distVec = new Vector2D(dist, 0);
									Vector2D lenVec = new Vector2D(0, len);

									// ORIENTATION is read from the geometry feature and converted
									// by FromAzimuth using the connection's angle unit and default
									// orientation.
									Data.Attribute attribute = point.GeomFeature.Attributes.Get("ORIENTATION");
									double azimuth = (double)attribute.ValueDouble;
									azimuth = Conversion.FromAzimuth(azimuth,
									                                 this.Document.Connection.GetUnit(MeasuringUnitType.Angle),
									                                 this.Document.Connection.DefaultOrientation);

									// Rotates both side vectors by the converted orientation.
									distVec.Direction += azimuth;
									lenVec.Direction += azimuth;

									// make rectangle
									Vector2D crossVec = new Vector2D(distVec, lenVec);
									// Halving the combined side vector places the first corner
									// half a side away from the centre in each direction.
									crossVec.Multiply(0.5);
									Point2D leftLowerFirst = new Point2D(center, crossVec);

									// Each next corner is the previous one moved by a reversed
									// side vector, so the four straight segments return to the
									// first corner and close the ring.
									distVec.Reverse();
									Point2D rightLowerFirst = new Point2D(leftLowerFirst, distVec);
									lenVec.Reverse();
									Point2D bottomRight = new Point2D(rightLowerFirst, lenVec);
									distVec.Reverse();
									Point2D bottomLeft = new Point2D(bottomRight, distVec);
									partialLines.Add(new StraightSegment2D(leftLowerFirst, rightLowerFirst));
									partialLines.Add(new StraightSegment2D(rightLowerFirst, bottomRight));
									partialLines.Add(new StraightSegment2D(bottomRight, bottomLeft));
									partialLines.Add(new StraightSegment2D(bottomLeft, leftLowerFirst));
									rectangleCreated = true;
								}
							}
						}

						// Circle fallback used when no rectangle was built.
						if (!rectangleCreated) {
							// make circle
							double radius = diameter / 2.0;
							// Start vector (0, -r): with r = 1 and centre (0,0), p1 is (0,-1).
							Vector2D dist2 = new Vector2D(0, radius);
							dist2.Reverse();
							Point2D p1 = new Point2D(center, dist2);

							// A quarter turn counterclockwise takes (0,-r) to (r,0), then (0,r)
							// and (-r,0); with r = 1 that gives p2 (1,0), p3 (0,1), p4 (-1,0).
							dist2.TurnByQuarterCounterClockwise();
							Point2D p2 = new Point2D(center, dist2);

							dist2.TurnByQuarterCounterClockwise();
							Point2D p3 = new Point2D(center, dist2);

							dist2.TurnByQuarterCounterClockwise();
							Point2D p4 = new Point2D(center, dist2);

							// Two three-point arcs, p1 through p2 to p3 and p3 through p4 back to
							// p1, form the full closed circle.
							partialLines.Add(new ArcSegment2D(p1, p2, p3));
							partialLines.Add(new ArcSegment2D(p3, p4, p1));
						}

						// The segments become one line, then the polygon ring built into a
						// geometry.
						var line2D = new Line2D(partialLines);
						var polygon2D = new Polygon2D(line2D);
						polygon = GeomFactory.Default.BuildGeometry(polygon2D);
					}
				}
			}

			return polygon;
		}

		[CanBeNull]
		private Polygon CreatePolygonForPoint3D([CanBeNull] NodeFeature point) {
			// 3D variant: builds only the rectangle; without a positive width it returns null
			// instead of a circle.
			if (point == null || point.GeomFeature == null || point.UtilityPoint.Point == null) {
				return null;
			}

			Polygon polygon = null;

			Data.Feature attr = point.AttrFeature;
			Data.Attribute diameterAttr = attr.Attributes["DIMENSION_1"];
			Data.Attribute widthAttr = attr.Attributes["DIMENSION_2"];

			if (diameterAttr != null) {
				if (diameterAttr.ValueNullableDouble.HasValue) {
					if (diameterAttr.ValueNullableDouble.Value > 0) {
						double diameter = diameterAttr.ValueDouble;
						if (diameterAttr.Unit.Unit != MeasuringUnit.Unknown) {
							diameter = Conversion.FromUnitToUnit(diameter, diameterAttr.Unit.Unit,
							                                     this.Document.Connection.GetUnit(MeasuringUnitType.Length));
						}
						Point3D center = point.UtilityPoint.Point.ToPoint3D();
						IList<LineSegment3D> partialLines = new List<LineSegment3D>();
						// Same dimension and unit rules as the 2D variant.
						if (widthAttr != null) {
							if (widthAttr.ValueNullableDouble.HasValue) {
								if (widthAttr.ValueNullableDouble.Value > 0) {
									double width = widthAttr.ValueDouble;
									if (widthAttr.Unit.Unit != MeasuringUnit.Unknown) {
										width = Conversion.FromUnitToUnit(width, widthAttr.Unit.Unit,
										                                  this.Document.Connection.GetUnit(MeasuringUnitType.Length));
									}

									double dist = diameter;
									double len = width;

									Vector3D distVec = new Vector3D(dist, 0, 0);
									Vector3D lenVec = new Vector3D(0, len, 0);

									Data.Attribute attribute = point.GeomFeature.Attributes.Get("ORIENTATION");
									double azimuth = (double)attribute.ValueDouble;
									azimuth = Conversion.FromAzimuth(azimuth,
									                                 this.Document.Connection.GetUnit(MeasuringUnitType.Angle),
									                                 this.Document.Connection.DefaultOrientation);

									// Side vectors rotated in the XY plane with Cos and Sin of the
									// converted azimuth; Z stays 0. With azimuth 0 and dimensions
									// 2 and 1 they are (2,0,0) and (0,1,0).
									distVec = new Vector3D(dist * System.Math.Cos(azimuth), dist * System.Math.Sin(azimuth), 0);
									lenVec = new Vector3D(-len * System.Math.Sin(azimuth), len * System.Math.Cos(azimuth), 0);

									// create rectangle
									Vector3D crossVec = distVec + lenVec;
									// With those values the corners come out (1,0.5), (-1,0.5),
									// (-1,-0.5), (1,-0.5) around a centre at the origin: a 2 by 1
									// rectangle centred on the point.
									crossVec.Multiply(0.5);
									Point3D leftLowerFirst = new Point3D(center, crossVec);

									distVec.Reverse();
									Point3D rightLowerFirst = new Point3D(leftLowerFirst, distVec);
									lenVec.Reverse();
									Point3D bottomRight = new Point3D(rightLowerFirst, lenVec);
									distVec.Reverse();
									Point3D bottomLeft = new Point3D(bottomRight, distVec);
									partialLines.Add(new StraightSegment3D(leftLowerFirst, rightLowerFirst));
									partialLines.Add(new StraightSegment3D(rightLowerFirst, bottomRight));
									partialLines.Add(new StraightSegment3D(bottomRight, bottomLeft));
									partialLines.Add(new StraightSegment3D(bottomLeft, leftLowerFirst));
								}
							}
						}

						// Only true after a rectangle was built.
						if (partialLines.Count > 0) {
							Line3D line3d = new Line3D(partialLines);
							Polygon3D polygon3d = new Polygon3D(line3d);
							polygon = GeomFactory.Default.BuildGeometry(polygon3d);
						}
					}
				}
			}

			return polygon;
		}

		/// <summary>
		/// Calculates the intermediate point between the polygon's edge which intersects the section the first time
		/// and the line of this intersection.
		/// </summary>
		/// <param name="section">The section for which this point is calculated</param>
		/// <param name="polygons">The polygons around the point at the end or start of the section.</param>
		/// <param name="calculateForStartPoint"></param>
		/// <returns></returns>
		private static Autodesk.Map.IM.Graphic.Point CalculateIntermediatePointWithPolygons(
			Section section, IList<Polygon> polygons, bool calculateForStartPoint) {
			// Returns the crossing with the largest abscissa over all polygons, measured from the
			// chosen end; only abscissas above 0 count. Example: a radius 0.5 circle around the
			// start manhole crossed once gives the point 0.5 along the section.
			Tolerance tolerance = Tolerance.Create(section.UtilityFeatureClass.GeomFeatureClass.Tolerance);
			// The explicit cast requires the Section to be a SoftSplitUtilityLineFeatureItem; any
			// other type throws.
			LineString sectionGeometry = ((Autodesk.Map.IM.Modules.Common.API.SoftSplitUtilityLineFeatureItem) section).Geometry;

			Line2D sectionLine = sectionGeometry.ToLine2D();
			Autodesk.Map.IM.Graphic.Point intermediatePoint = null;
			const double startValue = 0;
			double minAbscissa = startValue;

			// For the end point the line is reversed, so abscissas are measured from the section's
			// end.
			if (!calculateForStartPoint) {
				sectionLine = sectionLine.GetReversed();
			}

			// minAbscissa holds the largest abscissa found so far, despite its name.
			foreach (Polygon polygon in polygons) {
				Point2D resultPoint;
				double abscissaOfThisPolygon;
				Line2D polygonLine = polygon.ToPolygon2D().OuterRing;

				CalculateIntersectionPointOnLineAndPolygon(sectionLine, polygonLine, tolerance, out resultPoint,
				                                           out abscissaOfThisPolygon);
				// An undefined result or a crossing not beyond the best so far leaves the current
				// point unchanged.
				if (!resultPoint.IsUndefined && abscissaOfThisPolygon > minAbscissa) {
					intermediatePoint = GeomFactory.Default.BuildGeometry(resultPoint);
					minAbscissa = abscissaOfThisPolygon;
				}
			}

			return intermediatePoint;
		}

		private static Autodesk.Map.IM.Graphic.Point CalculateIntermediatePointWithPolygons3D(
			Section section, IList<Polygon> polygons, bool calculateForStartPoint) {
			// 3D counterpart with the same selection rule.
			Tolerance tolerance = Tolerance.Create(section.UtilityFeatureClass.GeomFeatureClass.Tolerance);
			LineString sectionGeometry = ((Autodesk.Map.IM.Modules.Common.API.SoftSplitUtilityLineFeatureItem) section).Geometry;

			Line3D sectionLine = sectionGeometry.ToLine3D();
			Autodesk.Map.IM.Graphic.Point intermediatePoint = null;
			const double startValue = 0;
			double minAbscissa = startValue;

			// Reversed for the end point as in the 2D version.
			if (!calculateForStartPoint) {
				sectionLine = sectionLine.GetReversed();
			}

			foreach (Polygon polygon in polygons) {
				Point3D resultPoint;
				double abscissaOfThisPolygon;
				Line3D polygonLine = polygon.ToPolygon3D().OuterRing;

				CalculateIntersectionPointOnLineAndPolygon3D(sectionLine, polygonLine, tolerance, out resultPoint,
				                                             out abscissaOfThisPolygon);
				// Same rule as in 2D: keep only a defined crossing farther along than all earlier
				// ones.
				if (!resultPoint.IsUndefined && abscissaOfThisPolygon > minAbscissa) {
					intermediatePoint = GeomFactory.Default.BuildGeometry(resultPoint);
					minAbscissa = abscissaOfThisPolygon;
				}
			}

			return intermediatePoint;
		}

		/// <summary>
		/// Calculates the intersection point of a line and a polygon's edge which intersects the first time.
		/// </summary>
		/// <param name="line">The line which intersects with the polygon</param>
		/// <param name="polygonLine">The polygon with which the line intersect.</param>
		/// <param name="tolerance"></param>
		/// <param name="intersectionPoint">The calculated intersection point. Is Undefined if none exist.</param>
		/// <param name="abscissa">The point on the line's abscissa on which the intersection point is.</param>
		private static void CalculateIntersectionPointOnLineAndPolygon(Line2D line, Line2D polygonLine,
		                                                               Tolerance tolerance,
		                                                               out Point2D intersectionPoint, out double abscissa) {
			// Starting at 0 ignores crossings at the line's start; with none beyond it the point
			// stays Undefined and the abscissa 0.
			abscissa = 0;
			intersectionPoint = Point2D.Undefined;

			// Every interaction of the section with the polygon ring is checked.
			List<LineSegmentInteraction> interactions = line.FindInteractions(polygonLine, tolerance);
			foreach (LineSegmentInteraction interaction in interactions) {
				double thisAbscissa = line.AbscissaOf(interaction.Location, tolerance);
				// Keeps the crossing farthest along the line, so for a ring crossed twice the exit
				// point wins.
				if (thisAbscissa > abscissa) {
					intersectionPoint = interaction.Location;
					abscissa = thisAbscissa;
				}
			}
		}

		private static void CalculateIntersectionPointOnLineAndPolygon3D(Line3D line, Line3D polygonLine,
		                                                                 Tolerance tolerance,
		                                                                 out Point3D intersectionPoint, out double abscissa) {
			// 3D counterpart with the same start values and selection rule.
			abscissa = 0;
			intersectionPoint = Point3D.Undefined;

			List<LineSegment3DInteraction> interactions = line.FindInteractions(polygonLine, tolerance);
			foreach (LineSegment3DInteraction interaction in interactions) {
				double thisAbscissa = line.AbscissaOf(interaction.Location, tolerance);
				if (thisAbscissa > abscissa) {
					intersectionPoint = interaction.Location;
					abscissa = thisAbscissa;
				}
			}
		}

		#endregion

		#region Private Event Handling Methods

		/// <summary>
		/// Cancels every insert into the class it is attached to; it is attached only around
		/// section splits and removed in finally blocks.
		/// </summary>
		private void GeomFeatureClass_Inserting(object sender, FeatureCancelEventArgs e) {
			e.Cancel = true;
		}

		/// <summary>
		/// Status-form job for a single tracing; an empty parameter array throws ArgumentException.
		/// </summary>
		private void TraceJob(IStatusDisplay status, params UtilityTracing[] parameters) {
			if (parameters.Length == 0) {
				throw new ArgumentException("No tracing was set.", "parameters");
			}

			// Only the first tracing is started; any further parameters are not run.
			parameters[0].StartTrace();
		}

		#endregion
	}
}
