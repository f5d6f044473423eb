using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Map.PromptResults;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Modules.Electric.Common.API;
using Autodesk.Map.IM.Modules.Electric.Common.Properties;
using System;
using System.Collections.Generic;


namespace Autodesk.Map.IM.Modules.Electric.Common
{
    /// <summary>
    /// Base class of the underground's create workflows:
    ///  - <see href="CreateNewSegment"/>
    ///  - <see href="CreateNewSpanEquipment"/>
    ///  - <see href="CreateNewStructure"/>
    /// </summary>
    internal abstract class CreateNewUndergroundWorkflow : CreateNewWorkflow
    {
        /// <summary>
        /// Constructor. It initializes the workflow with the given data.
        /// </summary>
        /// <param name="data">An object with the required parameters to initialize the workflow.</param>
        protected CreateNewUndergroundWorkflow(CreateNewWorkflowData data)
            : base(data)
        {
        }

        /// <summary>
        /// Prompts the user to select a feature on the map.
        /// </summary>
        /// <param name="prompt">The prompt message.</param>
        /// <param name="enterPressed">Indicates if the user pressed enter, which means that the
        /// workflow should finish.</param>
        /// <returns>A <see href="Selection"/> instance containing the selection type and the
        /// selected duct and/or its segment.</returns>
        protected Selection SelectFeature(string prompt, out bool enterPressed)
        {
            // Each feature class is looked up by its table name. The list built here limits what
            // the map prompt accepts.
            TBConnection conn = data.Connection;
            FeatureClass snappointFeatureClass = conn.FeatureClasses.Get( "EL_SNAPPOINT" );
            FeatureClass ductFeatureClass = conn.FeatureClasses.Get("EL_CS_DUCT");
            FeatureClass csOriginFeatureClass = conn.FeatureClasses.Get( "EL_CS_ORIGIN" );
            FeatureClass decorationFeatureClass = conn.FeatureClasses.Get( "EL_CS_DECORATION" );
            FeatureClass segmentFeatureClass = conn.FeatureClasses.Get( "EL_SEGMENT" );
            List<FeatureClass> validFeatureClasses = new List<FeatureClass>()
                { snappointFeatureClass, ductFeatureClass, csOriginFeatureClass, decorationFeatureClass, segmentFeatureClass };

            // In ECAD, ducts are only "standalone" (i.e never mapped to segments) in the designer. In that case, their geometries
            // shouldn't be selectable for workflows other than designer, so before this logic, ducts were never present in data.FeatureClasses( FeatureType.UndergroundDuct).
            FeatureClass undergroundDuctFeatureClass= conn.FeatureClasses.Get( "EL_DUCT" );
            // EL_DUCT is only selectable when it has geometry, not when it is an attribute-only
            // table.
            if( !undergroundDuctFeatureClass.IsAttributeTable)
                validFeatureClasses.Add( undergroundDuctFeatureClass );

            Selection result = null;
            // The prompt repeats until a pick passes all checks. Each rejection shows a message,
            // clears result and asks again.
            while( result == null )
            {
                MapPromptFeatureResult res = electricHelper.SelectFeatureFromMap( validFeatureClasses, null, prompt );
                // No feature means the prompt was ended. enterPressed tells Enter apart from other
                // statuses such as cancel, and null is returned in both cases.
                if( res.Feature == null)
                {
                    enterPressed = res.Status == MapPromptStatus.None;
                    return null;
                }

                IFeatureItem item = res.Feature.GetFeatureItem(electricHelper.FeatureItemFetcher);
                ISegment selectedSegment;
                IDuct selectedDuct;


                string errorMessage;

                // Segment-type picks are tried before duct-type picks. A snappoint tied to a duct
                // or cross-section duct is rejected by IsSelectionOnSegment without an error, so
                // it falls through to IsSelectionOnDuct.
                if ( IsSelectionOnSegment(item, out result, out selectedSegment, out errorMessage) )
                {
                    if (!string.IsNullOrEmpty(errorMessage))
                    {
                        electricHelper.ShowMessageToUser( errorMessage, false);
                        result = null;
                        continue;
                    }

                    // Sorting the treated segments first is needed for the IsConsecutive checks
                    // below.
                    data.TreatedSegments.Sort();

                    // When segments were preselected, only those can be picked.
                    if (data.RemainingSegments.Count > 0 && !data.RemainingSegments.Contains(selectedSegment))
                    {
                        electricHelper.ShowMessageToUser( Resources.ErrorMessage_SelectedSegmentNotPreselected, false );
                        result = null;
                        continue;
                    }

                    // A segment is accepted if it continues the treated run, or if the last
                    // suggestion pass put it in question or visited it.
                    if (!data.TreatedSegments.IsConsecutive(selectedSegment) &&
                        !data.SegmentsInQuestion.Contains(selectedSegment) &&
                        !data.VisitedSegments.Contains(selectedSegment))
                    {
                        electricHelper.ShowMessageToUser(Resources.ErrorMessage_SegmentsAreNotConsecutive, false );
                        result = null;
                        continue;
                    }

                }
                else if ( IsSelectionOnDuct( item, out result, out selectedDuct, out errorMessage) )
                {
                    if (!string.IsNullOrEmpty(errorMessage))
                    {
                        electricHelper.ShowMessageToUser(errorMessage, false);
                        result = null;
                        continue;
                    }

                    // CanCreateFeatureInDuct shows its own message, so none is shown here.
                    if (!CanCreateFeatureInDuct(selectedDuct))
                    {
                        result = null;
                        continue;
                    }

                    data.TreatedSegments.Sort();

                    selectedSegment = ((DuctSelection)result).Segment;

                    // A duct on a segment in question is accepted at once, skipping both the
                    // consecutiveness check and the same-segment check.
                    if (data.SegmentsInQuestion.Contains(selectedSegment))
                        break;

                    // Consecutiveness is tested on the duct, not the segment, because a duct can
                    // span several segments.
                    if (!data.TreatedSegments.IsConsecutive(selectedDuct) &&
                        !data.VisitedSegments.Contains(selectedSegment))
                    {
                        electricHelper.ShowMessageToUser(Resources.ErrorMessage_SegmentsAreNotConsecutive, false);
                        result = null;
                        continue;
                    }
                    else if (data.TreatedSegments.Contains(selectedSegment))
                    {
                        electricHelper.ShowMessageToUser(Resources.CantAddFeatureToSameSegment, false);
                        result = null;
                        continue;
                    }
                }
            }

            enterPressed = false;
            // The selection type of the accepted pick decides how the next suggestion pass chooses
            // position numbers.
            data.LastSelectionType = result.SelectionType;
            return result;
        }

