using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Modules.Electric.Common.API;
using Autodesk.Map.IM.Modules.Electric.Common.Properties;
using Autodesk.Map.IM.Workflows;
using System;
using System.Linq;

namespace Autodesk.Map.IM.Modules.Electric.Common
{
    /// <summary>
    /// Creates a Conductor on the Electric side. When the command is started, the user selects a Snappoint or Duct on a Segment.
    /// The Conductor geometry is created and the user can extending the Conductor geometry in both directions.
    /// </summary>
    internal class CreateNewConductorWorkflow : CreateNewUndergroundWorkflow
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CreateNewConductorWorkflow"/> class.
        /// </summary>
        /// <param name="data">Optional workflow data representing command status variables.</param>
        public CreateNewConductorWorkflow(CreateNewConductorWorkflowData data)
            : base(data)
        {
        }

        /// <summary>
        /// Selects a segment, snappoint and/or duct to create or continue a Conductor
        /// </summary>
        /// <returns>The selected segment, snappoint and/or duct</returns>
        /// <remarks>If no selection is made or if the <see cref="IWorkflow.CancelAction"/> is activated, <see cref="IWorkflow.CancelAction"/> is called and the action is
        /// stopped.</remarks>
        protected override Selection SelectFeature(out bool enterPressed)
        {
            // the title text of the select task. This is based on the hit target allowed by the workflow
            FeatureClass snappointFeatureClass = data.Connection.FeatureClasses.Get("EL_SNAPPOINT");
            // The conductor caption comes from the feature class looked up by name, while the
            // continue prompt asks Conductor for its geometry feature class.
            FeatureClass conductorFeatureClass = data.Connection.FeatureClasses.Get("EL_CONDUCTOR");
            string title = string.Format(Autodesk.Map.IM.Modules.Electric.Common.Properties.Resources.SelectPromptForNew, snappointFeatureClass.Caption, conductorFeatureClass.Caption);
            // Loop until the user picks something not already used by this conductor. Each
            // rejection shows a message and prompts again.
            while (true)
            {
                // Select the segment 
                Selection selection = SelectFeature(title, out enterPressed);
                // A null selection, or any type other than snappoint or duct, skips both checks
                // and is returned to the caller unchanged.
                if (selection is SnappointSelection snappointSelection)
                {
                    ISegment segment = snappointSelection.Segment;

                    // if the selected segment was already handled
                    if (data.TreatedSegments.Contains(segment))
                    {
                        //Cannot add conductor to same Segment twice. Please select a different Segment
                        electricHelper.ShowMessageToUser(Autodesk.Map.IM.Modules.Electric.Common.Properties.Resources.CantAddConductorToSameSegment, false);
                        continue;
                    }
                }
                else if (selection is DuctSelection ductSelection)
                {
                    IDuct duct = ductSelection.Duct;

                    // if the selected duct was already handled
                    if (data.TreatedDucts.Contains(duct))
                    {
                        //Cannot add conductor to same Duct twice. Please select a different Duct
                        electricHelper.ShowMessageToUser(Autodesk.Map.IM.Modules.Electric.Common.Properties.Resources.CantAddConductorToSameDuct, false);
                        continue;
                    }
                }

                return selection;
            }
        }

