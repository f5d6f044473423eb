/*
 * Attaches a newly created electric duct to network segments, either where the user picks a snap
 * point or an existing duct, or automatically along the selected or remaining segments. The shared
 * workflow data (`data`, or `workflowData` cast to `CreateNewDuctWorkflowData`) carries
 * `TreatedSegments`, `TreatedDucts`, `RemainingSegments`, `LastPositionNumber` and `CreatedDuct`
 * between the steps. A create step must run first, because it stores `CreatedDuct`, which the
 * continue and confirm steps read back. The selection prompts refuse segments and ducts already
 * recorded as treated. The overridden steps that edit features run inside a map draw burst.
 */
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Modules.Common.API;
using IDuct = Autodesk.Map.IM.Modules.Electric.Common.API.IDuct;
using ISegment = Autodesk.Map.IM.Modules.Electric.Common.API.ISegment;
using Autodesk.Map.IM.Tracing;
using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Modules.Electric.Common.API;
using Autodesk.Map.IM.Modules.Electric.Common.Properties;
using Autodesk.Map.IM.PlaneGeometry;
using Autodesk.Map.IM.Templates;
using Autodesk.Map.IM.Utilities;
using log4net;
using LogicalCrossSection = Autodesk.Map.IM.Modules.Electric.Common.API.LogicalCrossSection;

namespace Autodesk.Map.IM.Modules.Electric.Common
{
    /// <summary>
    /// Specializes the underground create workflow for ducts. The base class calls these overrides
    /// and supplies `data` and `electricHelper`.
    /// </summary>
    internal class CreateNewDuctWorkflow : CreateNewUndergroundWorkflow
    {
        /// <summary>
        /// The data object handed to the base must stay a `CreateNewDuctWorkflowData`, since later
        /// steps cast `workflowData` to it to read and write `CreatedDuct`.
        /// </summary>
        public CreateNewDuctWorkflow(CreateNewDuctWorkflowData data) : base(data)
        {
        }

        /// <summary>
        /// Re-prompts until the pick is acceptable. A snap point on a treated segment and a treated
        /// duct are refused with a message. Any other result, including null, leaves the loop and
        /// is returned.
        /// </summary>
        protected override Selection SelectFeature(out bool enterPressed)
        {
            FeatureClass snapClass = data.Connection.FeatureClasses.Get("EL_SNAPPOINT");
            FeatureClass lineClass = data.Connection.FeatureClasses.Get("EL_DUCT");
            // The prompt is filled with the captions of the snap point and duct feature classes,
            // so it names both kinds of feature the user may pick.
            string prompt = string.Format(Resources.SelectPromptForNew, snapClass.Caption, lineClass.Caption);

            Selection selection;
            while (true)
            {
                selection = SelectFeature(prompt, out enterPressed);
                SnappointSelection snapPointSelection;
                if (selection is SnappointSelection snappointSelection)
                {
                    snapPointSelection = snappointSelection;
                    ISegment segment = snapPointSelection.Segment;
                    // A segment already in `TreatedSegments` already carries this duct, so the
                    // pick is refused and `continue` prompts again.
                    if (data.TreatedSegments.Contains(segment))
                    {
                        electricHelper.ShowMessageToUser(Resources.CantAddDuctToSameSegment, false);
                        continue;
                    }
                }

                if (selection is DuctSelection ductSelection)
                {
                    IDuct duct = ductSelection.Duct;
                    // Picking a duct already used by this workflow is refused in the same way.
                    if (data.TreatedDucts.Contains(duct))
                    {
                        electricHelper.ShowMessageToUser(Resources.CantAddDuctToSameDuct, false);
                        continue;
                    }
                }
                // Reached for a null selection and for any selection that passed both checks.
                break;
            }
            return selection;
        }

