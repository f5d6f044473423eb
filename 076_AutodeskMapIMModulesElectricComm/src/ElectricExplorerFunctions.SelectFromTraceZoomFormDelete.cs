/*
 * Implements the Electric explorer's select-from-trace, select-from-map, auto zoom/highlight,
 * show-form and delete actions. The menu handlers for the trace actions first offer the action to
 * the host application as a command string via SendTBCommand. They run the matching public method
 * directly only when that call returns false. The trace methods run a tracing workflow and
 * highlight the traced features on the map. They then fill the Fiber or Circuit container with
 * items reached from those features. The select and delete actions run inside an
 * ElectricExplorerCommand using block, and every action catches ElectricException and reports it
 * through ShowException.
 */
using Autodesk.Map.IM.Forms.UserControls.GridView;
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.CommandRegistry.API.Util;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Forms.Desktop;
using Autodesk.Map.IM.Forms.UserControls.FeatureContainer;
using Autodesk.Map.IM.Forms.UserControls.MenuAttributes;
using Autodesk.Map.IM.ImageResources.Desktop;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Modules.Electric.Common.API;
using Autodesk.Map.IM.Modules.Electric.Common.Forms;
using Autodesk.Map.IM.Modules.Electric.Common.Properties;
using Autodesk.Map.IM.Utilities;

namespace Autodesk.Map.IM.Modules.Electric.Common
{
    public abstract partial class ElectricExplorerFunctions : IElectricExplorerFunctions
    {
        #region Select From Trace


        /// <summary>
        /// The attribute's third argument ties this entry to the "Fiber" container key, just as the
        /// Circuit handler below uses "Circuit".
        /// </summary>
        [FeatureContainerMoreMenuItem("SelectFromTrace", "FunctionNameSelectFromTrace", "Fiber", TBGridViewContextMenuItemState.AlwaysEnabled,
            DisplayIndex = 20, GroupName = "10Select",
            IconName = "SelectAssociatedFeatures", HideIfMapNotAvailable = true)]
        protected void SelectFromTrace_Fiber(object sender, MenuItemEventArgs args)
        {
            // A false result leaves the handler before anything is sent or traced.
            if (!electricHelper.CheckActionStartConditions(true)) return;
            var menuEventArgs = (FeatureContainerMoreMenuItemEventArgs)args;
            // The argument is '_' concatenated with the container Name, giving "_Fiber" when Name
            // is "Fiber". A true result means the command was handled, so the direct method is not
            // run as well.
            if (document.ApplicationObject.SendTBCommand(true,
                "_ELAddFromTrace", '_' + menuEventArgs.FeatureContainer.Name))
                return;
            // Reached only when SendTBCommand returned false.
            SelectFromTrace_Fiber();
        }

        public void SelectFromTrace_Fiber()
        {
            // The check is repeated because this public method can be entered without going
            // through the menu handler.
            if (!electricHelper.CheckActionStartConditions(true)) return;
            // The using block scopes the whole trace as one explorer command and disposes it even
            // on the early return or an exception.
            using (new ElectricExplorerCommand(electricHelper.ElectricExplorer, Resources.CommandNameSelectFromTrace, true))
            {
                try
                {
                    // The target container is looked up before tracing, so a missing "Fiber" key
                    // fails before the workflow runs.
                    IFeatureContainer fiberFeatureContainer = electricHelper.ElectricExplorer.Containers["Fiber"];

                    var tracingWorkflow = new ElectricTracingWorkflow(document.Connection);
                    // Execute must run before TracedFeatures is read, because the list is taken
                    // from the workflow afterwards.
                    tracingWorkflow.Execute();
                    IList<Feature> featureList = tracingWorkflow.TracedFeatures;
                    // A null list ends the command with nothing highlighted or added. An empty
                    // list passes and simply highlights and adds nothing.
                    if (featureList == null) return;
                    var fiberList = new List<IFeatureItem>();
                    var conductorCollection = new GeometryFeatureItemCollection<IConductor>(document.Connection);
                    // Each traced conductor goes into the highlight collection, and its fibers are
                    // appended to the list for the container.
                    foreach (IConductor conductor in featureList.GetFeatureItems<IConductor>(FeatureItemFetcher))
                    {
                        conductorCollection.Add(conductor);
                        FeatureItemCollection<IFiber> fiberCollection = conductor.GetFibers();
                        // A conductor whose GetFibers returns null adds no fibers. Fibers are
                        // appended in trace order without removing repeats.
                        if (fiberCollection != null)
                            fiberList.AddRange(fiberCollection);
                    }
                    // The map highlight shows the traced conductors, while the container receives
                    // their fibers.
                    electricHelper.HighlightFeatures(conductorCollection);
                    electricHelper.AddFeaturesToContainer(fiberFeatureContainer, fiberList, false);
                }
                catch (ElectricException ee)
                {
                    ShowException(ee);
                }
            }
        }


