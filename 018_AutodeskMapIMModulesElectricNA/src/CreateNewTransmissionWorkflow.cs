/*
 * Builds a transmission conductor interactively, starting at a feeder device and running through
 * empty snappoints on poles or towers until it ends at another feeder. The selection methods
 * prompt on the map for a snappoint or a feeder device, check the pick, and wrap it as a
 * FeederSelection or SnappointSelection. CreateNewFeatureOnSelection starts the conductor
 * geometry, and ContinueFeatureOnSelection either attaches the conductor to a snappoint or closes
 * it at a feeder. EnsureSegment finds or creates the segment between the previous and the new
 * structural node. SuggestSimilarFeaturesForLastSelectedFeature walks the segments to propose free
 * snappoints at the same position number, and ConfirmSuggestedFeatures attaches the conductor to
 * them. Progress is shared through CreateNewTransmissionWorkflowData, chiefly CreatedConductor,
 * LastSelectedStructuralNode, LastPositionNumber and the treated, remaining and temporary segment
 * lists.
 */
using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Map.PromptResults;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Modules.Electric.Common;
using Autodesk.Map.IM.Modules.Electric.Common.API;
using Autodesk.Map.IM.Modules.ElectricNA.Properties;
using Point = Autodesk.Map.IM.Graphic.Point;

namespace Autodesk.Map.IM.Modules.ElectricNA
{
    /// <summary>
    /// The overrides cast the workflow data to CreateNewTransmissionWorkflowData, so the data
    /// passed to the constructor must be of that type at runtime or an InvalidCastException
    /// follows.
    /// </summary>
    public class CreateNewTransmissionWorkflow : CreateNewWorkflow
    {
        #region Constructors

        public CreateNewTransmissionWorkflow(CreateNewWorkflowData data) : base(data)
        {
        }

        #endregion

        /// <summary>
        /// Prompt for the first pick. A snappoint is refused with a message and the prompt repeats,
        /// so the method returns either a FeederSelection or null when the user ends the prompt
        /// without a feature.
        /// </summary>
        protected override Selection SelectFeature(out bool enterPressed)
        {
            Selection selection;

            while (true)
            {
                selection = SelectFeature(Resources.SelectFeederToStartTransmissionConductor, out enterPressed);

                // The inner SelectFeature already re-prompts on invalid picks, so null here only
                // means the prompt ended without a feature.
                if (selection == null || !(selection is SnappointSelection))
                {
                    break;
                }
                electricHelper.ShowMessageToUser(Resources.TransmissionConductorMustStartAtDevice, false);
            }

            return selection;
        }

        /// <summary>
        /// Shared prompt loop. Only EL_SNAPPOINT and the feature classes of every Feeder device
        /// class can be picked. A pick that fails validation shows its message and re-prompts. A
        /// pick that neither check recognizes leaves selection null and re-prompts without a
        /// message. It records LastSelectionType on success.
        /// </summary>
        private Selection SelectFeature(string prompt, out bool enterPressed)
        {
            TBConnection connection = data.Connection;

            FeatureClass snappointFC = connection.FeatureClasses.Get("EL_SNAPPOINT");
            List<FeatureClass> featureClasses = new List<FeatureClass>();
            featureClasses.Add(snappointFC);

            DeviceClasses deviceClasses = connection.GetDeviceClassAttributes();
            // One feature class is added per feeder device class, so several device classes can
            // share a type here.
            foreach (DeviceClass devClass in deviceClasses[DeviceType.Feeder])
            {
                featureClasses.Add(connection.FeatureClasses.Get(devClass.FeatureClassId));
            }

            Selection selection = null;
            while (selection == null)
            {
                MapPromptFeatureResult mapResult = electricHelper.SelectFeatureFromMap(featureClasses, null, prompt);

                // No feature means the prompt was left. enterPressed is true only for status None,
                // so any other status returns null with enterPressed false.
                if (mapResult.Feature == null)
                {
                    enterPressed = (mapResult.Status == MapPromptStatus.None);
                    return null;
                }

                IFeatureItem featureItem = mapResult.Feature.GetFeatureItem(electricHelper.FeatureItemFetcher);
                string message;

                // IsFeederSelected returns true for every Device, even when it rejects it, so the
                // snappoint check runs only for items that are not devices.
                if (IsFeederSelected(featureItem, out selection, out message))
                {
                    if (!string.IsNullOrEmpty(message))
                    {
                        electricHelper.ShowMessageToUser(message, false);
                        // Clearing the selection keeps the while loop going so the user is
                        // prompted again.
                        selection = null;
                    }
                }
                else if (IsSnappointSelected(featureItem, out selection, out message))
                {
                    if (!string.IsNullOrEmpty(message))
                    {
                        electricHelper.ShowMessageToUser(message, false);
                        selection = null;
                    }
                }
            }
            enterPressed = false;

            // SuggestSimilarFeaturesForLastSelectedFeature reads this value to decide whether to
            // walk along the segments or only highlight the next node.
            data.LastSelectionType = selection.SelectionType;
            return selection;
        }