        /// <summary>
        /// Same loop as `SelectFeature`, but with the continue prompt and an early return on a
        /// cancelled pick.
        /// </summary>
        protected override Selection SelectFeatureToContinue(out bool enterPressed)
        {
            FeatureClass snapClass = data.Connection.FeatureClasses.Get("EL_SNAPPOINT");
            FeatureClass lineClass = data.Connection.FeatureClasses.Get("EL_DUCT");
            string prompt = string.Format(Resources.SelectPromptToContinue, snapClass.Caption, lineClass.Caption);
            Selection selection;
            while (true)
            {
                selection = SelectFeature(prompt, out enterPressed);
                // A null selection without Enter returns here. A null selection with Enter matches
                // neither type test below and also comes back as null through the `break`.
                if (selection == null && !enterPressed) return selection;
                SnappointSelection snapPointSelection;
                if (selection is SnappointSelection snappointSelection)
                {
                    snapPointSelection = snappointSelection;
                    ISegment segment = snapPointSelection.Segment;
                    if (data.TreatedSegments.Contains(segment))
                    {
                        electricHelper.ShowMessageToUser(Resources.CantAddDuctToSameSegment, false);
                        continue;
                    }
                }

                if (selection is DuctSelection ductSelection)
                {
                    IDuct duct = ductSelection.Duct;
                    if (data.TreatedDucts.Contains(duct))
                    {
                        electricHelper.ShowMessageToUser(Resources.CantAddDuctToSameDuct, false);
                        continue;
                    }
                }
                break;
            }
            return selection;
        }
        
        /// <summary>
        /// Builds the duct over the user's selected segments. Each segment gets the duct at the
        /// first position number its logical cross section reports as unassigned. Returns null when
        /// nothing could be created.
        /// </summary>
        protected override IFeatureItem CreateNewFeatureOnDefaultLocation(CreateNewWorkflowData workflowData)
        {
            using (electricHelper.Map.InitiateDrawBurst(true))
            {
                // Returning here comes before the try block, so `CreatedDuct` is left untouched
                // when no segments were selected.
                if (workflowData.SelectedSegments.Count == 0)
                {
                    electricHelper.ShowMessageToUser(Resources.ErrorMessage_CantCreateDuctNoSegmentsWereSelected, false);
                    return null;
                }

                // Sorting comes before the `Consecutive` check, so that check judges the segments
                // in sorted order.
                workflowData.SelectedSegments.Sort();
                if (!workflowData.SelectedSegments.Consecutive)
                {
                    electricHelper.ShowMessageToUser(Resources.ErrorMessage_CantCreateDuctSegmentsNotConsecutive, false);
                    return null;
                }

                // The duct is inserted before any segment is linked. Later failures delete it only
                // while it still has no segments.
                IDuct duct = electricHelper.FeatureItemFetcher.CreateNew<IDuct>();
                ((IFeatureItem)duct).Insert();
                // The finally block stores the duct in `CreatedDuct` even if an exception escapes.
                // After a deletion it stores null.
                try
                {
                    foreach (ISegment segment in workflowData.SelectedSegments)
                    {
                        LogicalCrossSection crossSection = segment.LogicalCrossSection;
                        if (crossSection == null)
                        {
                            string msg = string.Format(Resources.ErrorMessage_CantCreateDuctSegmentHasNoCrossSectionTemplateAssigned, ((IFeatureItem)segment).FID);
                            electricHelper.ShowMessageToUser(msg,false);

                            // If earlier segments already hold the duct, it is kept with just
                            // those segments and the loop stops. Example: for sorted A, B, C where
                            // B has no cross section, the duct ends up on A only.
                            if (duct.GetSegments(false).Count == 0)
                            {
                                ((IFeatureItem)duct).Delete();
                                duct = null;
                            }
                            break;
                        }
                        // Example: if this returns [3, 5], the duct is added to the segment at
                        // position 3. An empty array stops the loop the same way a missing cross
                        // section does.
                        long[] unused = crossSection.GetUnassignedPositionNumbers(true);
                        if (unused.Length == 0)
                        {
                            string msg = string.Format(Resources.ErrorMessage_NoAssignedSnappointsAvailableInSegment, ((IFeatureItem)segment).FID);
                            electricHelper.ShowMessageToUser(msg, false);

                            if (duct.GetSegments(false).Count == 0)
                            {
                                ((IFeatureItem)duct).Delete();
                                duct = null;
                            }
                            break;
                        }

                        segment.AddDuct(duct, unused[0]);
                    }
                }
                finally
                {
                    ((CreateNewDuctWorkflowData)workflowData).CreatedDuct = duct;
                }
                // The result may be null when the first segment failed, or a duct covering only
                // the leading segments when a later one failed.
                return duct;
            }
        }
        
