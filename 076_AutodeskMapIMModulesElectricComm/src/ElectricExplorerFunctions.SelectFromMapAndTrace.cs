/*
 * Implements the electric explorer's "select from map" and "select from trace" actions, which fill
 * named feature containers such as "Circuit", "Segment", "Structural", "Pole", "Tower",
 * "Conductor" and "Devices". Each menu handler checks the start conditions and first tries to
 * route the action through SendTBCommand, using the container name; only when that returns false
 * does it call the matching internal or public method directly. Those methods check the conditions
 * again and do their work inside an ElectricExplorerCommand scope, where any ElectricException is
 * caught and shown. Features come either from a map prompt restricted to a list of feature
 * classes, or from a structural or electric tracing workflow's traced features. The circuit
 * selection is the most involved: it turns a mixed selection into electric features through a work
 * list that grows while it is being walked, and it collects the distinct circuits it finds.
 */
namespace Autodesk.Map.IM.Modules.Electric.Common {
    using Autodesk.Map.IM.Forms.UserControls.GridView;
    using System;
    using System.Collections.Generic;

    using Autodesk.Map.IM.Collections;
    using Autodesk.Map.IM.CommandRegistry.API.Util;
    using Autodesk.Map.IM.Data;
    using Autodesk.Map.IM.Forms;
    using Autodesk.Map.IM.Forms.UserControls.FeatureContainer;
    using Autodesk.Map.IM.Forms.UserControls.MenuAttributes;
    using Autodesk.Map.IM.ImageResources;
    using Autodesk.Map.IM.ImageResources.Desktop;
    using Autodesk.Map.IM.Map.PromptResults;
    using Autodesk.Map.IM.Modules.Common.API;
    using Autodesk.Map.IM.Modules.Electric.Common.API;
    using Autodesk.Map.IM.Modules.Electric.Common.Forms;
    using Autodesk.Map.IM.Modules.Electric.Common.Properties;
    using Autodesk.Map.IM.Settings;
    using Autodesk.Map.IM.Utilities;
    using JetBrains.Annotations;