        /// <summary>
        /// The return value means the item was a Device and was handled, not that it was accepted.
        /// Acceptance is a non-null selection with a null message. A device with no structure gives
        /// an error that includes its FID.
        /// </summary>
        private bool IsFeederSelected(IFeatureItem featureItem, out Selection selection, out string errorMessage)
        {
            Device clickedFeeder = featureItem as Device;
            if (clickedFeeder == null)
            {
                selection = null;
                errorMessage = null;
                return false;
            }

            // The structural node is kept because EnsureSegment links consecutive nodes with
            // segments.
            IStructuralNode structuralNode = clickedFeeder.GetStructure();
            if (structuralNode == null)
            {
                errorMessage = string.Format(Autodesk.Map.IM.Modules.ElectricNA.Properties.Resources.FeederNotAssociatedWithStructure, clickedFeeder.FID);
                selection = null;
                return true;
            }

            selection = new FeederSelection(clickedFeeder, structuralNode);
            errorMessage = null;

            return true;
        }

        /// <summary>
        /// Same return convention as IsFeederSelected. Checks run in order: cross section present,
        /// snappoint empty, then owning pole, then owning tower. A snappoint with no pole or tower
        /// is rejected and its FID is reported.
        /// </summary>
        private bool IsSnappointSelected(IFeatureItem featureItem, out Selection selection, out string errorMessage)
        {
            Snappoint selectedSnappoint = featureItem as Snappoint;
            if (selectedSnappoint == null)
            {
                selection = null;
                errorMessage = null;
                return false;
            }

            CrossSection selectedCrossSection = selectedSnappoint.GetCrossSection();

            if (selectedCrossSection == null)
            {
                errorMessage = Autodesk.Map.IM.Modules.ElectricNA.Properties.Resources.SnappointHasNoReferenceToCrossSectionOrigin;
                selection = null;
                return true;
            }

            // A snappoint that is already occupied cannot take a new conductor.
            if (selectedSnappoint.Empty == false)
            {
                errorMessage = Autodesk.Map.IM.Modules.ElectricNA.Properties.Resources.SnappointNotEmpty;
                selection = null;
                return true;
            }

            Pole selectedPole;
            Tower selectedTower;
            // The pole is tested first, so the tower branch is reached only when the cross section
            // has no pole.
            if ((selectedPole = (Pole)selectedCrossSection.GetPole()) != null)
            {
                // The snappoint is accepted when the cross section has no template or the
                // template's ID differs from the pole's ExtendedTemplateFID. A match means the
                // snappoint belongs to the extended cross section and is refused.
                if (selectedCrossSection.Template == null || selectedPole.ExtendedTemplateFID != selectedCrossSection.Template.ID)
                {
                    selection = new SnappointSelection(selectedSnappoint, selectedPole);
                    errorMessage = null;
                    return true;
                }

                errorMessage = Autodesk.Map.IM.Modules.ElectricNA.Properties.Resources.SnappointBelongsToExtendedCrossSection;
                selection = null;
                return true;
                
            }

            if ((selectedTower = (Tower)selectedCrossSection.GetTower()) != null)
            {
                // Same template rule as for poles, applied to the tower.
                if (selectedCrossSection.Template == null || selectedTower.ExtendedTemplateFID != selectedCrossSection.Template.ID)
                {
                    selection = new SnappointSelection(selectedSnappoint, selectedTower);
                    errorMessage = null;
                    return true;
                }

                errorMessage = Autodesk.Map.IM.Modules.ElectricNA.Properties.Resources.SnappointBelongsToExtendedCrossSection;
                selection = null;
                return true;
            }

            errorMessage = string.Format(Autodesk.Map.IM.Modules.ElectricNA.Properties.Resources.SnappointNotAssociatedWithStructure, selectedSnappoint.FID);
            selection = null;
            return true;
        }