        /// <summary>
        /// Starts the duct from the user's pick. A snap point places it at that position on its
        /// segment. A duct pick hands it to the chosen duct's `AddDuct` and takes over that duct's
        /// segments. The new duct is inserted before the selection is inspected.
        /// </summary>
        protected override void CreateNewFeatureOnSelection(CreateNewWorkflowData workflowData, Selection selection)
        {
            using (electricHelper.Map.InitiateDrawBurst(true))
            {
                IDuct duct = electricHelper.FeatureItemFetcher.CreateNew<IDuct>();
                ((IFeatureItem)duct).Insert();
                try
                {
                    if (selection is SnappointSelection snapPointSelection)
                    {
                        snapPointSelection.Segment.AddDuct(duct, snapPointSelection.PositionNumber);
                        // Recording the segment as treated makes later prompts refuse it.
                        // `LastPositionNumber` keeps the position just used.
                        workflowData.TreatedSegments.Add(snapPointSelection.Segment);
                        workflowData.LastPositionNumber = snapPointSelection.PositionNumber;
                        workflowData.RemainingSegments.Remove(snapPointSelection.Segment);
                    }
                    else if (selection is DuctSelection ductSelection)
                    {
                        IDuct selectedDuct = ductSelection.Duct;
                        // Every segment of the picked duct is then marked treated and dropped from
                        // `RemainingSegments`, and the duct itself goes into `TreatedDucts`.
                        ductSelection.Duct.AddDuct(duct);
                        workflowData.TreatedDucts.Add(selectedDuct);
                        FeatureItemCollection<ISegment> segments = selectedDuct.GetSegments(true, false);
                        foreach (ISegment segment in segments)
                        {
                            workflowData.TreatedSegments.Add(segment);
                            if (workflowData.RemainingSegments.Contains(segment))
                                workflowData.RemainingSegments.Remove(segment);
                        }

                        if (segments.Count > 0)
                        {
                            // Takes the end of the picked duct away from where the user clicked.
                            // Example: segments [S1, S2, S3] picked at S1 give S3, while a pick at
                            // S2 gives S1.
                            ISegment segment = segments[0].Equals(ductSelection.Segment)
                                ? segments[segments.Count - 1]
                                : segments[0];
                            SegmentDuct segmentDuct = selectedDuct.GetSegmentDuct(segment, false);
                            // `LastPositionNumber` changes only when that end segment has a
                            // `SegmentDuct` entry with a position number.
                            if(segmentDuct != null && segmentDuct.PositionNumber != null)
                                data.LastPositionNumber = segmentDuct.PositionNumber.Value;
                        }
                    }
                    else
                    {
                        // A null selection also ends up here. The finally block still stores the
                        // already inserted duct in `CreatedDuct`.
                        throw new ArgumentException(string.Format("Unknown FeatureItem: {0}", selection), "selection");
                    }
                }
                finally
                {
                    ((CreateNewDuctWorkflowData)workflowData).CreatedDuct = duct;
                }
            }
        }