    /// <summary>
    ///     Defines the ElectricExplorerFunctions.
    /// </summary>
    public abstract partial class ElectricExplorerFunctions : IElectricExplorerFunctions {
        /// <summary>
        ///     Selects from map_ circuit.
        /// </summary>
        /// <param name="preSelected">The pre selected.</param>
        internal void SelectFromMap_Circuit(FeatureList preSelected) {
            // If the start conditions fail, the method returns at once, so no command scope is
            // opened and no container is touched.
            if (!this.electricHelper.CheckActionStartConditions(false)) {
                return;
            }

            // The using block disposes the command scope on every way out, including the early
            // return after an empty selection and the path where an ElectricException is caught
            // and shown. This scope passes null where the trace methods pass a command name
            // resource.
            using (new ElectricExplorerCommand(this.electricHelper.ElectricExplorer, null, true)) {
                try {
                    // The destination is looked up before the prompt, but it is only used at the
                    // end, when the circuits are added.
                    IFeatureContainer destination = this.electricHelper.ElectricExplorer.Containers["Circuit"];

                    // Each class is looked up by its table name. The classes gathered here set
                    // which kinds of feature the map prompt lets the user pick.
                    FeatureClass conductorFeatureClass = this.document.Connection.FeatureClasses.Get("EL_CS_CONDUCTOR");
                    IList<FeatureClass> deviceFeatureClasses = this.electricHelper.GetElectricalFeatureClasses();
                    IList<FeatureClass> structureFeatureClasses = StructuralNode.GetStructuralFeatureClasses(this.document.Connection);

                    FeatureClass segmentFeatureClass = this.document.Connection.FeatureClasses.Get("EL_SEGMENT");
                    FeatureClass originFeatureClass = this.document.Connection.FeatureClasses.Get("EL_CS_ORIGIN");

                    FeatureClass decorationFeatureClass = this.document.Connection.FeatureClasses.Get("EL_CS_DECORATION");
                    FeatureClass decorationLineFeatureClass = this.document.Connection.FeatureClasses.Get("EL_CS_DECORATION_L");

                    FeatureClass ductFeatureClass = this.document.Connection.FeatureClasses.Get("EL_DUCT");
                    FeatureClass crossSectionDuctFeatureClass = this.document.Connection.FeatureClasses.Get("EL_CS_DUCT");

                    // Conductors come first, then every device class and structural class, then
                    // the cross-section origin and decoration classes, segments and ducts.
                    // Whatever is picked from these classes must match one of the type checks in
                    // the loop below, or the loop throws.
                    List<FeatureClass> featureClasses = new List<FeatureClass> {
                        conductorFeatureClass
                    };
                    featureClasses.AddRange(deviceFeatureClasses);
                    featureClasses.AddRange(structureFeatureClasses);

                    featureClasses.Add(originFeatureClass);
                    featureClasses.Add(decorationFeatureClass);
                    featureClasses.Add(decorationLineFeatureClass);

                    featureClasses.Add(segmentFeatureClass);

                    featureClasses.Add(ductFeatureClass);
                    featureClasses.Add(crossSectionDuctFeatureClass);

                    // The preselected features are passed on to the prompt, and the third argument
                    // is left null.
                    MapPromptFeatureListResult result = this.electricHelper.SelectFeaturesFromMap(featureClasses, preSelected, null);

                    // A null result and an empty selection are handled the same way: the method
                    // returns and the circuit container is left unchanged.
                    if (result == null || result.FeatureList.Count == 0) {
                        return;
                    }

                    // Now get the circuit(s), normally to a single circuit.
                    Autodesk.Map.IM.Collections.Generic.HashSet<IFeatureItem> circuits = new Autodesk.Map.IM.Collections.Generic.HashSet<IFeatureItem>();

                    // The picked features are copied into a list of feature items through
                    // FeatureItemFetcher. The list is then used as a work queue, with each
                    // expansion step appending new items to it.
                    List<IFeatureItem> items = new List<IFeatureItem>(result.FeatureList.GetFeatureItems(this.FeatureItemFetcher));

                    // items.Count is read again on each pass, so items appended inside the loop
                    // are visited later in the same loop. Example: a picked cross-section
                    // decoration appends its CrossSection; the next pass appends that
                    // cross-section's segment; the pass after that appends its conductors; and
                    // each conductor then adds its circuits. Items are not deduplicated, so a
                    // conductor reached along two paths is visited twice, but the circuit set
                    // keeps only one copy.
                    for (int i = 0; i < items.Count; i++) {
                        IFeatureItem o = items[i];

                        IElectricFeature electricFeature;

                        // The IElectricFeature test runs first. An item that also matches one of
                        // the later types, such as ISegment, is therefore treated only as an
                        // electric feature, and its children are not expanded.
                        if (o is IElectricFeature ef) {
                            electricFeature = ef;

                            // Add circuit
                            ICircuit theCircuit = electricFeature.Circuit;

                            // The input circuit and the output circuit are collected separately,
                            // and either may be null. A feature with both contributes up to two
                            // circuits.
                            if (theCircuit != null) {
                                // HashSet allows just one copy even retrieving the same circuit several times (i.e. from different segments).
                                circuits.Put(theCircuit);
                            }

                            // Add output circuit
                            ICircuit theOutputCircuit = electricFeature.OutputCircuit;

                            if (theOutputCircuit != null) {
                                // HashSet allows just one copy even retrieving the same circuit several times (i.e. from different segments).
                                circuits.Put(theOutputCircuit);
                            }
                        }
                        else {
                            // A cross-section conductor view is replaced by its underlying
                            // conductor. A null conductor is dropped, so that view adds nothing.
                            if (o is CrossSectionConductor conductorView) {
                                electricFeature = conductorView.GetConductor();

                                if (electricFeature != null) {
                                    items.Add(electricFeature);
                                }

                                continue;
                            }

                            // A segment adds its conductors to the queue, not circuits. The
                            // circuits come later, when each conductor is visited as an
                            // IElectricFeature.
                            if (o is ISegment segment) {
                                IEnumerable<IConductor> conductors = segment.GetConductors(false);

                                foreach (IConductor conductor in conductors) {
                                    items.Add(conductor);
                                }

                                continue;
                            }

                            // A cross-section resolves to its segment, which expands into
                            // conductors on a later pass. A cross-section with no segment adds
                            // nothing.
                            if (o is CrossSection crossSection) {
                                ISegment crossSectionSegment = crossSection.GetSegment();

                                if (crossSectionSegment != null) {
                                    items.Add(crossSectionSegment);
                                }

                                continue;
                            }

                            // A decoration leads to its cross-section, so it reaches circuits only
                            // after three more expansion steps.
                            if (o is CrossSectionDecoration csDecoration) {
                                CrossSection decorationCrossSection = csDecoration.GetCrossSection();

                                if (decorationCrossSection != null) {
                                    items.Add(decorationCrossSection);
                                }

                                continue;
                            }

                            // A decoration line is handled the same way as a point decoration: it
                            // goes through its cross-section, and a null cross-section ends that
                            // path.
                            if (o is CrossSectionDecorationLine csDecorationLine) {
                                CrossSection lineCrossSection = csDecorationLine.GetCrossSection();

                                if (lineCrossSection != null) {
                                    items.Add(lineCrossSection);
                                }

                                continue;
                            }

                            // A structural node that cannot hold internals still ends its
                            // iteration here, so it adds nothing. It does not reach the
                            // NotSupportedException below.
                            if (o is StructuralNode structuralNode) {
                                if (structuralNode.CanHaveInternals()) {
                                    // Add the internals of the structural nodes to the circuits
                                    var internals = structuralNode.GetInternalElectricFeatures();

                                    foreach (IGeometryFeatureItem internalFeature in internals) {
                                        // Each internal feature is wrapped through
                                        // ElectricFeature.Get, and only non-null wrappers are
                                        // queued. Those wrappers then add their circuits as
                                        // IElectricFeature items.
                                        electricFeature = ElectricFeature.Get(internalFeature.Feature);

                                        if (electricFeature != null) {
                                            items.Add(electricFeature);
                                        }
                                    }
                                }

                                continue;
                            }

                            // A duct adds its conductors to the queue directly. An empty set of
                            // conductors means the duct adds nothing.
                            if (o is IDuct duct) {
                                items.AddRange(duct.GetConductors(false));

                                continue;
                            }

                            // A cross-section duct resolves to its duct, which expands into
                            // conductors on a later pass.
                            if (o is CrossSectionDuct csDuct) {
                                IDuct theDuct = csDuct.GetDuct();

                                if (theDuct != null) {
                                    items.Add(theDuct);
                                }

                                continue;
                            }

                            // An item that matches none of the checks above throws
                            // NotSupportedException. That is not an ElectricException, so the
                            // catch below does not handle it; it leaves the method after the
                            // command scope is disposed, and no circuits are added.
                            throw new NotSupportedException();
                        }
                    }

                    // Only the distinct circuits are added to the container, never the features
                    // the user picked. If no circuits were found, an empty set is passed.
                    this.electricHelper.AddFeaturesToContainer(destination, circuits, false);
                }
                catch (ElectricException exception) {
                    // Only ElectricException is caught here. It is shown to the user instead of
                    // being thrown on.
                    this.ShowException(exception);
                }
            }
        }


