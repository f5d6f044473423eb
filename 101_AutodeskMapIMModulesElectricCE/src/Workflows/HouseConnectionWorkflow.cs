using System;
using System.Collections.Generic;
using System.Windows.Forms;
using JetBrains.Annotations;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.Forms.UserControls;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.LogicalTopology.Tracing;
using Autodesk.Map.IM.Map;
using Autodesk.Map.IM.Map.PromptResults;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Modules.Electric.Common.API;
using Autodesk.Map.IM.Modules.Electric.Common.Tracing;
using Autodesk.Map.IM.Modules.ElectricCE.Tracing;
using Autodesk.Map.IM.Tracing;
using Autodesk.Map.IM.Utilities;
using Autodesk.Map.IM.Workflows;
using Autodesk.Map.IM.Workflows.Forms;

namespace Autodesk.Map.IM.Modules.ElectricCE.Workflows
{

    #region Imports

    using Autodesk.Map.IM.Modules.ElectricCE.Workflows.Forms;
    using Resources = Autodesk.Map.IM.Modules.ElectricCE.Properties.Resources;

    #endregion

    /// <summary>
    /// The HouseConnectionWorkflow is a guided procedure that allows a user to access a number of tools used to 
    /// create a new house connection. The household, service point and segment where the new house connection will be 
    /// physically located all need to be selected.
    /// </summary>
    internal class HouseConnectionWorkflow
    {
        /// <summary>
        /// The name user control.
        /// </summary>
        private const string NameUserControl = "HouseConnectionUserControl";

        /// <summary>
        /// The setting key.
        /// </summary>
        private const string SettingKey = "HouseConnection";

        /// <summary>
        /// The settings thema.
        /// </summary>
        private const string SettingsThema = "Autodesk.Map.IM.Modules.ElectricCE";

        /// <summary>
        /// The workflow support.
        /// </summary>
        private readonly WorkflowSupport workflowSupport;

        /// <summary>
        /// The workflow data.
        /// </summary>
        private HouseConnectionData workflowData;

        /// <summary>
        /// The electric helper.
        /// </summary>
        private ElectricHelper electricHelper;

        /// <summary>
        /// Initializes a new instance of the <see cref="HouseConnectionWorkflow"/> class.
        /// </summary>
        /// <param name="workflowSupport">
        /// The workflow support.
        /// </param>
        public HouseConnectionWorkflow([NotNull] WorkflowSupport workflowSupport)
        {
            this.workflowSupport = workflowSupport;
        }

        /// <summary>
        /// Gets WorkflowSupport.
        /// </summary>
        internal WorkflowSupport WorkflowSupport
        {
            get { return this.workflowSupport; }
        }

        /// <summary>
        /// Gets WorkflowData.
        /// </summary>
        internal HouseConnectionData WorkflowData
        {
            get
            {
                // Created lazily on first use and then kept, so the user control and the creation
                // code share the same settings object.
                if (this.workflowData == null)
                {
                    this.workflowData = new HouseConnectionData(this.WorkflowSupport, NameUserControl, SettingsThema, SettingKey);
                }

                return this.workflowData;
            }
        }

        /// <summary>
        /// Gets Document.
        /// </summary>
        internal Document Document
        {
            get { return this.WorkflowSupport.Document; }
        }

        /// <summary>
        /// Gets ElectricHelper.
        /// </summary>
        internal ElectricHelper ElectricHelper
        {
            get
            {
                // Fetched once per workflow from the document connection and cached for later
                // calls.
                if (this.electricHelper == null)
                {
                    this.electricHelper = ElectricHelper.GetInstance(this.Document.Connection);
                }

                return this.electricHelper;
            }
        }

        /// <summary>
        /// The work flow_ closed.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void WorkflowContainer_Closed(object sender, EventArgs e)
        {
            var container = (IWorkflowContainer)sender;

            if (container.DialogResult == DialogResult.OK)
            {
                // Creation runs inside an application interaction so the map prompts in
                // CreateHouseConnections can take user input; a cancelled container only hides the
                // controls.
                this.WorkflowSupport.Application.Interaction(this.CreateHouseConnections);
            }
            else
            {
                this.WorkflowSupport.WorkflowExplorerFlyIn.HideUserControls();
            }
        }

        /// <summary>
        /// The execute.
        /// </summary>
        public void Execute()
        {
            var container = BuildHouseConnectionContainer();
            container.Closed += WorkflowContainer_Closed;

            // Show the container
            this.WorkflowSupport.WorkflowExplorerFlyIn.ShowWorkflowContainer(container);
        }