        [FeatureContainerMoreMenuItem("SelectFromTrace", "FunctionNameSelectFromTrace", "Circuit", TBGridViewContextMenuItemState.AlwaysEnabled,
            DisplayIndex = 20, GroupName = "10Select",
            IconName = "SelectAssociatedFeatures", HideIfMapNotAvailable = true)]
        protected void SelectFromTrace_Circuit(object sender, MenuItemEventArgs args)
        {
            // Same flow as the Fiber handler, but the command argument is built from the container
            // Title rather than its Name.
            if (!electricHelper.CheckActionStartConditions(true)) return;
            var menuEventArgs = (FeatureContainerMoreMenuItemEventArgs)args;
            if (document.ApplicationObject.SendTBCommand(true,
                "_ELAddFromTrace", '_' + menuEventArgs.FeatureContainer.Title))
                return;
            SelectFromTrace_Circuit();
        }

        public void SelectFromTrace_Circuit()
        {
            if (!electricHelper.CheckActionStartConditions(true)) return;
            // The using block scopes the circuit trace as one explorer command, disposed on every
            // exit path.
            using (new ElectricExplorerCommand(electricHelper.ElectricExplorer, Resources.CommandNameSelectFromTrace, true))
            {
                try
                {
                    IFeatureContainer circuitFeatureContainer =
                        electricHelper.ElectricExplorer.Containers["Circuit"];

                    var tracingWorkflow = new CircuitTracingWorkflow(document.Connection);
                    tracingWorkflow.Execute();
                    IList<Feature> featureList = tracingWorkflow.TracedFeatures;
                    // A null trace result ends the command before the highlight or the container
                    // are touched.
                    if (featureList == null) return;
                    var circuitList = new List<IFeatureItem>();
                    var elecCollection = new GeometryFeatureItemCollection<IElectricFeature>(document.Connection);
                    // Every traced feature is highlighted, and its Circuit is queued when not
                    // null. The list is not deduplicated, so three traced features on one circuit
                    // queue that circuit three times.
                    foreach (IElectricFeature elecFeature in featureList.GetFeatureItems<IElectricFeature>(FeatureItemFetcher))
                    {
                        elecCollection.Add(elecFeature);
                        ICircuit circuit = elecFeature.Circuit;
                        if (circuit != null)
                            circuitList.Add(circuit);
                    }
                    electricHelper.HighlightFeatures(elecCollection);
                    electricHelper.AddFeaturesToContainer(circuitFeatureContainer, circuitList, false);
                }
                catch (ElectricException e)
                {
                    ShowException(e);
                }
            }
        }

        #endregion