        /// <summary>
        ///     Selects from map_ generic point.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="args">The args.</param>
        [FeatureContainerMoreMenuItem("SelectFromMap", "FunctionNameSelectFromMap", null, TBGridViewContextMenuItemState.AlwaysEnabled,
            DisplayIndex = 10, GroupName = "10Select", IconName = "Mirror",
            HideIfMapNotAvailable = true)]
        [TargetKey("Devices")]
        [TargetKey("Structural")]
        [TargetKey("Tower")]
        [TargetKey("Pole")]
        protected void SelectFromMap_GenericPoint(object sender, MenuItemEventArgs args) {
            // The menu handler checks the conditions itself, and the method it falls back to
            // checks them again.
            if (!this.electricHelper.CheckActionStartConditions(false)) {
                return;
            }

            // The cast assumes the menu framework always passes FeatureContainerMoreMenuItemEventArgs.
            // Any other args type throws InvalidCastException.
            FeatureContainerMoreMenuItemEventArgs eventArgs = (FeatureContainerMoreMenuItemEventArgs)args;

            // The command name "_ELAddFromMap" is sent with an underscore-prefixed container name;
            // a container named "Pole", for example, is sent as "_Pole". A true result ends the
            // handler. Only a false result runs the selection directly.
            if (this.document.ApplicationObject.SendTBCommand(true, "_ELAddFromMap", "_" + eventArgs.FeatureContainer.Name)) {
                return;
            }

            // The direct path starts with no preselected features.
            this.SelectFromMap_GenericPoint(eventArgs.FeatureContainer, null);
        }