        /// <summary>
        /// Check if the user selected duct is valid.
        /// </summary>
        /// <param name="featureItem">The selected duct.</param>
        /// <param name="selection">The selection result from selecting the given duct.
        /// Only set when this method returns true.</param>
        /// <param name="selectedDuct">The selected duct.
        /// Only set when this method returns true.</param>
        /// <param name="errorMessage">The error message to be displayed to the user, or
        /// null when there is no error message. Only set when this method returns true.</param>
        /// <returns>True if the given feature item represents the user selected duct, false
        /// otherwise.</returns>
        private bool IsSelectionOnDuct(IFeatureItem featureItem, out Selection selection, out IDuct selectedDuct,
            out string errorMessage)
        {
            if (featureItem is IDuct)
            {
                selectedDuct = (IDuct)featureItem;

                // A duct with no segments is standalone and cannot be used. The first segment
                // becomes the selection's segment.
                var segments = selectedDuct.GetSegments(true, false);
                if (segments.Count == 0)
                {
                    selectedDuct = null;
                    selection = null;
                    errorMessage = Resources.ErrorMessageStandaloneDuctIsNotSupported;
                    return false;
                }

                selection = new DuctSelection(segments[0], selectedDuct);

                errorMessage = null;
                return true;
            }

            if (featureItem is CrossSectionDuct)
            {
                CrossSectionDuct selectedCrossSectionDuct = (CrossSectionDuct)featureItem;

                if ( !selectedCrossSectionDuct.CrossSectionFID.HasValue)
                {
                    errorMessage = String.Format(Resources.ErrorMessage_AttributeShouldHaveValue,
                        (selectedCrossSectionDuct as FeatureItem).FeatureClass.Caption,
                        (selectedCrossSectionDuct as FeatureItem).FID,
                        (selectedCrossSectionDuct as FeatureItem).Feature.Attributes.Get("FID_CS_ORIGIN").Caption);
                    selection = null;
                    selectedDuct = null;
                    return false;
                }

                CrossSection crossSection = selectedCrossSectionDuct.GetCrossSection();

                if ( !crossSection.SegmentFID.HasValue)
                {
                    errorMessage = String.Format(Resources.ErrorMessage_AttributeShouldHaveValue,
                        (crossSection as FeatureItem).FeatureClass.Caption,
                        (crossSection as FeatureItem).FID,
                        (crossSection as FeatureItem).Feature.Attributes.Get("FID_SEGMENT").Caption);
                    selection = null;
                    selectedDuct = null;
                    return false;
                }
                   

                ISegment segment = crossSection.GetSegment();

                 selectedDuct = selectedCrossSectionDuct.GetDuct();
                 selection = new DuctSelection(segment, selectedDuct);

                errorMessage = null;
                return true;
            }

            if (featureItem is Snappoint)
            {
                Snappoint selectedSnappoint = (Snappoint)featureItem;

                if ( !selectedSnappoint.CrossSectionFID.HasValue)
                {
                    errorMessage = String.Format(Resources.ErrorMessage_AttributeShouldHaveValue,
                        ( selectedSnappoint as FeatureItem).FeatureClass.Caption, 
                        ( selectedSnappoint as FeatureItem).FID,
                        ( selectedSnappoint as FeatureItem).Feature.Attributes.Get("FID_CS_ORIGIN").Caption);
                    selection = null;
                    selectedDuct = null;
                    return false;
                }

                CrossSection crossSection = selectedSnappoint.GetCrossSection();

                if ( !crossSection.SegmentFID.HasValue)
                {
                    errorMessage = String.Format(Resources.ErrorMessage_AttributeShouldHaveValue, crossSection.FeatureClass.Caption,
                        crossSection.FID, (crossSection as FeatureItem).Feature.Attributes.Get("FID_SEGMENT").Caption);
                    selection = null;
                    selectedDuct = null;
                    return false;
                }
                    

                ISegment segment = crossSection.GetSegment();

                // A snappoint with cross-section ducts uses the duct of the first one. Otherwise
                // it uses the duct its CrossSectionDuctFID points to. A snappoint with neither is
                // not a duct pick.
                FeatureItemCollection<CrossSectionDuct> cds = selectedSnappoint.GetCrossSectionDucts();
                if (cds.Count > 0)
                {
                    //The Snappoint is not actually connected to a Duct, but it is connected to a SnappointDuct:
                    //the SnappointDuct will be the suggestion.
                    CrossSectionDuct cd = cds[0];
                    selectedDuct = cd.GetDuct();
                    selection = new DuctSelection(segment, selectedDuct);

                    errorMessage = null;
                    return true;
                }
                else if (selectedSnappoint.CrossSectionDuctFID.HasValue)
                {
                    //The selection point is connected to the snappoint duct.
                    CrossSectionDuct cd = selectedSnappoint.GetCrossSectionDuct();
                    selectedDuct = cd.GetDuct();
                    selection = new DuctSelection(segment, selectedDuct);

                    errorMessage = null;
                    return true;
                }

                selection = null;
                selectedDuct = null;
                errorMessage = null;
                return false;
            }

            selection = null;
            selectedDuct = null;
            errorMessage = null;
            return false;
        }