        public void SelectFromMap(IElectricExplorer electricExplorer)
        {
            // Unlike the trace methods, the command block is opened before the start-condition
            // check runs.
            using (new ElectricExplorerCommand(electricHelper.ElectricExplorer, Resources.SelectFeaturesFromMapCommandName, true))
            {
                try
                {
                    if (!electricHelper.CheckActionStartConditions(true)) return;
                    // The features are read from the map, and a null list ends the command without
                    // changing the explorer.
                    FeatureList featureList = document.Map.GetFeatures(false);
                    if (featureList == null)
                    {
                        return;
                    }
                    electricHelper.AddFeaturesToElectricExplorer(featureList, electricHelper.ElectricExplorer);
                }
                catch (ElectricException e)
                {
                    ShowException(e);
                }
            }
        }

        /// <summary>
        /// Acts only when the map is connected and the container is non-null and enabled.
        /// AutoHighlight takes precedence and receives AutoZoom as its flag. With AutoHighlight off
        /// and AutoZoom on, only the zoom runs, and with both off nothing happens.
        /// </summary>
        public void AutoZoomHighlight(IFeatureContainer featureContainer)
        {
            try
            {
                if (document.Map.IsConnected(false) && featureContainer != null && featureContainer.Enabled)
                {
                    if (electricHelper.AutoHighlight)
                        electricHelper.HighlightSelectedFeatures(featureContainer, electricHelper.AutoZoom);
                    else if (electricHelper.AutoZoom)
                        ZoomToSelectedFeatures(featureContainer);
                }
            }
            catch (ElectricException e)
            {
                ShowException(e);
            }
        }