        /// <summary>
        ///     Selects from map_ generic point.
        /// </summary>
        /// <param name="featureContainer">The feature container.</param>
        /// <param name="preSelected">The pre selected.</param>
        internal void SelectFromMap_GenericPoint([NotNull] IFeatureContainer featureContainer, FeatureList preSelected) {
            // The null check runs before the start conditions, so a null container throws even
            // when the conditions would have failed.
            if (featureContainer == null) {
                throw new ArgumentNullException(nameof(featureContainer));
            }

            // The conditions are checked after the argument check, so a valid container is still
            // rejected quietly if the explorer is not ready.
            if (!this.electricHelper.CheckActionStartConditions(false)) {
                return;
            }

            using (new ElectricExplorerCommand(this.electricHelper.ElectricExplorer, null, true)) {
                try {
                    // The container's own feature classes are copied into a new list. The prompt
                    // therefore offers only the classes this container holds.
                    List<FeatureClass> featureClasses = new List<FeatureClass>(featureContainer.FeatureClasses);

                    MapPromptFeatureListResult result = this.electricHelper.SelectFeaturesFromMap(featureClasses, preSelected, null);

                    // A cancelled prompt or an empty selection leaves the container unchanged.
                    if (result == null || result.FeatureList.Count == 0) {
                        return;
                    }

                    // Unlike the circuit selection, the picked features are added to the container
                    // directly, with no expansion and no lookup of related features.
                    this.electricHelper.AddFeaturesToContainer(featureContainer, result.FeatureList, false);
                }
                catch (ElectricException exception) {
                    this.ShowException(exception);
                }
            }
        }


        /// <summary>
        ///     Selects the from trace_ segment.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="args">The args.</param>
        [FeatureContainerMoreMenuItem("SelectFromTrace", "FunctionNameSelectFromTrace", "Segment", TBGridViewContextMenuItemState.AlwaysEnabled,
            DisplayIndex = 20, GroupName = "10Select", IconName = "TraceTopology",
            HideIfMapNotAvailable = true)]
        protected void SelectFromTrace_Segment(object sender, MenuItemEventArgs args) {
            // This follows the same pattern as the map handler: the conditions are checked here
            // and again in the public method.
            if (!this.electricHelper.CheckActionStartConditions(false)) {
                return;
            }

            // The direct cast expects the menu framework to supply
            // FeatureContainerMoreMenuItemEventArgs.
            FeatureContainerMoreMenuItemEventArgs eventArgs = (FeatureContainerMoreMenuItemEventArgs)args;

            // Every trace handler sends the same "_ELAddFromTrace" command; only the
            // underscore-prefixed container name tells them apart.
            if (this.document.ApplicationObject.SendTBCommand(true, "_ELAddFromTrace", "_" + eventArgs.FeatureContainer.Name)) {
                return;
            }

            // The fallback calls the public method, which always fills the "Segment" container
            // rather than the container named in the menu arguments.
            this.SelectFromTrace_Segment();
        }


        /// <summary>
        ///     Selects the from trace segment.
        /// </summary>
        public void SelectFromTrace_Segment() {
            if (!this.electricHelper.CheckActionStartConditions(false)) {
                return;
            }

            // This scope passes a command name resource, where the map methods pass null and an
            // extra true argument.
            using (new ElectricExplorerCommand(this.electricHelper.ElectricExplorer, Resources.CommandNameSelectFromTrace)) {
                try {
                    IFeatureContainer destination = this.electricHelper.ElectricExplorer.Containers["Segment"];

                    // The structural tracing workflow is built on the document's connection and
                    // run with Execute. Its TracedFeatures are read only after Execute returns.
                    StructuralTracingWorkflow workflow = new StructuralTracingWorkflow(this.document.Connection);
                    workflow.Execute();

                    IList<Feature> result = workflow.TracedFeatures;

                    // A null list ends the method without highlighting anything. An empty list
                    // carries on, so it highlights nothing and adds nothing.
                    if (result == null) {
                        return;
                    }

                    GeometryFeatureItemCollection<ISegment> transformerFeatures = new GeometryFeatureItemCollection<ISegment>(this.document.Connection);
                    // GetFeatureItems<ISegment> keeps only the traced features that resolve to
                    // segments. Other traced features, such as structures, are left out.
                    FeatureItemCollection<ISegment> items = result.GetFeatureItems<ISegment>(this.FeatureItemFetcher);

                    foreach (ISegment featureItem in items) {
                        transformerFeatures.Add(featureItem);
                    }

                    // HighlightFeatures
                    this.electricHelper.HighlightFeatures(transformerFeatures);

                    // The segments are highlighted before they are added, and the same collection
                    // is used for both steps.
                    this.electricHelper.AddFeaturesToContainer(destination, transformerFeatures, false);
                }
                catch (ElectricException exception) {
                    this.ShowException(exception);
                }
            }
        }


