/*
 * Runs an interactive workflow that builds a duct template from a digitized cross-section origin
 * and the snappoints placed around it. Digitizing the origin creates a duct, a duct model, a
 * segment duct and a cross-section link in one transaction. Their FIDs go into a shared dictionary
 * that a Deleting handler uses to block their deletion while the workflow is open, and edits to
 * the duct model are pushed back onto the duct. An OK close validates the template name and
 * snappoint numbers, builds the template, stamps it on the duct model, removes the temporary
 * features and raises Finished. Any other close also deletes the duct model and reports failure.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Templates;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Events;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Modules.Electric.Common.API;
using Autodesk.Map.IM.Modules.Electric.Common.Workflows.Forms;
using Autodesk.Map.IM.Templates;
using Autodesk.Map.IM.Workflows;
using Autodesk.Map.IM.Workflows.Forms;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Modules.Electric.Common.Workflows {
	public class DuctTemplateWorkflow {
		private readonly WorkflowSupport workflowSupport;

		private IWorkflowContainer workflowContainer;

		private readonly LabelData labelData;

		private readonly TemplateNameData templateNameData;

		private readonly DigitizeOriginData digitizeOriginData;

		private readonly FeatureContainersData featureContainerData;
		private readonly SnappointContainerItem snappointContainerItem;
		private readonly DuctModelContainerItem ductModelContainerItem;
		/// <summary>
		/// Maps the FIDs of features made in CreateDuctModel to their class; Feature_Deleting
		/// cancels deletion of any FID found here. It is keyed by FID alone, so a later feature
		/// with an already recorded FID is not added.
		/// </summary>
		private readonly Dictionary<Int64, FeatureClass> temporaryFeatures = new Dictionary<long, FeatureClass>();

		/// <summary>
		/// settingThema and settingKey are passed together to each data object that takes a
		/// settings location.
		/// </summary>
		private const string settingThema = "Workflow";

		private const string settingKey = "Create Template";

		/// <summary>
		/// Columns shown in the snappoint container list, applied in the constructor.
		/// </summary>
		private static readonly string[] snappointDisplayColumns = new[]
			{"FeatureImage", "FID", "POSITION_NUMBER", "PlaceHolder"};

		private IElectricHelper helper;
		[NotNull]
		private IElectricHelper IElectricHelper {
			// Built on first use from the document connection and reused afterwards.
			get { return helper ?? (helper = ElectricHelperExtension.GetElectricHelper(workflowSupport.Document.Connection)); }
		}

		public DuctTemplateWorkflow(WorkflowSupport workflowSupport) {
			this.workflowSupport = workflowSupport;

			labelData = new LabelData(
				workflowSupport,
				"Instuction",
				Common.Properties.Resources.TemplateWorkflowInstruction);

			templateNameData = new TemplateNameData(
				workflowSupport,
				"TemplateName",
				settingThema,
				settingKey,
				string.Empty);
			// The origin is digitized into the EL_CS_DUCT class; its DataChanged event drives
			// CreateDuctModel through OriginPointDigitized.
			var csDuctClass = workflowSupport.Document.Connection.FeatureClasses.Get("EL_CS_DUCT");
			digitizeOriginData = new DigitizeOriginData(
				workflowSupport,
				"DigitizeCsDuct",
				settingThema,
				settingKey,
				csDuctClass);
			digitizeOriginData.DataChanged += OriginPointDigitized;

			featureContainerData = new FeatureContainersData(
				workflowSupport,
				"FeatureContainers",
				settingThema,
				settingKey,
				3);

			ductModelContainerItem = new DuctModelContainerItem(workflowSupport);
			// Any update to the duct model feature is copied onto the duct through
			// DuctModelFeatureUpdated.
			ductModelContainerItem.FeatureUpdated += DuctModelFeatureUpdated;
			featureContainerData.Add(ductModelContainerItem);

			snappointContainerItem = new SnappointContainerItem(workflowSupport, true);
			snappointContainerItem.SetDisplayColumn(snappointDisplayColumns);
			featureContainerData.Add(snappointContainerItem);

			// The deletion guard stays active from construction until the close handler reaches
			// its cleanup path.
			EnableFeatureRuleHandler(true);
		}

		public void ExecuteWorkflow() {
			workflowContainer = WorkflowContainerFactory.Create(workflowSupport, ContainerButtons.Close, Common.Properties.Resources.ModuleName,false);

			IWorkflowUserControl labelControl = WorkflowUserControlFactory.Create(labelData);
			workflowContainer.AddUserControl(labelControl);

			IWorkflowUserControl templateNameControls = WorkflowUserControlFactory.Create(templateNameData);
			workflowContainer.AddUserControl(templateNameControls);

			IWorkflowUserControl digitizeDuctControl = WorkflowUserControlFactory.Create(digitizeOriginData);
			workflowContainer.AddUserControl(digitizeDuctControl);

			IWorkflowUserControl featureContainerControl = WorkflowUserControlFactory.Create(featureContainerData);
			workflowContainer.AddUserControl(featureContainerControl);

			// Hooked before the container is shown; the close handler performs validation,
			// template creation and cleanup.
			workflowContainer.Closed += WorkflowContaner_Closed;
			workflowSupport.WorkflowExplorerFlyIn.ShowWorkflowContainer(workflowContainer);
		}

		/// <summary>
		/// Inserts an EL_DUCT and an EL_DUCT_MODEL, creates a segment duct pointing to the duct by
		/// FID, and links the cross-section duct at the origin to that segment, all in one
		/// transaction. The four features are recorded in temporaryFeatures only after Commit, so
		/// an exception before Commit leaves the guard unchanged.
		/// </summary>
		private Feature CreateDuctModel() {
			Feature ductModel;
			using (Transaction transaction = workflowSupport.Document.Connection.BeginTransaction()){
				FeatureClass ductClass = workflowSupport.Document.Connection.FeatureClasses.Get("EL_DUCT");
				Feature duct = ductClass.CreateFeature();
				ductClass.InsertFeature(ref duct);

				var ductModelClass = workflowSupport.Document.Connection.FeatureClasses.Get("EL_DUCT_MODEL");
				ductModel = ductModelClass.CreateFeature();
				ductModelClass.InsertFeature(ref ductModel);

				var segmentDuct = SegmentDuct.CreateNew(workflowSupport.Document.Connection);
				segmentDuct.DuctFID = duct.FID;
				segmentDuct.Insert();

				var csduct = new CrossSectionDuct(digitizeOriginData.OriginPoint);
				csduct.SegmentDuctFID = segmentDuct.FID;
				csduct.Update();

				transaction.Commit();

				AddTemplateFeature(duct);
				AddTemplateFeature(ductModel);
				AddTemplateFeature(csduct.Feature);
				AddTemplateFeature(segmentDuct.Feature);
			}
			return ductModel;
		}

		/// <summary>
		/// Checks the snappoints in order and stops at the first bad one: a position number must be
		/// present, lie in 1..1000 and not repeat. For numbers 2, 5, 5 the third snappoint fails
		/// with the already-exists message. Only OK or Error is returned here.
		/// </summary>
		private CheckStatus CheckSnappoints(out string message) {
			var snappointItem = featureContainerData["FEATURE_CONTAINER_SNAPPOINT"] as SnappointContainerItem;
			List<Snappoint> snaps = snappointItem.GetSnappoints(false);
			// Used only to remember which position numbers were already seen.
			SortedList<long, Snappoint> numberToSnaps = new SortedList<long, Snappoint>(snaps.Count);
			foreach (var snap in snaps) {
				if (snap.PositionNumber == null) {
					message = string.Format(Common.Properties.Resources.PromptSnappointPositionNumberCantNull, snap.FID);
					return CheckStatus.Error;
				}
				// Zero and negatives are rejected, 1000 passes and 1001 fails; the message is
				// formatted with the bounds 0 and 1000.
				if (snap.PositionNumber <= 0 || snap.PositionNumber > 1000) {
					message = string.Format(Common.Properties.Resources
							.PromptUnassignedSnappointPositionNumberOutOfRange, snap.FID, snap.PositionNumber,
							0, 1000);
					return CheckStatus.Error;
				}
				if (numberToSnaps.ContainsKey(snap.PositionNumber.Value)) {
					message = string.Format(Common.Properties.Resources.PromptSnappointPositionNumberExists, snap.FID, snap.PositionNumber);
					return CheckStatus.Error;
				}

				numberToSnaps.Add(snap.PositionNumber.Value, snap);
			}
			message = string.Empty;
			return CheckStatus.OK;
		}

		/// <summary>
		/// Builds a template from the snappoint features and their related features, placed at the
		/// origin point with a quarter-turn orientation (PI / 2 radians) and the entered name. It
		/// then registers a template explorer tying EL_SNAPPOINT to that template and writes the
		/// template ID and name onto the duct model. It returns false when the shared handler dealt
		/// with an exception; unhandled exceptions are rethrown.
		/// </summary>
		private bool CreateDuctTemplate() {
			List<Snappoint> snaps = snappointContainerItem.GetSnappoints(false);
			List<Feature> snappointFeatures = new List<Feature>(snaps.Count);
			foreach (var snap in snaps) {
				snappointFeatures.Add(snap.Feature);
			}

			Feature origin = digitizeOriginData.OriginPoint;
			Point originPoint = (Point)origin.Geometry;
			try {
				ICollection<TemplateFeatureInformation> templateFeatures = TemplateAdministration.GetFeaturesForTemplate(workflowSupport.Document.Connection, snappointFeatures, false, true);
				ICollection<TemplateRelationInformation> templateRelations = TemplateAdministration.GetTemplateRelations(templateFeatures);
				Template template = TemplateAdministration.CreateTemplate(workflowSupport.Document.Connection.Templates, originPoint,
					new MathOrientation(Math.PI / 2, false), templateNameData.TemplateName, templateFeatures, templateRelations, true);

				FeatureClass snappointClass = workflowSupport.Document.Connection.FeatureClasses.Get("EL_SNAPPOINT");
				TemplateExplorer explorer = new TemplateExplorer(snappointClass.ID, template.ID.Value);
				workflowSupport.Document.Connection.TemplateExplorers.Add(explorer);

				FeatureList ductModelFeatures = ductModelContainerItem.GetFeatures();
				// Takes the first feature of the duct model container, which OriginPointDigitized
				// filled when the origin was digitized.
				Feature ductModel = ductModelFeatures[0];
				ductModel.Attributes.Get("FID_TEMPLATE").Value = template.ID;
				ductModel.Attributes.Get("MODEL_NAME").Value = templateNameData.TemplateName;
				ductModel.FeatureClass.UpdateFeature(ref ductModel);
			}
			catch (System.Exception handleEx) {
				if (Autodesk.Map.IM.Forms.Extensions.HandleException(handleEx, workflowSupport.Document, Common.Properties.Resources.ModuleName,
						IElectricHelper.CustomExceptionHandler)) {
					return false;
				}

				throw;
			}
			return true;
		}

		/// <summary>
		/// Result of CheckSnappoints; the close handler treats Error and Warnning alike and stops.
		/// </summary>
		internal enum CheckStatus {
			OK,
			Error,
			Warnning
		}

		/// <summary>
		/// Keeps the first class recorded for a FID; later calls with the same FID are ignored.
		/// </summary>
		private void AddTemplateFeature(Feature feature) {
			if (!temporaryFeatures.ContainsKey(feature.FID)) {
				temporaryFeatures.Add(feature.FID, feature.FeatureClass);
			}
		}

		/// <summary>
		/// Deletes the digitized origin and every snappoint, and the duct model features only on
		/// failure, so a successful run keeps the model that now refers to the template. Callers
		/// disable the deletion guard first; otherwise Feature_Deleting would cancel deletions of
		/// recorded FIDs.
		/// </summary>
		private void ClearTemporaryFeatures(bool workflowSucceed) {
			using (workflowSupport.Document.Map.InitiateDrawBurst(true)) {
				if (digitizeOriginData.OriginPoint != null) {
					digitizeOriginData.FeatureClass.DeleteFeature(digitizeOriginData.OriginPoint.FID);
				}
				snappointContainerItem.DeleteAllFeatures();
				if (!workflowSucceed) {
					ductModelContainerItem.DeleteAllFeatures();
				}
				temporaryFeatures.Clear();
			}

		}

		/// <summary>
		/// Attaches or detaches the same handler on the four classes CreateDuctModel writes to.
		/// Each true call adds one subscription per class and each false call removes one.
		/// </summary>
		private void EnableFeatureRuleHandler(bool enable) {
			var ductClass = workflowSupport.Document.Connection.FeatureClasses.Get("EL_DUCT");
			var ductModelClass = workflowSupport.Document.Connection.FeatureClasses.Get("EL_DUCT_MODEL");
			var segmentDuctClass = workflowSupport.Document.Connection.FeatureClasses.Get("EL_SEGMENT_DUCT");
			var csDuctClass = workflowSupport.Document.Connection.FeatureClasses.Get("EL_CS_DUCT");

			if (enable) {
				ductClass.Deleting += Feature_Deleting;
				csDuctClass.Deleting += Feature_Deleting;
				ductModelClass.Deleting += Feature_Deleting;
				segmentDuctClass.Deleting += Feature_Deleting;
			} else {
				ductClass.Deleting -= Feature_Deleting;
				csDuctClass.Deleting -= Feature_Deleting;
				ductModelClass.Deleting -= Feature_Deleting;
				segmentDuctClass.Deleting -= Feature_Deleting;
			}
		}

		/// <summary>
		/// Warns the user and cancels deletion of any feature in the guarded classes whose FID is
		/// in temporaryFeatures. Only the FID is compared, not the class.
		/// </summary>
		private void Feature_Deleting(object sender, FidCancelEventArgs e) {
			if (!temporaryFeatures.ContainsKey(e.FID)) {
				return;
			}
			ElectricHelper.GetInstance(this.workflowSupport.Document.Connection)
				.ShowMessageBox(Common.Properties.Resources.PromptReadonlyFeature, MessageBoxIcon.Warning);
			e.Cancel = true;
		}

		/// <summary>
		/// Creates the duct model only once: after the model container reports DataComplete,
		/// digitizing the origin again does nothing. Exceptions the shared handler does not handle
		/// are rethrown.
		/// </summary>
		private void OriginPointDigitized(WorkflowData data, EventArgs e) {
			if (ductModelContainerItem.DataComplete) {
				return;
			}
			try {
				using (workflowSupport.Document.Map.InitiateDrawBurst(true)) {
					Feature ductModel = CreateDuctModel();
					if (ductModel != null) {
						ductModelContainerItem.AddFeature(ductModel);
					}
				}
			}
			catch (System.Exception handleEx) {
				if (!Autodesk.Map.IM.Forms.Extensions.HandleException(handleEx, workflowSupport.Document, Common.Properties.Resources.ModuleName,
					IElectricHelper.CustomExceptionHandler)) {
					throw;
				}
			}
		}

		/// <summary>
		/// Reloads the updated model feature and applies it to the duct reached through the
		/// cross-section at the current origin point.
		/// </summary>
		private void DuctModelFeatureUpdated(object sender, FidEventArgs e) {
			Feature modelFeature = e.FeatureClass.GetFeature(e.FID);
			CrossSectionDuct crossSectionDuct = new CrossSectionDuct(digitizeOriginData.OriginPoint);
			IDuct duct = crossSectionDuct.GetDuct();
			duct.Feature.ApplyModel(modelFeature);
		}

		/// <summary>
		/// An OK close runs name validation (only in the CableMaintenance product), then the
		/// snappoint check, then template creation. Any failure returns before cleanup, so the
		/// guard and the temporary features stay. Success keeps the duct model, while any other
		/// close removes it and reports Failed.
		/// </summary>
		private void WorkflowContaner_Closed(object sender, EventArgs e) {
			if (workflowContainer.DialogResult == DialogResult.OK) {
				string message;
				if ((ProductInfo.CurrentlyRunning == Product.CableMaintenance)
					&& (!templateNameData.ValidateData(out message))) {
					workflowSupport.ShowMessageBox(message, MessageBoxIcon.Warning);
					return;
				}

				CheckStatus status = CheckSnappoints(out message);
				if (status == CheckStatus.Error || status == CheckStatus.Warnning) {
					workflowSupport.ShowMessageBox(message, MessageBoxIcon.Warning);
					return;
				}

				if (!CreateDuctTemplate()) {
					return;
				}

				// The guard is removed before cleanup so that the origin and other recorded
				// features can be deleted.
				EnableFeatureRuleHandler(false);
				ClearTemporaryFeatures(true);

				workflowSupport.WorkflowExplorerFlyIn.HideUserControls();
				OnFinished(WorkflowResult.Succeeded);
			} else {
				EnableFeatureRuleHandler(false);
				ClearTemporaryFeatures(false);
				workflowSupport.WorkflowExplorerFlyIn.HideUserControls();
				OnFinished(WorkflowResult.Failed);
			}
		}

		public event EventHandler<WorkflowEventArgs> Finished;
		/// <summary>
		/// Raises Finished with the result; the null check skips raising when no handler is
		/// subscribed.
		/// </summary>
		protected virtual void OnFinished(WorkflowResult result) {
			if (Finished != null) {
				Finished(this, new WorkflowEventArgs(result));
			}
		}
	}
}