        /// <summary>
        /// Check if the user selected segment is valid.
        /// </summary>
        /// <param name="featureItem">The selected segment.</param>
        /// <param name="selection">The selection result from selecting the given segment.
        /// Only set when this method returns true.</param>
        /// <param name="selectedSegment">The selected segment.
        /// Only set when this method returns true.</param>
        /// <param name="errorMessage">The error message to be displayed to the user, or
        /// null when there is no error message. Only set when this method returns true.</param>
        /// <returns>True if the given feature item represents the user selected segment, false
        /// otherwise.</returns>
        private bool IsSelectionOnSegment(IFeatureItem featureItem, out Selection selection, out ISegment selectedSegment,
            out string errorMessage)
        {
            if (featureItem is ISegment)
            {
                selectedSegment = (ISegment)featureItem;

                LogicalCrossSection logicalCrossSection = selectedSegment.LogicalCrossSection;

                if (logicalCrossSection == null)
                {
                    errorMessage = string.Format(Resources.ErrorMessage_NoTemplateAssigned, selectedSegment.FID);
                    selection = null;
                    selectedSegment = null;
                    return true;
                }

                // The first unassigned position number is used. Example: free positions {3, 5}
                // give 3.
                long[] positionNumbers = logicalCrossSection.GetUnassignedPositionNumbers(true);

                if (positionNumbers.Length == 0)
                {
                    errorMessage = String.Format(Resources.ErrorMessage_NoUnassignedSnappointsAvailableInSegment, selectedSegment.FID);
                    selection = null;
                    selectedSegment = null;
                    return true;
                }

                long newPositionNumber = positionNumbers[0];

                selection = new SnappointSelection(selectedSegment, newPositionNumber, SelectionType.UnassignedSnappoint);
                errorMessage = null;
                return true;
            }
            
            if (featureItem is Snappoint)
            {
                Snappoint selectedSnappoint = (Snappoint)featureItem;

                //The SnappointDuct is already assigned to a duct, so it can't used as a suggestion.
                FeatureItemCollection<CrossSectionDuct> cds = selectedSnappoint.GetCrossSectionDucts();
                // A snappoint linked to a cross-section duct is left to IsSelectionOnDuct. It
                // returns false and shows no error.
                if (cds.Count > 0)
                {
                    //The Snappoint is not actually connected to a Duct, but it is connected to a SnappointDuct:
                    //the SnappointDuct will be the suggestion.
                    selection = null;
                    selectedSegment = null;
                    errorMessage = null;
                    return false;
                }
                else if (selectedSnappoint.CrossSectionDuctFID.HasValue)
                {
                    //The selection point is connected to the snappoint duct, so it is not usable.
                    selection = null;
                    selectedSegment = null;
                    errorMessage = null;
                    return false;
                }

                if ( !selectedSnappoint.CrossSectionFID.HasValue)
                {
                    errorMessage = String.Format(Resources.ErrorMessage_AttributeShouldHaveValue,
                        ( selectedSnappoint as FeatureItem).FeatureClass.Caption, 
                        ( selectedSnappoint as FeatureItem).FID,
                        ( selectedSnappoint as FeatureItem).Feature.Attributes.Get("FID_CS_ORIGIN").Caption);
                    selection = null;
                    selectedSegment = null;
                    return true;
                }

                CrossSection crossSection = selectedSnappoint.GetCrossSection();
                if (crossSection == null)
                {
                    errorMessage = string.Format(Resources.ErrorMessage_CantFind01ParentFeature23,( selectedSnappoint as FeatureItem).FeatureClass.Caption, ( selectedSnappoint as FeatureItem).FID, ( selectedSnappoint as FeatureItem).Connection.FeatureClasses.Get("EL_CS_ORIGIN").Caption, selectedSnappoint.CrossSectionFID.Value);
                    selection = null;
                    selectedSegment = null;
                    return true;
                }

                if ( !crossSection.SegmentFID.HasValue)
                {
                    errorMessage = String.Format(Resources.ErrorMessage_AttributeShouldHaveValue,
                        (crossSection as FeatureItem).FeatureClass.Caption,
                        (crossSection as FeatureItem).FID,
                        (crossSection as FeatureItem).Feature.Attributes.Get("FID_SEGMENT").Caption);
                    selection = null;
                    selectedSegment = null;
                    return true;
                }

               selectedSegment = crossSection.GetSegment();

                // An occupied snappoint is refused before its IS_ASSIGNED and POSITION_NUMBER
                // values are checked.
                if ( !selectedSnappoint.IsEmpty())
                {
                    errorMessage = Resources.ErrorMessage_SnappointAlreadyOccupied;
                    selection = null;
                    selectedSegment = null;
                    return true;
                }

                if ( !selectedSnappoint.IsAssigned.HasValue)
                {
                    errorMessage = String.Format(Resources.ErrorMessage_AttributeShouldHaveValue,
                        ( selectedSnappoint as FeatureItem).FeatureClass.Caption, 
                        ( selectedSnappoint as FeatureItem).FID,
                        ( selectedSnappoint as FeatureItem).Feature.Attributes.Get("IS_ASSIGNED").Caption);
                    selection = null;
                    selectedSegment = null;
                    return true;
                }

                if ( !selectedSnappoint.PositionNumber.HasValue)
                {
                    errorMessage = String.Format(Resources.ErrorMessage_AttributeShouldHaveValue,
                        ( selectedSnappoint as FeatureItem).FeatureClass.Caption, 
                        ( selectedSnappoint as FeatureItem).FID,
                        ( selectedSnappoint as FeatureItem).Feature.Attributes.Get("POSITION_NUMBER").Caption);
                    selection = null;
                    selectedSegment = null;
                    return true;
                }

                // The snappoint keeps its own position number. Only the selection type shows
                // whether it was assigned.
                if (selectedSnappoint.IsAssigned.Value)
                {
                    selection = new SnappointSelection(selectedSegment, selectedSnappoint.PositionNumber.Value, SelectionType.AssignedSnappoint);
                }
                else
                {
                    selection = new SnappointSelection(selectedSegment, selectedSnappoint.PositionNumber.Value, SelectionType.UnassignedSnappoint);
                }

                errorMessage = null;
                return true;
            }

            if (featureItem is CrossSection)
            {
                CrossSection selectedCrossSection = (CrossSection)featureItem;

                if ( !selectedCrossSection.SegmentFID.HasValue)
                {
                    errorMessage = String.Format(Resources.ErrorMessage_AttributeShouldHaveValue,
                        ( selectedCrossSection as FeatureItem).FeatureClass.Caption, 
                        ( selectedCrossSection as FeatureItem).FID,
                        ( selectedCrossSection as FeatureItem).Feature.Attributes.Get("FID_SEGMENT").Caption);
                    selection = null;
                    selectedSegment = null;
                    return true;
                }

                selectedSegment = selectedCrossSection.GetSegment();

                LogicalCrossSection logicalCrossSection = selectedSegment.LogicalCrossSection;
                if (logicalCrossSection == null)
                {
                    errorMessage = string.Format(Resources.ErrorMessage_NoTemplateAssigned, selectedSegment.FID);
                    selection = null;
                    selectedSegment = null;
                    return true;
                }

                long[] positionNumbers = logicalCrossSection.GetUnassignedPositionNumbers(true);

                if (positionNumbers.Length == 0)
                {
                    errorMessage = String.Format(Resources.ErrorMessage_NoUnassignedSnappointsAvailableInSegment, selectedSegment.FID);
                    selection = null;
                    selectedSegment = null;
                    return true;
                }

                long newPositionNumber = positionNumbers[0];

                selection = new SnappointSelection(selectedSegment, newPositionNumber, SelectionType.UnassignedSnappoint);
                errorMessage = null;
                return true;
            }

            if (featureItem is CrossSectionDecoration)
            {
                CrossSectionDecoration selectedCrossSectionDecoration = (CrossSectionDecoration) featureItem;

                if (! selectedCrossSectionDecoration.CrossSectionFID.HasValue)
                {
                    errorMessage = String.Format(Resources.ErrorMessage_AttributeShouldHaveValue,
                        (selectedCrossSectionDecoration as FeatureItem).FeatureClass.Caption,
                        (selectedCrossSectionDecoration as FeatureItem).FID,
                        (selectedCrossSectionDecoration as FeatureItem).Feature.Attributes.Get("FID_CS_ORIGIN").Caption);
                    selection = null;
                    selectedSegment = null;
                    return true;
                }

                // The cross-section is loaded by FID here. The other branches use a navigation
                // method for this.
                CrossSection crossSection = CrossSection.Get(data.Connection, selectedCrossSectionDecoration.CrossSectionFID.Value);
                if ( !crossSection.SegmentFID.HasValue)
                {
                    errorMessage = String.Format(Resources.ErrorMessage_AttributeShouldHaveValue,
                        (crossSection as FeatureItem).FeatureClass.Caption,
                        (crossSection as FeatureItem).FID,
                        (crossSection as FeatureItem).Feature.Attributes.Get("FID_SEGMENT").Caption);
                    selection = null;
                    selectedSegment = null;
                    return true;
                }

                selectedSegment = crossSection.GetSegment();

                LogicalCrossSection logicalCrossSection = selectedSegment.LogicalCrossSection;
                if (logicalCrossSection == null)
                {
                    errorMessage = string.Format(Resources.ErrorMessage_NoTemplateAssigned, selectedSegment.FID);
                    selection = null;
                    selectedSegment = null;
                    return true;
                }

                long[] positionNumbers = logicalCrossSection.GetUnassignedPositionNumbers(true);

                if (positionNumbers.Length == 0)
                {
                    errorMessage = String.Format(Resources.ErrorMessage_NoUnassignedSnappointsAvailableInSegment, selectedSegment.FID);
                    selection = null;
                    selectedSegment = null;
                    return true;
                }

                long newPositionNumber = positionNumbers[0];

                selection = new SnappointSelection(selectedSegment, newPositionNumber, SelectionType.UnassignedSnappoint);
                errorMessage = null;
                return true;
            }

            selectedSegment = null;
            selection = null;
            errorMessage = null;
            return false;
        }