        /// <summary>
        /// Selects a snappoint to extend the created Conductor
        /// </summary>
        /// <returns>The selected snappoint</returns>
        /// <remarks>If no selection is made or if the <see cref="IWorkflow.CancelAction"/> is activated, <see cref="IWorkflow.CancelAction"/> is called and the action is
        /// stopped.</remarks>
        protected override Selection SelectFeatureToContinue(out bool enterPressed)
        {
            // the title text of the select task. This is based on the hit target allowed by the workflow
            FeatureClass snappointFeatureClass = data.Connection.FeatureClasses.Get("EL_SNAPPOINT");
            FeatureClass conductorFeatureClass = Conductor.GetGeometryFeatureClass(data.Connection);
            string title = string.Format(Autodesk.Map.IM.Modules.Electric.Common.Properties.Resources.SelectPromptToContinue, snappointFeatureClass.Caption, conductorFeatureClass.Caption);

            // Same loop as in SelectFeature, but with the continue prompt and an early exit when
            // the user cancels.
            while (true)
            {
                Selection selection = SelectFeature(title, out enterPressed);

                // Nothing picked and Enter not pressed means the user aborted, so null is
                // returned. Nothing picked with Enter pressed falls through, and the null
                // selection is returned so the caller can finish.
                if (!enterPressed && selection == null)
                {
                    return null;
                }

                // if the selected segment was already handled
                if (selection is SnappointSelection snappointSelection && data.TreatedSegments.Contains(snappointSelection.Segment))
                {
                    //Cannot add conductor to same Segment twice. Please select a different Segment
                    electricHelper.ShowMessageToUser(Autodesk.Map.IM.Modules.Electric.Common.Properties.Resources.CantAddConductorToSameSegment, false);
                    continue;
                }

                // Anything that is not a duct, including a null selection after Enter and any
                // snappoint that passed the check above, is accepted as is.
                if (!(selection is DuctSelection ductSelection))
                {
                    return selection;
                }

                IDuct duct = ductSelection.Duct;

                // if the selected duct was already handled
                if (!data.TreatedDucts.Contains(duct))
                {
                    return selection;
                }

                //Cannot add conductor to same Duct twice. Please select a different Duct
                electricHelper.ShowMessageToUser(Autodesk.Map.IM.Modules.Electric.Common.Properties.Resources.CantAddConductorToSameDuct, false);
            }
        }

        /// <summary>
        /// Creates a new Conductor with default settings.
        /// </summary>
        /// <param name="workflowData">Optional workflow data representing command status variables.</param>
        /// <returns>A new Conductor which can be saved in the database.</returns>
        protected override IFeatureItem CreateNewFeatureOnDefaultLocation(CreateNewWorkflowData workflowData)
        {
            // All map updates in this method are batched into one draw burst, which is closed by
            // the using block even on early return or exception.
            using (electricHelper.Map.InitiateDrawBurst(true))
            {
                // With no segments there is nothing to attach a conductor to, so no conductor is
                // inserted and null is returned.
                if (workflowData.SelectedSegments.Count == 0)
                {
                    // Message: No segments were selected
                    electricHelper.ShowMessageToUser(Autodesk.Map.IM.Modules.Electric.Common.Properties.Resources.ErrorMessage_CantCreateConductorNoSegmentsWereSelected, false);
                    return null;
                }

                // Sorting must come before the consecutiveness test, because Consecutive is read
                // from the collection in its current order.
                workflowData.SelectedSegments.Sort();
                if (!workflowData.SelectedSegments.Consecutive)
                {
                    // Message: Segments are not consecutive
                    electricHelper.ShowMessageToUser(Autodesk.Map.IM.Modules.Electric.Common.Properties.Resources.ErrorMessage_CantCreateConductorSegmentsNotConsecutive, false);
                    return null;
                }

                // The conductor is inserted before any segment is linked, because AddConductor
                // needs a stored conductor. On abort it is deleted again below.
                IConductor conductor = electricHelper.FeatureItemFetcher.CreateNew<IConductor>();
                conductor.Insert();
                // The finally block publishes the conductor to the workflow data on every exit
                // path. That value is null if it was deleted, or partial if the loop stopped
                // early.
                try
                {
                    foreach (ISegment segment in workflowData.SelectedSegments)
                    {
                        LogicalCrossSection logicalCrossSection = segment.LogicalCrossSection;

                        // A segment without a logical cross section has no snappoint positions, so
                        // the conductor cannot run through it.
                        if (logicalCrossSection is null)
                        {
                            string message = string.Format(Autodesk.Map.IM.Modules.Electric.Common.Properties.Resources.ErrorMessage_CantCreateConductorSegmentHasNoCrossSectionTemplateAssigned, segment.FID);
                            electricHelper.ShowMessageToUser(message, false);

                            // If there were already snappoints assigned, continue with what we have, otherwise abort.
                            if (conductor.GetSegments(false).Count > 0)
                            {
                                break;
                            }

                            conductor.Delete();
                            conductor = null;
                            break;
                        }

                        // Each segment takes the first free position. For example, free positions
                        // {3, 5, 7} put the conductor on position 3.
                        long[] unassignedPositionNumbers = logicalCrossSection.GetUnassignedPositionNumbers(true);
                        if (unassignedPositionNumbers.Length == 0)
                        {
                            string message = string.Format(Autodesk.Map.IM.Modules.Electric.Common.Properties.Resources.ErrorMessage_NoUnassignedSnappointsAvailableInSegment, segment.FID);
                            electricHelper.ShowMessageToUser(message, false);

                            // If there were already snappoints assigned, continue with what we have, otherwise abort.
                            if (conductor.GetSegmentConductors().Count > 0)
                            {
                                break;
                            }

                            conductor.Delete();
                            conductor = null;
                            break;
                        }

                        // Segments are linked in sorted order. A failure partway through keeps
                        // only the segments linked before it.
                        segment.AddConductor(conductor, unassignedPositionNumbers[0]);
                    }

                    return conductor;
                }
                finally
                {
                    ((CreateNewConductorWorkflowData)workflowData).CreatedConductor = conductor;
                }
            }
        }