        /// <summary>
        ///     Selects the from trace_ structures.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="args">The args.</param>
        [FeatureContainerMoreMenuItem("SelectFromTrace", "FunctionNameSelectFromTrace", "Structural", TBGridViewContextMenuItemState.AlwaysEnabled,
            DisplayIndex = 20, GroupName = "10Select", IconName = "TraceTopology",
            HideIfMapNotAvailable = true)]
        protected void SelectFromTrace_Structures(object sender, MenuItemEventArgs args) {
            if (!this.electricHelper.CheckActionStartConditions(false)) {
                return;
            }

            FeatureContainerMoreMenuItemEventArgs eventArgs = (FeatureContainerMoreMenuItemEventArgs)args;

            // The same "_ELAddFromTrace" command is sent with the structural container's name.
            if (this.document.ApplicationObject.SendTBCommand(true, "_ELAddFromTrace", "_" + eventArgs.FeatureContainer.Name)) {
                return;
            }

            // The direct path always fills the "Structural" container.
            this.SelectFromTrace_Structures();
        }


        /// <summary>
        ///     Selects the from trace structures.
        /// </summary>
        public void SelectFromTrace_Structures() {
            if (!this.electricHelper.CheckActionStartConditions(false)) {
                return;
            }

            using (new ElectricExplorerCommand(this.electricHelper.ElectricExplorer, Resources.CommandNameSelectFromTrace)) {
                try {
                    // The destination is fetched before the trace. It is not checked for null
                    // here, unlike the pole and tower containers.
                    IFeatureContainer destination = this.electricHelper.ElectricExplorer.Containers["Structural"];

                    // This uses the same structural tracing workflow as the segment trace; only
                    // the item type filtered afterwards differs.
                    StructuralTracingWorkflow workflow = new StructuralTracingWorkflow(this.document.Connection);
                    workflow.Execute();

                    IList<Feature> result = workflow.TracedFeatures;

                    if (result == null) {
                        return;
                    }

                    GeometryFeatureItemCollection<IStructuralNode> transformerFeatures = new GeometryFeatureItemCollection<IStructuralNode>(this.document.Connection);
                    // Only traced features that resolve to structural nodes are kept, so segments
                    // from the same trace are dropped.
                    FeatureItemCollection<IStructuralNode> items = result.GetFeatureItems<IStructuralNode>(this.FeatureItemFetcher);

                    foreach (IStructuralNode featureItem in items) {
                        transformerFeatures.Add(featureItem);
                    }

                    // HighlightFeatures
                    this.electricHelper.HighlightFeatures(transformerFeatures);

                    // Every traced structural node is highlighted first and then added to the
                    // "Structural" container.
                    this.electricHelper.AddFeaturesToContainer(destination, transformerFeatures, false);
                }
                catch (ElectricException exception) {
                    this.ShowException(exception);
                }
            }
        }


        /// <summary>
        ///     Selects the from trace_ pole tower.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="args">The args.</param>
        [FeatureContainerMoreMenuItem("SelectFromTrace", "FunctionNameSelectFromTrace", null, TBGridViewContextMenuItemState.AlwaysEnabled,
            DisplayIndex = 20, GroupName = "10Select", IconName = "TraceTopology",
            HideIfMapNotAvailable = true)]
        [TargetKey("Tower")]
        [TargetKey("Pole")]
        protected void SelectFromTrace_PoleTower(object sender, MenuItemEventArgs args) {
            if (!this.electricHelper.CheckActionStartConditions(false)) {
                return;
            }

            FeatureContainerMoreMenuItemEventArgs eventArgs = (FeatureContainerMoreMenuItemEventArgs)args;

            // The pole and tower menu entries share this handler and send whichever container's
            // name was clicked.
            if (this.document.ApplicationObject.SendTBCommand(true, "_ELAddFromTrace", "_" + eventArgs.FeatureContainer.Name)) {
                return;
            }

            // The fallback fills both the pole container and the tower container, whichever one
            // the menu was opened on.
            this.SelectFromTrace_PoleTower();
        }


