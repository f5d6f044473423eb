/*
 * Drives the electric module's cross-section commands from feature-container menus: adding a
 * cross-section to a segment, rotating, mirroring and scaling an existing one, and swapping two
 * ducts within it. The class is abstract, and derived types supply the duct-area, conductor and
 * pole/tower handlers. Its constructor registers the instance in the connection's user tags, which
 * is how GetInstance later finds it. Each menu handler first checks the helper's start conditions
 * and tries to hand the work to a registered command. Only when that hand-off is declined does it
 * prompt on the map, resolve the chosen feature into a typed item and call an internal overload
 * that does the change.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows.Forms;

using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Forms.UserControls;
using Autodesk.Map.IM.Forms.UserControls.FeatureContainer;
using Autodesk.Map.IM.Forms.UserControls.GridView;
using Autodesk.Map.IM.Forms.UserControls.MenuAttributes;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Genuine;
using Autodesk.Map.IM.ImageResources.Desktop;
using Autodesk.Map.IM.Map;
using Autodesk.Map.IM.Map.MeasuringUnitOptions;
using Autodesk.Map.IM.CommandRegistry.API.Util;
using Autodesk.Map.IM.Map.PromptResults;
using Autodesk.Map.IM.Modules.Common;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Modules.Electric.Common.API;
using Autodesk.Map.IM.Modules.Electric.Common.Forms;
using Autodesk.Map.IM.Modules.Electric.Common.Properties;
using Autodesk.Map.IM.Modules.Electric.Common.Topology;
using Autodesk.Map.IM.Templates;
using Autodesk.Map.IM.Tools;
using Autodesk.Map.IM.Utilities;
using Autodesk.Map.IM.Workflows;
using Autodesk.Map.IM.PlaneGeometry;
using Autodesk.Map.IM.Services;
using Autodesk.Map.IM.SpaceGeometry;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Modules.Electric.Common {
    public abstract partial class ElectricExplorerFunctions : IElectricExplorerFunctions {
        /// <summary>
        /// The document whose connection, map and application object every handler in this class
        /// uses; it is rejected as null in the constructor.
        /// </summary>
        [NotNull]
        protected readonly Document document;

        /// <summary>
        /// Per-connection electric helper obtained in the constructor; it supplies map selection,
        /// highlighting, user messages, settings and feature-rule suspension.
        /// </summary>
        [NotNull]
        protected readonly IElectricHelper electricHelper;

        /// <summary>
        /// Taken from the helper's ElectricExplorer right after the helper is fetched, so it
        /// depends on the helper being resolved first.
        /// </summary>
        [NotNull]
        protected readonly IElectricDashboard electricDashboard;

        /// <summary>
        /// Template plug-in read from the connection once, at construction.
        /// </summary>
        [NotNull]
        protected readonly Autodesk.Map.IM.Templates.DocumentPlugIn templatePlugIn;

        /// <summary>
        /// The only field here marked as possibly null, so any use of it needs a null check.
        /// </summary>
        [CanBeNull]
        protected WorkflowSupport workflowSupport;

        protected bool digitizeConductorFromEE;

        #region 3D Code

        private BoundingCube worldMapExtreme;

        #endregion

        #region V3 Strings

        private const string MK_MAINTAIN_CS_TEMPLATE = "MaintainCsTemplateWorkflow";
        private const string MK_CREATE_DT_TEMPLATE = "CreateDuctTemplateWorkflow";
        #endregion

        #region Table Functions

        #region Create Duct Area

        /// <summary>
        /// Duct-area menu handlers that each derived class has to implement; this class only
        /// declares them.
        /// </summary>
        protected abstract void Digitize_DuctAreaContextMenu(object sender, MenuItemEventArgs args);
        protected abstract void Create_DuctAreaContextMenu(object sender, MenuItemEventArgs args);
        protected abstract void Digitize_DuctArea(object sender, MenuItemEventArgs args);
        protected abstract void Create_DuctArea(object sender, MenuItemEventArgs args);

        #endregion

        /// <summary>
        ///     Adds a new label conductors element.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="args">The args.</param>
        protected abstract void CreateNew_LabelConductors(object sender, MenuItemEventArgs args);

        /// <summary>
        ///     Use an existing conductor as a template.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="args">The args.</param>
        protected abstract void CloneNew_Conductor(object sender, MenuItemEventArgs args);

        /// <summary>
        ///     Merge Conductors.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="args">The args.</param>
        protected abstract void Merge_Conductors(object sender, MenuItemEventArgs args);

        /// <summary>
        ///     Extend Conductors
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="args">The args.</param>
        protected abstract void Extend_Conductors(object sender, MenuItemEventArgs args);

        /// <summary>
        ///     Digitzes new multi conductor.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="args">The args.</param>
        protected abstract void CreateNew_MultiConductor(object sender, MenuItemEventArgs args);

        #region V3 ActionPanel

        /// <summary>
        ///     Add an extended cross section to an existing Pole/Tower
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        protected abstract void AddExtendedCrossSection_PoleTower(object sender, MenuItemEventArgs args);

        /// <summary>
        /// Method used for SelectFromTrace
        /// </summary>
        public abstract void SelectFromTrace(IElectricExplorer theElectricExplorer);

        #endregion

        /// <summary>
        ///     Selects the inferior elements of poles/towers.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="args">The args.</param>
        protected abstract void SelectInferior_PoleTower(object sender, MenuItemEventArgs args);

        #endregion

        /// <summary>
        /// Returns the instance the constructor stored on this connection, so a derived class must
        /// have been constructed for that connection before this is called.
        /// </summary>
        [NotNull]
        public static IElectricExplorerFunctions GetInstance([NotNull] TBConnection connection) {
            if (connection == null) {
                throw new ArgumentNullException(nameof(connection));
            }

            IElectricExplorerFunctions instance;
            // The lookup uses the same singletonKey under which the constructor adds the instance.
            if (connection.UserTags.TryGetValue<IElectricExplorerFunctions>(singletonKey, out instance)) {
                return instance;
            }

            // Reached when nothing was registered under the key for this connection.
            throw new InvalidOperationException("ElectricExplorerFunctions was not Instantiated");
        }

        /// <summary>
        /// Steps run in a fixed order: store the document, fetch the helper, read the dashboard
        /// from it, register this instance and then subscribe to topology events.
        /// </summary>
        protected ElectricExplorerFunctions(Document document) {
            if (document == null) {
                throw new ArgumentNullException(nameof(document));
            }

            this.document = document;
            electricHelper = ElectricHelper.GetInstance(this.document.Connection);
            electricDashboard = electricHelper.ElectricExplorer;
            // Registering here is what makes GetInstance succeed for this connection from now on.
            this.document.Connection.UserTags.Add<ElectricExplorerFunctions>(singletonKey, this, true);
            templatePlugIn = document.Connection.GetTemplatePlugIn();

            // When no topology updater exists for the connection, the circuit-failure and
            // link-creating handlers are simply not attached.
            CommonElectricTopologyUpdater topologyUpdater = CommonElectricTopologyUpdater.GetTopologyUpdater(document.Connection);
            if (topologyUpdater != null) {
                topologyUpdater.CircuitFailure += FeatureRules_CircuitFailure;
                topologyUpdater.LinkCreating += FeatureRule_LinkCreating;
            }
        }

        /// <summary>
        /// Delegates to the helper's fetcher; callers here treat a null result as "the feature is
        /// not that kind of item".
        /// </summary>
        private IFeatureItemFetcher FeatureItemFetcher {
            get { return electricHelper.FeatureItemFetcher; }
        }

        #region Cross Section Functions

        /// <summary>
        /// The grid context menu entry is enabled for any non-empty selection and handles every
        /// selected row, while the more-menu entry needs exactly one selection and works through
        /// map prompts.
        /// </summary>
        [FeatureContainerContextMenuItem("AddNewCrossSection", "FunctionNameAddNewCrossSection", "Segment",
             TBGridViewContextMenuItemState.EnableWhenItemsSelected, GroupName = "20CrossSection",
             IconName = "Icon_03A5", HideIfMapNotAvailable = true)]
        [FeatureContainerMoreMenuItem("AddNewCrossSection", "FunctionNameAddNewCrossSection", "Segment",
            TBGridViewContextMenuItemState.EnableWhenOneItemIsSelected, GroupName = "20CrossSection", IconName = "Icon_03A5", HideIfMapNotAvailable = true)]
        public void AddNewCrossSection_Segment(object sender, MenuItemEventArgs args) {
            // Every handler in this class stops at once when the helper's start conditions fail.
            if (!electricHelper.CheckActionStartConditions(false)) {
                return;
            }
            try {
                // The handler branches on the concrete event-args type; the two supported types
                // take different paths.
                if (args is FeatureContainerMoreMenuItemEventArgs) {
                    // When the command call returns true the handler stops, so the map-prompt loop
                    // below runs only when it returns false.
                    if (document.ApplicationObject.SendTBCommand(true, "_ELCrossSection", "_NEW")) {
                        return;
                    }

                    FeatureClass segmentFeatureClass = Segment.GetGeometryFeatureClass(document.Connection);
                    IElectricSettings settings = electricHelper.ElectricSettings;
                    // Without settings, continuous creation is assumed, so the loop keeps
                    // prompting until the user cancels.
                    var stayActive = settings?.ContinuousCreate ?? true;

                    // Each pass selects one segment and adds one cross-section; with stayActive
                    // false the body runs exactly once.
                    do {
                        MapPromptFeatureResult selectFeature =
                            electricHelper.SelectFeatureFromMap(new[] { segmentFeatureClass }, null,
                                                                string.Format(Resources.SelectPrompt,
                                                                              segmentFeatureClass.Caption));

                        // A prompt that is not OK, or OK without a feature, ends the loop quietly.
                        if (selectFeature?.Status != MapPromptStatus.OK || selectFeature.Feature == null) {
                            break;
                        }

                        ISegment selectedSegment = FeatureItemFetcher.GetFeatureItem<ISegment>(selectFeature.Feature);
                        // A feature that does not resolve to a segment shows a message and also
                        // ends the loop.
                        if (selectedSegment == null) {
                            electricHelper.ShowMessageToUser(Resources.CLI_Msg_TheSelectedFeatureIsNotAValidSegment,
                                                             false, false);
                            break;
                        }

                        // Delegates to the per-segment overload, which does the highlighting,
                        // prompting and creation.
                        AddNewCrossSection_Segment(selectedSegment);
                    } while (stayActive);
                } else if (args is TBGridViewContextMenuItemEventArgs) {
                    // All selected rows are processed inside one explorer command scope, which is
                    // disposed even if a segment throws.
                    using (
                        new ElectricExplorerCommand(electricHelper.ElectricExplorer,
                                                    Resources.AddNewCrossSectionSegmentCommandName,
                                                    true)) {
                        var evntArgs = (TBGridViewContextMenuItemEventArgs)args;
                        foreach (Feature feature in evntArgs.SelectedFeatures) {
                            ISegment selectedSegment = FeatureItemFetcher.GetFeatureItem<ISegment>(feature);
                            // Rows that are not segments are skipped without a message, unlike the
                            // map path.
                            if (selectedSegment != null) {
                                AddNewCrossSection_Segment(selectedSegment);
                            }
                        }
                    }
                } else {
                    // Any other args type is rejected; this exception is not an ElectricException,
                    // so the catch below does not handle it.
                    throw new NotSupportedException(string.Format("{0} is not supported", args.GetType()));
                }
            } catch (ElectricException ex) {
                // Only ElectricException is caught and shown to the user; other exceptions
                // propagate after the finally block runs.
                ShowException(ex);
            } finally {
                // Clears the highlight set by the per-segment overload, whichever path was taken
                // or failed.
                electricHelper.UnhighlightFeatures();
            }
        }

        /// <summary>
        /// Picks one cross-section on the map, prompts for a new orientation and passes it to the
        /// internal overload.
        /// </summary>
        [FeatureContainerMoreMenuItem("RotateCrossSection", "FunctionNameRotateCrossSection", "Segment",
            TBGridViewContextMenuItemState.EnableWhenOneItemIsSelected, GroupName = "20CrossSection", IconName = "Icon_0481",
            HideIfMapNotAvailable = true)]
        public void RotateCrossSection(object sender, MenuItemEventArgs args) {
            if (!electricHelper.CheckActionStartConditions(false)) {
                return;
            }

            // As in the other handlers, a true result from the command call ends the method before
            // any prompt.
            if (document.ApplicationObject.SendTBCommand(true, "_ELCrossSection", "_ROTATE")) {
                return;
            }

            IList<FeatureClass> crossSectionFcs = CrossSection.GetMapSelectableFeatureClasses(document.Connection);
            // The prompt text uses the caption of the EL_CS_ORIGIN feature class, even though all
            // map-selectable cross-section classes can be picked.
            string prompt = string.Format(Resources.SelectPrompt, document.Connection.FeatureClasses.Get("EL_CS_ORIGIN").Caption);
            MapPromptFeatureResult selectResult = electricHelper.SelectFeatureFromMap(crossSectionFcs, null, prompt);

            if (selectResult == null || selectResult.Status != MapPromptStatus.OK) {
                return;
            }

            if (selectResult.Feature == null) {
                return;
            }

            // Maps the picked feature to its cross-section; an empty result, as when the feature
            // has none, ends the command.
            IList<CrossSection> crossSections = CrossSection.GetCrossSectionsFromSelectableFeatureClasses(new[] { selectResult.Feature });
            if (crossSections.Count == 0) {
                return;
            }

            // Only the first cross-section is used when the feature yields more than one.
            CrossSection selectedCrossSection = crossSections[0];
            // Returns false when the user does not give an orientation, in which case nothing is
            // rotated.
            if (!document.Map.GetOrientation(Resources.PromptSelectCrossSectionOrientation, selectedCrossSection.Geometry, out var originalCsOrientationRadians)) {
                return;
            }

            // The prompted value goes through Conversion.FromAzimuth with the DegreeClockwise unit
            // before being wrapped in the MathOrientation the overload expects.
            double orthographicOrientationRadians = Conversion.FromAzimuth(originalCsOrientationRadians, MeasuringUnit.DegreeClockwise, 0);
            var orientation = new MathOrientation(orthographicOrientationRadians);

            RotateCrossSection(selectedCrossSection, orientation);
        }

        /// <summary>
        /// Rotates the selected cross-section to a given orientation. If rotation cannot be performed, a message is shown to the user.
        /// </summary>
        internal void RotateCrossSection([NotNull] CrossSection selectedCrossSection, [NotNull] MathOrientation orientation) {
            // Validates its inputs before touching the cross-section; the orientation value must
            // be a finite number.
            if (selectedCrossSection == null) {
                throw new ArgumentNullException(nameof(selectedCrossSection));
            }
            // NaN or infinite angles raise a CrossSectionException instead of being stored.
            if (double.IsNaN(orientation.Value) || double.IsInfinity(orientation.Value)) {
                throw new CrossSectionException(Resources.exception_InvalidRotateOrientation);
            }

            // When the cross-section accepts the target orientation it is converted to the
            // document's orientation form, stored and written with Update.
            if (selectedCrossSection.CanBeRotatedTo(orientation)) {
                selectedCrossSection.DocumentOrientation = DocumentOrientation.FromMathOrientation(document.Connection, orientation);
                selectedCrossSection.Update();
            } else {
                //absolute rotation is not allowed to rotate more than 90 degrees up or down
                DocumentOrientation rotationLimit = DocumentOrientation.FromMathOrientation(document.Connection, new MathOrientation(Math.PI * 0.5, true));

                // The message shows the absolute value of the converted limit together with the
                // symbol of the connection's angle unit, so it matches the unit the user works in.
                MeasuringUnit mu = document.Connection.GetUnit(MeasuringUnitType.Angle);
                UnitDefinition currentOrientationUd = UnitDefinitions.UnitDef(mu);
                string message = string.Format(Resources.exception_CrossSectionOrientationOutOfRange01, Math.Abs(rotationLimit.Value), currentOrientationUd.DefaultSymbol);
                electricHelper.ShowMessageToUser(message, false, true);
            }
        }

        /// <summary>
        /// Same selection steps as RotateCrossSection, then mirrors the chosen cross-section.
        /// </summary>
        [FeatureContainerMoreMenuItem("MirrorCrossSection", "FunctionNameMirrorCrossSection", "Segment",
            TBGridViewContextMenuItemState.EnableWhenOneItemIsSelected, GroupName = "20CrossSection", IconName = "Icon_0374",
            HideIfMapNotAvailable = true)]
        public void MirrorCrossSection(object sender, MenuItemEventArgs args) {
            if (!electricHelper.CheckActionStartConditions(false)) {
                return;
            }

            if (document.ApplicationObject.SendTBCommand(true, "_ELCrossSection", "_MIRROR")) {
                return;
            }

            IList<FeatureClass> crossSectionFcs = CrossSection.GetMapSelectableFeatureClasses(document.Connection);
            string prompt = string.Format(Resources.SelectPrompt, document.Connection.FeatureClasses.Get("EL_CS_ORIGIN").Caption);
            MapPromptFeatureResult selectResult = electricHelper.SelectFeatureFromMap(crossSectionFcs, null, prompt);

            if (selectResult == null || selectResult.Status != MapPromptStatus.OK) {
                return;
            }

            if (selectResult.Feature == null) {
                return;
            }

            IList<CrossSection> crossSections = CrossSection.GetCrossSectionsFromSelectableFeatureClasses(new[] { selectResult.Feature });
            if (crossSections.Count == 0) {
                return;
            }

            CrossSection selectedCrossSection = crossSections[0];
            // The mirror runs inside a draw burst, which the using block closes even if Mirror
            // throws.
            using (document.Map.InitiateDrawBurst())
            {
                selectedCrossSection.Mirror();
            }
        }

        /// <summary>
        /// Same selection steps as RotateCrossSection, then prompts for a scale factor.
        /// </summary>
        [FeatureContainerMoreMenuItem("ScaleCrossSection", "FunctionNameScaleCrossSection", "Segment",
            TBGridViewContextMenuItemState.EnableWhenOneItemIsSelected, GroupName = "20CrossSection", IconName = "Icon_0489",
            HideIfMapNotAvailable = true)]
        public void ScaleCrossSection(object sender, MenuItemEventArgs args) {
            if (!electricHelper.CheckActionStartConditions(false)) {
                return;
            }

            if (document.ApplicationObject.SendTBCommand(true, "_ELCrossSection", "_SCALE")) {
                return;
            }

            IList<FeatureClass> crossSectionFcs = CrossSection.GetMapSelectableFeatureClasses(document.Connection);
            string prompt = string.Format(Resources.SelectPrompt, document.Connection.FeatureClasses.Get("EL_CS_ORIGIN").Caption);
            MapPromptFeatureResult selectResult = electricHelper.SelectFeatureFromMap(crossSectionFcs, null, prompt);

            if (selectResult == null || selectResult.Status != MapPromptStatus.OK) {
                return;
            }

            if (selectResult.Feature == null) {
                return;
            }

            IList<CrossSection> crossSections = CrossSection.GetCrossSectionsFromSelectableFeatureClasses(new[] { selectResult.Feature });
            if (crossSections.Count == 0) {
                return;
            }

            CrossSection selectedCrossSection = crossSections[0];

            // The prompt defaults to the current scale, and the number entered is then used as a
            // multiplier on that scale, not as its new value.
            var doubleNumber = document.Map.GetNumber(new MapPromptDoubleOptions(Resources.PromptScaleCrossSectionFactor) { DefaultValue = selectedCrossSection.Scale });
            if (doubleNumber.Status != MapPromptStatus.OK || doubleNumber.Value == null)
                return;

            // A cancelled prompt or an empty value has already returned, so a real number always
            // reaches the overload.
            ScaleCrossSection(selectedCrossSection, doubleNumber.Value.Value);
        }

        /// <summary>
        /// Multiplies the stored scale by the factor and writes the result with Update.
        /// </summary>
        internal void ScaleCrossSection(CrossSection selectedCrossSection, double factor) {
            // Factors within the feature class tolerance of 1 leave the cross-section untouched;
            // with tolerance 0.001, a factor of 1.0005 returns here.
            if (Math.Abs(factor - 1) < selectedCrossSection.FeatureClass.Tolerance) {
                return;
            }

            // A missing scale counts as 1, so with no scale stored and factor 2 the new scale is
            // 2; with scale 2 and factor 1.5 it becomes 3.
            double initialCsScale = selectedCrossSection.Scale.HasValue ? selectedCrossSection.Scale.Value : 1D;
            selectedCrossSection.Scale = factor * initialCsScale;
            selectedCrossSection.Update();
        }

        /// <summary>
        /// Creates one cross-section on the given segment, either automatically from settings or at
        /// a digitized origin with optional orientation, height and legend prompts.
        /// </summary>
        public void AddNewCrossSection_Segment([NotNull] ISegment segment) {
            MapPromptStatus status = default(MapPromptStatus);
            try {
                // The segment is highlighted for the whole command and unhighlighted in the
                // finally block.
                electricHelper.HighlightFeatures(new[] { segment }, electricHelper.AutoZoom);
                // Without a template there is nothing to build a cross-section from, so the user
                // is told the FID and nothing is created.
                if (segment.Template == null) {
                    electricHelper.ShowMessageToUser(string.Format(Resources.SegmentHasNoTemplateAssigned, segment.FID),
                                                     true, true);
                    return;
                }

                LogicalCrossSection lcs = segment.GetLogicalCrossSection();
                // The origin prompt also returns its status, which decides below what an empty
                // answer means.
                Point origin = document.Map.GetPoint(Resources.DigitizeOriginCrossSection, out status);
                var mirror = electricHelper.ExplorerSettings.AutoMirrorCrossSection;
                // No point with status OK or None means the user asked for a default
                // cross-section; any other status, such as a cancel, creates nothing.
                if (origin == null) {
                    if (status == MapPromptStatus.OK || status == MapPromptStatus.None) {
                        // Automatically creates a cross-section according to specified settings
                        using (document.Map.InitiateDrawBurst()) {
                            CrossSection createdCrossSection = lcs.CreateDefaultCrossSection(mirror,
                                electricHelper.ExplorerSettings.DefaultCSScaleFactor,
                                electricHelper.ExplorerSettings.CrossSectionOffset,
                                electricHelper.ExplorerSettings.InsertDefaultCsOnRightSide);
                            createdCrossSection.UpdateCSLegend(false);
                        }
                    }
                    // Both the default-creation path and the cancelled path end here.
                    return;
                }

                Point pointOnSegment;
                // Projects the origin onto the segment; the bool tells whether the origin counts
                // as lying on it, which selects the creation branch below.
                bool pointOnSegmentPrompt = segment.IsPointOnSegment(origin, out pointOnSegment);

                // The segment direction at the projected point is the starting orientation, which
                // the user may replace below.
                MathOrientation orientation = segment.GetOrientationAtPoint(pointOnSegment);

                FeatureClass originFc = segment.Connection.FeatureClasses.Get("EL_CS_ORIGIN");

                // When the origin class allows a user-defined orientation, the computed direction
                // is offered as the prompt's default value.
                if (originFc.UserDefinedOrientation) {
                    DocumentOrientation csDefOrientation = DocumentOrientation.FromMathOrientation(originFc.Connection, orientation);

                    MeasuringUnit orientationUnit = document.Connection.GetUnit(MeasuringUnitType.Angle);
                    var promptOptions = new MeasuringUnitDoubleOption(csDefOrientation.Unit, csDefOrientation.Value);

                    double documentOrientation;
                    // The prompt returns the angle in the connection's angle unit, which is turned
                    // back into a MathOrientation below.
                    if (document.Map.GetOrientation(Resources.Exception_SpecifyRotationAngle, 
                            origin, 
                            promptOptions, 
                            out documentOrientation)) 
                    {
                        // The direction has to be the same as the definition value to have the same absolute orientation
                        var docOrientation = new DocumentOrientation(documentOrientation, orientationUnit);
                        orientation = docOrientation.ToMathOrientation();
                        // An orientation typed by the user is used as given, so auto-mirroring is
                        // switched off.
                        mirror = false;
                    } else {
                        // Declining the orientation prompt aborts the whole command with an
                        // exception; the finally block still unhighlights.
                        throw new Autodesk.Map.IM.Exception.OperationCanceledException(Resources.Exception_DefineOrientationAborted);
                    }
                }

                // With user-defined elevation the digitized Z is offered as the default height.
                if (originFc.UserDefinedElevation) {
                    var originHeightPromptOptions =
                        new MapPromptDoubleOptions(Resources.PromptEnterHeightOfPoint) {
                            DefaultValue = origin.Z
                        };

                    MapPromptDoubleResult doubleResult =
                        document.Map.GetNumber(originHeightPromptOptions);

                    // Only Cancel aborts; any other status sets the origin's Z from the returned
                    // value.
                    if (doubleResult.Status == MapPromptStatus.Cancel) {
                        throw new Autodesk.Map.IM.Exception.OperationCanceledException(Resources.Exception_DefiningZAborted);
                    }

                    origin.Z = Convert.ToDouble(doubleResult.Value);
                }

                // An origin on the segment places the cross-section at the projected point, with
                // no legend prompt.
                if (pointOnSegmentPrompt) {
                    using (document.Map.InitiateDrawBurst()) {
                        lcs.CreateNewCrossSection(pointOnSegment, orientation, mirror,
                                                  electricHelper.ExplorerSettings.DefaultCSScaleFactor,
                                                  electricHelper.ExplorerSettings.
                                                      ConsiderSegmentWhenInsertingCrossSection);
                    }
                } else {
                    CrossSection newCrossSection;
                    // An origin off the segment places the cross-section at the digitized point,
                    // and the new item is kept for the legend step that follows.
                    using (document.Map.InitiateDrawBurst(false)) {
                        newCrossSection = lcs.CreateNewCrossSection(origin, orientation, mirror,
                                                  electricHelper.ExplorerSettings.DefaultCSScaleFactor,
                                                  electricHelper.ExplorerSettings.
                                                      ConsiderSegmentWhenInsertingCrossSection);
                    }

                    // After adding a new cross-section to the segment, a legend position is determined and created for the new cross-section
                    using (document.Map.InitiateDrawBurst(false)) {
                        Point legendPosition;
                        // Repeats the anchor prompt until it returns either a point on the segment
                        // or no point at all.
                        while (true) {
                            legendPosition = document.Map.GetPoint(Resources.digitizeAnchorPoint);
                            if (legendPosition != null) {
                                // A point that does not lie on the segment is discarded and the
                                // prompt is shown again.
                                if (!segment.IsPointOnSegment(legendPosition, out pointOnSegment)) {
                                    continue;
                                }
                                // An accepted point is snapped to its projection on the segment.
                                legendPosition = pointOnSegment;
                            } else {
                                // With no point given, the legend goes to the segment point
                                // closest to the cross-section origin.
                                legendPosition = segment.GetClosestPoint(origin);
                            }
                            break;
                        }
                        // Creates the legend at the resolved position for the cross-section made
                        // just above.
                        newCrossSection.CreateCSLegend(legendPosition);
                    }
                }
            } finally {
                // Runs on every exit path, including the early returns and the cancel exceptions.
                electricHelper.UnhighlightFeatures();
            }
        }

        /// <summary>
        /// Swaps two ducts of a cross-section unless the command call handles the request.
        /// </summary>
        [FeatureContainerMoreMenuItem("Swap Duct", "FunctionNameSwapDuct", "Duct",
            TBGridViewContextMenuItemState.EnableWhenOneItemIsSelected, GroupName = "20CrossSection", IconName = "Icon_04FA",
            HideIfMapNotAvailable = true)]
        public void SwapDuct_Segment(object sender, MenuItemEventArgs args) {
            if (!electricHelper.CheckActionStartConditions(false)) {
                return;
            }

            if (document.ApplicationObject.SendTBCommand(true, "_ELSwapDucts")) {
                return;
            }

            // Runs the interactive swap only when the command call returned false.
            SwapDucts();
        }

        /// <summary>
        /// Swaps 2 ducts in Cross-Section
        /// </summary>
        internal void SwapDucts() {
            // Both ducts come from the helper call; if either is null nothing is swapped.
            CrossSectionDuct csDuct1, csDuct2;
            GetSelectedCsDucts(out csDuct1, out csDuct2);

            if (csDuct1 == null || csDuct2 == null) {
                return;
            }

            IDuct duct1 = csDuct1.GetDuct();
            IDuct duct2 = csDuct2.GetDuct();

            // A duct that belongs to the segment's template cannot be swapped; the first such duct
            // found is reported by FID and the swap stops.
            if (LogicalCrossSection.DoesDuctComeFromTemplate(duct1)) {
                electricHelper.ShowMessageToUser(
                    string.Format(Resources.CantSwapDuctsTheDuct0IsPartOfTemplate,
                                  duct1.FID), true, true);
                return;
            }

            if (LogicalCrossSection.DoesDuctComeFromTemplate(duct2)) {
                electricHelper.ShowMessageToUser(
                    string.Format(Resources.CantSwapDuctsTheDuct0IsPartOfTemplate,
                                  duct2.FID), true, true);
                return;
            }

            // The segment of the first duct's cross-section is the reference used to find how each
            // duct is held.
            CrossSection cs = csDuct1.GetCrossSection();
            ISegment refSegment = cs.GetSegment();

            // A segment duct is found only when the duct sits directly in the segment's logical
            // cross-section.
            SegmentDuct segmentDuct1 = refSegment.GetLogicalCrossSection().GetSegmentDuct(duct1);
            SegmentDuct segmentDuct2 = refSegment.GetLogicalCrossSection().GetSegmentDuct(duct2);

            // An outer duct relation is found only when the duct sits inside another duct.
            DuctDuct ductDuct1 = refSegment.GetLogicalCrossSection().GetOuterDuctDuct(duct1);
            DuctDuct ductDuct2 = refSegment.GetLogicalCrossSection().GetOuterDuctDuct(duct2);

            // Picks the overload from how the two ducts are held; when neither pair matches a
            // case, nothing is changed.
            if (segmentDuct1 != null && segmentDuct2 != null) {
                SwapDucts(segmentDuct1, segmentDuct2, refSegment);
            } else if (ductDuct1 != null && ductDuct2 != null) {
                SwapDucts(ductDuct1, ductDuct2);
            } else if (segmentDuct1 != null && ductDuct2 != null) {
                // Mixed pairs are passed with the duct-in-duct relation first, whichever duct it
                // belongs to.
                SwapDucts(ductDuct2, segmentDuct1);
            } else if (ductDuct1 != null && segmentDuct2 != null) {
                SwapDucts(ductDuct1, segmentDuct2);
            }
        }

        private void SwapDucts(SegmentDuct segmentDuct1, SegmentDuct segmentDuct2, ISegment segment) {
            IDuct duct1 = segmentDuct1.GetDuct();
            IDuct duct2 = segmentDuct2.GetDuct();

            // First, get the list of segments that come from the parent dual element. NOTE: Do not consider a parent dual element as
            // a proper Dual Duct (must have its dual status flag set false)
            FeatureItemCollection<ISegment> segmentsDuct1 = duct1.GetSegments(false);
            FeatureItemCollection<ISegment> segmentsDuct2 = duct2.GetSegments(false);

            // Collects the segments both ducts run through, matched by FID; the break adds each
            // segment of the first duct at most once.
            var commonSegments = new List<ISegment>();

            foreach (ISegment duct1Segment in segmentsDuct1) {
                foreach (ISegment duct2Segment in segmentsDuct2) {
                    if (duct2Segment.FID == duct1Segment.FID) {
                        commonSegments.Add(duct1Segment);
                        break;
                    }
                }
            }

            // If there are many segments, ask the user whether to apply swap to all segments or just to the selected one
            List<ISegment> segmentsToSwap;
            // With a single common segment, or none, no question is asked and that list is used as
            // is.
            if (commonSegments.Count > 1) {
                segmentsToSwap = GetSegmentsToUpdate(commonSegments, segment, duct1, duct2);
            } else {
                segmentsToSwap = commonSegments;
            }

            // Suspend actions of FeatureRules that may interfere with the swap operation
            bool suspendedRule = electricHelper.SuspendFeatureRuleMoveInCrossSection();
            // The suspend call's result is handed back to Resume in the finally block, so the
            // rule's earlier state is restored even if a swap fails.
            try {
                using (document.Map.InitiateDrawBurst()) {
                    // Iterate among segments computed and swap ducts (and outer ducts if applicable)
                    foreach (ISegment segmentToProcess in segmentsToSwap) {
                        // Each segment has its own segment-duct records, so they are fetched again
                        // per segment and not reused from the reference segment.
                        SegmentDuct localSegmentDuct1 = segmentToProcess.GetLogicalCrossSection().GetSegmentDuct(duct1);
                        SegmentDuct localSegmentDuct2 = segmentToProcess.GetLogicalCrossSection().GetSegmentDuct(duct2);

                        if (localSegmentDuct1 != null && localSegmentDuct2 != null) {
                            // Exchanges the duct FIDs through a temporary; for records pointing to
                            // ducts 10 and 20, the first then points to 20 and the second to 10.
                            long? oldFid = localSegmentDuct1.DuctFID;
                            localSegmentDuct1.DuctFID = localSegmentDuct2.DuctFID;
                            localSegmentDuct2.DuctFID = oldFid;

                            // Both records are written before the outer ducts are swapped on the
                            // same segment.
                            localSegmentDuct1.Update();
                            localSegmentDuct2.Update();

                            //Swap outer ducts as well
                            segmentToProcess.GetLogicalCrossSection().SwapCsDucts(duct1, duct2);
                        }
                    }
                }
            } finally {
                // Restores the feature rule on every exit path.
                electricHelper.ResumeFeatureRuleMoveInCrossSection(suspendedRule);
            }
        }
        #endregion
    }
}