        /// <summary>
        /// Creates a new Conductor that starts on the selected snappoint or duct.
        /// </summary>
        /// <param name="workflowData">Optional workflow data representing command status variables.</param>
        /// <param name="selection">The user's selection.</param>
        protected override void CreateNewFeatureOnSelection(CreateNewWorkflowData workflowData, Selection selection)
        {
            // Starts a new conductor from a single pick. Later picks extend it through
            // ContinueFeatureOnSelection.
            using (electricHelper.Map.InitiateDrawBurst(true))
            {
                IConductor conductor = electricHelper.FeatureItemFetcher.CreateNew<IConductor>();
                // Inserted first, for the same reason as in CreateNewFeatureOnDefaultLocation: the
                // segment or duct needs a stored conductor to link to.
                conductor.Insert();
                try
                {
                    if (selection is SnappointSelection snappointSelection)
                    {
                        ISegment segment = snappointSelection.Segment;
                        segment.AddConductor(conductor, snappointSelection.PositionNumber);

                        // Record the segment as treated so SelectFeature and
                        // SelectFeatureToContinue refuse it later, and drop it from the remaining
                        // segments.
                        workflowData.TreatedSegments.Add(segment);
                        // The chosen position is kept as LastPositionNumber for later steps in the
                        // workflow.
                        workflowData.LastPositionNumber = snappointSelection.PositionNumber;
                        workflowData.RemainingSegments.Remove(segment);
                    }
                    else if (selection is DuctSelection ductSelection)
                    {
                        IDuct duct = ductSelection.Duct;
                        // A duct carries the conductor over every segment it spans, so all of
                        // those segments count as treated.
                        duct.AddConductor(conductor);

                        workflowData.TreatedDucts.Add(duct);

                        // All segments of the duct are now treated
                        FeatureItemCollection<ISegment> segments = duct.GetSegments(true);
                        foreach (ISegment segment in segments)
                        {
                            workflowData.TreatedSegments.Add(segment);
                            workflowData.RemainingSegments.Remove(segment);
                        }
                        // The far end of the duct is the end not at the picked segment. For
                        // example, picking segment A of duct [A, B, C] uses C's position. Picking
                        // B or C uses A's.
                        if (segments.Count > 0)
                        {
                            // get either the first or last segment in the duct, depending on which segment was selected
                            ISegment segment;
                            if (segments[0].Equals(ductSelection.Segment))
                            {
                                segment = segments[segments.Count - 1];
                            }
                            else
                            {
                                segment = segments[0];
                            }
                            SegmentDuct segmentDuct = duct.GetSegmentDuct(segment, false);
                            // The position is taken only when the far segment has a duct link with
                            // a position. Otherwise the previous LastPositionNumber stays.
                            if (segmentDuct is not null && segmentDuct.PositionNumber != null)
                            {
                                data.LastPositionNumber = segmentDuct.PositionNumber.Value;
                            }
                        }
                    }
                    else
                    {
                        // Only snappoint and duct selections can start a conductor. Any other
                        // selection ends the step with an exception after the conductor has been
                        // inserted.
                        throw new ArgumentException($"Unknown FeatureItem: {selection}", nameof(selection));
                    }
                }
                finally
                {
                    ((CreateNewConductorWorkflowData)workflowData).CreatedConductor = conductor;
                }
            }
        }