        /// <summary>
        ///     Selects from trace_ pole tower.
        /// </summary>
        public void SelectFromTrace_PoleTower() {
            if (!this.electricHelper.CheckActionStartConditions(false)) {
                return;
            }

            using (new ElectricExplorerCommand(this.electricHelper.ElectricExplorer, Resources.CommandNameSelectFromTrace)) {
                try {
                    // No destination is fetched up front, because poles and towers go to two
                    // different containers.
                    StructuralTracingWorkflow workflow = new StructuralTracingWorkflow(this.document.Connection);
                    workflow.Execute();

                    IList<Feature> result = workflow.TracedFeatures;

                    if (result == null) {
                        return;
                    }

                    // This combined collection holds both poles and towers and is used only for
                    // highlighting.
                    GeometryFeatureItemCollection<IStructuralNode> transformerFeatures = new GeometryFeatureItemCollection<IStructuralNode>(this.document.Connection);

                    // Pole
                    FeatureItemCollection<IPole> pole = result.GetFeatureItems<IPole>(this.FeatureItemFetcher);
                    // Each pole is added through its IStructuralNode type, so it fits the combined
                    // collection.
                    foreach (IStructuralNode featureItem in pole) {
                        transformerFeatures.Add(featureItem);
                    }

                    // Tower
                    FeatureItemCollection<ITower> tower = result.GetFeatureItems<ITower>(this.FeatureItemFetcher);
                    // Towers come from a second pass over the same traced list. A feature that
                    // resolved as both a pole and a tower would appear twice in the highlight
                    // collection.
                    foreach (IStructuralNode featureItem in tower) {
                        transformerFeatures.Add(featureItem);
                    }

                    // HighlightFeatures
                    this.electricHelper.HighlightFeatures(transformerFeatures);

                    // Pole Container
                    IFeatureContainer destination = this.electricHelper.ElectricExplorer.Containers["Pole"];

                    // A missing "Pole" container is skipped, and only the pole items go to it. The
                    // tower container is handled on its own afterwards.
                    if (destination != null) {
                        this.electricHelper.AddFeaturesToContainer(destination, pole, false);
                    }

                    // Tower Container
                    destination = this.electricHelper.ElectricExplorer.Containers["Tower"];

                    // The tower container is looked up again by name. A missing container is
                    // skipped quietly, so towers are still highlighted but not added.
                    if (destination != null) {
                        this.electricHelper.AddFeaturesToContainer(destination, tower, false);
                    }
                }
                catch (ElectricException exception) {
                    this.ShowException(exception);
                }
            }
        }


        /// <summary>
        ///     Selects the from trace_ conductor.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="args">The args.</param>
        [FeatureContainerMoreMenuItem("SelectFromTrace", "FunctionNameSelectFromTrace", "Conductor", TBGridViewContextMenuItemState.AlwaysEnabled,
            DisplayIndex = 20, GroupName = "10Select", IconName = "TraceTopology",
            HideIfMapNotAvailable = true)]
        protected void SelectFromTrace_Conductor(object sender, MenuItemEventArgs args) {
            if (!this.electricHelper.CheckActionStartConditions(false)) {
                return;
            }

            FeatureContainerMoreMenuItemEventArgs eventArgs = (FeatureContainerMoreMenuItemEventArgs)args;

            // The same trace command is sent with the conductor container's name.
            if (this.document.ApplicationObject.SendTBCommand(true, "_ELAddFromTrace", "_" + eventArgs.FeatureContainer.Name)) {
                return;
            }

            // The direct path always fills the "Conductor" container.
            this.SelectFromTrace_Conductor();
        }