        /// <summary>
        /// Chooses the zoom geometry by comparing the container reference against the explorer's
        /// keyed containers. The first match wins, and a container matching no branch causes no
        /// zoom.
        /// </summary>
        protected virtual void ZoomToSelectedFeatures(IFeatureContainer featureContainer)
        {
            FeatureList selectedFeaturesList = featureContainer.GetSelectedFeatures();
            if (selectedFeaturesList.Count == 0) return; // To not zoom out...
            IElectricExplorer electricExplorer = electricHelper.ElectricExplorer;
            // Segments are zoomed to directly. GetFeatureItems is called once to size the list and
            // again to fill it.
            if (featureContainer == electricExplorer.Containers["Segment"])
            {
                var segmentList = new List<IGeometryFeatureItem>(
                    selectedFeaturesList.GetFeatureItems<ISegment>(FeatureItemFetcher).Count);
                foreach (ISegment segment in selectedFeaturesList.GetFeatureItems<ISegment>(FeatureItemFetcher))
                    segmentList.Add(segment);
                electricHelper.ZoomToFeatures(segmentList);
            }
            else if (featureContainer == electricExplorer.Containers["Duct"])
            {
                // Ducts are not zoomed to directly. Their cross-section duct FIDs are collected,
                // and those CrossSectionDuct features are fetched and used as the zoom geometry.
                FeatureItemCollection<IDuct> ducts =
                    selectedFeaturesList.GetFeatureItems<IDuct>(FeatureItemFetcher);
                IEnumerable<long> ductXsFids = ducts.GetCrossSectionDuctsFID();
                FeatureItemCollection<CrossSectionDuct> crossSectionDuct =
                    CrossSectionDuct.Get(document.Connection, ductXsFids);
                var zoomFeatures = new List<IGeometryFeatureItem>(crossSectionDuct.Count);
                foreach (IGeometryFeatureItem gf in crossSectionDuct)
                    zoomFeatures.Add(gf);
                electricHelper.ZoomToFeatures(zoomFeatures);
            }
            else if (featureContainer == electricExplorer.Containers["Conductor"])
            {
                // Conductors likewise zoom to their CrossSectionConductor features, found through
                // the cross-section FIDs.
                FeatureItemCollection<IConductor> conductors =
                    selectedFeaturesList.GetFeatureItems<IConductor>(FeatureItemFetcher);
                IEnumerable<long> crossSectionFids = conductors.GetCrossSectionConductorsFID();
                FeatureItemCollection<CrossSectionConductor> crossSectionConductor =
                    CrossSectionConductor.Get(document.Connection, crossSectionFids);
                var zoomFeatures = new List<IGeometryFeatureItem>(crossSectionConductor.Count);
                foreach (IGeometryFeatureItem gf in crossSectionConductor)
                    zoomFeatures.Add(gf);
                electricHelper.ZoomToFeatures(zoomFeatures);
            }
            else if (featureContainer == electricExplorer.Containers["Devices"])
            {
                var deviceList = new List<IGeometryFeatureItem>(
                    selectedFeaturesList.GetFeatureItems<IDevice>(FeatureItemFetcher).Count);
                foreach (IDevice gf in selectedFeaturesList.GetFeatureItems<IDevice>(FeatureItemFetcher))
                    deviceList.Add(gf);
                electricHelper.ZoomToFeatures(deviceList);
            }
            else if (electricExplorer.Containers.ContainsKey("Pole") && featureContainer == electricExplorer.Containers["Pole"])
            {
                var poleList = new List<IGeometryFeatureItem>(
                    selectedFeaturesList.GetFeatureItems<IPole>(FeatureItemFetcher).Count);
                foreach (IPole gf in selectedFeaturesList.GetFeatureItems<IPole>(FeatureItemFetcher))
                    poleList.Add(gf);
                electricHelper.ZoomToFeatures(poleList);
            }
            else if (electricExplorer.Containers.ContainsKey("Tower") && featureContainer == electricExplorer.Containers["Tower"])
            {
                var towerList = new List<IGeometryFeatureItem>(
                    selectedFeaturesList.GetFeatureItems<ITower>(FeatureItemFetcher).Count);
                foreach (ITower gf in selectedFeaturesList.GetFeatureItems<ITower>(FeatureItemFetcher))
                    towerList.Add(gf);
                electricHelper.ZoomToFeatures(towerList);
            }

            else if (featureContainer == electricExplorer.Containers["Structural"])
            {
                var nodeList = new List<IGeometryFeatureItem>(
                    selectedFeaturesList.GetFeatureItems<IStructuralNode>(FeatureItemFetcher).Count);
                foreach (IStructuralNode gf in selectedFeaturesList.GetFeatureItems<IStructuralNode>(FeatureItemFetcher))
                    nodeList.Add(gf);
                electricHelper.ZoomToFeatures(nodeList);
            }
            else if (featureContainer == electricExplorer.Containers["Fiber"])
            {
                // Fibers zoom to their parent conductors. The Contains check keeps each conductor
                // once, so twelve selected fibers of one conductor give a single zoom entry.
                FeatureItemCollection<IFiber> fibers =
                    selectedFeaturesList.GetFeatureItems<IFiber>(FeatureItemFetcher);
                var conductors = new List<IGeometryFeatureItem>();
                foreach (IFiber featureItem in fibers)
                {
                    IConductor cond = featureItem.GetConductor();
                    if (!conductors.Contains(cond))
                        conductors.Add(cond);
                }
                electricHelper.ZoomToFeatures(conductors);
            }
            else if (featureContainer == electricExplorer.Containers["Circuit"])
            {
                // Each selected circuit contributes all its related electric features, gathered
                // into one set before a single zoom call.
                FeatureItemCollection<ICircuit> Circuits = selectedFeaturesList.GetFeatureItems<ICircuit>(FeatureItemFetcher);
                Autodesk.Map.IM.Collections.Generic.HashSet<IGeometryFeatureItem> hash = new Autodesk.Map.IM.Collections.Generic.HashSet<IGeometryFeatureItem>();
                foreach (ICircuit ckt in Circuits)
                {
                    GeometryFeatureItemCollection<IElectricFeature> electricFeatures = ckt.GetRelatedFeatureItems();
                    foreach(IGeometryFeatureItem electricFeature in electricFeatures)
                    {
                        hash.Put(electricFeature);
                    }
                }
                electricHelper.ZoomToFeatures(hash);

            }
        }