        /// <summary>
        /// Calculate the duct(s), a conductor to which end the given <paramref name="endSegment"/> needs to be connected. In some cases
        /// it's not really clear to which duct the conductor should go. Therefore this method is used to determine that.
        /// </summary>
        /// <param name="duct">The duct on which the <paramref name="endSegment"/> was suggested.</param>
        /// <param name="endSegment">The last segment of the conductor to be created as suggested by the workflow.</param>
        /// <returns>The possibly modified duct to which the conductor needs to be connected.</returns>
        /// <remarks><para>For back compatibility reasons, see implementation comments.</para></remarks>
        private IDuct DetermineOutestDuctOnEndSegment(IDuct duct, ISegment endSegment)
        {
            // If the suggested last (or first) segment of the conductor part to be created is exactly on the given duct then we have an easy, straight forward result
            if (duct.GetSegments(false, true).Contains(endSegment))
            {
                // Returns the given duct when endSegment is among its segments. Otherwise it
                // searches the outer ducts recursively and returns the first outer duct that
                // reaches endSegment, or null when none does.
                return duct;
            }

            // Otherwise, we need to determine the outest option. For back compatibility issues, the code prior to ProJ-00266261
            // collected exhaustively all possible options and added them all, regardless if there are no further outer ducts being
            // suggested.
            // Since ProJ-00266261 which is about performance problems when adding populated conduit duct banks within the underground datasource
            // to a datafile across three layers, we're changing that behavior so that only one resulting outest duct is passed to the conductor to add on.
            // The new behavior actually relies on the fact that only one is passed to the method, since recursion is probably the less readable
            // and tidy way to tackle this, we assume this operation reliably constructs a single branch, which in the majority of all cases it does.
            foreach (IDuct outerDuct in duct.GetOuterDucts(true))
            {
                // Depth first: the first outer branch that leads to endSegment wins, and the
                // remaining outer ducts are not examined.
                if (DetermineOutestDuctOnEndSegment(outerDuct, endSegment) is { } outestDuct)
                {
                    return outestDuct;
                }
            }

            return null;
        }

        #region Confirm Suggested Features