        /// <summary>
        /// Applies the suggested features to `CreatedDuct`. The first suggestion decides the
        /// direction: forward if it touches the treated segments, otherwise from the last
        /// suggestion back to the first.
        /// </summary>
        protected override void ConfirmSuggestedFeatures(CreateNewWorkflowData workflowData, Selection selectionOrNull)
        {
            using (electricHelper.Map.InitiateDrawBurst(true))
            {
                IDuct duct = ((CreateNewDuctWorkflowData) workflowData).CreatedDuct;
                int suggestionCount = workflowData.SuggestedFeatures.Count;
                if (suggestionCount > 0)
                {
                    // For a snap point suggestion, the direction is forward when its segment is
                    // consecutive with the treated segments. For a duct suggestion, it is forward
                    // when either end segment is.
                    bool followSuggestionOrder = false;
                    Suggestion firstSuggestion = workflowData.SuggestedFeatures[0];

                    if(firstSuggestion is SnappointSuggestion snapPointSuggestion)
                    {
                        if (workflowData.TreatedSegments.IsConsecutive(snapPointSuggestion.Segment))
                        {
                            followSuggestionOrder = true;
                        }
                    }
                    else
                    {
                        // Only snap point and duct suggestions are expected here. The cast throws
                        // for any other kind of first suggestion.
                        DuctSuggestion ductSuggestion = (DuctSuggestion)firstSuggestion;
                        LineStringFeatureItemCollection<ISegment> segments = ductSuggestion.Duct.GetSegments(true);
                        // A suggested duct with no segments keeps `followSuggestionOrder` false,
                        // so the list is walked in reverse.
                        if (segments.Count > 0)
                        {
                            if (workflowData.TreatedSegments.IsConsecutive(segments[0]) ||
                                workflowData.TreatedSegments.IsConsecutive(segments[segments.Count - 1]))
                            {
                                followSuggestionOrder = true;
                            }
                        }
                    }

                    // Each suggestion is confirmed in turn. When a confirm helper returns false,
                    // the method returns and the suggestions not yet reached are left unapplied.
                    for (int i = 0; i < suggestionCount; i++)
                    {
                        if (followSuggestionOrder)
                        {
                            if (workflowData.SuggestedFeatures[i] is SnappointSuggestion)
                            {
                                if (!ConfirmSuggestedSnappoints(duct, workflowData.SuggestedFeatures[i], selectionOrNull))
                                    return;
                            }
                            else if (workflowData.SuggestedFeatures[i] is DuctSuggestion && !ConfirmSuggestedDucts(duct, workflowData.SuggestedFeatures[i], selectionOrNull))
                            {
                                return;
                            }
                        }
                        else
                        {
                            // The reverse index runs from the last suggestion down. Example: with
                            // three suggestions, `i` = 0, 1, 2 reads indices 2, 1, 0.
                            if (workflowData.SuggestedFeatures[suggestionCount - i - 1] is SnappointSuggestion)
                            {
                                if (!ConfirmSuggestedSnappoints(duct, workflowData.SuggestedFeatures[suggestionCount - i - 1], selectionOrNull))
                                    return;
                            }
                            else if (workflowData.SuggestedFeatures[suggestionCount - i - 1] is DuctSuggestion && !ConfirmSuggestedDucts(duct, workflowData.SuggestedFeatures[suggestionCount - i - 1], selectionOrNull))
                            {
                                return;
                            }
                        }

                    }
                }
            }
        }

        /// <summary>
        /// Hands the new duct to the suggested duct's `AddDuct` and marks that duct's segments
        /// treated. Returns false only when a picked duct shares a segment with the suggested one.
        /// Any other outcome, including a skip, returns true.
        /// </summary>
        private bool ConfirmSuggestedDucts(IDuct duct, Suggestion suggestion, Selection selectionOrNull)
        {
            DuctSuggestion ductSuggestion = (DuctSuggestion)suggestion;
            // With no selection, the suggestion is always applied.
            if (selectionOrNull == null)
            {
                IDuct thisDuct = ductSuggestion.Duct;
                thisDuct.AddDuct(duct);
                FeatureItemCollection<ISegment> segments = thisDuct.GetSegments(false);
                foreach (ISegment segment in segments)
                {
                    data.TreatedSegments.Add(segment);
                    data.RemainingSegments.Remove(segment);
                }
            }
            if (selectionOrNull is SnappointSelection snappointSelection)
            {
                ISegment segmentSelection = snappointSelection.Segment;
                IDuct thisDuct = ductSuggestion.Duct;
                FeatureItemCollection<ISegment> suggestionSegments = ductSuggestion.Duct.GetSegments(false);
                // A snap point pick on one of the suggested duct's segments skips this suggestion
                // but still returns true, so later suggestions are processed.
                if (!suggestionSegments.Contains(segmentSelection))
                {
                    thisDuct.AddDuct(duct);
                    foreach (ISegment segment in suggestionSegments)
                    {
                        data.TreatedSegments.Add(segment);
                        data.RemainingSegments.Remove(segment);
                    }
                }
            }
            if (selectionOrNull is DuctSelection ductSelection)
            {
                IDuct selectedDuct = ductSelection.Duct;
                FeatureItemCollection<ISegment> selectedDuctSegments = selectedDuct.GetSegments(false);
                FeatureItemCollection<ISegment> suggestionDuctSegments = ductSuggestion.Duct.GetSegments(false);
                bool intersectionFound = false;
                foreach (ISegment selectSeg in selectedDuctSegments)
                {
                    if (suggestionDuctSegments.Contains(selectSeg))
                    {
                        intersectionFound = true;
                        break;
                    }
                }

                // A shared segment means the pick and the suggestion overlap, so nothing is added
                // and the caller stops confirming.
                if (intersectionFound)
                    return false;
                
                IDuct thisDuct = ductSuggestion.Duct;
                thisDuct.AddDuct(duct);
                FeatureItemCollection<ISegment> thisDuctSegments = thisDuct.GetSegments(false);
                foreach (ISegment segment in thisDuctSegments)
                {
                    data.TreatedSegments.Add(segment);
                    data.RemainingSegments.Remove(segment);
                }
            }

            return true;
        }