        /// <summary>
        /// The build house connection container.
        /// </summary>
        /// <returns>
        /// The <see cref="IWorkflowContainer"/>.
        /// </returns>
        protected IWorkflowContainer BuildHouseConnectionContainer()
        {
            var container = WorkflowContainerFactory.Create(this.WorkflowSupport, ContainerButtons.None, Resources.ModuleName, false);
            container.AddUserControl(WorkflowUserControlFactory.Create(this.WorkflowData));
            return container;
        }

        /// <summary>
        /// Creates the new house connections.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The event args.</param>
        private void CreateHouseConnections(object sender, InteractionEventArgs e)
        {
            List<Feature> newFeatures = new List<Feature>();
            try
            {
                // Each pass creates one house connection; the loop ends only when the user cancels
                // a prompt, because CreateHouseConnection then returns null or an empty list.
                while (true)
                {
                    var connection = CreateHouseConnection();
                    if (connection == null)
                    {
                        break;
                    }

                    // Stop when we have an empty collection
                    if (connection.Count == 0)
                    {
                        break;
                    }

                    newFeatures.AddRange(connection);
                }
            }
            finally
            {
                // Runs even when a step throws, so the features already committed in earlier
                // passes still reach the electric explorer and the fly-in is cleared.
                this.ElectricHelper.AddFeaturesToElectricExplorer(newFeatures, this.ElectricHelper.ElectricExplorer);
                this.WorkflowSupport.WorkflowExplorerFlyIn.HideUserControls();
            }
        }

        /// <summary>
        /// Creates a new house connection consisting of a servicepoint, a segment, 
        /// optionally a structure and optionally a device. Also a conductor is created if necessary.
        /// </summary>
        /// <returns>
        /// The new house connection.
        /// </returns>
        private IList<Feature> CreateHouseConnection()
        {
            List<Feature> newFeatures = new List<Feature>(5);

            // Capacity 5 covers the usual result: service point, segment, structure, device and
            // conductor.
            this.WorkflowSupport.WorkflowExplorerFlyIn.ShowMessage(Resources.DigitizeServicePoint);
            var servicePoint = this.ElectricHelper.FeatureItemFetcher.DigitizeFeatureItem<IDevice>(this.Document, "EL_SERVICE_POINT", Resources.DigitizeServicePoint);
            // A cancelled service point prompt ends the whole loop in CreateHouseConnections.
            if (servicePoint == null)
            {
                return null;
            }

            newFeatures.Add(servicePoint.Feature);

            Point connectedPoint;
            ISegment segment;
            // Drawing is held back while the segment is created and modelled, so the map does not
            // redraw in between.
            using (this.Document.Map.InitiateDrawBurst(false))
            {
                segment = this.CreateSegment(servicePoint, !this.WorkflowData.StraightSegment, out connectedPoint);
                if (segment == null)
                {
                    // Without a segment the service point would be left unconnected, so it is
                    // deleted and nothing from this pass is reported.
                    servicePoint.Delete();
                    return null;
                }

                // The model is applied after insertion and then written back with Update; with no
                // model chosen the segment keeps its defaults.
                if (this.WorkflowData.SelectedSegmentModel != null)
                {
                    segment.Feature.ApplyModel(this.WorkflowData.SelectedSegmentModel);
                    segment.Update();
                }

                newFeatures.Add(segment.Feature);
            }

            using (this.Document.Map.InitiateDrawBurst(true))
            {
                var structure = this.CreateStructure(connectedPoint, ref newFeatures);

                // In this mode the conductor runs only through the new segment; otherwise the user
                // picks a device and the conductor follows the traced path from it.
                if (this.WorkflowData.CreateConductOnlyInNewSegment)
                {
                    var device = this.CreateDevice(connectedPoint, ref newFeatures);

                    // Create conductor only in newly created segment
                    if (segment.Template != null)
                    {
                        LineStringFeatureItemCollection<ISegment> segments = new LineStringFeatureItemCollection<ISegment>(this.Document.Connection, new[] { segment });
                        var conductor = this.CreateConductor(segments);
                        if (conductor != null)
                        {
                            newFeatures.Add(conductor.Feature);
                        }
                    }
                }
                else
                {
                    LineStringFeatureItemCollection<ISegment> segments;
                    var device = this.SelectDevice(segment, out segments);
                    if (device == null)
                    {
                        // A cancelled device prompt still returns the service point, segment and
                        // any new structure, so they are kept and reported; the caller treats this
                        // non-empty list as a finished pass and prompts again.
                        return newFeatures;
                    }

                    var conductor = this.CreateConductor(segments);

                    if (conductor != null)
                    {
                        newFeatures.Add(conductor.Feature);
                    }
                }
            }

            return newFeatures;
        }