        /// <summary>
        /// No conductor is created without a pick, and null tells the base workflow nothing was
        /// made.
        /// </summary>
        protected override IFeatureItem CreateNewFeatureOnDefaultLocation(CreateNewWorkflowData workflowData)
        {
            return null;
        }

        /// <summary>
        /// Starts the conductor in memory as a one-point line string at the feeder's location.
        /// Nothing is inserted here, because ContinueFeatureOnSelection inserts it once a second
        /// point exists. If the selection is not a feeder with geometry, nothing is stored and
        /// CreatedConductor stays as it was.
        /// </summary>
        protected override void CreateNewFeatureOnSelection(CreateNewWorkflowData workflowData, Selection selection)
        {
            using (electricHelper.Map.InitiateDrawBurst(true))
            {
                IConductor conductor = electricHelper.FeatureItemFetcher.CreateNew<IConductor>();

                CreateNewTransmissionWorkflowData transmissionWorkflowData = (CreateNewTransmissionWorkflowData)workflowData;

                FeederSelection selectedPoint = selection as FeederSelection;

                if (selectedPoint != null && selectedPoint.Feeder != null && selectedPoint.Feeder.Geometry != null)
                {
                    Point clickedPosition = selectedPoint.Feeder.Geometry;
                    conductor.Geometry = new LineString();
                    conductor.Geometry.Add(new LinePoint(clickedPosition.X, clickedPosition.Y, clickedPosition.Z));
                    transmissionWorkflowData.CreatedConductor = (Conductor)conductor;
                    // This node is the start point EnsureSegment uses when the next pick is made.
                    transmissionWorkflowData.LastSelectedStructuralNode = selectedPoint.StructuralNode;
                }
            }
        }

