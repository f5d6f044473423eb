/*
 * Runs a two-step editing workflow that builds a cross-section template from an origin point,
 * decorations, snap points and ducts, either as a new template or as a redefinition of an existing
 * segment model's template. In step 1 the user picks an option and a point, and
 * LoadTemplateFeaturesMethod places any previous template there as editable features in the
 * control data containers. In step 2 the user edits those features while the feature-class
 * handlers guard read-only features and renumber snap points; closing with OK validates the name
 * and position numbers. ExecuteWorkflow then saves everything as a new template, links duct and
 * segment models, reassigns segments, and may remove the old template. PostWorkflow deletes the
 * temporary working features in every case.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Linq;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Templates;
using Autodesk.Map.IM.Data.Jobs3;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Events;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.Forms.UserControls;
using Autodesk.Map.IM.Forms.UserControls.Utils;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Modules.Electric.Common.API;
using Autodesk.Map.IM.Templates;
using Autodesk.Map.IM.Templates.Data;
using Autodesk.Map.IM.Workflows;
using Autodesk.Map.IM.Workflows.Forms;
using JetBrains.Annotations;
using Point = Autodesk.Map.IM.Graphic.Point;
using Segment = Autodesk.Map.IM.Modules.Electric.Common.API.Segment;

namespace Autodesk.Map.IM.Modules.Electric.Common.Workflows
{
    public class CSTemplateMaintenanceWorkflow : AdvancedElectricWorkflow
    {
        /// <summary>
        /// Every feature placed from the previous template, plus the ducts created for it; step 2
        /// zooms to their combined bounds.
        /// </summary>
        private readonly FeatureList originalFeatures;
        /// <summary>
        /// Step 1 choice; read again at execute time for the option, the selected segments and the
        /// selected model.
        /// </summary>
        private Forms.MaintainOptionData optionData;
        /// <summary>
        /// Point picked in step 1 where the previous template instance is inserted; stays null when
        /// the option is None.
        /// </summary>
        private Point originPoint;
        private LabelData instructionLabelData;
        private Forms.TemplateNameData templateNameData;
        private Forms.DigitizeOriginData digitizeOriginData;
        private Forms.DecorationContainerItem decorationItem;
        private Forms.SnappointContainerItem snappointItem;
        private Forms.DuctContainerItem ductItem;
        private CheckBoxData isAsymmetricData;
        private Forms.FeatureContainersData featureContainersData;
        /// <summary>
        /// Lazily filled cache behind InitialOrientation, so the orientation is built once per
        /// workflow instance.
        /// </summary>
        private DocumentOrientation? initialOrientationValue;
        /// <summary>
        /// IS_ASYMMETRIC of the loaded origin feature; null means no template was loaded or the
        /// value was empty, and the checkbox then defaults to checked.
        /// </summary>
        private bool? defaultIsAsymmetric;

        public CSTemplateMaintenanceWorkflow(WorkflowSupport workflowSupport)
            : base(workflowSupport)
        {
            // Both lists start empty; UpdatePropertiesAfterStep1 and InitStep2UI clear
            // ReadonlyFeatures again before each use.
            this.originalFeatures = new FeatureList();
            this.ReadonlyFeatures = new FeatureList();
        }

        private void snappointItem_FeatureCreated(object sender, FidEventArgs e)
        {
            // Gives a new snap point the shared initial orientation, the same value
            // SaveTemplateFeatures later writes to every snap point.
            var feature = e.FeatureClass.GetFeature(e.FID);
            if (feature != null)
            {
                // The orientation is written right away so the new point is drawn in the template
                // orientation while the user is still editing.
                var snappoint = new Snappoint(feature) { Orientation = this.InitialOrientation.Value };
                snappoint.Update();
            }
        }

        private void ductItem_FeatureCreated(object sender, FidEventArgs e)
        {
            // Every cross-section duct of the newly created duct gets the initial orientation,
            // keeping it aligned with the snap points it was placed on.
            var feature = e.FeatureClass.GetFeature(e.FID);
            var duct = this.ElectricHelper.FeatureItemFetcher.GetFeatureItem<IDuct>(feature);
            var ctCrossSectionDucts = duct.GetCrossSectionDucts();
            foreach (CrossSectionDuct crossSectionDuct in ctCrossSectionDucts)
            {
                crossSectionDuct.Orientation = this.InitialOrientation.Value;
                crossSectionDuct.Update();
            }
        }

        private void ductItem_SnappointSelected(object sender, Forms.SnappointSelectedEventArgs e)
        {
            // Decides whether a snap point picked for a duct may take it. An assigned snap point
            // is accepted only if it is empty. For any other snap point the pick is moved to the
            // first empty snap point in the order GetSortedSnappoints(false) returns. If none is
            // empty, SelectionSucceed is left as it arrived and no warning is shown.
            string warnMessage = string.Empty;
            var snappointFeatures = this.snappointItem.GetFeatures();
            // Only snap points created or loaded in this workflow's container may be chosen; any
            // other pick shows a warning.
            if (snappointFeatures.Contains(e.FID))
            {
                var feature = e.FeatureClass.GetFeature(e.FID);
                if (feature != null)
                {
                    var snappoint = new Snappoint(feature);
                    if (snappoint.IsAssigned != null && snappoint.IsAssigned.Value)
                    {
                        e.SelectionSucceed = snappoint.IsEmpty();
                        if (!e.SelectionSucceed)
                        {
                            warnMessage = Properties.Resources.WarnMessage_SelectedSnappointIsNotEmpty;
                        }
                    }
                    else
                    {
                        var sortedSnappoints = this.snappointItem.GetSortedSnappoints(false);
                        foreach (var item in sortedSnappoints)
                        {
                            if (item.IsEmpty())
                            {
                                e.SelectionSucceed = true;
                                // Rewriting e.FID sends the duct to the chosen empty snap point
                                // instead of the one the user clicked.
                                e.FID = item.FID;
                                break;
                            }
                        }
                    }
                }
            }
            else
            {
                warnMessage = Properties.Resources.WorkflowSelectSnappointInWorkflow;
            }

            if (!string.IsNullOrEmpty(warnMessage))
            {
                this.ElectricHelper.ShowMessageToUser(warnMessage, true, false);
            }
        }

        private void decorationItem_FeatureCreated(object sender, FidEventArgs e)
        {
            var feature = e.FeatureClass.GetFeature(e.FID);
            if (feature != null)
            {
                var csDeco = new CrossSectionDecoration(feature);
                // Only point decorations carry an orientation here; line or area decorations keep
                // their geometry unchanged.
                if (csDeco.Geometry is Point)
                {
                    csDeco.Orientation = this.InitialOrientation.Value;
                    csDeco.Update();
                }
            }
        }

        private void originFC_Deleted(object sender, FidEventArgs e)
        {
            // Drops the stored origin when that feature is deleted, so ClearCrossSectionFeatures
            // and SaveTemplateFeatures do not work from a feature that no longer exists.
            if (this.digitizeOriginData.OriginPoint != null && this.digitizeOriginData.OriginPoint.FID == e.FID)
            {
                this.digitizeOriginData.OriginPoint = null;
            }
        }

        private void digitizeOriginData_DataChanged(WorkflowData data, System.EventArgs e)
        {
            // When a complete origin is digitized, the checkbox is synced from the origin's
            // IS_ASYMMETRIC value; a null value counts as asymmetric.
            var originData = data as Forms.DigitizeOriginData;
            if (originData != null && originData.DataComplete)
            {
                var cs = new CrossSection(originData.OriginPoint);
                var isAsymmetric = cs.IsAsymmetric == null || cs.IsAsymmetric.Value;

                // Writing only on a difference avoids a needless change when the checkbox already
                // matches.
                if (this.isAsymmetricData != null && isAsymmetric != this.isAsymmetricData.AvailableItems[0].Checked)
                {
                    this.isAsymmetricData.AvailableItems[0].Checked = isAsymmetric;
                }
            }
        }

        private void isAsymmetricData_DataChanged(WorkflowData data, System.EventArgs e)
        {
            // Writes the checkbox state back to the origin's IS_ASYMMETRIC attribute; skipped
            // while the control is disabled, when no origin exists, or when the class lacks the
            // attribute.
            var checkData = data as CheckBoxData;
            if (checkData != null && checkData.ControlEnabled && this.digitizeOriginData.OriginPoint != null)
            {
                var attribute = this.digitizeOriginData.OriginPoint.Attributes["IS_ASYMMETRIC"];
                if (attribute == null)
                {
                    return;
                }

                // A DBNull value always counts as different, so the first toggle on a new origin
                // stores an explicit true or false.
                if (attribute.IsDBNull || attribute.ValueBool != checkData.AvailableItems[0].Checked)
                {
                    attribute.Value = checkData.AvailableItems[0].Checked;
                    var feature = this.digitizeOriginData.OriginPoint;
                    // FeatureClass_Updating lets this change through even for a read-only origin,
                    // because it exempts IS_ASYMMETRIC.
                    this.digitizeOriginData.FeatureClass.UpdateFeature(ref feature);
                }
            }
        }

        public TBConnection Connection
        {
            // Resolved through the document on every call rather than stored.
            get { return WorkflowSupport.Document.Connection; }
        }

        protected IElectricHelper ElectricHelper
        {
            // Fetched per call from the current connection.
            get { return Electric.Common.ElectricHelper.GetInstance(this.Connection); }
        }

        /// <summary>
        /// Features from the previous template that the Updating and Deleting handlers protect
        /// while the template is in use by segments.
        /// </summary>
        public FeatureList ReadonlyFeatures { get; private set; }

        /// <summary>
        /// True for any option other than None; ExecuteWorkflow then assigns segments and, for
        /// Redefine, repoints references.
        /// </summary>
        public bool IsUpdateNeeded { get; private set; }

        /// <summary>
        /// Set for Redefine only; ExecuteWorkflow clears it when any segment could not take the new
        /// template, so the old template is kept.
        /// </summary>
        public bool DeletePreviousTemplate { get; private set; }

        public string PredefinedTemplateName { get; private set; }

        /// <summary>
        /// FID_TEMPLATE of the selected model; LoadTemplateFeaturesMethod instantiates this
        /// template when it is not null.
        /// </summary>
        public long? PreviousTemplateFid { get; private set; }

        public override bool AllowCancel
        {
            get { return false; }
        }

        public override bool ExecuteInGuiThread
        {
            // Also copied to the desktop progress bar in Step1ClosedInteraction.
            get { return false; }
        }

        public override bool IsEditingWorkflow
        {
            get { return true; }
        }

        public override string Name
        {
            get { return string.Empty; }
        }

        public override bool OpenTransactionForExecuteWorkflow
        {
            get { return false; }
        }

        public override bool ShowProgressBarOverWorkflowControl
        {
            // With false, Step1ClosedInteraction never positions the progress bar next to the
            // workflow fly-in.
            get { return false; }
        }

        public override bool SuspendMapRegeneration
        {
            get { return false; }
        }

        public DocumentOrientation InitialOrientation
        {
            get
            {
                // MathOrientation of pi/2 is converted to a document orientation once and reused
                // for the origin, decorations, snap points, ducts and both template calls.
                if (!this.initialOrientationValue.HasValue)
                {
                    this.initialOrientationValue = DocumentOrientation.FromMathOrientation(this.Connection,
                        new MathOrientation(Math.PI / 2, false));
                }

                return this.initialOrientationValue.Value;
            }
        }

        /// <summary>
        /// Executes this workflow, is only called when the workflow is not cancelled.
        /// </summary>
        /// <param name="featureUpdateCache">The cache with features to save</param>
        /// <param name="statusDisplay">Can be used to give information about the progress on an external status display</param>
        public override void ExecuteWorkflow(FeatureUpdateCache featureUpdateCache, IStatusDisplay statusDisplay)
        {
            try
            {
                // One draw burst covers saving the template and all segment updates.
                using (this.Document.Map.InitiateDrawBurst())
                {
                    // The new template is always created; the steps below only run when an option
                    // other than None was chosen.
                    var template = this.SaveTemplateFeatures(statusDisplay);

                    if (this.IsUpdateNeeded)
                    {
                        Template previousTemplate = null;
                        // Three weighted tasks: segment assignment (3), template reference update
                        // (3), removal of the old template (1).
                        var statusDisplaySequence = new StatusDisplaySequence(statusDisplay, new double[] { 3, 3, 1 });
                        statusDisplaySequence.NextTask();
                        statusDisplaySequence.Status = Properties.Resources.StatusMessage_UpdateTemplate;

                        var segments = this.optionData.SelectedSegments;
                        statusDisplaySequence.Maximum = segments.Count;
                        // Stops at the first segment that rejects the template and reports its
                        // FID; segments already processed keep the new template.
                        foreach (var segment in segments)
                        {
                            if (!this.AssignSegmentWithTemplate(segment, template))
                            {
                                this.ElectricHelper.ShowMessageToUser(
                                    string.Format(
                                        Properties.Resources.WarnMessage_TemplateNotCompatibleWithSelectedSegmentFeature,
                                        segment.FID), false);
                                break;
                            }

                            statusDisplaySequence.PerformStep();
                        }

                        statusDisplaySequence.NextTask();
                        // For Redefine, everything that pointed to the old template is moved to
                        // the new one; a partial failure keeps the old template alive.
                        if (this.optionData.UserOption == Forms.MaintainOptionData.OptionType.Redefine)
                        {
                            var attribute = this.optionData.SelectedModel.Attributes["FID_TEMPLATE"];
                            if (attribute != null)
                            {
                                // Read before UpdateTemplateID changes the model's FID_TEMPLATE
                                // attribute value in the database.
                                previousTemplate = this.WorkflowSupport.Document.Connection.Templates[attribute.ValueLong];
                                if (!this.UpdateTemplateID(attribute.ValueLong, template.ID.Value, statusDisplaySequence))
                                {
                                    this.DeletePreviousTemplate = false;
                                }
                            }
                        }

                        statusDisplaySequence.NextTask();
                        // previousTemplate is only set in the Redefine branch, so no template is
                        // removed for the other options.
                        if (this.DeletePreviousTemplate && previousTemplate != null)
                        {
                            this.Document.Connection.Templates.Remove(previousTemplate);
                        }

                        statusDisplaySequence.PerformStep();
                    }

                    // Reached on success regardless of whether segment updates stopped early.
                    this.OnWorkflowFinished(WorkflowResult.Succeeded, true);
                }
            }
            catch (System.Exception e)
            {
                // Unhandled exceptions are rethrown after the handler declines them; either way the
                // workflow finishes as failed.
                bool isHandled = Autodesk.Map.IM.Forms.Extensions.HandleException(e, this.Document, Properties.Resources.ModuleName, this.ElectricHelper.CustomExceptionHandler);
                this.OnWorkflowFinished(WorkflowResult.Failed, true);

                if (!isHandled)
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// The workflow can be setup for a few things before showing it to the user. This should be done in this method.
        /// </summary>
        public override void PreWorkflow()
        {
            // With jobs enabled, a selected job that is not editable ends the workflow before any
            // UI is shown.
            if (this.Document.Connection.IsJobEnabled)
            {
                var job = this.Document.Connection.Jobs.Selected;
                string errorMessage = string.Empty;
                if (job != null && !job.IsInEditableState(out errorMessage))
                {
                    this.ElectricHelper.ShowMessageBox(
                        string.Format(Properties.Resources.ErrorMessage_CurrentWorkflowCannotWorkInLiveJobState,
                            errorMessage), MessageBoxIcon.Warning);
                    this.OnPreWorkflowFinished(WorkflowResult.Failed, true);
                    return;
                }
            }

            // Step 1 container; InitStep1UI adds the option control and hooks its Closed event,
            // which drives the rest of the flow.
            var container = WorkflowContainerFactory.Create(this.WorkflowSupport, ContainerButtons.Close,
                Properties.Resources.ModuleName, false);

            this.InitStep1UI(container);

            this.WorkflowSupport.WorkflowExplorerFlyIn.ShowWorkflowContainer(container);
        }

        public override void PostWorkflow(WorkflowResult mainWorkflowResult)
        {
            // The working features are deleted whether the main workflow succeeded or failed,
            // since the saved template holds its own copies.
            this.ClearCrossSectionFeatures();
            if (mainWorkflowResult == WorkflowResult.Succeeded)
            {
                this.OnPostWorkflowFinished();
            }
        }

        #region Non-Overrided Methods

        /// <summary>
        /// Moves references from the old template FID to the new one: first the FID_TEMPLATE of
        /// matching segment models, then every segment using the old template. Returns false when
        /// the new template cannot be found or the first segment rejects it; segments after that
        /// one are left on the old template.
        /// </summary>
        private bool UpdateTemplateID(long previousFID, long newFID, StatusDisplaySequence statusDisplaySequence)
        {
            var isAllUpdated = true;
            var featureClasses = this.Document.Connection.FeatureClasses;
            var activeTemplate = this.Document.Connection.Templates[newFID];
            if (activeTemplate == null)
            {
                return false;
            }

            var fcSegmentModel = featureClasses.Get("EL_SEGMENT_MODEL");
            if (fcSegmentModel != null)
            {
                // Builds a filter such as FID_TEMPLATE=42 for an old template FID of 42.
                var templateQry = string.Format("{0}={1}", "FID_TEMPLATE", previousFID);
                var fSegmentModels = fcSegmentModel.GetFeatures(false, templateQry);

                foreach (var segmentModelFeature in fSegmentModels)
                {
                    var segModelTemplattFidAtt = segmentModelFeature.Attributes["FID_TEMPLATE"];
                    if (segModelTemplattFidAtt != null)
                    {
                        segModelTemplattFidAtt.Value = newFID;
                    }
                }

                // All segment models are written in one call after their attributes are changed in
                // memory.
                fcSegmentModel.UpdateFeatures(fSegmentModels, false);
            }

            var fcSegment = featureClasses.Get("EL_SEGMENT");
            if (fcSegment != null)
            {
                var templateQry = string.Format("{0}={1}", "FID_TEMPLATE", previousFID);
                var featureList = fcSegment.GetFeatures(false, templateQry);
                // The progress maximum is reset to the segment count for this task of the
                // sequence.
                statusDisplaySequence.Maximum = featureList.Count;
                foreach (var feature in featureList)
                {
                    if (!this.AssignSegmentWithTemplate(feature, activeTemplate))
                    {
                        isAllUpdated = false;
                        this.ElectricHelper.ShowMessageToUser(
                            string.Format(
                                Properties.Resources.WarnMessage_TemplateNotCompatibleWithSelectedSegmentFeature,
                                feature.FID), false);
                        return isAllUpdated;
                    }

                    statusDisplaySequence.PerformStep();
                }
            }

            return isAllUpdated;
        }

        /// <summary>
        /// Returns false when the feature cannot be read as a segment or is incompatible with the
        /// template; the incompatibility message is discarded and callers show their own warning.
        /// </summary>
        private bool AssignSegmentWithTemplate(Feature feature, Template template)
        {
            string message;
            var segment = this.FeatureItemFetcher.GetFeatureItem<ISegment>(feature);

            if (segment == null)
            {
                return false;
            }

            if (segment.IsCompatibleWithTemplate(template, out message))
            {
                // The template FID is stored and written only after the compatibility check
                // passes.
                segment.TemplateFID = template.ID;
                segment.Update();
                return true;
            }

            return false;
        }

        #region ControlData

        /// <summary>
        /// Creates all step 2 control data and wires their events; LoadTemplateFeaturesMethod calls
        /// it before filling the containers, so each load starts from fresh, empty containers.
        /// </summary>
        private void InitControlDatas()
        {
            var fcOrigin = this.Connection.FeatureClasses.Get("EL_CS_ORIGIN");
            this.digitizeOriginData = new Forms.DigitizeOriginData(this.WorkflowSupport, "CrossSectionTemplateOrigin", null, null,
                fcOrigin);

            this.featureContainersData = new Forms.FeatureContainersData(this.WorkflowSupport,
                                                                         "CrossSectionTemplateFeatureContainer", "workflow",
                                                                         "templateWorkflow", 3);

            this.decorationItem = new Forms.DecorationContainerItem(this.WorkflowSupport);
            this.decorationItem.FeatureCreated += this.decorationItem_FeatureCreated;
            // The decoration, snap point and duct items share one feature container control.
            this.featureContainersData.Add(this.decorationItem);

            this.snappointItem = new Forms.SnappointContainerItem(this.WorkflowSupport, false);
            this.snappointItem.FeatureCreated += this.snappointItem_FeatureCreated;
            this.featureContainersData.Add(this.snappointItem);

            this.ductItem = new Forms.DuctContainerItem(this.WorkflowSupport);
            // SnappointSelected lets ductItem_SnappointSelected veto or redirect a duct's snap
            // point choice.
            this.ductItem.SnappointSelected += this.ductItem_SnappointSelected;
            this.ductItem.FeatureCreated += this.ductItem_FeatureCreated;
            this.featureContainersData.Add(this.ductItem);

            this.instructionLabelData = new LabelData(this.WorkflowSupport, "InstuctionLabel",
                Properties.Resources.TemplateWorkflowInstruction);

            this.templateNameData = new Forms.TemplateNameData(this.WorkflowSupport, "CrossSectionTemplateName", null, null,
                string.Empty);

            this.isAsymmetricData = new CheckBoxData(this.WorkflowSupport, "CrossSectionTemplateIsAsymmetric",
                Properties.Resources.WorkflowCaptionCrossSectionIsAsymmetric, null, null);
            // A single checkbox item; every handler here reads and writes it as AvailableItems[0].
            this.isAsymmetricData.AvailableItems = new CheckBoxData.DataItem[]
            {
                new CheckBoxData.DataItem(Properties.Resources.WorkflowCaptionCrossSectionIsAsymmetricDesc, null, false),
            };
            // Subscribed after the item exists, so the initial setup does not raise these
            // handlers.
            this.isAsymmetricData.DataChanged += this.isAsymmetricData_DataChanged;
            this.digitizeOriginData.DataChanged += this.digitizeOriginData_DataChanged;
        }

        #endregion

        #region Step2UI

        /// <summary>
        /// Maps the position number check to a yes or no answer. A warning lets the user confirm
        /// and go on; an error shows a message and fails. For ResetUnassignedDuct the user may let
        /// the ducts be moved, but the result is false either way so the user reviews the new
        /// layout before closing again.
        /// </summary>
        private bool VerifySnappoints(ICollection<Snappoint> snappoints)
        {
            var result = true;
            string msg;
            switch (PreCheckPositionNumber(snappoints, out msg))
            {
                case ErrorStatus.Warnning:
                    result = this.WorkflowSupport.Document.ApplicationObject.ConfirmBox(msg, ProductInfo.CurrentProductName);
                    break;
                case ErrorStatus.Error:
                    this.ElectricHelper.ShowMessageBox(msg, MessageBoxIcon.Warning);
                    result = false;
                    break;
                case ErrorStatus.ResetUnassignedDuct:
                    if (this.WorkflowSupport.Document.ApplicationObject.ConfirmBox(msg, ProductInfo.CurrentProductName))
                    {
                        using (this.WorkflowSupport.Document.Map.InitiateDrawBurst(true))
                        {
                            ResetCrossSectionDuctByPositionNumber(snappoints);
                        }
                    }

                    result = false;
                    break;
                case ErrorStatus.OK:
                    break;
                default:
                    break;
            }

            return result;
        }

        /// <summary>
        /// Only checked when the running product is Client; a read-only name (Redefine) is not
        /// validated.
        /// </summary>
        private bool VerifyTemplateNameInWeb()
        {
            var result = true;
            if (Product.Client == ProductInfo.CurrentlyRunning)
            {
                if (!this.templateNameData.Readonly)
                {
                    string msg = string.Empty;
                    if (!this.templateNameData.ValidateData(out msg))
                    {
                        result = false;
                        this.ElectricHelper.ShowMessageBox(msg, MessageBoxIcon.Warning);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// After an unassigned snap point is deleted, every unassigned point with a higher number
        /// moves down by one to close the gap. For example, unassigned numbers 1, 2, 3, 4 with 2
        /// deleted become 1, 2, 3. Assigned, unnumbered or read-only points (the caller passes only
        /// updatable ones) are left alone.
        /// </summary>
        private static void ResetPositionNumberWhenDelete(List<Snappoint> snapPoints, Snappoint snapPointDelete)
        {
            var deleteValued = snapPointDelete.PositionNumber;
            if (deleteValued == null)
            {
                return;
            }

            // A null IsAssigned is treated as assigned here, so no renumbering happens.
            if (snapPointDelete.IsAssigned == null || snapPointDelete.IsAssigned.Value)
            {
                return;
            }

            var delete = snapPointDelete.PositionNumber.Value;
            var results = GroupByAssign(snapPoints, false);
            foreach (var result in results)
            {
                if (result.PositionNumber == null)
                {
                    continue;
                }

                var positionNumberValued = result.PositionNumber.Value;
                // The deleted point itself is still in the list but is skipped, since its number
                // is not greater than itself.
                if (positionNumberValued > delete)
                {
                    result.PositionNumber = positionNumberValued - 1;
                    result.Update();
                }
            }
        }

        private void ClearCrossSectionFeatures()
        {
            // Deletes every working feature of the workflow: the cross section of the origin, the
            // decorations, the snap points, the cross-section ducts and the ducts.
            var fcCsDeco = this.Connection.FeatureClasses.Get("EL_CS_DECORATION");
            var fcSnappoint = this.Connection.FeatureClasses.Get("EL_SNAPPOINT");
            var fcCsDuct = this.Connection.FeatureClasses.Get("EL_CS_DUCT");
            var fcDuct = this.Connection.FeatureClasses.Get("EL_DUCT");
            using (this.Document.Map.InitiateDrawBurst(true))
            {
                // The origin can already be gone; originFC_Deleted nulls it in that case.
                if (this.digitizeOriginData.OriginPoint != null)
                {
                    var cs = new Electric.Common.API.CrossSection(this.digitizeOriginData.OriginPoint);
                    cs.Delete(true);
                }

                fcCsDeco.DeleteFeatures(this.decorationItem.GetFeatures().FIDs);
                fcSnappoint.DeleteFeatures(this.snappointItem.GetFeatures().FIDs);

                // Cross-section ducts are found through the container's ducts, so they are
                // collected and deleted before those ducts.
                var ctCsDuctFeatures = this.GetContainingCSDucts();
                fcCsDuct.DeleteFeatures(ctCsDuctFeatures.FIDs);
                fcDuct.DeleteFeatures(this.ductItem.GetFeatures().FIDs);
            }
        }

        /// <summary>
        /// Writes the working features into their final state and turns them into a template.
        /// Features changed in memory are first reread from the database, every part is linked to
        /// the origin's cross section by FID and the orientation is normalised. The collected list
        /// then goes through TemplateAdministration, an explorer entry ties the origin class to the
        /// template, and duct and segment models are linked.
        /// </summary>
        private Template SaveTemplateFeatures(IStatusDisplay statusDisplay)
        {
            // Four weighted tasks: preparing features (2), building the template (3), registering
            // the explorer (1), linking models (1).
            var statusDisplaySequence = new StatusDisplaySequence(statusDisplay, new double[] {2, 3, 1, 1});
            statusDisplaySequence.NextTask();
            statusDisplaySequence.Status = Properties.Resources.WorkflowProgressMessageCreateTemplateFeatures;
            // One step for the origin plus one per decoration, snap point and duct, matching the
            // PerformStep calls below.
            statusDisplaySequence.Maximum = 1 + this.decorationItem.GetFeatures().Count +
                                            this.snappointItem.GetFeatures().Count +
                                            this.ductItem.GetFeatures().Count;
            var features = new FeatureList();
            var cs = new Electric.Common.API.CrossSection(this.digitizeOriginData.OriginPoint);
            // Rereading a modified feature discards unsaved in-memory edits before the workflow
            // writes its own values.
            if (cs.Feature.Modified)
            {
                cs.ReGetFeatureFromDatabase();
            }

            // The origin's orientation is written only when it differs from the initial
            // orientation.
            if (Math.Abs(cs.Orientation - this.InitialOrientation.Value) > double.Epsilon)
            {
                cs.Orientation = this.InitialOrientation.Value;
                cs.Update();
            }

            // The origin goes in first, followed by the decorations, snap points and cross-section
            // ducts.
            features.Add(cs.Feature);
            statusDisplaySequence.PerformStep();
            using (this.Document.Map.InitiateDrawBurst(true))
            {
                foreach (var feature in this.decorationItem.GetFeatures())
                {
                    var csDeco = new Electric.Common.API.CrossSectionDecoration(feature);
                    if (csDeco.Feature.Modified)
                    {
                        csDeco.ReGetFeatureFromDatabase();
                    }

                    if (csDeco.Geometry is Point)
                    {
                        csDeco.Orientation = this.InitialOrientation.Value;
                    }

                    // Every part points at the origin's cross section so the template relations
                    // can be built from these links.
                    csDeco.CrossSectionFID = cs.FID;
                    csDeco.Update();
                    features.Add(feature);
                    statusDisplaySequence.PerformStep();
                }

                foreach (var feature in snappointItem.GetFeatures())
                {
                    var snappoint = new Snappoint(feature);
                    if (snappoint.Feature.Modified)
                    {
                        snappoint.ReGetFeatureFromDatabase();
                    }

                    snappoint.Orientation = this.InitialOrientation.Value;
                    snappoint.CrossSectionFID = cs.FID;
                    snappoint.Update();
                    features.Add(feature);
                    statusDisplaySequence.PerformStep();
                }

                foreach (var feature in this.ductItem.GetFeatures())
                {
                    var duct = this.ElectricHelper.FeatureItemFetcher.GetFeatureItem<IDuct>(feature);
                    var ctCrossSectionDucts = duct.GetCrossSectionDucts();
                    // A duct's cross-section ducts are added to the list, not the duct itself; the
                    // progress bar advances once per duct.
                    foreach (CrossSectionDuct ctCrossSectionDuct in ctCrossSectionDucts)
                    {
                        if (ctCrossSectionDuct.Feature.Modified)
                        {
                            ctCrossSectionDuct.ReGetFeatureFromDatabase();
                        }

                        ctCrossSectionDuct.CrossSectionFID = cs.FID;
                        ctCrossSectionDuct.Update();
                        features.Add(ctCrossSectionDuct.Feature);
                    }

                    statusDisplaySequence.PerformStep();
                }
            }

            statusDisplaySequence.NextTask();
            // Three steps: feature information, relation information and template creation.
            statusDisplaySequence.Maximum = 3;
            var templateFeatureInformations = TemplateAdministration.GetFeaturesForTemplate(this.Connection, features,
                false, true);
            statusDisplaySequence.PerformStep();
            var templateRelationInformations =
                TemplateAdministration.GetTemplateRelations(templateFeatureInformations);
            statusDisplaySequence.PerformStep();
            // The template is anchored at the centre of the origin's bounds with the same initial
            // orientation used while editing and when loading.
            var template = TemplateAdministration.CreateTemplate(this.Connection.Templates, cs.Geometry.Bounds.CenterPoint,
                this.InitialOrientation.ToMathOrientation(), this.templateNameData.TemplateName, templateFeatureInformations, templateRelationInformations, true);

            statusDisplaySequence.PerformStep();
            statusDisplaySequence.NextTask();
            var templateExplorer = new TemplateExplorer(this.digitizeOriginData.FeatureClass.ID, template.ID.Value);
            this.Connection.TemplateExplorers.Add(templateExplorer);
            statusDisplaySequence.PerformStep();
            statusDisplaySequence.NextTask();
            this.SaveDuctModel(template);
            // Redefine keeps the existing segment model and repoints it in UpdateTemplateID; the
            // other options get a new segment model.
            if (this.optionData.UserOption != Forms.MaintainOptionData.OptionType.Redefine)
            {
                this.CreateSegmentModel(template);
            }

            statusDisplaySequence.PerformStep();
            return template;
        }

        /// <summary>
        /// Collects every cross-section duct belonging to the ducts in the duct container.
        /// </summary>
        private FeatureList GetContainingCSDucts()
        {
            FeatureList csDucts = new FeatureList();
            foreach (Feature feature in this.ductItem.GetFeatures())
            {
                var duct = this.ElectricHelper.FeatureItemFetcher.GetFeatureItem<IDuct>(feature);
                var ctCrossSectionDucts = duct.GetCrossSectionDucts();
                foreach (var ctCrossSectionDuct in ctCrossSectionDucts)
                {
                    csDucts.Add(ctCrossSectionDuct.Feature);
                }
            }

            return csDucts;
        }

        /// <summary>
        /// Stores, on each template relation from a snap point to a cross-section duct, the FID of
        /// the duct model that matches that duct. The link goes through the snap point position
        /// number: the working cross-section ducts are first indexed by the position number of
        /// their snap point. Then each template snap point's number is looked up in that index.
        /// </summary>
        private void SaveDuctModel(Template template)
        {
            var templateHelper = new Electric.Common.API.CsTemplateHelper(template, this.Connection);
            Dictionary<long, CrossSectionDuct> ctCrossSectionDucts = new Dictionary<long, CrossSectionDuct>();
            var fcCsDuct = this.Connection.FeatureClasses.Get("EL_CS_DUCT");
            var fcSnappoint = this.Connection.FeatureClasses.Get("EL_SNAPPOINT");

            IList<long> kk = new List<long>(this.GetContainingCSDucts().FIDs);
            var csDucts = CrossSectionDuct.Get(this.Connection, kk.ToArray());

            foreach (CrossSectionDuct csDuct in csDucts)
            {
                if (csDuct.SnappointFID == null)
                {
                    continue;
                }

                var tempSnappoint = Snappoint.Get(this.Connection, csDuct.SnappointFID.Value);
                if (tempSnappoint == null)
                {
                    continue;
                }

                // Add throws on a repeated number, but snap points that passed
                // PreCheckPositionNumber have distinct numbers: assigned ones above 1000,
                // unassigned ones from 0 to 1000, none repeated within a group.
                if (tempSnappoint.PositionNumber != null)
                {
                    ctCrossSectionDucts.Add(tempSnappoint.PositionNumber.Value, csDuct);
                }
            }

            foreach (var templateRelation in template.Relations)
            {
                if (templateRelation.ParentFeature.FeatureClassID == fcSnappoint.ID &&
                    templateRelation.ChildFeature.FeatureClassID == fcCsDuct.ID)
                {
                    long? singel = templateHelper.GetSnappointPositionNumber(templateRelation.ParentFeature);
                    if (singel != null)
                    {
                        if (ctCrossSectionDucts.ContainsKey(singel.Value))
                        {
                            var ductModelFeature = this.GetDuctModel(ctCrossSectionDucts[singel.Value]);
                            if (ductModelFeature != null)
                            {
                                // The duct model FID is kept as a string in the child feature's
                                // UserFlag.
                                templateRelation.ChildFeature.UserFlag = ductModelFeature.FID.ToString();
                                templateRelation.ChildFeature.Update();
                            }
                        }
                    }
                }
            }
        }

        [CanBeNull]
        private Feature GetDuctModel(Electric.Common.API.CrossSectionDuct csDuct)
        {
            var duct = csDuct.GetDuct();
            if (duct.TemplateFID == null)
            {
                return null;
            }

            var fcDuctModel = this.WorkflowSupport.Document.Connection.FeatureClasses.Get("EL_DUCT_MODEL");
            var templateQry = string.Format("{0}={1}", "FID_TEMPLATE", duct.TemplateFID.Value);
            var fDuctModels = fcDuctModel.GetFeatures(false, templateQry);
            if (fDuctModels.Count == 0)
            {
                throw new DuctException("The specified Duct model doesn't exist");
            }

            return fDuctModels[0];
        }

        /// <summary>
        /// Inserts a segment model named after the template and pointing to it. Returns false only
        /// when the EL_SEGMENT_MODEL class is missing; an insert error passed to HandleException
        /// and accepted by it still returns true.
        /// </summary>
        private bool CreateSegmentModel(Template template)
        {
            if (this.Connection.FeatureClasses.Contains("EL_SEGMENT_MODEL"))
            {
                var fcSegmentModel = this.Connection.FeatureClasses.Get("EL_SEGMENT_MODEL");
                var newFeatureModel = fcSegmentModel.CreateFeature();
                newFeatureModel.Attributes.Get("MODEL_NAME").Value = template.Name;
                newFeatureModel.Attributes.Get("FID_TEMPLATE").Value = template.ID;

                try
                {
                    fcSegmentModel.InsertFeature(ref newFeatureModel);
                }
                catch (System.Exception e)
                {
                    bool isHandled = Autodesk.Map.IM.Forms.Extensions.HandleException(e, this.Document, Properties.Resources.ModuleName, this.ElectricHelper.CustomExceptionHandler);

                    if (!isHandled)
                    {
                        throw;
                    }
                }

                return true;
            }

            return false;
        }

        #endregion

        #region Static Methods

        /// <summary>
        /// Gets the snap points that are not read-only.
        /// </summary>
        private List<Snappoint> GetUpdatableSnapPoints()
        {
            // Read-only features are excluded so deleting a snap point never renumbers loaded
            // template points.
            var snapPoints = new List<Snappoint>();
            foreach (var feature in this.snappointItem.GetFeatures())
            {
                if (!this.IsReadonlyFeature(feature))
                {
                    snapPoints.Add(new Snappoint(feature));
                }
            }

            return snapPoints;
        }

        /// <summary>
        /// Results of the position number check, in the order VerifySnappoints handles them.
        /// </summary>
        private enum ErrorStatus
        {
            OK,
            Error,
            Warnning,
            ResetUnassignedDuct,
        }

        /// <summary>
        /// Checks the snap point position numbers in three passes and returns at the first problem.
        /// First, each number must exist, be unique within its group, and be above 1000 for
        /// assigned points or from 0 to 1000 for the others. Next, ducts on unassigned points must
        /// fill the lowest positions, which offers a reset. Last, unassigned numbers must run
        /// without gaps, which is only a warning.
        /// </summary>
        private static ErrorStatus PreCheckPositionNumber(ICollection<Snappoint> snappoints, out string msg)
        {
            msg = string.Empty;
            var positionNumbers = new List<long>(snappoints.Count);
            var unassignedPositionNumbers = new List<long>(snappoints.Count);
            foreach (var snapPoint in snappoints)
            {
                var positionNumberAtt = snapPoint.PositionNumber;
                if (positionNumberAtt == null)
                {
                    msg = string.Format(Properties.Resources.PromptSnappointPositionNumberCantNull, snapPoint.FID);
                    return ErrorStatus.Error;
                }

                // A null IsAssigned falls into the unassigned branch and is range checked from 0
                // to 1000.
                if (snapPoint.IsAssigned != null && snapPoint.IsAssigned.Value)
                {
                    if (positionNumbers.Contains(snapPoint.PositionNumber.Value))
                    {
                        msg = string.Format(Properties.Resources.PromptSnappointPositionNumberExists, snapPoint.FID,
                            snapPoint.PositionNumber);
                        return ErrorStatus.Error;
                    }

                    positionNumbers.Add(snapPoint.PositionNumber.Value);
                    if (positionNumberAtt.Value <= 1000)
                    {
                        msg = string.Format(Properties.Resources.PromptAssignedSnappointPositionNumberOutOfRange,
                            snapPoint.FID, positionNumberAtt.Value, 1000);
                        return ErrorStatus.Error;
                    }
                }
                else
                {
                    if (unassignedPositionNumbers.Contains(snapPoint.PositionNumber.Value))
                    {
                        msg = string.Format(Properties.Resources.PromptSnappointPositionNumberExists, snapPoint.FID,
                            snapPoint.PositionNumber);
                        return ErrorStatus.Error;
                    }

                    unassignedPositionNumbers.Add(snapPoint.PositionNumber.Value);
                    if (positionNumberAtt.Value > 1000 || positionNumberAtt.Value < 0)
                    {
                        msg = string.Format(Properties.Resources.PromptUnassignedSnappointPositionNumberOutOfRange,
                            snapPoint.FID, positionNumberAtt.Value, 0, 1000);
                        return ErrorStatus.Error;
                    }
                }
            }

            // GroupByAssign leaves out points with a null IsAssigned, so the packing check sees
            // only those explicitly marked unassigned.
            List<Snappoint> results = GroupByAssign(snappoints, false);
            var sortedResults = SortByPositionNumber(results);

            // allFilledSoFar stays true while every unassigned snap point, taken in ascending position
            // order, already carries a cross-section duct. After the first empty snap point, any
            // later one that has a duct means the ducts are not packed into the lowest positions,
            // so the user is offered a reset. For example, ducts on positions 1 and 3 with 2 empty
            // trigger the reset, while ducts on 1 and 2 with 3 empty pass.
            var allFilledSoFar = true;
            foreach (var sortedResult in sortedResults)
            {
                var csDuct = GetCrossSectionDuct(sortedResult);
                if (csDuct != null)
                {
                    if (!allFilledSoFar)
                    {
                        msg = Properties.Resources.PromptNeedResetUnassingedDuct;
                        return ErrorStatus.ResetUnassignedDuct;
                    }
                }
                else
                {
                    allFilledSoFar = false;
                }
            }

            // Sorting here follows the packing check; the loop compares each value with the
            // smallest plus its index. For 2, 3, 5: index 0 gives 2, index 1 gives 3, index 2
            // expects 4 but finds 5, so the warning is returned.
            unassignedPositionNumbers.Sort();
            for (var i = 0; i < unassignedPositionNumbers.Count; i++)
            {
                if (i + unassignedPositionNumbers[0] != unassignedPositionNumbers[i])
                {
                    msg = Properties.Resources.PromptUnassignedIsNotContinual;
                    return ErrorStatus.Warnning;
                }
            }

            return ErrorStatus.OK;
        }

        /// <summary>
        /// Gets the snap points whose assigned state equals getAssigned.
        /// </summary>
        private static List<Snappoint> GroupByAssign(IEnumerable<Snappoint> snapPoints, bool getAssigned)
        {
            var results = new List<Snappoint>();
            foreach (var snapPoint in snapPoints)
            {
                if (snapPoint.IsAssigned != null)
                {
                    if (snapPoint.IsAssigned.Value == getAssigned)
                    {
                        results.Add(snapPoint);
                    }
                }
            }

            return results;
        }

        /// <summary>
        /// Sort snapPoints with ascending per position number.
        /// </summary>
        private static List<Snappoint> SortByPositionNumber(IEnumerable<Snappoint> snapPoints)
        {
            // Sorts a copy, so the caller's collection keeps its order.
            var copySortSnapPoints = new List<Snappoint>(snapPoints);
            copySortSnapPoints.Sort(new PositionNumberCompare());
            return copySortSnapPoints;
        }

        /// <summary>
        /// Returns the first CsDuct linked to the snapPoint;
        /// else return null.
        /// </summary>
        private static Electric.Common.API.CrossSectionDuct GetCrossSectionDuct(Snappoint snapPoint)
        {
            var csDucts = snapPoint.GetCrossSectionDucts();
            if (csDucts.Count != 0)
            {
                return csDucts[0];
            }

            return null;
        }

        /// <summary>
        /// Reset csDuct with snapPoints.
        /// </summary>
        internal static void ResetCrossSectionDuctByPositionNumber(IEnumerable<Snappoint> snapPoints)
        {
            var groups = GroupByAssign(snapPoints, false);
            var results = SortByPositionNumber(groups);
            var pairs = new List<KeyValuePair<Electric.Common.API.CrossSectionDuct, Snappoint>>();
            foreach (var snapPoint in results)
            {
                var result = GetCrossSectionDuct(snapPoint);
                if (result != null)
                {
                    pairs.Add(new KeyValuePair<Electric.Common.API.CrossSectionDuct, Snappoint>(result, snapPoint));
                }
            }

            var index = 0;
            foreach (var pair in pairs)
            {
                var snapPoint = results[index++];
                var snapPoint2 = pair.Value;
                // A duct already on its target point is not rewritten.
                if (snapPoint.FID != snapPoint2.FID)
                {
                    var csDuct = pair.Key;
                    csDuct.Geometry = snapPoint.Geometry;
                    csDuct.SnappointFID = snapPoint.FID;
                    csDuct.Update();
                }
            }
        }

        private class PositionNumberCompare : Comparer<Snappoint>
        {
            /// <summary>
            /// Orders snap points by ascending position number; a point without a number sorts
            /// first, since x is tested for null before y.
            /// </summary>
            public override int Compare(Snappoint x, Snappoint y)
            {
                var valueX = x.PositionNumber;
                if (valueX == null)
                {
                    return -1;
                }

                var valueY = y.PositionNumber;
                if (valueY == null)
                {
                    return 1;
                }

                // The difference is the result, for example 5 against 3 gives 2, so x sorts after
                // y.
                return (int)(x.PositionNumber - y.PositionNumber);
            }
        }

        #endregion

        #endregion

        #region Step 2 of workflow

        private void InitStep2UI(Forms.MaintainOptionData optionData)
        {
            // The origin is locked only when redefining a template that segments already use; the
            // name is locked for every Redefine.
            this.digitizeOriginData.Readonly = this.optionData.UserOption == Forms.MaintainOptionData.OptionType.Redefine &&
                                               this.optionData.IsTemplateBeingUsed.HasValue &&
                                               this.optionData.IsTemplateBeingUsed.Value;
            this.templateNameData.Readonly = (this.optionData.UserOption == Forms.MaintainOptionData.OptionType.Redefine);

            // Uses the loaded origin's IS_ASYMMETRIC, or checked when there is none.
            this.isAsymmetricData.AvailableItems[0].Checked = this.defaultIsAsymmetric != null
                                                                  ? this.defaultIsAsymmetric.Value
                                                                  : true;
            this.isAsymmetricData.AvailableItems[0].Enabled = true;

            if (this.optionData.UserOption == Forms.MaintainOptionData.OptionType.Redefine)
            {
                // Redefine keeps the selected model's name, which VerifyTemplateNameInWeb then
                // skips.
                this.templateNameData.TemplateName =
                    Forms.MaintainOptionData.GetFeatureName(this.optionData.SelectedModel);
            }

            var container = WorkflowContainerFactory.Create(this.WorkflowSupport, ContainerButtons.Close,
                Properties.Resources.ModuleName, false);
            var instructionLabelControl = WorkflowUserControlFactory.Create(this.instructionLabelData);
            var templateNameControl = WorkflowUserControlFactory.Create(this.templateNameData);
            var digitizeOriginControl = WorkflowUserControlFactory.Create(this.digitizeOriginData);
            var isAsymmetricControl = WorkflowUserControlFactory.Create(this.isAsymmetricData);
            var containersControl = WorkflowUserControlFactory.Create(this.featureContainersData);

            container.AddUserControl(instructionLabelControl);
            container.AddUserControl(templateNameControl);
            container.AddUserControl(digitizeOriginControl);
            // FromExisting uses the loaded template only as a starting point, so none of its
            // features stay protected.
            if (this.optionData.UserOption == Forms.MaintainOptionData.OptionType.FromExisting)
            {
                this.ReadonlyFeatures.Clear();
            }

            container.AddUserControl(isAsymmetricControl);
            container.AddUserControl(containersControl);

            // Step 2 ends in step2container_Closed, which unhooks the feature-class handlers added
            // at the end of this method.
            container.Closed += this.step2container_Closed;

            this.WorkflowSupport.WorkflowExplorerFlyIn.ShowWorkflowContainer(container);
            // Zooms only when a template was loaded; the infinity check skips the zoom when the
            // collected extent is infinite in X or Y.
            if (this.digitizeOriginData.OriginPoint != null)
            {
                var boundingCube = new BoundingCube();
                foreach (var feature in this.originalFeatures)
                {
                    if (feature.Geometry != null)
                    {
                        boundingCube.UpdateBounds(feature.Geometry.Bounds);
                    }
                }

                if (!double.IsInfinity((boundingCube.MaxX - boundingCube.MinX)) && !double.IsInfinity((boundingCube.MaxY - boundingCube.MinY)))
                {
                    this.WorkflowSupport.Document.Map.ZoomGoTo(new Point(boundingCube.MinX, boundingCube.MinY),
                        new Point(boundingCube.MaxX, boundingCube.MaxY));
                }
            }

            // Subscribed last, so the guards act only on edits made in step 2.
            this.UpdateFeatureClassEventHandler(true);
        }

        #endregion

        #region Step 1 of workflow

        private void InitStep1UI(IWorkflowContainer container)
        {
            // Offers every segment model as a candidate for the step 1 options.
            var fcSegmentModel = this.Connection.FeatureClasses.Get("EL_SEGMENT_MODEL");
            var features = fcSegmentModel.GetFeatures(false, string.Empty, "MODEL_NAME");
            this.optionData = new Forms.MaintainOptionData(this.WorkflowSupport, "MaintainOptionDataKey", null, null,
                features);

            var optionDataControl = WorkflowUserControlFactory.Create(this.optionData);
            container.AddUserControl(optionDataControl);

            // Closing this container is what advances to the point pick and step 2.
            container.Closed += this.step1container_Closed;
        }

        /// <summary>
        /// Asks the user for a map point. With jobs enabled, the prompt repeats until the point
        /// lies inside the bounding box of the job perimeter or the user cancels, which returns
        /// null. When the job is missing or locked, or the origin class has no job dictionary
        /// entry, the initial 0,0 point is returned without a prompt.
        /// </summary>
        private Point GetPoint()
        {
            var point = new Point(0.0, 0.0);

            if (this.Connection.IsJobEnabled)
            {
                var job = this.Connection.Jobs.Selected;
                if (job != null && !job.Locked)
                {
                    var csOriginFc = this.Connection.FeatureClasses.Get("EL_CS_ORIGIN");
                    JobDictionaryEntry entry = this.Connection.JobDictionary[csOriginFc];
                    if (entry != null)
                    {
                        var jobPerimeter = job.GetJobPerimeter(entry.PerimeterFeatureClass);
                        while (true)
                        {
                            point = this.WorkflowSupport.Document.Map.GetPoint(Properties.Resources.PromptChoosePoint);
                            if (point == null)
                            {
                                break;
                            }

                            // Without a perimeter feature, any picked point is accepted.
                            if (jobPerimeter == null)
                            {
                                return point;
                            }
                            
                            // The test uses the perimeter geometry's bounding box in X, Y and Z,
                            // not its exact shape.
                            if ((jobPerimeter.Geometry.Bounds.MinX <= point.X && point.X <= jobPerimeter.Geometry.Bounds.MaxX && jobPerimeter.Geometry.Bounds.MinY <= point.Y && point.Y <= jobPerimeter.Geometry.Bounds.MaxY && jobPerimeter.Geometry.Bounds.MinZ <= point.Z && point.Z <= jobPerimeter.Geometry.Bounds.MaxZ))
                            {
                                return point;
                            }

                            this.ElectricHelper.ShowMessageBox(Properties.Resources.PromptSelectPointOutPerimeter, MessageBoxIcon.Warning);
                        }

                        return null;
                    }
                }
            }
            else
            {
                point = this.WorkflowSupport.Document.Map.GetPoint(Properties.Resources.PromptChoosePoint);
            }

            return point;
        }

        /// <summary>
        /// Resets the step 1 results, then fills them from the option and the selected model's
        /// FID_TEMPLATE and MODEL_NAME.
        /// </summary>
        private void UpdatePropertiesAfterStep1(Forms.MaintainOptionData workflowData)
        {
            this.ReadonlyFeatures.Clear();
            this.PreviousTemplateFid = null;
            this.PredefinedTemplateName = string.Empty;

            this.IsUpdateNeeded = workflowData.UserOption != Forms.MaintainOptionData.OptionType.None;
            this.DeletePreviousTemplate = workflowData.UserOption == Forms.MaintainOptionData.OptionType.Redefine;

            if (workflowData.SelectedModel != null)
            {
                var fidAttribute = workflowData.SelectedModel.Attributes["FID_TEMPLATE"];
                if (fidAttribute != null)
                {
                    this.PreviousTemplateFid = fidAttribute.ValueLong;
                }

                var modelNameAttribute = workflowData.SelectedModel.Attributes["MODEL_NAME"];
                if (modelNameAttribute != null)
                {
                    this.PredefinedTemplateName = modelNameAttribute.ValueString;
                }
            }
        }

        private bool IsReadonlyFeature(Feature feature)
        {
            // Matches by FID only; a null feature is never read-only.
            return feature != null && this.ReadonlyFeatures.Contains(feature.FID);
        }

        /// <summary>
        /// Adds (true) or removes (false) the guard handlers on all five cross-section classes,
        /// plus the origin Deleted handler. InitStep2UI adds them and step2container_Closed removes
        /// them, so cleanup deletions after step 2 pass unguarded.
        /// </summary>
        private void UpdateFeatureClassEventHandler(bool status)
        {
            var fcCsDecoration = this.Connection.FeatureClasses.Get("EL_CS_DECORATION");
            var fcSnappoint = this.Connection.FeatureClasses.Get("EL_SNAPPOINT");
            var fcCsDuct = this.Connection.FeatureClasses.Get("EL_CS_DUCT");
            var fcCsOrigin = this.Connection.FeatureClasses.Get("EL_CS_ORIGIN");
            var fcDuct = this.Connection.FeatureClasses.Get("EL_DUCT");
            if (status)
            {
                fcCsDecoration.Deleting += this.FeatureClass_Deleting;
                fcSnappoint.Deleting += this.FeatureClass_Deleting;
                fcDuct.Deleting += this.FeatureClass_Deleting;
                fcCsOrigin.Deleting += this.FeatureClass_Deleting;
                fcCsDuct.Deleting += this.FeatureClass_Deleting;
                fcCsOrigin.Deleted += this.originFC_Deleted;
                fcCsDecoration.Updating += this.FeatureClass_Updating;
                fcSnappoint.Updating += this.FeatureClass_Updating;
                fcDuct.Updating += this.FeatureClass_Updating;
                fcCsOrigin.Updating += this.FeatureClass_Updating;
                fcCsDuct.Updating += this.FeatureClass_Updating;
            }
            else
            {
                fcCsDecoration.Deleting -= this.FeatureClass_Deleting;
                fcSnappoint.Deleting -= this.FeatureClass_Deleting;
                fcDuct.Deleting -= this.FeatureClass_Deleting;
                fcCsOrigin.Deleting -= this.FeatureClass_Deleting;
                fcCsDuct.Deleting -= this.FeatureClass_Deleting;
                fcCsOrigin.Deleted -= this.originFC_Deleted;
                fcCsDecoration.Updating -= this.FeatureClass_Updating;
                fcSnappoint.Updating -= this.FeatureClass_Updating;
                fcDuct.Updating -= this.FeatureClass_Updating;
                fcCsOrigin.Updating -= this.FeatureClass_Updating;
                fcCsDuct.Updating -= this.FeatureClass_Updating;
            }
        }

        private void FeatureClass_Updating(object sender, FeatureCancelEventArgs e)
        {
            // Nothing is blocked until step 1 has said whether the template is in use.
            if (this.optionData.IsTemplateBeingUsed.HasValue)
            {
                if (this.optionData.IsTemplateBeingUsed.Value && this.IsReadonlyFeature(e.Feature))
                {
                    var allow = true;
                    foreach (var att in e.Feature.Attributes)
                    {
                        // IS_ASYMMETRIC edits are always allowed, so the checkbox can still update
                        // a read-only origin.
                        if (att.Modified &&
                            string.Equals(att.Name, "IS_ASYMMETRIC",
                                          System.StringComparison.InvariantCultureIgnoreCase))
                        {
                            continue;
                        }

                        // Geometry edits are allowed, so read-only features can still be moved;
                        // any other changed attribute cancels the update.
                        if (att.Modified && att.Type != Autodesk.Map.IM.Data.DataType.Geometry)
                        {
                            allow = false;
                            break;
                        }
                    }

                    if (!allow)
                    {
                        e.Cancel = true;
                        this.ElectricHelper.ShowMessageBox(Properties.Resources.PromptReadonlyFeature,
                            MessageBoxIcon.Warning);
                    }
                }
            }
        }

        private void FeatureClass_Deleting(object sender, FidCancelEventArgs e)
        {
            // Handles deleting any guarded feature; a FID that no longer resolves is ignored.
            var feature = e.FeatureClass.GetFeature(e.FID);
            if (feature == null)
            {
                return;
            }

            // Read-only features of a template in use cannot be deleted at all.
            if (this.optionData.IsTemplateBeingUsed.HasValue)
            {
                if (this.optionData.IsTemplateBeingUsed.Value && this.IsReadonlyFeature(feature))
                {
                    e.Cancel = true;
                    this.ElectricHelper.ShowMessageBox(Properties.Resources.PromptReadonlyFeature, MessageBoxIcon.Warning);
                    return;
                }
            }

            var snappointFeatures = this.snappointItem.GetFeatures();
            if (snappointFeatures.Contains(feature.FID))
            {
                var snapPoint = new Snappoint(feature);
                var csDucts = snapPoint.GetCrossSectionDucts();
                // A snap point holding a duct is deleted only if the user agrees to delete its
                // first cross-section duct as well; declining cancels the whole delete.
                if (csDucts.Count > 0)
                {
                    if (this.WorkflowSupport.Document.ApplicationObject.ConfirmBox(Properties.Resources.PromptDeleteSnapPointAssocatedCrossSectionDuct, ProductInfo.CurrentProductName))
                    {
                        csDucts[0].Delete();
                    }
                    else
                    {
                        e.Cancel = true;
                        return;
                    }
                }

                // Renumbering runs only for points not marked assigned, including those with a
                // null IsAssigned; ResetPositionNumberWhenDelete itself then skips null ones.
                if (snapPoint.IsAssigned == null || !snapPoint.IsAssigned.Value)
                {
                    ResetPositionNumberWhenDelete(this.GetUpdatableSnapPoints(), snapPoint);
                }
            }
        }

        /// <summary>
        /// OK continues through Application.Interaction with the container as its data; any other
        /// result ends the pre-workflow as failed.
        /// </summary>
        private void step1container_Closed(object sender, System.EventArgs e)
        {
            var container = sender as IWorkflowContainer;
            if (container == null)
            {
                return;
            }

            if (container.DialogResult == DialogResult.OK)
            {
                Application.Interaction(this.Step1ClosedInteraction, container);
            }
            else
            {
                this.OnPreWorkflowFinished(WorkflowResult.Failed, true);
            }
        }

        private void Step1ClosedInteraction(object sender, InteractionEventArgs e)
        {
            var container = e.Data as IWorkflowContainer;
            if (container == null)
            {
                return;
            }

            // The option None skips the point pick and loads no template.
            this.originPoint = null;
            if (this.optionData.UserOption != Forms.MaintainOptionData.OptionType.None)
            {
                this.originPoint = this.GetPoint();
            }

            // If the user cancels the point pick for any other option, neither step 2 nor a
            // pre-workflow result follows.
            if (this.optionData.UserOption == Forms.MaintainOptionData.OptionType.None || this.originPoint != null)
            {
                // Unhooked once step 1 is accepted, so a later close event of this container does
                // not restart it.
                container.Closed -= this.step1container_Closed;

                this.UpdatePropertiesAfterStep1(this.optionData);
                // Outside Client, loading runs under a progress bar and step 2 opens from its
                // Finished event; in Client it runs directly with no status display.
                if (Product.Client != ProductInfo.CurrentlyRunning)
                {
                    var progressBar = new ProgressBar<long?>(Product.Client != ProductInfo.CurrentlyRunning,
                        this.LoadTemplateFeaturesMethod);
                    progressBar.Data = this.PreviousTemplateFid;
                    progressBar.ExecuteInGuiThreadOnDesktop = this.ExecuteInGuiThread;
                    progressBar.Finished += this.progressbar_Finished;
                    if (this.ShowProgressBarOverWorkflowControl && Product.Client != ProductInfo.CurrentlyRunning)
                    {
                        progressBar.PreferredDesktopLocation = this.WorkflowSupport.CalculateDesktopProgressBarLocationNearWorkflowFlyIn();
                    }

                    string message = Properties.Resources.ProgressbarMessage_LoadFeatures;
                    progressBar.ShowProgressBar(message, false);
                }
                else
                {
                    this.LoadTemplateFeaturesMethod(null, this.PreviousTemplateFid);
                    this.betweenStep1_Step2();
                }
            }
        }

        private void progressbar_Finished(object sender, ProgressBarEventArgs e)
        {
            this.betweenStep1_Step2();
        }

        /// <summary>
        /// Hides the step 1 controls before the step 2 container is shown.
        /// </summary>
        private void betweenStep1_Step2()
        {
            this.WorkflowSupport.WorkflowExplorerFlyIn.HideUserControls();
            this.InitStep2UI(this.optionData);
        }

        private void step2container_Closed(object sender, System.EventArgs e)
        {
            var container = sender as IWorkflowContainer;
            if (container == null)
            {
                return;
            }

            // Unhooked before ClearCrossSectionFeatures, so its deletions are not blocked or
            // prompted by the guards.
            this.UpdateFeatureClassEventHandler(false);

            if (container.DialogResult == DialogResult.OK)
            {
                // If either check fails, the container stays closed and no pre-workflow result is
                // reported.
                if (this.VerifyTemplateNameInWeb())
                {
                    if (this.VerifySnappoints(this.snappointItem.GetSnappoints(null)))
                    {
                        this.OnPreWorkflowFinished(WorkflowResult.Succeeded, true);
                    }
                }
            }
            else
            {
                this.ClearCrossSectionFeatures();
                this.OnPreWorkflowFinished(WorkflowResult.Failed, true);
            }
        }

        /// <summary>
        /// Builds fresh control data, then, when a previous template FID is given, places that
        /// template at the step 1 point and takes over its features as plain working features.
        /// Decorations, snap points and the origin go into their containers; snap points and the
        /// origin are marked read-only. Each cross-section duct gets a new duct and segment duct.
        /// Finally, the instance's feature group and the instance record are deleted.
        /// </summary>
        private void LoadTemplateFeaturesMethod(IStatusDisplay statusDisplay, long? templateFid)
        {
            StatusDisplaySequence statusDisplaySequence = null;
            if (statusDisplay != null)
            {
                // Two weighted tasks: creating the controls (1) and loading the template features
                // (15); without a status display all progress calls are skipped.
                statusDisplaySequence = new StatusDisplaySequence(statusDisplay, new double[] {1, 15});
                statusDisplaySequence.NextTask();
            }

            this.InitControlDatas();

            if (statusDisplaySequence != null)
            {
                statusDisplaySequence.NextTask();
            }

            if (templateFid != null)
            {
                using (this.WorkflowSupport.Document.Map.InitiateDrawBurst(true))
                {
                    if (statusDisplaySequence != null)
                    {
                        statusDisplaySequence.Status = Properties.Resources.ProgressbarMessage_InstanceTemplate;
                    }

                    var templateInstance = new TemplateInstance(this.Connection.GetTemplatePlugIn(), templateFid.Value);
                    // The template placement is committed in its own transaction before its
                    // features are read back.
                    using (var trans = this.Connection.BeginTransaction())
                    {
                        templateInstance.Insert(this.originPoint, this.InitialOrientation.ToMathOrientation());
                        trans.Commit();
                    }

                    var featureClassDecoration = this.Connection.FeatureClasses.Get("EL_CS_DECORATION");
                    var featureClassSnappoint = this.Connection.FeatureClasses.Get("EL_SNAPPOINT");
                    var featureClassCsDuct = this.Connection.FeatureClasses.Get("EL_CS_DUCT");
                    this.defaultIsAsymmetric = null;

                    if (statusDisplaySequence != null)
                    {
                        statusDisplaySequence.Maximum = templateInstance.FeatureGroup.Features.Count;
                        statusDisplaySequence.Status = Properties.Resources.ProgressbarMessage_LoadTemplateFeatures;
                    }

                    var templateHelper = new Electric.Common.API.CsTemplateHelper(templateFid.Value, this.Connection);
                    var ctPosNumberToDuctInfo = templateHelper.GetCsDuctInfo();
                    var ctDuctModelFc = this.Connection.FeatureClasses.Get("EL_DUCT_MODEL");

                    // Group entries are collected and removed after the loop, because removing
                    // them from Features while enumerating it would break the enumeration.
                    var featureGroupFeaturesRemoved = new List<FeatureGroupFeature>();
                    foreach (var job in templateInstance.FeatureGroup.Features)
                    {
                        var featureClass = this.Connection.FeatureClasses.Get(job.FeatureClassId);
                        var feature = featureClass.GetFeature(job.FeatureFid);
                        featureGroupFeaturesRemoved.Add(job);
                        if (feature != null)
                        {
                            if (featureClass.ID == featureClassDecoration.ID)
                            {
                                this.decorationItem.AddFeature(feature);
                            }
                            else if (featureClass.ID == featureClassSnappoint.ID)
                            {
                                this.snappointItem.AddFeature(feature);
                                this.ReadonlyFeatures.Add(feature);
                            }
                            else if (featureClass.ID == featureClassCsDuct.ID)
                            {
                                var ctCrossSectionDuct =
                                    new Electric.Common.API.CrossSectionDuct(feature);
                                var snapPoint = ctCrossSectionDuct.GetSnappoint();

                                // A cross-section duct without a snap point gets no duct and is
                                // only recorded in originalFeatures.
                                if (snapPoint != null)
                                {
                                    var duct = this.ElectricHelper.FeatureItemFetcher.CreateNew<IDuct>();
                                    // The template's duct information is looked up by the snap
                                    // point's position number; a match gives the new duct the
                                    // FID_TEMPLATE of the stored duct model.
                                    if (ctPosNumberToDuctInfo.ContainsKey(snapPoint.PositionNumber.Value))
                                    {
                                        var ductFid = ctPosNumberToDuctInfo[snapPoint.PositionNumber.Value];
                                        if (ductFid != null)
                                        {
                                            var modelDuctFeature = ctDuctModelFc.GetFeature(ductFid.Value);
                                            if (modelDuctFeature != null)
                                            {
                                                var templateIDAtt =
                                                    modelDuctFeature.Attributes.Get("FID_TEMPLATE");
                                                duct.Feature.Attributes.Get("FID_TEMPLATE").Value =
                                                    templateIDAtt.ValueLong;
                                            }
                                        }
                                    }

                                    duct.Insert();
                                    // The segment duct carries the position number and the duct
                                    // FID, and the cross-section duct then points to the segment
                                    // duct.
                                    var segDuct = SegmentDuct.CreateNew(this.Connection);
                                    segDuct.PositionNumber = snapPoint.PositionNumber;
                                    segDuct.DuctFID = duct.FID;
                                    segDuct.Insert();
                                    ctCrossSectionDuct.SegmentDuctFID = segDuct.FID;
                                    ctCrossSectionDuct.Update();
                                    // When the duct has a template, it is instantiated inside the
                                    // cross-section duct.
                                    if (duct.Template != null)
                                    {
                                        ctCrossSectionDuct.InstantiateTemplate(duct.Template);
                                    }

                                    this.ductItem.AddFeature(duct.Feature);
                                    this.originalFeatures.Add(duct.Feature);
                                    this.ReadonlyFeatures.Add(duct.Feature);
                                }
                            }
                            else if (featureClass.ID == digitizeOriginData.FeatureClass.ID)
                            {
                                var cs = new Electric.Common.API.CrossSection(feature);
                                this.defaultIsAsymmetric = cs.IsAsymmetric;
                                this.digitizeOriginData.OriginPoint = feature;
                                this.ReadonlyFeatures.Add(feature);
                            }

                            // Every resolved feature is recorded, whatever its class, for the step
                            // 2 zoom.
                            this.originalFeatures.Add(feature);
                        }

                        if (statusDisplaySequence != null)
                        {
                            statusDisplaySequence.Value++;
                        }
                    }

                    // Detaching the features from the group before deleting it keeps the placed
                    // features while the group and instance records are removed.
                    foreach (var rf in featureGroupFeaturesRemoved)
                    {
                        templateInstance.FeatureGroup.Features.Remove(rf);
                    }

                    var fgrList = this.Connection.GetFeatureGroupList();
                    fgrList.Delete(templateInstance.FeatureGroup);

                    templateInstance.Delete();
                }
            }
        }

        #endregion
    }
}