        /// <summary>
        /// Adds the duct at the suggested snap point's position. Returns false, adding nothing,
        /// when the suggested segment is the picked snap point's segment or belongs to the picked
        /// duct.
        /// </summary>
        private bool ConfirmSuggestedSnappoints(IDuct duct, Suggestion suggestion, Selection selectionOrNull)
        {
            // `TreatedSegments` is sorted before any check, as happens before other
            // consecutiveness checks in this workflow.
            data.TreatedSegments.Sort();
            ISegment selectedSegment = null;
            IDuct selectedDuct = null;
            FeatureItemCollection<ISegment> selectedDuctSegments = null;
            if (selectionOrNull is SnappointSelection snappointSelection)
                selectedSegment = snappointSelection.Segment;
            if (selectionOrNull is DuctSelection ductSelection)
            {
                selectedDuct = ductSelection.Duct;
                selectedDuctSegments = selectedDuct.GetSegments(false);
            }

            SnappointSuggestion snapPointSuggestion = (SnappointSuggestion)suggestion;
            // A snap point pick is matched by feature id. A duct pick is matched by membership of
            // the suggested segment in that duct's segments.
            if ((selectedSegment != null && ((IFeatureItem)selectedSegment).FID == ((IFeatureItem)snapPointSuggestion.Segment).FID) ||
                (selectedDuctSegments != null && selectedDuctSegments.Contains(snapPointSuggestion.Segment)))
            {
                return false;
            }

            ISegment suggestionSegment = snapPointSuggestion.Segment;
            // With a null selection neither test applies, so the suggestion is always added.
            suggestionSegment.AddDuct(duct, snapPointSuggestion.PositionNumber);

            data.TreatedSegments.Add(suggestionSegment);
            data.RemainingSegments.Remove(suggestionSegment);
            return true;
        }

        /// <summary>
        /// Extends `CreatedDuct`, which the create step must have set. A snap point must continue
        /// the duct's current segment run. A duct pick hands the new duct to that duct's `AddDuct`
        /// and absorbs its segments.
        /// </summary>
        protected override void ContinueFeatureOnSelection(CreateNewWorkflowData workflowData, Selection selection)
        {
            using (electricHelper.Map.InitiateDrawBurst(true))
            {
                IDuct duct = ((CreateNewDuctWorkflowData)workflowData).CreatedDuct;
                if (selection is SnappointSelection snapPointSelection)
                {
                    ISegment segment = snapPointSelection.Segment;
                    LineStringFeatureItemCollection<ISegment> segments = duct.GetSegments(true);
                    // A snap point segment that does not continue the duct's segments is refused
                    // with a message, and nothing is changed.
                    if(!segments.IsConsecutive(segment))
                    {
                        string msg = Resources.ErrorMessage_SegmentsAreNotConsecutive;
                        electricHelper.ShowMessageToUser(msg, false);
                        return;
                    }

                    segment.AddDuct(duct, snapPointSelection.PositionNumber);
                    workflowData.TreatedSegments.Add(segment);
                    workflowData.LastPositionNumber = snapPointSelection.PositionNumber;
                    workflowData.RemainingSegments.Remove(segment);
                }
                else if (selection is DuctSelection ductSelection)
                {
                    IDuct selectedDuct = ductSelection.Duct;
                    // All of the picked duct's segments become treated, and the duct itself goes
                    // into `TreatedDucts` so prompts refuse it afterwards.
                    selectedDuct.AddDuct(duct);
                    FeatureItemCollection<ISegment> segments = selectedDuct.GetSegments(false);
                    foreach (ISegment segment in segments)
                    {
                        workflowData.TreatedSegments.Add(segment);
                        workflowData.RemainingSegments.Remove(segment);
                    }
                    workflowData.TreatedDucts.Add(selectedDuct);
                    
                    // Same far-end rule as on creation: the end opposite the clicked segment
                    // supplies `LastPositionNumber` when it has a position number.
                    if (segments.Count > 0)
                    {
                        ISegment segment = segments[0].Equals(ductSelection.Segment)
                            ? segments[segments.Count - 1]
                            : segments[0];
                        SegmentDuct segmentDuct = selectedDuct.GetSegmentDuct(segment, false);
                        if (segmentDuct != null && segmentDuct.PositionNumber.HasValue)
                            data.LastPositionNumber = segmentDuct.PositionNumber.Value;
                    }
                }
                else
                {
                    // A null or unrecognised selection throws here, after the duct was read but
                    // before anything changed.
                    throw new ArgumentException(string.Format("Unknown FeatureItem: {0}", selection), "selection");
                }
            }
        }