        /// <summary>
        /// Extends the conductor started by CreateNewFeatureOnSelection, which must run first
        /// because CreatedConductor is read here. A feeder pick appends its point, saves the
        /// conductor and finishes the loop. A snappoint pick attaches the conductor at the
        /// snappoint and records its position number for the suggestion walk.
        /// </summary>
        protected override void ContinueFeatureOnSelection(CreateNewWorkflowData workflowData, Selection selection)
        {
           using (electricHelper.Map.InitiateDrawBurst(true))
            {
                CreateNewTransmissionWorkflowData transmissionWorkflowData = (CreateNewTransmissionWorkflowData)workflowData;
                IConductor conductor = transmissionWorkflowData.CreatedConductor;

                FeederSelection selectedPoint = selection as FeederSelection;

                if (selectedPoint != null && selectedPoint.Feeder != null && selectedPoint.Feeder.Geometry != null)
                {
                    Point clickedPosition = selectedPoint.Feeder.Geometry;
                    LineString currentGeometry = conductor.Geometry;
                    // Adding the feeder position makes it the last vertex, closing the conductor
                    // at the feeder.
                    currentGeometry.Add(new LinePoint(clickedPosition.X, clickedPosition.Y, clickedPosition.Z));
                    conductor.Geometry = currentGeometry;

                    // Validation uses the feature class tolerance, so a point that lies too close
                    // to the previous one can fail and throw before anything is saved.
                    if (conductor.Geometry.ValidateGeometry(conductor.FeatureClass.Tolerance) == false)
                    {
                        throw new InvalidFeatureGeometryException(conductor.Feature);
                    }

                    // The first save inserts the conductor, and any later save updates the
                    // existing row.
                    if (conductor.IsInDatabase() == false)
                    {
                        conductor.Insert();
                    }
                    else
                    {
                        conductor.Update();
                    }

                    // EnsureSegment must run before LastSelectedStructuralNode is overwritten,
                    // because it builds the segment starting from the previous node.
                    ISegment existingSegment = EnsureSegment(transmissionWorkflowData, selectedPoint.StructuralNode);

                    transmissionWorkflowData.LastSelectedStructuralNode = selectedPoint.StructuralNode;
                    data.TreatedSegments.Add(existingSegment);
                    data.RemainingSegments.Remove(existingSegment);

                    // A feeder ends the conductor, so the flag stops the continue loop.
                    transmissionWorkflowData.TerminateLoopAndFinishFeature = true;
                    if (transmissionWorkflowData.SelectedSegments.Count == 0)
                        transmissionWorkflowData.SelectedSegments = transmissionWorkflowData.TempSelectedSegments;
                }
                else
                {
                    SnappointSelection selectedOtherTypeFeature = selection as SnappointSelection;
                    if (selectedOtherTypeFeature != null && selectedOtherTypeFeature.Snappoint != null && selectedOtherTypeFeature.Snappoint.Geometry != null)
                    {
                        // The pole or tower attaches the conductor at the chosen snappoint, so the
                        // snappoint is no longer empty for later checks.
                        selectedOtherTypeFeature.PoleOrTower.AddConductor(conductor, selectedOtherTypeFeature.Snappoint);

                        ISegment existingSegment = EnsureSegment(transmissionWorkflowData, selectedOtherTypeFeature.StructuralNode);

                        data.TreatedSegments.Add(existingSegment);
                        data.RemainingSegments.Remove(existingSegment);
                        transmissionWorkflowData.LastSelectedStructuralNode = selectedOtherTypeFeature.StructuralNode;
                        // Suggestions later look for snappoints with this same position number on
                        // the following structures.
                        transmissionWorkflowData.LastPositionNumber = selectedOtherTypeFeature.Snappoint.PositionNumber.Value;
                    }
                }

            }
        }

        /// <summary>
        /// Returns the segment linking LastSelectedStructuralNode to the new node. An existing
        /// segment is reused when it connects to both nodes. Otherwise a two-point segment is built
        /// from the two node locations, validated and inserted. Either result is added once to
        /// TempSelectedSegments. Both nodes must be point features, because of the casts, and
        /// LastSelectedStructuralNode must be set.
        /// </summary>
        private ISegment EnsureSegment(CreateNewTransmissionWorkflowData transmissionWorkflowData, IStructuralNode newSelectedStructuralNode)
        {
            using (electricHelper.Map.InitiateDrawBurst(true))
            {

                foreach (ISegment connectedSegment in transmissionWorkflowData.LastSelectedStructuralNode.GetConnectedSegments())
                {
                    // A segment connected to the last node that also lists the new node already
                    // joins them, so no duplicate is created.
                    if (((ILineStringLogicalTopologyFeatureItem)connectedSegment).GetConnectedNodes().Contains(newSelectedStructuralNode))
                    {
                        if (!transmissionWorkflowData.TempSelectedSegments.Contains(connectedSegment))
                        {
                            transmissionWorkflowData.TempSelectedSegments.Add(connectedSegment);
                        }
                        return connectedSegment;
                    }
                }

                ISegment newSegment = Segment.CreateNew(transmissionWorkflowData.Connection);
                LineString segmentGeometry = new LineString();
                Point firstNodeLocation = ((IPointFeatureItem)transmissionWorkflowData.LastSelectedStructuralNode).Geometry;
                Point secondNodeLocation = ((IPointFeatureItem)newSelectedStructuralNode).Geometry;
                segmentGeometry.Add(new LinePoint(firstNodeLocation.X, firstNodeLocation.Y, firstNodeLocation.Z));
                segmentGeometry.Add(new LinePoint(secondNodeLocation.X, secondNodeLocation.Y, secondNodeLocation.Z));
                newSegment.Geometry = segmentGeometry;

                // Two node locations within the class tolerance make invalid geometry, and the
                // exception is thrown before the insert.
                if (segmentGeometry.ValidateGeometry(newSegment.FeatureClass.Tolerance) == false)
                {
                    throw new InvalidFeatureGeometryException(newSegment.Feature);
                }
                newSegment.Insert();

                if (!transmissionWorkflowData.TempSelectedSegments.Contains(newSegment))
                {
                    transmissionWorkflowData.TempSelectedSegments.Add(newSegment);
                }
                return newSegment;
            }
        }