        /// <summary>
        /// Checks if the given duct has an associated template, and there are snappoints
        /// left to be used in it.
        /// </summary>
        /// <param name="duct">The duct to check for template and unassigned snappoints.</param>
        /// <returns>True if the duct has an associated template and there are unassigned
        /// snappoints on it, false otherwise.</returns>
        protected bool CanCreateFeatureInDuct(IDuct duct)
        {
            // A duct with no template cannot hold features. The user is told which FID_TEMPLATE
            // value is missing.
            if (duct.Template == null)
            {
                string errorMessage = String.Format(Resources.ErrorMessage_AttributeShouldHaveValue, duct.FeatureClass.Caption,
                    duct.FID, duct.Feature.Attributes.Get("FID_TEMPLATE").Caption);
                electricHelper.ShowMessageToUser(errorMessage, false);
                return false;
            }

            // At least one unassigned snappoint must remain in the duct for a feature to be
            // created in it.
            if (duct.GetUnassignedSnappoint(true).Length == 0)
            {
                string errorMessage = String.Format(Resources.ErrorMessage_NoUnassignedSnappointsAvailableInDuct, duct.FID);
                electricHelper.ShowMessageToUser(errorMessage, false);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Suggests features that the user may select on the map. This method should be called when
        /// the user selects a feature on the map. It clears the
        /// <see cref="CreateNewWorkflowData.SuggestedFeatures"/> and
        /// <see cref="CreateNewWorkflowData.SegmentsInQuestion"/> collections,
        /// calculates where the next provided position number should be
        /// in relation to previously selected snappoints (i.e positive position
        /// numbers values after negative, and vice-versa, on the same cross-section), then
        /// suggests all lineage of features from the <see cref="CreateNewWorkflowData.LastSelectedFeature"/>.
        /// </summary>
        /// <param name="workflowData">The data to be used, merged, and possibly updated produced from
        /// this method.</param>
        protected override void SuggestSimilarFeaturesForLastSelectedFeature(CreateNewWorkflowData workflowData)
        {
            // The position number is carried and possibly reversed from segment to segment during
            // the walk. It starts from the last pick.
            long positionNumber = workflowData.LastPositionNumber;

            // Starts with the next segment to be treated (after the user chooses).
            workflowData.SuggestedFeatures.Clear();
            workflowData.SegmentsInQuestion.Clear();
            workflowData.VisitedSegments.Clear();
            Queue<ISegment> segmentQueue = new Queue<ISegment>();

            workflowData.TreatedSegments.Sort();
            bool lastSegmentSelected = false;

            // Preselected RemainingSegments take priority. They are queued in list order when the
            // first one follows the treated segments, otherwise in reverse. Example: A,B,C with C
            // adjacent to the treated run gives the queue C,B,A.
            if (workflowData.RemainingSegments.Count > 0)
            {
                lastSegmentSelected = false;
                ISegment nextSegment = workflowData.RemainingSegments[0];

                if (workflowData.TreatedSegments.IsConsecutive(nextSegment))
                {
                    for (int ii = 0; ii < workflowData.RemainingSegments.Count; ii++)
                        segmentQueue.Enqueue(workflowData.RemainingSegments[ii]);
                }
                else
                {
                    for (int ii = workflowData.RemainingSegments.Count - 1; ii >= 0; ii--)
                        segmentQueue.Enqueue(workflowData.RemainingSegments[ii]);
                }
            }
            else if (workflowData.SelectedSegments.Count == 0 && workflowData.TreatedSegments.Count > 0)
            {
                lastSegmentSelected = true;
                foreach (ISegment treatedSegment in workflowData.TreatedSegments)
                     workflowData.VisitedSegments.Add(treatedSegment);

                // Using the last element as one end of the run depends on the Sort call above.
                ISegment lastSegment = workflowData.TreatedSegments[workflowData.TreatedSegments.Count - 1];
                LineStringFeatureItemCollection<ISegment> segments = lastSegment.GetConnectedSegments( workflowData.VisitedSegments );

                // Check the consecutiveness of the connected segments. It the segment
                // is not consecutive with the already treated segments, then the segment
                // shouldn't be taken into account.
                for (int ii = segments.Count - 1; ii >= 0; ii--)
                {
                    ISegment curSegment = segments[ii];

                    if (!workflowData.TreatedSegments.IsConsecutive(curSegment))
                        segments.Remove(curSegment);
                }

                // Adds to the segments in questions if more than one segment was
                // returned by GetConnectedSegments.
                if (segments.Count > 1)
                {
                     workflowData.SegmentsInQuestion.AddRange( segments );
                }
                else if (segments.Count == 1)
                {
                    if (!segmentQueue.Contains(segments[0]))
                        segmentQueue.Enqueue(segments[0]);
                }
                else if (workflowData.TreatedSegments.Count > 1)
                {
                    lastSegment = workflowData.TreatedSegments[0];
                    segments = lastSegment.GetConnectedSegments( workflowData.VisitedSegments );

                    // Check the consecutiveness of the connected segments. It the segment
                    // is not consecutive with the already treated segments, then the segment
                    // shouldn't be taken into account.
                    for (int ii = segments.Count - 1; ii >= 0; ii--)
                    {
                        ISegment curSegment = segments[ii];

                        if (!workflowData.TreatedSegments.IsConsecutive(curSegment))
                            segments.Remove(curSegment);
                    }

                    // Adds to the segments in questions if more than one segment was
                    // returned by GetConnectedSegments.
                    if (segments.Count > 1)
                    {
                        workflowData.SegmentsInQuestion.AddRange( segments );
                    }
                    else if (segments.Count == 1 && workflowData.TreatedSegments.IsConsecutive(segments[0]) && !segmentQueue.Contains(segments[0]))
                    {
                        segmentQueue.Enqueue(segments[0]);
                    }
                }
            }



            // The loop stops as soon as any segment is in question, so the user resolves a branch
            // before anything beyond it is suggested.
            while (segmentQueue.Count > 0 && workflowData.SegmentsInQuestion.Count == 0)
            {
                ISegment VisitedSegment = segmentQueue.Dequeue();
                // Segments already visited are skipped. This stops cycles in the connected-segment
                // graph from looping forever.
                if (workflowData.VisitedSegments.Contains(VisitedSegment))
                    continue;

                LogicalCrossSection logicalCrossSection = VisitedSegment.LogicalCrossSection;

                if (logicalCrossSection == null)
                {
                    // A segment without a template aborts the whole suggestion pass. Nothing is
                    // highlighted or zoomed, even for suggestions already collected.
                    string errorMessage = string.Format( Resources.ErrorMessage_NoTemplateAssigned, VisitedSegment.FID );
                    electricHelper.ShowMessageToUser( errorMessage, false );
                    return;
                }

                // After an unassigned snappoint pick, the first free position on each segment is
                // suggested. Position numbers are then not carried along, so direction reversal
                // does not matter in this branch.
                if (workflowData.LastSelectionType == SelectionType.UnassignedSnappoint)
                {
                    long[] availablePositionNumbers = logicalCrossSection.GetUnassignedPositionNumbers(true);
                    // The first segment with no free position ends all further suggesting, even if
                    // later segments in the queue have free positions.
                    if (availablePositionNumbers.Length == 0)
                    {
                        break;
                    }
                    else
                    {
                        // Adds the suggestion and the segment to the visited segments.
                        workflowData.SuggestedFeatures.Add(new SnappointSuggestion(VisitedSegment, availablePositionNumbers[0]));
                        workflowData.VisitedSegments.Add(VisitedSegment);
                    }
                }
                else
                {

                    // The previous segment is the last visited one if any, otherwise the last
                    // treated one. It depends on VisitedSegments keeping insertion order at this
                    // point, because the sort happens only in the lastSegmentSelected branch
                    // further down.
                    ISegment preSegment = null;
                    if (workflowData.VisitedSegments.Count > 0)
                        preSegment = workflowData.VisitedSegments[workflowData.VisitedSegments.Count-1];
                    else if (workflowData.TreatedSegments.Count >0)
                        preSegment = workflowData.TreatedSegments[workflowData.TreatedSegments.Count - 1];

                    // The position number is tied to the direction of the previous segment. It is
                    // converted when the direction flips, so the same physical position is
                    // searched on this segment.
                    if( ReversePositionNumber(preSegment, VisitedSegment))
                            positionNumber = logicalCrossSection.GetReversedPositionNumber( positionNumber );

                    // A position number that does not exist on this segment's cross-section adds
                    // no suggestion. The loop still goes on to the connected-segment search below.
                    if (logicalCrossSection.PositionNumberExists(positionNumber))
                    {
                        if (!logicalCrossSection.IsPositionNumberOccupied(positionNumber))
                        {
                            // If the position number is not associated with a duct,
                            // then it is mapped (suggested) to the snappoint.
                            workflowData.SuggestedFeatures.Add(new SnappointSuggestion(VisitedSegment, positionNumber));
                            // Adds the segment to the visited segments list.
                            workflowData.VisitedSegments.Add(VisitedSegment);
                        }
                        else
                        {
                            // If the position number is associated with a duct, then the
                            // position number and duct should be added to the suggestion and
                            // the visited segments.
                            IDuct duct = logicalCrossSection.GetDuctOnPositionNumber(positionNumber);
                            // A null duct on an occupied position means the next step is
                            // ambiguous. It is turned into a question for the user rather than a
                            // suggestion.
                            if (duct != null)
                            {
                                bool canContinue = true;
                                LineStringFeatureItemCollection<ISegment> ductSegments = duct.GetSegments( true );
                                ISegment nextSegment;
                                // The walk continues from the duct's far end. If the duct starts
                                // at the current segment, the next segment is its last one;
                                // otherwise it is its first one.
                                if(ductSegments[0].Equals(VisitedSegment) )
                                {
                                    nextSegment = ductSegments[ductSegments.Count - 1];
                                }
                                else
                                    nextSegment = ductSegments[0];

                                // Every segment of the duct is checked before any is marked
                                // visited. This way a duct that overlaps visited segments, or
                                // leaves the preselected RemainingSegments, stops the suggestions
                                // without leaving partial state.
                                foreach (ISegment ductSegment in ductSegments)
                                {
                                    if (workflowData.VisitedSegments.Contains(ductSegment))
                                    {
                                        // This case should never occur, but it is here to prevent a crash.
                                        canContinue = false;
                                        break;
                                    }

                                    if (workflowData.RemainingSegments.Count > 0
                                        && !workflowData.RemainingSegments.Contains(ductSegment))
                                    {
                                        canContinue = false;
                                        break;
                                    }
                                }
                                // The break leaves the whole while loop, not just this duct, so
                                // suggesting ends at the first duct that cannot be followed.
                                if ( !canContinue )
                                    break;

                                foreach (ISegment ductSegment in ductSegments)
                                {
                                    // Adds all the segment on the duct to the visited segments list.
                                    workflowData.VisitedSegments.Add(ductSegment);
                                }
                                // Adds the suggestion and the new segment to be visited to their lists.
                                workflowData.SuggestedFeatures.Add(new DuctSuggestion(duct));
                                // The loop variable is replaced so that the connected-segment
                                // search below starts from the duct's far end, not from the
                                // segment where the duct was found.
                                VisitedSegment = nextSegment;
                                // Updates the position number.
                                SegmentDuct segmentDuct = duct.GetSegmentDuct( nextSegment, false );

                                // The position number is only updated when the far-end segment
                                // records one. Otherwise the previous number is carried forward.
                                if( segmentDuct != null && segmentDuct.PositionNumber.HasValue)
                                        positionNumber = segmentDuct.PositionNumber.Value;

                            }
                            else
                            {
                                // If the duct is null then it means that the position number is associated with
                                // more than one duct on the same cross-section, so this should be treated as if
                                // the switch was open downstream: the segment should be added to the questionable
                                // segments list and the loop should stop.
                                workflowData.SegmentsInQuestion.Add(VisitedSegment);
                                break;
                            }
                        }
                    }
                }

                // Only in the free-walk mode are further segments found by following connections.
                // Preselected mode relies only on the queue filled above.
                if (lastSegmentSelected)
                {
                    LineStringFeatureItemCollection<ISegment> segments = VisitedSegment.GetConnectedSegments( workflowData.VisitedSegments );

                    // Check the consecutiveness of the connected segments. It the segment
                    // is not consecutive with the already treated segments, then the segment
                    // shouldn't be taken into account.
                    workflowData.VisitedSegments.Sort();
                    for (int ii = segments.Count - 1; ii >= 0; ii--)
                    {
                        ISegment curSegment = segments[ii];

                        if (!workflowData.VisitedSegments.IsConsecutive(curSegment))
                            segments.Remove(curSegment);
                    }

                    // Adds to the segments in questions if more than one segment was
                    // returned by GetConnectedSegments.
                    if (segments.Count > 1)
                    {
                        workflowData.SegmentsInQuestion.AddRange( segments );
                    }
                    else if (segments.Count == 1)
                    {
                        segmentQueue.Enqueue(segments[0]);
                    }
                }
            }

            // Highlight all features to the user.
            List<IGeometryFeatureItem> featuresToHighlight = new List<IGeometryFeatureItem>( workflowData.SuggestedFeatures.Count );
            List<IGeometryFeatureItem> featuresToZoomTo = new List<IGeometryFeatureItem>( workflowData.SuggestedFeatures.Count );
            foreach (var suggestion in workflowData.SuggestedFeatures)
            {
                featuresToHighlight.AddRange( suggestion.GetHighlightFeatures() );
                featuresToZoomTo.AddRange( suggestion.GetHighlightFeatures() );
            }

            foreach (ISegment segInQuestion in workflowData.SegmentsInQuestion)
            {
                featuresToHighlight.Add( segInQuestion );
            }

            electricHelper.HighlightFeatures( featuresToHighlight );

            // With no suggestions there is no zoom at all, even when segments in question exist.
            if ( featuresToZoomTo.Count > 0 )
            {
                electricHelper.ZoomToFeaturesProgressively( featuresToZoomTo, electricHelper.PauseBetweenSnappingPoints );

                foreach (ISegment segInQuestion in workflowData.SegmentsInQuestion)
                {
                    featuresToZoomTo.Add( segInQuestion );
                }

                electricHelper.ZoomToFeatures( featuresToZoomTo );
            }


        }

        /// <summary>
        /// Reports whether the position number carried from preSegment must be reversed before it
        /// is looked up on curSegment's cross-section.
        /// </summary>
        protected bool ReversePositionNumber(ISegment preSegment, ISegment curSegment)
        {
            // With no previous segment, e.g. before any segment is treated or visited, the
            // position number is never reversed.
            if (preSegment == null || curSegment == null)
                return false;

            // A two-element collection tied to the connection holds exactly the previous and
            // current segments.
            var segmentPair = new LineStringFeatureItemCollection<ISegment>(data.Connection, 2);
            segmentPair.Add(preSegment);
            segmentPair.Add(curSegment);

            segmentPair.Sort();

            // The result depends only on whether the two segments differ in UseReverse; the sort
            // above does not affect it. Example: false and true give true, so the caller reverses
            // the position number.
            return !(preSegment.UseReverse == curSegment.UseReverse);
        }
    }
}