        /// <summary>
        /// Creates a new segment connected to the service point. The segment is either selected or newly digitized.
        /// When the new segment is digitized the connectedPoint will be the new connection point of the segment,
        /// otherwise it will be the closest point to the service point on the selected segment.
        /// </summary>
        /// <param name="servicePoint">
        /// The service point to connect with the segment.
        /// </param>
        /// <param name="digitize">
        /// When true the user will digitize the segment otherwise the user will be asked to select a segment.
        /// </param>
        /// <param name="connectedPoint">
        /// When the digitize mode is false this will be the closest point on the selected segment, otherwise
        /// it will be the other end than the service point of the digitized segment.
        /// </param>
        /// <returns>
        /// The new segment.
        /// </returns>
        private ISegment CreateSegment(IDevice servicePoint, bool digitize, out Point connectedPoint)
        {
            ISegment segment;
            if (digitize)
            {
                while (true)
                {
                    this.WorkflowSupport.WorkflowExplorerFlyIn.ShowMessage(Resources.DigitizeSegment);
                    segment = this.ElectricHelper.FeatureItemFetcher.DigitizeFeatureItem<ISegment>(this.Document, Resources.DigitizeSegment);
                    if (segment == null)
                    {
                        connectedPoint = null;
                        return null;
                    }

                    // Check connection points
                    if (segment.Start.Equals(servicePoint.Geometry))
                    {
                        connectedPoint = segment.End;
                        break;
                    }

                    if (segment.End.Equals(servicePoint.Geometry))
                    {
                        connectedPoint = segment.Start;
                        break;
                    }

                    this.ElectricHelper.ShowMessageToUser(Resources.ErrorMsg_NewSegmentMustTouchServicePoint, true);
                    // The rejected segment is deleted before asking again, so failed attempts
                    // leave no stray geometry.
                    segment.Delete();
                }
            }
            else
            {
                while (true)
                {
                    this.WorkflowSupport.WorkflowExplorerFlyIn.ShowMessage(Resources.SelectMainSegment);
                    FeatureClass fc = this.Document.Connection.FeatureClasses.Get("EL_SEGMENT");
                    MapPromptFeatureResult promptResult = this.ElectricHelper.SelectFeatureFromMap(new[] { fc }, null, Resources.SelectMainSegment);

                    if (promptResult == null || promptResult.Status != MapPromptStatus.OK || promptResult.Feature == null)
                    {
                        connectedPoint = null;
                        return null;
                    }

                    ISegment selectedSegment = Segment.Get(promptResult.Feature);
                    // The closest point on the selected main segment becomes the far end of the
                    // new straight service line.
                    connectedPoint = selectedSegment.GetClosestPoint(servicePoint.Geometry);

                    // Not allow to place service point on the selected segment.
                    if (servicePoint.Geometry.Tolerance3DEquals(connectedPoint, fc.Tolerance))
                    {
                        this.ElectricHelper.ShowMessageToUser(Resources.ErrorMsg_ServicePointIsOnSegment, true);
                    }
                    else
                    {
                        break;
                    }
                }

                // The new segment is a straight two-point line from the service point to the
                // closest point, keeping Z from both.
                segment = Segment.CreateNew(this.Document.Connection);

                LineString ls = new LineString();
                ls.Add(new LinePoint(servicePoint.Geometry.X, servicePoint.Geometry.Y, servicePoint.Geometry.Z));
                ls.Add(new LinePoint(connectedPoint.X, connectedPoint.Y, connectedPoint.Z));
                segment.Geometry = ls;
                segment.Insert();
            }

            return segment;
        }