        /// <summary>
        /// Both paths return the same selection, so the result is exactly what the shared prompt
        /// produced.
        /// </summary>
        protected override Selection SelectFeatureToContinue(out bool enterPressed)
        {
            Selection selection = SelectFeature(Resources.SelectSnappointOrFeederToContinueTransmissionConductor, out enterPressed);

            if (selection == null && !enterPressed)
            {
                return selection;
            }

            return selection;
        }

        /// <summary>
        /// Clears the previous suggestions and then takes one of two paths. If the last pick was
        /// not an assigned snappoint, it only highlights and zooms to the node at the far end of
        /// the next segment. Otherwise it walks along the segments from the last structure,
        /// suggesting the free snappoints that share LastPositionNumber. The walk stops at an
        /// occupied snappoint, a non-transmission node or an ambiguous branch, and ambiguous
        /// segments are collected in SegmentsInQuestion.
        /// </summary>
        protected override void SuggestSimilarFeaturesForLastSelectedFeature(CreateNewWorkflowData workflowData)
        {
            using (electricHelper.Map.InitiateDrawBurst(true))
            {
                CreateNewTransmissionWorkflowData transmissionWorkflowData = (CreateNewTransmissionWorkflowData)workflowData;
                transmissionWorkflowData.SuggestedFeatures.Clear();
                transmissionWorkflowData.SegmentsInQuestion.Clear();
                transmissionWorkflowData.VisitedSegments.Clear();

                if (transmissionWorkflowData.LastSelectionType != SelectionType.AssignedSnappoint)
                {
                    ISegment oppositeSegment = null;
                    LineStringFeatureItemCollection<ISegment> lastConnectedSegments = transmissionWorkflowData.LastSelectedStructuralNode.GetConnectedSegments();

                    // With chosen segments, the next segment is the first chosen one touching the
                    // last node. Without them, it is used only when the node has exactly one
                    // segment, because several would be ambiguous.
                    if (workflowData.SelectedSegments.Count > 0)
                    {
                        foreach (ISegment segment in lastConnectedSegments)
                        {
                            if (workflowData.SelectedSegments.Contains(segment))
                            {
                                oppositeSegment = segment;
                                break;
                            }
                        }
                    }
                    else if (lastConnectedSegments.Count == 1)
                    {
                        oppositeSegment = lastConnectedSegments[0];
                    }

                    if (oppositeSegment != null)
                    {
                        foreach (IPointLogicalTopologyFeatureItem node in oppositeSegment.GetConnectedNodes())
                        {
                            StructuralNode otherNode = node as StructuralNode;
                            // The segment's other end is the node that is not the last selected
                            // structure. Only a StructuralNode is highlighted.
                            if (otherNode != null && !transmissionWorkflowData.LastSelectedStructuralNode.Equals(otherNode))
                            {
                                electricHelper.HighlightFeatures(new IGeometryFeatureItem[] { otherNode });
                                electricHelper.ZoomToFeatures(new IGeometryFeatureItem[] { otherNode });
                                break;
                            }
                        }
                    }
                    return;
                }

                //Otherwise, continue search for path of selected segments

                long lastPositionNumber = transmissionWorkflowData.LastPositionNumber;
                // Segments still to walk. The loop below stops as soon as any segment is marked as
                // in question.
                Queue<ISegment> todo = new Queue<ISegment>();

                //Ensure that Treated Segments are in the right order
                transmissionWorkflowData.TreatedSegments.Sort();

                // In forward mode the queue already holds every segment to walk. In backward mode
                // each walked segment adds its single follow-on neighbour to the queue.
                bool backwards = false;

                //Checking the last segment selected by the user
                if (transmissionWorkflowData.RemainingSegments.Count > 0)
                {
                    //The task is to create conductors along some existing segments
                    //Therefore, these segments must remain in workflowData.TempSelectedSegments, so the user can manually choose if they are changing them
                    backwards = false;
                    // The first remaining segment decides the direction. For example, with
                    // remaining segments S3, S4, S5, they are queued S3, S4, S5 if S3 is
                    // consecutive to the treated segments, and S5, S4, S3 otherwise.
                    ISegment lastSelectedSegment = workflowData.RemainingSegments[0];

                    if (workflowData.TreatedSegments.IsConsecutive(lastSelectedSegment))
                    {
                        for (int i = 0; i < transmissionWorkflowData.RemainingSegments.Count; i++)
                        {
                            todo.Enqueue(transmissionWorkflowData.RemainingSegments[i]);
                        }
                    }
                    else
                    {
                        for (int i = transmissionWorkflowData.RemainingSegments.Count - 1; i >= 0; i--)
                        {
                            todo.Enqueue(transmissionWorkflowData.RemainingSegments[i]);
                        }
                    }
                }
                else if (transmissionWorkflowData.SelectedSegments.Count == 0 && transmissionWorkflowData.TreatedSegments.Count > 0)
                {
                    //The task is to search for segments connected to the last selected segments, which are not selected yet
                    backwards = true;
                    foreach (ISegment treatedSegment in transmissionWorkflowData.TreatedSegments)
                    {
                        transmissionWorkflowData.VisitedSegments.Add(treatedSegment);
                    }
                    ISegment segment = transmissionWorkflowData.TreatedSegments[transmissionWorkflowData.TreatedSegments.Count - 1];

                    // Only unvisited neighbours of the last treated segment that are consecutive
                    // to the treated chain are kept. More than one is ambiguous, exactly one is
                    // queued, and none makes the first treated segment the base instead.
                    LineStringFeatureItemCollection<ISegment> connectedSegments = segment.GetConnectedSegments(transmissionWorkflowData.VisitedSegments);
                    for (int i = connectedSegments.Count - 1; i >= 0; i--)
                    {
                        ISegment boolSegmento = connectedSegments[i];
                        if (!transmissionWorkflowData.TreatedSegments.IsConsecutive(boolSegmento))
                            connectedSegments.Remove(boolSegmento);
                    }

                    if (connectedSegments.Count > 1)
                    {
                        transmissionWorkflowData.SegmentsInQuestion.AddRange(connectedSegments);
                    }
                    else if (connectedSegments.Count == 1)
                    {
                        if (!todo.Contains(connectedSegments[0])) todo.Enqueue(connectedSegments[0]);
                    }
                    else if (transmissionWorkflowData.TreatedSegments.Count > 1)
                    {
                        //If this is the last segment, pick the first segment as base segment
                        segment = transmissionWorkflowData.TreatedSegments[0];

                        connectedSegments = segment.GetConnectedSegments(transmissionWorkflowData.VisitedSegments);
                        for (int i = connectedSegments.Count - 1; i >= 0; i--)
                        {
                            ISegment boolSegmento = connectedSegments[i];
                            if (!transmissionWorkflowData.TreatedSegments.IsConsecutive(boolSegmento))
                                connectedSegments.Remove(boolSegmento);
                        }
                        if (connectedSegments.Count > 1)
                        {
                            transmissionWorkflowData.SegmentsInQuestion.AddRange(connectedSegments);
                        }
                        else if (connectedSegments.Count == 1 && transmissionWorkflowData.TreatedSegments.IsConsecutive(connectedSegments[0]) && !todo.Contains(connectedSegments[0]))
                        {
                            todo.Enqueue(connectedSegments[0]);
                        }
                    }
                }

                IStructuralNode topLastNode = transmissionWorkflowData.LastSelectedStructuralNode;
                TransmissionFeatureItem topStructure = null;

                // Each segment's node other than the current one becomes the next structure. More
                // than one other node marks the segment as in question and stops. Zero other nodes
                // marks it too, and the loop condition then ends the walk after this pass.
                while (todo.Count > 0 && transmissionWorkflowData.SegmentsInQuestion.Count == 0)
                {
                    ISegment segment = todo.Dequeue();
                    if (transmissionWorkflowData.VisitedSegments.Contains(segment)) continue;

                    GeometryFeatureItemCollection<IPointLogicalTopologyFeatureItem> connectedNodes = segment.GetConnectedNodes();
                    // Removing the current node leaves only the far end or ends of the segment.
                    connectedNodes.Remove(topLastNode);

                    if (connectedNodes.Count > 1)
                    {
                        transmissionWorkflowData.SegmentsInQuestion.Add(segment);
                        break;
                    }

                    if (connectedNodes.Count == 0)
                    {
                        transmissionWorkflowData.SegmentsInQuestion.Add(segment);
                    }

                    if (connectedNodes.Count > 0)
                    {
                        // A node that is not a TransmissionFeatureItem, such as a feeder, yields
                        // null and stops the walk below.
                        topStructure = connectedNodes[0] as TransmissionFeatureItem;
                    }

                    if (topStructure == null) break;

                    topLastNode = topStructure;

                    CrossSection crossSection = topStructure.GetCrossSection();
                    // A missing snappoint at this position gives no suggestion here, but in
                    // backward mode the walk still goes on.
                    Snappoint snappoint = crossSection.GetSnappoint(lastPositionNumber);

                    if (snappoint != null)
                    {
                        // An occupied snappoint means a conductor already runs there, so
                        // suggestions stop at the structure before it.
                        if (!snappoint.IsEmpty()) break;
                        transmissionWorkflowData.SuggestedFeatures.Add(new SnappointSuggestion(topStructure, snappoint));
                        transmissionWorkflowData.VisitedSegments.Add(segment);
                    }

                    if (backwards)
                    {
                        // Visited is sorted before the consecutive check so that only neighbours
                        // continuing the chain remain. Two or more are ambiguous, and one is
                        // queued for the next pass.
                        LineStringFeatureItemCollection<ISegment> segmentsConnected = segment.GetConnectedSegments(workflowData.VisitedSegments);
                        workflowData.VisitedSegments.Sort();
                        //Filter List to get only down-going segments
                        for (int i = segmentsConnected.Count - 1; i >= 0; i--)
                        {
                            ISegment boolSegmento = segmentsConnected[i];
                            if (!workflowData.VisitedSegments.IsConsecutive(boolSegmento))
                            {
                                segmentsConnected.Remove(boolSegmento);
                            }
                        }

                        if (segmentsConnected.Count > 1)
                        {
                            workflowData.SegmentsInQuestion.AddRange(segmentsConnected);
                        }
                        else if (segmentsConnected.Count == 1)
                        {
                            todo.Enqueue(segmentsConnected[0]);
                        }
                    }
                    continue;
                }

                // Suggested features and questioned segments are all highlighted. The view then
                // zooms through the suggestions one by one with a pause, and then to the region
                // covering them and the questioned segments. Zooming happens only when there is at
                // least one suggestion.
                List<IGeometryFeatureItem> featuresToCompute = new List<IGeometryFeatureItem>(workflowData.SuggestedFeatures.Count);
                List<IGeometryFeatureItem> featuresToZoom = new List<IGeometryFeatureItem>(workflowData.SuggestedFeatures.Count);
                foreach (Suggestion selection in workflowData.SuggestedFeatures)
                {
                    featuresToCompute.AddRange(selection.GetHighlightFeatures());
                    featuresToZoom.AddRange(selection.GetHighlightFeatures());
                }

                foreach (ISegment segment in workflowData.SegmentsInQuestion)
                {
                    featuresToCompute.Add(segment);
                }

                electricHelper.HighlightFeatures(featuresToCompute);

                if (featuresToZoom.Count > 0)
                {
                    electricHelper.ZoomToFeaturesProgressively(featuresToZoom, electricHelper.PauseBetweenSnappingPoints);

                    foreach (ISegment segment in workflowData.SegmentsInQuestion)
                    {
                        featuresToZoom.Add(segment);
                    }

                    //Add all snapping points together as region to zoom to
                    electricHelper.ZoomToFeatures(featuresToZoom);
                }
            }
        }