        /// <summary>
        ///     Selects from trace conductor.
        /// </summary>
        public void SelectFromTrace_Conductor() {
            if (!this.electricHelper.CheckActionStartConditions(false)) {
                return;
            }

            using (new ElectricExplorerCommand(this.electricHelper.ElectricExplorer, Resources.CommandNameSelectFromTrace)) {
                try {
                    IFeatureContainer destination = this.electricHelper.ElectricExplorer.Containers["Conductor"];

                    // Conductor and device selection use the electric tracing workflow instead of
                    // the structural one.
                    ElectricTracingWorkflow workflow = new ElectricTracingWorkflow(this.document.Connection);
                    workflow.Execute();

                    IList<Feature> result = workflow.TracedFeatures;

                    // A null list ends the method. An empty list leads to an empty highlight and
                    // an empty add.
                    if (result == null) {
                        return;
                    }

                    GeometryFeatureItemCollection<IConductor> transformerFeatures = new GeometryFeatureItemCollection<IConductor>(this.document.Connection);
                    // Only traced features that resolve to conductors are kept, and they are
                    // copied into a geometry collection bound to the connection.
                    FeatureItemCollection<IConductor> items = result.GetFeatureItems<IConductor>(this.FeatureItemFetcher);

                    foreach (IConductor featureItem in items) {
                        transformerFeatures.Add(featureItem);
                    }

                    // HighlightFeatures
                    this.electricHelper.HighlightFeatures(transformerFeatures);

                    // The conductors are highlighted first and then added to the "Conductor"
                    // container, which is not checked for null.
                    this.electricHelper.AddFeaturesToContainer(destination, transformerFeatures, false);
                }
                catch (ElectricException exception) {
                    this.ShowException(exception);
                }
            }
        }


        /// <summary>
        ///     Selects the from trace_ devices.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="args">The args.</param>
        [FeatureContainerMoreMenuItem("SelectFromTrace", "FunctionNameSelectFromTrace", "Devices", TBGridViewContextMenuItemState.AlwaysEnabled,
            DisplayIndex = 20, GroupName = "10Select", IconName = "TraceTopology",
            HideIfMapNotAvailable = true)]
        protected void SelectFromTrace_Devices(object sender, MenuItemEventArgs args) {
            if (!this.electricHelper.CheckActionStartConditions(false)) {
                return;
            }

            FeatureContainerMoreMenuItemEventArgs eventArgs = (FeatureContainerMoreMenuItemEventArgs)args;

            // The same trace command is sent with the devices container's name.
            if (this.document.ApplicationObject.SendTBCommand(true, "_ELAddFromTrace", "_" + eventArgs.FeatureContainer.Name)) {
                return;
            }

            // The direct path always fills the "Devices" container.
            this.SelectFromTrace_Devices();
        }


        /// <summary>
        ///     Selects the from trace_ devices.
        /// </summary>
        public void SelectFromTrace_Devices() {
            if (!this.electricHelper.CheckActionStartConditions(false)) {
                return;
            }

            using (new ElectricExplorerCommand(this.electricHelper.ElectricExplorer, Resources.CommandNameSelectFromTrace)) {
                try {
                    IFeatureContainer destination = this.electricHelper.ElectricExplorer.Containers["Devices"];

                    // The electric tracing workflow is run a second time here; traced features are
                    // not shared between actions.
                    ElectricTracingWorkflow workflow = new ElectricTracingWorkflow(this.document.Connection);
                    workflow.Execute();

                    IList<Feature> result = workflow.TracedFeatures;

                    if (result == null) {
                        return;
                    }

                    GeometryFeatureItemCollection<IDevice> transformerFeatures = new GeometryFeatureItemCollection<IDevice>(this.document.Connection);
                    // Only traced features that resolve to devices are kept, so conductors from
                    // the same trace are left out.
                    FeatureItemCollection<IDevice> items = result.GetFeatureItems<IDevice>(this.FeatureItemFetcher);

                    foreach (IDevice featureItem in items) {
                        transformerFeatures.Add(featureItem);
                    }

                    // HighlightFeatures
                    this.electricHelper.HighlightFeatures(transformerFeatures);

                    // The devices are highlighted first, and the same collection is then added to
                    // the "Devices" container.
                    this.electricHelper.AddFeaturesToContainer(destination, transformerFeatures, false);
                }
                catch (ElectricException exception) {
                    // As in every method here, an ElectricException is shown, while any other
                    // exception leaves the method after the command scope is disposed.
                    this.ShowException(exception);
                }
            }
        }
    }
}