        /// <summary>
        /// Creates a new structure at the given point when no other structure was already present. 
        /// When a structure was already present this will be re-used.
        /// </summary>
        /// <param name="point">
        /// The point where the structure should be located.
        /// </param>
        /// <param name="newFeatures">The collection of (only) new created features.</param>
        /// <returns>
        /// The new created structure or the re-used one.
        /// </returns>
        private IStructuralNode CreateStructure(Point point, ref List<Feature> newFeatures)
        {
            var structures = this.ElectricHelper.GetInteractingStuctures(point);
            // An existing structure at the point is always reused even if its type differs from
            // the one selected; only a warning is shown and nothing is added to newFeatures.
            if (structures.Count > 0)
            {
                // When the structure type is not the same as selected by the user give a warning.
                this.ElectricHelper.ShowMessageToUser(string.Format(Resources.WarnMsg_NoStructure0CreatedThereIsAlready, this.WorkflowData.SelectedStructure.Caption), true, true);

                // Use the already existing structure at the new connection point of the segment.
                return structures[0];
            }

            var structure = StructuralNode.UnknownStructuralNode.CreateNew(this.Document.Connection, this.WorkflowData.SelectedStructure.Name);
            structure.Geometry = point;
            // Snaps the new structure to neighbouring points before it is inserted.
            this.Document.Map.SearchNeighbourPoints(structure.GeomFeature);
            structure.Insert();
            // Only features created here are added, so reused structures are never reported as
            // new.
            newFeatures.Add(structure.Feature);
            return structure;
        }

        /// <summary>
        /// Creates a new device of the selected type at the given point when no other device was already present. 
        /// When a device was already present this will be re-used.
        /// </summary>
        /// <param name="point">
        /// The point where the device should be located.
        /// </param>
        /// <param name="newFeatures">The collection of (only) new created features.</param>
        /// <returns>
        /// The new created device or the re-used one.
        /// </returns>
        private IDevice CreateDevice(Point point, ref List<Feature> newFeatures)
        {
            var devices = this.ElectricHelper.GetInteractingDevices(point);
            // Same reuse rule as for structures: the first device found at the point wins, with a
            // warning instead of an error.
            if (devices.Count > 0)
            {
                // When the device type is not the same as selected by the user give a warning.
                this.ElectricHelper.ShowMessageToUser(string.Format(Resources.WarnMsg_NoDevice0CreatedThereIsAlready, this.WorkflowData.SelectedDevice.Caption), true, true);

                // Use the already existing device at the new connection point of the segment.
                return devices[0];
            }

            var device = Device.CreateNew(this.Document.Connection, this.WorkflowData.SelectedDevice.Name);
            device.Geometry = point;
            this.Document.Map.SearchNeighbourPoints(device.GeomFeature);
            device.Insert();
            newFeatures.Add(device.Feature);
            return device;
        }

        /// <summary>
        /// Selects a device and will ask the user to connect a segment with the selected device.
        /// </summary>
        /// <param name="segment">
        /// The segment to connect with the selected device.
        /// </param>
        /// <param name="connectedSegments">
        /// The connected segments.
        /// </param>
        /// <returns>
        /// The selected device.
        /// </returns>
        private IDevice SelectDevice(ISegment segment, out LineStringFeatureItemCollection<ISegment> connectedSegments)
        {
            connectedSegments = null;
            var fcs = Device.GetDeviceFeatureClasses(this.Document.Connection);
            IDevice device;
            while (true)
            {
                this.WorkflowSupport.WorkflowExplorerFlyIn.ShowMessage(Resources.SelectDevice);
                MapPromptFeatureResult promptResult = this.ElectricHelper.SelectFeatureFromMap(fcs, null, Resources.SelectDevice);

                if (promptResult == null || promptResult.Status != MapPromptStatus.OK || promptResult.Feature == null)
                {
                    return null;
                }

                device = Device.Get(promptResult.Feature);
                string errorMessage;

                // The prompt repeats until the chosen device reaches the segment; the error
                // message explains each failure.
                connectedSegments = this.GetConnectedSegments(device, segment, out errorMessage);
                if (connectedSegments != null)
                {
                    break;
                }

                this.ElectricHelper.ShowMessageToUser(errorMessage, true, true);
            }

            return device;
        }