        /// <summary>
        /// Attaches the conductor to every suggested snappoint up to the clicked pole or tower.
        /// Nothing happens when there are no suggestions.
        /// </summary>
        protected override void ConfirmSuggestedFeatures(CreateNewWorkflowData workflowData, Selection selectionOrNull)
        {
            CreateNewTransmissionWorkflowData transmissionWorkflowData = (CreateNewTransmissionWorkflowData)workflowData;

            if (transmissionWorkflowData.SuggestedFeatures.Count == 0) return;

            using (electricHelper.Map.InitiateDrawBurst(true))
            {
                IConductor conductor = transmissionWorkflowData.CreatedConductor;

                SnappointSelection selectedSnappoint = selectionOrNull as SnappointSelection;
                TransmissionFeatureItem clickedPoleOrTower = null;
                if (selectedSnappoint != null)
                {
                    clickedPoleOrTower = selectedSnappoint.PoleOrTower;
                }

                transmissionWorkflowData.TreatedSegments.Sort();

                // All suggestions are treated as SnappointSuggestion. The first one decides the
                // order: if any of its segments is consecutive to the treated chain, the
                // suggestions are applied first to last, otherwise last to first.
                SnappointSuggestion selection = data.SuggestedFeatures[0] as SnappointSuggestion;

                bool firstSuggestionIsConsecutive = false;
                foreach (ISegment segment in selection.PoleOrTower.GetConnectedSegments())
                {
                    if (data.TreatedSegments.IsConsecutive(segment))
                    {
                        firstSuggestionIsConsecutive = true;
                    }
                }

                if (firstSuggestionIsConsecutive)
                {
                    for (int i = 0; i < data.SuggestedFeatures.Count; i++)
                    {
                        selection = data.SuggestedFeatures[i] as SnappointSuggestion;
                        TransmissionFeatureItem suggestedPoleOrTower = selection.PoleOrTower;

                        //Ignore Clicked Pole
                        if (clickedPoleOrTower != null && clickedPoleOrTower.FID == suggestedPoleOrTower.FID) return;

                        // The segment is ensured before LastSelectedStructuralNode moves on, so it
                        // links the previous structure to this one.
                        ISegment existingSegment = EnsureSegment(transmissionWorkflowData, suggestedPoleOrTower);

                        suggestedPoleOrTower.AddConductor(conductor, selection.Snappoint);
                        transmissionWorkflowData.LastSelectedStructuralNode = suggestedPoleOrTower;

                        data.TreatedSegments.Add(existingSegment);
                        data.RemainingSegments.Remove(existingSegment);
                    }
                }
                else
                {
                    // Reverse order, used when the first suggestion does not join the treated
                    // chain, so the walk starts from the suggestion nearest it.
                    for (int i = data.SuggestedFeatures.Count - 1; i >= 0; i--)
                    {

                        selection = data.SuggestedFeatures[i] as SnappointSuggestion;
                        TransmissionFeatureItem suggestedPoleOrTower = selection.PoleOrTower;


                        //Ignore Clicked Pole
                        if (clickedPoleOrTower != null && clickedPoleOrTower.FID == suggestedPoleOrTower.FID) return;

                        ISegment existingSegment = EnsureSegment(transmissionWorkflowData, suggestedPoleOrTower);

                        suggestedPoleOrTower.AddConductor(conductor, selection.Snappoint);
                        transmissionWorkflowData.LastSelectedStructuralNode = suggestedPoleOrTower;

                        data.TreatedSegments.Add(existingSegment);
                        data.RemainingSegments.Remove(existingSegment);
                    }
                }
            }
        }

        /// <summary>
        /// A conductor can only be continued by picking a feeder or snappoint, so continuing
        /// without a pick does nothing.
        /// </summary>
        protected override void ContinueFeatureOnDefaultLocation(CreateNewWorkflowData workflowData)
        {
            //Do nothing here
        }
    }
}