        /// <summary>
        /// Extends `CreatedDuct` over `RemainingSegments` in one pass. Each segment gets the first
        /// position number its cross section reports as assigned. The pass stops at the first
        /// segment without a cross section or without such numbers.
        /// </summary>
        protected override void ContinueFeatureOnDefaultLocation(CreateNewWorkflowData workflowData)
        {
            using (electricHelper.Map.InitiateDrawBurst(true))
            {
                IDuct duct = ((CreateNewDuctWorkflowData)workflowData).CreatedDuct;
                // With nothing remaining there is nothing to extend, and the draw burst closes
                // without edits.
                if (workflowData.RemainingSegments.Count == 0) return;
                // If the first remaining segment touches the treated ones, the list is walked from
                // its start. Otherwise it is walked from its end.
                if (data.TreatedSegments.IsConsecutive(workflowData.RemainingSegments[0]))
                {
                    for (int j = 0; j < workflowData.RemainingSegments.Count; j++)
                    {
                        ISegment segment = workflowData.RemainingSegments[j];
                        LogicalCrossSection crossSection = segment.LogicalCrossSection;
                        if (crossSection == null)
                        {
                            string msg = string.Format(Resources.ErrorMessage_CantCreateDuctSegmentHasNoCrossSectionTemplateAssigned, ((IFeatureItem)segment).FID);
                            electricHelper.ShowMessageToUser(msg, false);
                            // Leaving the loop here still reaches the final RemoveAll, so segments
                            // already given a position leave RemainingSegments.
                            break;
                        }
                        // Example: numbers [2, 4] put the duct at position 2, which also becomes
                        // `LastPositionNumber`.
                        long[] numbers = crossSection.GetAssignedPositionNumbers(true);
                        if (numbers.Length == 0)
                        {
                            string msg = string.Format(Resources.ErrorMessage_NoAssignedSnappointsAvailableInSegment, ((IFeatureItem)segment).FID);
                            electricHelper.ShowMessageToUser(msg, false);
                            break;
                        }
                        long number = numbers[0];
                        segment.AddDuct(duct, number);
                        workflowData.TreatedSegments.Add(segment);
                        workflowData.LastPositionNumber = number;
                    }
                }
                else
                {
                    // Example: for remaining [R1, R2, R3] where R1 does not touch the treated
                    // segments, the order is R3, R2, R1. If R2 has no cross section, only R3
                    // receives the duct.
                    for (int j = data.RemainingSegments.Count - 1; j >= 0; j--)
                    {
                        ISegment segment = workflowData.RemainingSegments[j];
                        LogicalCrossSection crossSection = segment.LogicalCrossSection;
                        if (crossSection == null)
                        {
                            string msg = string.Format(Resources.ErrorMessage_CantCreateDuctSegmentHasNoCrossSectionTemplateAssigned, ((IFeatureItem)segment).FID);
                            electricHelper.ShowMessageToUser(msg, false);
                            break;
                        }
                        long[] numbers = crossSection.GetAssignedPositionNumbers(true);
                        if (numbers.Length == 0)
                        {
                            string msg = string.Format(Resources.ErrorMessage_NoAssignedSnappointsAvailableInSegment, ((IFeatureItem)segment).FID);
                            electricHelper.ShowMessageToUser(msg, false);
                            break;
                        }
                        long number = numbers[0];
                        segment.AddDuct(duct, number);
                        workflowData.TreatedSegments.Add(segment);
                        workflowData.LastPositionNumber = number;
                    }

                }
                // Removal waits until both loops end, so the index loops walk an unchanged list.
                // Every segment that received the duct, before any `break`, leaves
                // `RemainingSegments` here.
                workflowData.RemainingSegments.RemoveAll(x => workflowData.TreatedSegments.Contains(x));
            }
        }
    }
}