        /// <summary>
        /// A conductor requires a minimum of two segments. This method deals with the handling of that
        /// </summary>
        protected override void ConfirmSuggestedFeatures(CreateNewWorkflowData workflowData, Selection selectionOrNull)
        {
            // Adds the suggested snappoints or ducts to the conductor created earlier, in an order
            // that keeps the conductor continuous.
            using (electricHelper.Map.InitiateDrawBurst(true))
            {
                IConductor newConductor = ((CreateNewConductorWorkflowData)workflowData).CreatedConductor;

                // No suggestions means nothing to confirm.
                int sCount = workflowData.SuggestedFeatures.Count;

                if (sCount > 0)
                {
                    // For both types of initially suggested features, we also must check whether the suggestions themselves
                    // are eventually consecutive. In such a case we need to forward the way we confirm these (i.e. from lower to higher pos. order).
                    bool suggestionsAreConsecutive = false;

                    // Only the first suggestion decides the direction, and all later ones are
                    // assumed to follow on from it.
                    if (workflowData.SuggestedFeatures[0] is SnappointSuggestion snappointSuggestion)
                    {
                        suggestionsAreConsecutive = workflowData.TreatedSegments.IsConsecutive(snappointSuggestion.Segment);
                    }
                    else
                    {
                        // Any suggestion that is not a snappoint suggestion is cast to a duct
                        // suggestion here. Another Suggestion subtype would throw an
                        // InvalidCastException.
                        DuctSuggestion ductSuggestion = (DuctSuggestion)workflowData.SuggestedFeatures[0];
                        FeatureItemCollection<ISegment> segments = ductSuggestion.Duct.GetSegments(true);
                        // A duct counts as adjacent when either of its end segments is consecutive
                        // to what is already treated.
                        if (segments.Count > 0 && (workflowData.TreatedSegments.IsConsecutive(segments[0]) || workflowData.TreatedSegments.IsConsecutive(segments[segments.Count - 1])))
                        {
                            suggestionsAreConsecutive = true;
                        }
                    }

                    // Stops at the first suggestion that returns false, so later suggestions are
                    // not applied after a gap or overlap.
                    for (int i = 0; i < sCount; i++)
                    {
                        // If the first suggestion touches the treated segments, walk forward from
                        // index 0. Otherwise start from the far end of the list, which should lie
                        // next to the treated segments.
                        if (suggestionsAreConsecutive)
                        {
                            if (workflowData.SuggestedFeatures[i] is SnappointSuggestion)
                            {
                                if (!ConfirmSuggestedSnappoints(newConductor, workflowData.SuggestedFeatures[i], selectionOrNull))
                                {
                                    break;
                                }
                            }
                            else if (workflowData.SuggestedFeatures[i] is DuctSuggestion)
                            {
                                if (!ConfirmSuggestedDucts(newConductor, workflowData.SuggestedFeatures[i], selectionOrNull))
                                {
                                    break;
                                }
                            }
                        }
                        else
                        {
                            // Iterate backwards, because the (unofficial) SuggestionOrder is reversed
                            if (workflowData.SuggestedFeatures[sCount - i - 1] is SnappointSuggestion)
                            {
                                if (!ConfirmSuggestedSnappoints(newConductor, workflowData.SuggestedFeatures[sCount - i - 1], selectionOrNull))
                                {
                                    break;
                                }
                            }
                            else if (workflowData.SuggestedFeatures[sCount - i - 1] is DuctSuggestion && !ConfirmSuggestedDucts(newConductor, workflowData.SuggestedFeatures[sCount - i - 1], selectionOrNull))
                            {
                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// This method handles confirming duct suggestions.
        /// </summary>
        /// <param name="conductor">The conductor we are creating.</param>
        /// <param name="suggestion">The duct suggestion that was made.</param>
        /// <returns>Whether the suggestion was confirmed.</returns>
        private bool ConfirmSuggestedDucts(IConductor conductor, Suggestion suggestion, Selection selectionOrNull)
        {
            DuctSuggestion ductSuggestion = (DuctSuggestion)suggestion;
            // The three branches are chosen by the kind of the previous selection. A selection of
            // any other type adds nothing, yet the method still returns true.
            if (selectionOrNull is null)
            {
                // We'll automatically select the whole duct if there was no previous selection
                IDuct duct = ductSuggestion.Duct;
                // With no previous selection, the whole suggested duct is added and its segments
                // are marked treated.
                duct.AddConductor(conductor);

                FeatureItemCollection<ISegment> segments = duct.GetSegments(false);
                foreach (ISegment segment in segments)
                {
                    data.TreatedSegments.Add(segment);
                    data.RemainingSegments.Remove(segment);
                }
            }

            if (selectionOrNull is SnappointSelection snappointSelection)
            {
                // If the duct that was suggested is on the same segment as the previous snappoint we don't need it at all
                ISegment segment = snappointSelection.Segment;
                FeatureItemCollection<ISegment> suggestedDuctSegments = ductSuggestion.Duct.GetSegments(false);
                // If the suggested duct already covers the segment of the previous snappoint, that
                // segment already carries the conductor, so the duct is skipped. The method still
                // returns true and confirmation goes on.
                if (!suggestedDuctSegments.Contains(segment))
                {
                    // We'll automatically select the whole duct if the last selection we made was a segment
                    IDuct duct = ductSuggestion.Duct;
                    duct.AddConductor(conductor);

                    foreach (ISegment treatedSegment in suggestedDuctSegments)
                    {
                        data.TreatedSegments.Add(treatedSegment);
                        data.RemainingSegments.Remove(treatedSegment);
                    }
                }
            }

            if (selectionOrNull is DuctSelection ductSelection)
            {
                IDuct previousDuct = ductSelection.Duct;
                // If the suggested duct passes through any segment of the previously selected duct, we need to stop here
                FeatureItemCollection<ISegment> previouslySelectedDuctSegments = previousDuct.GetSegments(false);
                FeatureItemCollection<ISegment> suggestedDuctSegments = ductSuggestion.Duct.GetSegments(false);
                bool breakOut = false;
                // Any segment shared with the previously selected duct means the suggestion
                // overlaps it, so confirmation stops for all remaining suggestions.
                foreach (ISegment ductSegment in previouslySelectedDuctSegments)
                {
                    if (suggestedDuctSegments.Contains(ductSegment))
                    {
                        breakOut = true;
                        break;
                    }
                }

                if (breakOut)
                {
                    return false;
                }

                // We'll automatically select the whole duct if the last selection we made was a duct
                IDuct duct = ductSuggestion.Duct;
                duct.AddConductor(conductor);

                FeatureItemCollection<ISegment> segments = duct.GetSegments(false);
                foreach (ISegment segment in segments)
                {
                    data.TreatedSegments.Add(segment);
                    data.RemainingSegments.Remove(segment);
                }
            }

            return true;
        }

        /// <summary>
        /// This method handles confirming snappoint suggestions. It will contain the logic for adjusting them to ensure the
        /// conductor has a minimum of two segments.
        /// </summary>
        /// <param name="conductor">The conductor we are creating.</param>
        /// <param name="suggestion">The snappoint suggestion that was made.</param>
        /// <returns>Whether the suggestion was confirmed.</returns>
        private bool ConfirmSuggestedSnappoints(IConductor conductor, Suggestion suggestion, Selection selectionOrNull)
        {
            // In the first snappoint selection only in rare cases the SuggestedFeatures order described in following code comments is not guaranteed
            // Callers now pass the list in proper order; the following comment and code part remains for back-compat.
            // If the order is not proper, the calculation of consecutiveness is wrong on segment level at least, causing bugs further down the stream.
            data.TreatedSegments.Sort();

            ISegment oldSegment = null;
            IDuct oldDuct = null;
            FeatureItemCollection<ISegment> ductSegments = null;
            // At most one of these is set, depending on whether the previous pick was a snappoint
            // or a duct.
            if (selectionOrNull is SnappointSelection oldSnappointSelection)
            {
                oldSegment = oldSnappointSelection.Segment;
            }
            if (selectionOrNull is DuctSelection ductSelection)
            {
                oldDuct = ductSelection.Duct;
                ductSegments = oldDuct.GetSegments(false);
            }

            SnappointSuggestion newSnappointSuggestion = (SnappointSuggestion)suggestion;

            // Segments are compared by FID rather than by reference. A suggestion on the segment
            // already picked, or on a segment of the picked duct, returns false and ends
            // confirmation.
            if (oldSegment is not null && oldSegment.FID == newSnappointSuggestion.Segment.FID || ductSegments is not null && ductSegments.Contains(newSnappointSuggestion.Segment))
            {
                // Either this segment was selected in the beginning. Previously (and now if Conductor is not created on ordered selection)
                // In such case the segment itself contains the conductor at that end pos.
                // Or this segment is already being added to the duct selected at the very beginning.
                // In either case, no action required.
                return false;
            }

            ISegment newSegment = newSnappointSuggestion.Segment;
            // The suggested position is used as is, without checking whether it is free.
            newSegment.AddConductor(conductor, newSnappointSuggestion.PositionNumber);
            data.TreatedSegments.Add(newSegment);
            data.RemainingSegments.Remove(newSegment);
            return true;
        }
        #endregion

        #region Continue Feature

        /// <summary>
        /// Continues an existing Conductor onto the selected snappoint or duct.
        /// </summary>
        /// <param name="workflowData">Optional workflow data representing command status variables.</param>
        /// <param name="selection">The user's selection.</param>
        protected override void ContinueFeatureOnSelection(CreateNewWorkflowData workflowData, Selection selection)
        {
            using (electricHelper.Map.InitiateDrawBurst(true))
            {
                // Continues a conductor set by an earlier create step. This relies on
                // CreatedConductor not being null.
                IConductor conductor = ((CreateNewConductorWorkflowData)workflowData).CreatedConductor;

                if (selection is SnappointSelection selectedSnappoint)
                {
                    ISegment segment = selectedSnappoint.Segment;

                    // Extending conductor only if segment is consecutive to existing extents of conductor
                    LineStringFeatureItemCollection<ISegment> segments = conductor.GetSegments(true, false);
                    // A snappoint can only extend the conductor at one of its ends. A gap is
                    // reported and nothing changes.
                    if (!segments.IsConsecutive(segment))
                    {
                        // Create segments not consecutive
                        string message = Autodesk.Map.IM.Modules.Electric.Common.Properties.Resources.ErrorMessage_SegmentsAreNotConsecutive;
                        electricHelper.ShowMessageToUser(message, false);
                        return;
                    }
                    segment.AddConductor(conductor, selectedSnappoint.PositionNumber);

                    workflowData.TreatedSegments.Add(segment);
                    // LastPositionNumber is updated only here, after a successful link.
                    workflowData.LastPositionNumber = selectedSnappoint.PositionNumber;
                    workflowData.RemainingSegments.Remove(segment);
                }
                else if (selection is DuctSelection selectedDuct)
                {
                    IDuct duct = selectedDuct.Duct;
                    // Unlike a snappoint pick, a duct pick is not checked for consecutiveness
                    // before it is added.
                    duct.AddConductor(conductor);

                    // All segments of the duct are now treated
                    FeatureItemCollection<ISegment> segments = duct.GetSegments(false);
                    foreach (ISegment segment in segments)
                    {
                        workflowData.TreatedSegments.Add(segment);
                        workflowData.RemainingSegments.Remove(segment);
                    }
                    if (segments.Count > 0)
                    {
                        // Get either the first or last segment in the duct, depending on which segment was selected
                        ISegment segment;
                        // Same far-end rule as in CreateNewFeatureOnSelection: the position is
                        // read from the duct end away from the picked segment.
                        if (segments[0].Equals(selectedDuct.Segment))
                        {
                            segment = segments[segments.Count - 1];
                        }
                        else
                        {
                            segment = segments[0];
                        }
                        SegmentDuct segmentDuct = duct.GetSegmentDuct(segment, false);
                        if (segmentDuct is not null && segmentDuct.PositionNumber != null)
                        {
                            data.LastPositionNumber = segmentDuct.PositionNumber.Value;
                        }
                    }
                }
                else
                {
                    throw new ArgumentException($"Unknown FeatureItem: {selection}", nameof(selection));
                }
            }
        }


        /// <summary>
        /// Continues an existing Conductor, which has been created on a given snappoint, onto all selected segments, whereby the types follow.
        /// </summary>
        /// <param name="workflowData">Optional workflow data representing command status variables.</param>
        protected override void ContinueFeatureOnDefaultLocation(CreateNewWorkflowData workflowData)
        {
            using (electricHelper.Map.InitiateDrawBurst(true))
            {
                // Links the conductor onto every remaining selected segment, using the first free
                // position of each.
                IConductor conductor = ((CreateNewConductorWorkflowData)workflowData).CreatedConductor;

                // Nothing is left to extend onto. The user is told and nothing changes.
                if (workflowData.RemainingSegments.Count == 0)
                {
                    // No segments were selected
                    electricHelper.ShowMessageToUser(Autodesk.Map.IM.Modules.Electric.Common.Properties.Resources.ErrorMessage_CantCreateConductorNoSegmentsWereSelected, false);
                    return;
                }

                // If the first remaining segment is adjacent to the treated ones, walk forward
                // from it. Otherwise walk from the other end of the list.
                if (data.TreatedSegments.IsConsecutive((ILineStringFeatureItem)workflowData.RemainingSegments[0]))
                {
                    // Iterate forwards, because the Segment Collection is reversed (like all unofficial SuggestionsOrder)
                    for (int i = 0; i < workflowData.RemainingSegments.Count; ++i)
                    {
                        ISegment remainingSegment = workflowData.RemainingSegments[i];
                        LogicalCrossSection logicalCrossSection = remainingSegment.LogicalCrossSection;

                        if (logicalCrossSection is null)
                        {
                            string message = string.Format(Autodesk.Map.IM.Modules.Electric.Common.Properties.Resources.ErrorMessage_CantCreateConductorSegmentHasNoCrossSectionTemplateAssigned, remainingSegment.FID);
                            electricHelper.ShowMessageToUser(message, false);
                            // The loop stops at the first segment that cannot take the conductor.
                            // Segments linked before that point stay linked and leave RemainingSegments
                            // through the RemoveAll after the loop.
                            break;
                        }

                        long[] unassignedPositionNumbers = logicalCrossSection.GetUnassignedPositionNumbers(true);
                        if (unassignedPositionNumbers.Length == 0)
                        {
                            string message = string.Format(Autodesk.Map.IM.Modules.Electric.Common.Properties.Resources.ErrorMessage_NoUnassignedSnappointsAvailableInSegment, remainingSegment.FID);
                            electricHelper.ShowMessageToUser(message, false);
                            break;
                        }

                        // First free position, for example 2 when positions {2, 4} are unassigned.
                        remainingSegment.AddConductor(conductor, unassignedPositionNumbers[0]);
                        workflowData.TreatedSegments.Add(remainingSegment);
                    }
                }
                else
                {
                    // Iterate backwards, because the Segment Collection is reversed (like all unofficial SuggestionsOrder)
                    for (int i = data.RemainingSegments.Count - 1; i >= 0; --i)
                    {
                        ISegment remainingSegment = workflowData.RemainingSegments[i];
                        LogicalCrossSection logicalCrossSection = remainingSegment.LogicalCrossSection;

                        if (logicalCrossSection is null)
                        {
                            string message = string.Format(Autodesk.Map.IM.Modules.Electric.Common.Properties.Resources.ErrorMessage_CantCreateConductorSegmentHasNoCrossSectionTemplateAssigned, remainingSegment.FID);
                            electricHelper.ShowMessageToUser(message, false);
                            break;
                        }

                        long[] unassignedPositionNumbers = logicalCrossSection.GetUnassignedPositionNumbers(true);
                        if (unassignedPositionNumbers.Length == 0)
                        {
                            string message = string.Format(Autodesk.Map.IM.Modules.Electric.Common.Properties.Resources.ErrorMessage_NoUnassignedSnappointsAvailableInSegment, remainingSegment.FID);
                            electricHelper.ShowMessageToUser(message, false);
                            break;
                        }

                        remainingSegment.AddConductor(conductor, unassignedPositionNumbers[0]);
                        workflowData.TreatedSegments.Add(remainingSegment);
                    }

                }

                // Remaining segments keep only those that were not linked in this pass.
                workflowData.RemainingSegments.RemoveAll(x => workflowData.TreatedSegments.Contains(x));
            }
        }

        #endregion
    }
}