        /// <summary>
        /// Gets the pointer connected segment list from the device to the selected segment.
        /// </summary>
        /// <param name="device">
        /// The selected device.
        /// </param>
        /// <param name="segment">
        /// The segment to check.
        /// </param>
        /// <param name="errorMessage">When the result is null this will contain the reason why no 
        /// connected segments could be found.</param>
        /// <returns>
        /// The pointer connected segment list.
        /// </returns>
        private LineStringFeatureItemCollection<ISegment> GetConnectedSegments(IDevice device, ISegment segment, out string errorMessage)
        {
            errorMessage = string.Empty;

            GeometryFeatureItemCollection<ISegment> segments = this.ElectricHelper.GetInteractingSegments(device.Geometry);
            // If the device already touches the new segment, the conductor needs only that one
            // segment and no trace is run.
            if (segments.Contains(segment))
            {
                return new LineStringFeatureItemCollection<ISegment>(this.Document.Connection, new[] { segment });
            }

            LineStringFeatureItemCollection<ISegment> shortestTracingResult = null;

            foreach (IGeometryFeatureItem seg in segments)
            {
                LineStringFeatureItemCollection<ISegment> traceRecult = this.TraceConnectedSegment(seg.GeomFeature, segment.GeomFeature);
                // Only non-empty, consecutive trace results are usable; among them the one with
                // the fewest segments is kept, e.g. a 3-segment path beats a 5-segment one.
                if (traceRecult != null && traceRecult.Count > 0 && traceRecult.Consecutive)
                {
                    if (shortestTracingResult == null || shortestTracingResult.Count > traceRecult.Count)
                    {
                        shortestTracingResult = traceRecult;
                    }
                }
            }

            if (shortestTracingResult == null)
            {
                errorMessage = string.Format(Resources.ErrorMsg_Device01CantReachSegment, device.FeatureClass.Caption, device.FID);

                return null;
            }

            return shortestTracingResult;
        }

        /// <summary>
        /// Creates a new conductor with the given template for the selected segments.
        /// </summary>
        /// <param name="segments">
        /// The segments to connect with the conductor
        /// </param>
        /// <returns>
        /// The newly created conductor
        /// </returns>
        private IConductor CreateConductor(LineStringFeatureItemCollection<ISegment> segments)
        {
            // Only create conductor if template is filled in otherwise return null.
            foreach (var segment in segments)
            {
                if (segment.Template == null)
                {
                    this.ElectricHelper.ShowMessageToUser(string.Format(Resources.ErrorMsg_CantCreateConductor0WithoutTemplate, segment.FID), true, true);
                    return null;
                }

                // See if there any empty pinpositions in the segment
                if (segment.GetLogicalCrossSection().GetUnassignedPositionNumbers(true).Length == 0)
                {
                    this.ElectricHelper.ShowMessageToUser(string.Format(Resources.ErrorMsg_CantCreateConductor0WithoutSnappoint, segment.FID), true, true);
                    return null;
                }
            }

            IConductor conductor = Conductor.CreateNew(this.Document.Connection);

            // Do an insert first before adjusting the number of the conductor.
            conductor.Insert();

            foreach (ISegment segment in segments)
            {
                segment.AddConductor(conductor);
            }

            return conductor;
        }

        /// <summary>
        /// Traces the connected segments in uphill direction from the start feature to the end feature.
        /// </summary>
        /// <param name="begFeature">
        /// The segment to start with.
        /// </param>
        /// <param name="endFeature">
        /// The segment to end with.
        /// </param>
        /// <returns>
        /// The sorted segments of the trace result between the start and the end feature.
        /// </returns>
        private LineStringFeatureItemCollection<ISegment> TraceConnectedSegment(Feature begFeature, Feature endFeature)
        {
            TopologySearchTemplatesFactory searchTemplateFactory = TopologySearchTemplatesFactory.GetInstance(this.Document.Connection);

            NetworkSearchTemplate downHillSeachTemplate = searchTemplateFactory.GetOrCreateTemplate(CommonSearchTemplateType.StructureTopology, this.Document.Connection);
            // The shared downhill template is cloned before changing direction and type, so the
            // stored template stays as it was.
            var upHillSearchTemplate = downHillSeachTemplate.Clone();
            upHillSearchTemplate.Direction = NetworkSearchTemplate.TraceDirection.UpHill;
            upHillSearchTemplate.Type = NetworkSearchTemplate.TraceType.FeatureTrace;

            var structureTopology = this.ElectricHelper.StructureTopology;
            LogicalTracing tracing = new LogicalTracing((Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology)(object)structureTopology, upHillSearchTemplate)
                                         {
                                             IncludeStopFeatures = true
                                         };
            TracingResult traceResult;
            if (!tracing.Trace(new[] { begFeature }, new[] { endFeature }, out traceResult))
            {
                return null;
            }

            var hittedFeatures = tracing.ConvertTracingResult(traceResult);
            var segments = new LineStringFeatureItemCollection<ISegment>(this.Document.Connection, hittedFeatures.Count);

            foreach (var feature in hittedFeatures)
            {
                // The trace can also return non-segment features such as structures; only segments
                // are kept for the conductor.
                if (Segment.IsValidFeature(feature))
                {
                    segments.Add(Segment.Get(feature));
                }
            }

            // We make use of the tracing feature, so we don't have to check the connection again. The logical visio can almost allways sort correctly.
            segments.Sort();

            return segments;
        }
    }
}