        #region Show Form
        /// <summary>
        ///   Shows the attributes form for the currently selected features.
        /// </summary>
        /// <param name="sender">
        ///   The <see cref="FeatureContainer" /> this method is called from.
        /// </param>
        /// <param name="args">Arguments for the event.</param>
        [FeatureContainerMoreMenuItem("ShowForm", "FunctionNameShowForm", null, TBGridViewContextMenuItemState.AlwaysEnabled,
            IconName = "Properties", GroupName = "40Show")]
        [FeatureContainerContextMenuItem("ShowForm", "FunctionNameShowForm", null, TBGridViewContextMenuItemState.AlwaysEnabled,
           IconName = "Properties", GroupName = "40Show")]
        [TargetKey("Structural")]
        [TargetKey("Devices")]
        [TargetKey("Conductor")]
        [TargetKey("Duct")]
        [TargetKey("Fiber")]
        [TargetKey("Circuit")]
        [TargetKey("Segment")]
        [TargetKey("Pole")]
        [TargetKey("Tower")]
        protected void ShowForm(object sender, MenuItemEventArgs args)
        {
            // The TargetKey attributes list the nine container keys this entry is attached to.
            try
            {
                // The event args are wrapped to reach the container the menu was opened from,
                // whose selected features are shown in a dialog.
                ElectricMenuEventArgs electricMenuEventArgs = ElectricMenuEventArgs.Get(args);
                electricMenuEventArgs.FeatureContainer.ShowSelectedFeaturesInDialog();
            }
            catch (ElectricException e)
            {
                ShowException(e);
            }
        }
        #endregion

        #region Delete
        [FeatureContainerMoreMenuItem("Delete", "FunctionNameDelete", null, TBGridViewContextMenuItemState.AlwaysEnabled,
            IconName = "Erase", GroupName = "50Delete")]
        [FeatureContainerContextMenuItem("Delete", "FunctionNameDelete", null, TBGridViewContextMenuItemState.AlwaysEnabled,
            IconName = "Erase", GroupName = "50Delete")]
        [TargetKey("Structural")]
        [TargetKey("Devices")]
        [TargetKey("Conductor")]
        [TargetKey("Duct")]
        [TargetKey("Fiber")]
        [TargetKey("Circuit")]
        [TargetKey("Segment")]
        [TargetKey("Pole")]
        [TargetKey("Tower")]
        protected void Delete(object sender, MenuItemEventArgs args)
        {
            try
            {
                // The args are wrapped here with the constructor, whereas ShowForm uses
                // ElectricMenuEventArgs.Get.
                var mea = new ElectricMenuEventArgs(args);
                IFeatureContainer fc = mea.FeatureContainer;
                // If the confirmation is declined, nothing is deleted and no command is opened.
                if (document.ApplicationObject.ConfirmBox(Resources.mbox_DeleteSelectedFeatures,
                                                          Resources.mboxTitle_DeleteFeatures))
                {

                    using (new ElectricExplorerCommand(electricHelper.ElectricExplorer,
                        Resources.CommandNameDeleteSelectedItems, true))
                    {
                        // Selected FIDs are grouped by feature class so each class gets one
                        // DeleteFeatures call. For example, three features of class A and two of
                        // class B give two calls, with three and two FIDs.
                        ICollection<Feature> selectedFeatures = fc.GetSelectedFeatures();
                        var fcList = new MultiHashMap<FeatureClass, long, List<long>>(ContainerManipulators.ListManipulator<long>.Instance);
                        foreach (Feature feature in selectedFeatures)
                        {
                            fcList.PutValue(feature.FeatureClass, feature.FID);
                        }
                        // All the per-class deletions run inside one draw burst, which ends when
                        // the using block disposes it.
                        using (document.Map.InitiateDrawBurst())
                        {
                            foreach (FeatureClass key in fcList.Keys)
                            {
                                key.DeleteFeatures(fcList[key]);
                            }
                        }
                    }
                }
            }
            catch (ElectricException e)
            {
                // A failing DeleteFeatures call stops the remaining classes, and the error is
                // shown to the user.
                ShowException(e);
            }
        }
        #endregion
    }
}
