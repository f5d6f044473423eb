/*
 * Feature rules that keep wastewater sections and manholes consistent when topology changes, split
 * into before/after pairs that hand values to each other through the per-event dictionary from
 * GetDict. Before an update, CalculateSectionTopoChange_BU resolves each section's referenced
 * line, walks its soft-split sub-lines to find the start and end points, and records the line plus
 * any WW_MANHOLE endpoints. After the update, CalculateSectionTopoChange_AU compares those with
 * the line's current exterior points to decide how CalculateSectionAttributes is called. Before a
 * delete, ComputeNbrOfSectionsTopoChange_BD records the referenced point feature, and afterwards
 * ComputeNbrOfSectionsTopoChange_AD recounts arriving and leaving lines there and saves changed
 * manholes with one update per feature class. SetInputStepAndFallHeightDefault_AI writes 0.0 into
 * empty or zero INPUT_STEP and FALL_HEIGHT values of inserted WW_SECTION features.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Autodesk.Map.IM.Modules.WasteWater
{
    using JetBrains.Annotations;

    using Autodesk.Map.IM.Collections.Generic;
    using Autodesk.Map.IM.Data;
    using Autodesk.Map.IM.Events;
    using Autodesk.Map.IM.FeatureRules;
    using Autodesk.Map.IM.Utilities;

    using Attribute = Autodesk.Map.IM.Data.Attribute;

    public partial class FeatureRules : FeatureRulePlugIn
    {
        /// <summary>
        /// This function will refresh the two ending manholes
        /// if info for one of the sections is changed
        /// 
        ///  NOTE: 
        ///  ONLY UPDATE SECTION ATTRIBUTES IN BEFDEL!!!
        /// </summary>
        /// <param name="eventArgs"></param>
        /// <param name="parameters"></param>
        public void CalculateSectionTopoChange_BU([NotNull] FeatureCancelEventArgs[] eventArgs, [NotNull] params string[] parameters)
        {
            // Events are grouped by the class of their feature, so each class's utility model and
            // line class are resolved once and its attribute features are read with a single
            // GetFeatures call.
            foreach (IGrouping<FeatureClass, FeatureCancelEventArgs> item in eventArgs.GroupBy(e => { return e.Feature.FeatureClass; }))
            {
                FeatureClass attrFeatureClass = item.Key;
                
                // A class with no utility model is only logged and skipped; the remaining groups
                // are still processed.
                Utility utility = GetUtility(attrFeatureClass);
                if (utility == null)
                {
                    logger.Value.InfoFormat("No utility model can be found for feature class '{0}'", attrFeatureClass.Name);
                    continue;
                }

                FeatureClass geomFeatureClass = utility.LineFeatureClass;
                if (geomFeatureClass == null)
                {
                    logger.Value.InfoFormat("The utility model '{0}' references to an invalid line feature class.", utility.Name);
                    continue;
                }

                // Records each FID taken from a FID_FROM/FID_TO reference; the result of Put on
                // this set decides whether the section is entered in the map below.
                HashSet<long> manholeFidsSet = new HashSet<long>();
                
                HashMap<long, long> lineGeomFidToManholeFidMap = new HashMap<long, long>();

                // Only this group's features are loaded, by the FIDs of its events.
                foreach (Feature attrFeature in attrFeatureClass.GetFeatures(true, item.Select(e => { return e.Feature.FID; }).ToList()))
                {
                    long manholeFid;

                    // The section references line geometry through either the FROM or the TO pair
                    // of class-ID/FID attributes. FROM is tested first and wins if both name the
                    // line class, and a section whose pairs name neither is skipped. For example,
                    // F_CLASS_ID_FROM equal to the line class ID makes FID_FROM the referenced
                    // geometry FID.
                    if (attrFeature.Attributes.Get("F_CLASS_ID_FROM").ValueLong == geomFeatureClass.ID)
                    {
                        manholeFid = attrFeature.Attributes.Get("FID_FROM").ValueLong;
                    }
                    else if (attrFeature.Attributes.Get("F_CLASS_ID_TO").ValueLong == geomFeatureClass.ID)
                    {
                        manholeFid = attrFeature.Attributes.Get("FID_TO").ValueLong;
                    }
                    else
                    {
                        continue;
                    }

                    // The map from section FID to referenced geometry FID gets an entry only when
                    // Put on the set returns true, so the set's Put result controls which sections
                    // are carried forward.
                    if (manholeFidsSet.Put(manholeFid))
                    {
                        lineGeomFidToManholeFidMap.Put(attrFeature.FID, manholeFid);
                    }
                }

                // No section in this group references the line class, so there is nothing to
                // resolve.
                if (lineGeomFidToManholeFidMap.Count == 0)
                {
                    continue;
                }

                // Builds a set of the referenced geometry FIDs from the map's values, using the
                // map's own comparer, so the line features are loaded in one call below.
                HashSet<long> manholeFidsToProcess = HashSet<long>.Items(lineGeomFidToManholeFidMap.Comparer, lineGeomFidToManholeFidMap.Values);
                HashMap<long, Feature> manholeFidsToAttrFidMap = new HashMap<long, Feature>();
                HashSet<long> manholeFidsToBeRetrieved = new HashSet<long>();
                foreach (Feature f in geomFeatureClass.GetFeatures(true, manholeFidsToProcess))
                {
                    manholeFidsToAttrFidMap.Add(f.FID, f);
                    // Collects each loaded line's FID_ATTR; the event loop removes from this set
                    // to handle each attribute FID at most once.
                    manholeFidsToBeRetrieved.Put(f.Attributes.Get("FID_ATTR").ValueLong);
                }

                // the reason why calculations are needed in batch rather than triggered by
                // each feature event is because in batch mode, the active feature(s) might
                // not have been inserted into DB yet so connections rule might return
                // insufficient results

                foreach (FeatureCancelEventArgs e in eventArgs)
                {
                    long manholeFid;
                    Feature manholeFeature;
                    // The whole event array is scanned, but only events whose feature FID is in
                    // this group's map pass the first lookup. The third condition removes the
                    // line's FID_ATTR from the pending set, so a later event resolving to the same
                    // FID_ATTR fails it and is skipped.
                    if (lineGeomFidToManholeFidMap.TryGetValue(e.Feature.FID, out manholeFid) &&
                        manholeFidsToAttrFidMap.TryGetValue(manholeFid, out manholeFeature) &&
                        manholeFidsToBeRetrieved.Remove(manholeFeature.Attributes.Get("FID_ATTR").ValueLong))
                    {
                        UtilityFeature uFeature = GetUtilityFeatureFromGeomFeature(manholeFeature);
                        // Leaves the method entirely rather than moving to the next event, so
                        // later events and groups of this batch get no dictionary entries.
                        if (uFeature == null)
                        {
                            // the feature must be new, no need to refresh the closing manholes
                            return;
                        }

                        // The cast relies on the utility feature built from a line geometry
                        // feature being a UtilityLine.
                        UtilityLine utilityLine = (UtilityLine)uFeature;

                        UtilityPoint startPoint = null;
                        UtilityPoint endPoint = null;

                        // The finder is disposed when the sub-line walk ends, so every start/end
                        // point lookup must stay inside this block.
                        using (ElementFinder finder = new ElementFinder(utility, true))
                        {
                            // The soft-split line exposes the sub-lines that together form one
                            // section; once a start or end point is found, later sub-lines no
                            // longer change it.
                            var softUndoUtilityLine = utilityLine.GetSoftSplitUtilityLine();
                            ReadOnlyCollection<UtilityLine> subLines = softUndoUtilityLine.UtilityLines;
                            foreach (UtilityLine sub in subLines)
                            {
                                if (sub.GeomFeature != null) // the utility save polygon will not have any line FGG feature attached
                                {
                                    // A sub-line's start point counts as the section start when no
                                    // line ends there, when the section has a single sub-line, or
                                    // when none of the lines ending there shares this section's
                                    // attribute FID. For example, with sub-lines A→B and B→C,
                                    // point B has A→B ending at it, which belongs to the same
                                    // section, so B is rejected and A is taken.
                                    if (startPoint == null)
                                    {
                                        Feature ptFeature = finder.GetStartPoint(sub.GeomFeature);
                                        if (ptFeature != null)
                                        {
                                            List<Feature> others = finder.GetLinesEndingAt(ptFeature);
                                            if (others.Count == 0 || subLines.Count == 1)
                                            {
                                                startPoint = (UtilityPoint)GetUtilityFeatureFromGeomFeature(ptFeature);
                                            }
                                            else
                                            {
                                                // Set when any line at this point carries the same
                                                // attribute FID as the section, meaning the point
                                                // lies inside the section rather than at its end.
                                                bool found = false;
                                                foreach (Feature other in others)
                                                {
                                                    UtilityLine otherLine = (UtilityLine)GetUtilityFeatureFromGeomFeature(other);
                                                    if (otherLine.AttrFeature != null && utilityLine.AttrFeature != null && otherLine.AttrFeature.FID == utilityLine.AttrFeature.FID)
                                                    {
                                                        found = true;
                                                    }
                                                }
                                                if (found == false)
                                                {
                                                    startPoint = (UtilityPoint)GetUtilityFeatureFromGeomFeature(ptFeature);
                                                }
                                            }
                                        }
                                    }

                                    // Mirror of the start search: a sub-line's end point is the
                                    // section end when no line starts there, the section has one
                                    // sub-line, or none of the lines starting there shares this
                                    // section's attribute FID.
                                    if (endPoint == null)
                                    {
                                        Feature ptFeature = finder.GetEndPoint(sub.GeomFeature);
                                        if (ptFeature != null)
                                        {
                                            List<Feature> others = finder.GetLinesStartingAt(ptFeature);
                                            if (others.Count == 0 || subLines.Count == 1)
                                            {
                                                endPoint = (UtilityPoint)GetUtilityFeatureFromGeomFeature(ptFeature);
                                            }
                                            else
                                            {
                                                bool found = false;
                                                foreach (Feature other in others)
                                                {
                                                    UtilityLine otherLine = (UtilityLine)GetUtilityFeatureFromGeomFeature(other);
                                                    if (otherLine.AttrFeature != null && utilityLine.AttrFeature != null && otherLine.AttrFeature.FID == utilityLine.AttrFeature.FID)
                                                    {
                                                        found = true;
                                                    }
                                                }
                                                if (found == false)
                                                {
                                                    endPoint = (UtilityPoint)GetUtilityFeatureFromGeomFeature(ptFeature);
                                                }
                                            }
                                        }
                                    }
                                }

                            }
                        }
                        // The line is stored even when no manhole endpoint qualifies; the
                        // after-update rule takes its compare branch only when the line and both
                        // manhole entries are present.
                        IDictionary dict = GetDict(e);

                        dict[DictEntries.UtilityFeature] = utilityLine;

                        if (startPoint != null && startPoint.AttrFeature != null)
                        {
                            string strFeatureClass = startPoint.AttrFeature.FeatureClass.Name;

                            // Endpoints are kept only when their attribute feature belongs to
                            // WW_MANHOLE, compared without regard to case; other point types leave
                            // the entry unset.
                            if (string.Compare(strFeatureClass, "WW_MANHOLE", StringComparison.OrdinalIgnoreCase) == 0)
                            {
                                dict[DictEntries.StartManholePoint] = startPoint;
                            }
                        }

                        if (endPoint != null && endPoint.AttrFeature != null)
                        {
                            string strFeatureClass = endPoint.AttrFeature.FeatureClass.Name;

                            if (string.Compare(strFeatureClass, "WW_MANHOLE", StringComparison.OrdinalIgnoreCase) == 0)
                            {
                                dict[DictEntries.EndManholePoint] = endPoint;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// This function will refresh the two ending manholes
        /// if info for one of the sections is changed
        /// 
        ///  NOTE: 
        ///  ONLY UPDATE SECTION ATTRIBUTES IN BEFDEL!!!
        /// </summary>
        /// <param name="eventArgs"></param>
        /// <param name="parameters"></param>
        public void CalculateSectionTopoChange_AU(FeatureEventArgs[] eventArgs, params string[] parameters)
        {
            // Mirrors the before-update grouping, but groups by the event's own FeatureClass and
            // takes FIDs straight from the event.
            foreach (IGrouping<FeatureClass, FeatureEventArgs> item in eventArgs.GroupBy(e => { return e.FeatureClass; }))
            {
                FeatureClass attrFeatureClass = item.Key;

                Utility utility = GetUtility(attrFeatureClass);
                if (utility != null)
                {
                    FeatureClass geomFeatureClass = utility.LineFeatureClass;

                    // Collects the geometry FIDs for which Put on manholeFidsMap returns false;
                    // the fallback branch below skips line features whose FID is in this set.
                    HashSet<long> manholeFidsSet = new HashSet<long>();
                    HashMap<long, long> manholeFidsMap = new HashMap<long, long>();
                    HashMap<long, long> lineGeomFidToManholeFidMap = new HashMap<long, long>();

                    foreach (Feature attrFeature in attrFeatureClass.GetFeatures(true, item.Select(e => { return e.FID; }).ToList()))
                    {
                        // FROM is checked before TO, as in the before-update rule; a section
                        // naming neither pair is left out of every map.
                        if (attrFeature.Attributes["F_CLASS_ID_FROM"].ValueLong == geomFeatureClass.ID)
                        {
                            lineGeomFidToManholeFidMap.Add(attrFeature.FID, attrFeature.Attributes["FID_FROM"].ValueLong);
                            if (!manholeFidsMap.Put(attrFeature.Attributes["FID_FROM"].ValueLong, attrFeature.FID))
                            {
                                manholeFidsSet.Put(attrFeature.Attributes["FID_FROM"].ValueLong);
                            }
                        }
                        else if (attrFeature.Attributes["F_CLASS_ID_TO"].ValueLong == geomFeatureClass.ID)
                        {
                            lineGeomFidToManholeFidMap.Add(attrFeature.FID, attrFeature.Attributes["FID_TO"].ValueLong);
                            if (!manholeFidsMap.Put(attrFeature.Attributes["FID_TO"].ValueLong, attrFeature.FID))
                            {
                                manholeFidsSet.Put(attrFeature.Attributes["FID_TO"].ValueLong);
                            }
                        }
                    }

                    if (lineGeomFidToManholeFidMap.Count != 0)
                    {
                        // get all manholes involved

                        HashSet<long> manholeFidsToProcess = HashSet<long>.Items(lineGeomFidToManholeFidMap.Comparer, lineGeomFidToManholeFidMap.Values);
                        HashMap<long, Feature> manholeFidsToAttrFidMap = new HashMap<long, Feature>();

                        // Loads the referenced line features once per group, keyed by FID for the
                        // lookups in the event loop.
                        foreach (Feature f in geomFeatureClass.GetFeatures(true, manholeFidsToProcess))
                        {
                            manholeFidsToAttrFidMap.Put(f.FID, f);
                        }

                        // the reason why calculations are needed in batch rather than triggered by
                        // each feature event is because in batch mode, the active feature(s) might
                        // not have been inserted into DB yet so connections rule might return
                        // insufficient results

                        foreach (FeatureEventArgs e in eventArgs)
                        {
                            long manholeFid;
                            Feature manholeFeature;

                            // All events of the batch are scanned again, and the two lookups limit
                            // the work to this group's sections whose referenced line feature was
                            // loaded.
                            if (lineGeomFidToManholeFidMap.TryGetValue(e.FID, out manholeFid) &&
                                manholeFidsToAttrFidMap.TryGetValue(manholeFid, out manholeFeature))
                            {
                                IDictionary dict = GetDict(e);

                                UtilityPoint manholeFrom = null;
                                UtilityPoint manholeTo = null;

                                UtilityLine utilityLine = null;

                                // GetDict creates an empty dictionary when the before-update rule
                                // stored nothing; then all three values stay null and the fallback
                                // branch applies.
                                if (dict != null && dict.Count > 0)
                                {
                                    manholeFrom = dict[DictEntries.StartManholePoint] as UtilityPoint;
                                    manholeTo = dict[DictEntries.EndManholePoint] as UtilityPoint;
                                    utilityLine = dict[DictEntries.UtilityFeature] as UtilityLine;
                                }

                                // With a stored line and both end manholes, the line's current
                                // exterior points are compared with them: an unchanged pair leads
                                // to CalculateSectionAttributes with true, while a changed pair
                                // does nothing here.
                                if (manholeFrom != null && manholeTo != null && utilityLine != null)
                                {
                                    utilityLine.GetSoftSplitUtilityLine().GetExteriorPointsOfLine(out var from, out var to);

                                    if (from.Equals(manholeFrom) && to.Equals(manholeTo))
                                    {
                                        CalculateSectionAttributes(utilityLine, true);
                                    }
                                }
                                else if (!manholeFidsSet.Contains(manholeFeature.FID))
                                {
                                    // Fallback when any stored value is missing: recalculates from
                                    // the referenced line feature with false, unless its FID is in
                                    // manholeFidsSet.
                                    UtilityFeature uFeature = GetUtilityFeatureFromGeomFeature(manholeFeature);
                                    if (uFeature != null)
                                    {
                                        CalculateSectionAttributes(uFeature, false);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// This function will acutally refresh the section count for the
        /// starting & ending manholes
        ///  
        ///  NOTE: 
        ///  ONLY UPDATE MANHOLE ATTRIBUTES IN BEF!!!
        /// </summary>
        /// <param name="eventArgs"></param>
        /// <param name="parameters"></param>
        public void ComputeNbrOfSectionsTopoChange_BD(FidCancelEventArgs[] eventArgs, params string[] parameters)
        {
            // Reassigned for each group, so it holds the last group's utility after the loop.
            Utility utility = null;
            foreach (IGrouping<FeatureClass, FidCancelEventArgs> item in eventArgs.GroupBy(e => { return e.FeatureClass; }))
            {
                // Groups with no feature class are skipped.
                if (item.Key != null)
                {
                    FeatureClass attrFeatureClass = item.Key;
                    utility = GetUtility(attrFeatureClass);
                    {
                        if (utility != null)
                        {
                            // Here the class-ID attributes are matched against the utility's point
                            // class, not its line class, so the collected FIDs refer to point
                            // features.
                            FeatureClass geomFeatureClass = utility.PointFeatureClass;

                            HashMap<long, long> lineGeomFidToManholeFidMap = new HashMap<long, long>();

                            foreach (Feature attrFeature in attrFeatureClass.GetFeatures(true, item.Select(e => { return e.FID; }).ToList()))
                            {
                                if (attrFeature.Attributes["F_CLASS_ID_FROM"].ValueLong == geomFeatureClass.ID)
                                {
                                    // Put keeps one point FID per section; the FROM reference is
                                    // preferred when both pairs name the point class.
                                    lineGeomFidToManholeFidMap.Put(attrFeature.FID, attrFeature.Attributes["FID_FROM"].ValueLong);
                                }
                                else if (attrFeature.Attributes["F_CLASS_ID_TO"].ValueLong == geomFeatureClass.ID)
                                {
                                    lineGeomFidToManholeFidMap.Put(attrFeature.FID, attrFeature.Attributes["FID_TO"].ValueLong);
                                }
                            }

                            if (lineGeomFidToManholeFidMap.Count != 0)
                            {
                                // get all manholes involved

                                HashSet<long> manholeFidsToProcess = HashSet<long>.Items(lineGeomFidToManholeFidMap.Comparer, lineGeomFidToManholeFidMap.Values);
                                HashMap<long, Feature> manholeFidsToAttrFidMap = new HashMap<long, Feature>();

                                foreach (Feature f in utility.PointFeatureClass.GetFeatures(false, manholeFidsToProcess))
                                {
                                    manholeFidsToAttrFidMap.Add(f.FID, f);
                                }

                                // the reason why calculations are needed in batch rather than triggered by
                                // each feature event is because in batch mode, the active feature(s) might
                                // not have been inserted into DB yet so connections rule might return
                                // insufficient results

                                foreach (FidCancelEventArgs e in eventArgs)
                                {
                                    long manholeFid;
                                    Feature manholeFeature;
                                    if (lineGeomFidToManholeFidMap.TryGetValue(e.FID, out manholeFid) &&
                                        manholeFidsToAttrFidMap.TryGetValue(manholeFid, out manholeFeature))
                                    {
                                        IDictionary dict = GetDict(e);
                                        // The point Feature itself is stored under
                                        // StartManholePoint, whether it came from FID_FROM or
                                        // FID_TO. ComputeNbrOfSectionsTopoChange_AD reads this key
                                        // with 'as Feature', so the value must stay a Feature.
                                        dict[DictEntries.StartManholePoint] = manholeFeature;
                                    }
                                }
                            }
                        }
                    }

                }
            }
        }

        /// <summary>
        /// This function will actually refresh the section count for the
        /// starting & ending manholes
        ///  
        ///  NOTE: 
        ///  ONLY UPDATE MANHOLE ATTRIBUTES IN BEF!!!
        /// </summary>
        /// <param name="eventArgs"></param>
        /// <param name="parameters"></param>
        public void ComputeNbrOfSectionsTopoChange_AD(FidEventArgs[] eventArgs, params string[] parameters)
        {
            Utility utility;
            // Keyed by manhole attribute FID with an Int64 comparer, so a manhole reached from
            // several deleted sections is saved once, in its last computed state.
            HashMap<long, Feature> manholesToBeUpdated = new HashMap<long, Feature>(Autodesk.Map.IM.Collections.Generic.EqualityComparers.Int64EqualityComparer.Instance);

            foreach (IGrouping<FeatureClass, FidEventArgs> item in eventArgs.GroupBy(e => { return e.FeatureClass; }))
            {
                if (item.Key != null)
                {
                    FeatureClass attrFeatureClass = item.Key;
                    utility = GetUtility(attrFeatureClass);
                    if (utility != null)
                    {
                        // Every event of the batch is read for each qualifying group; repeated
                        // visits only recompute the counts and overwrite the same map entry.
                        foreach (FidEventArgs e in eventArgs)
                        {
                            IDictionary dict = GetDict(e);
                            // A missing key in the Hashtable yields null, so events with no stored
                            // point are skipped.
                            Feature startManholeFeature = dict[DictEntries.StartManholePoint] as Feature;
                            if (startManholeFeature != null)
                            {
                                UtilityFeature startManhole = GetUtilityFeatureFromGeomFeature(startManholeFeature);
                                if (startManhole != null)
                                {
                                    // Returns the manhole's attribute feature only if its section
                                    // counts changed, so unchanged manholes are never written.
                                    Feature manholeFeature = UpdateNbrOfSectionsForManholeAtPoint((UtilityPoint)startManhole);
                                    if (manholeFeature != null)
                                    {
                                        manholesToBeUpdated.Put(manholeFeature.FID, manholeFeature);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Saves with one UpdateFeatures call per feature class after all events, instead of
            // one call per manhole.
            foreach (KeyValuePair<FeatureClass, FeatureList> item in manholesToBeUpdated.Values.GroupByFeatureClass())
            {
                item.Key.UpdateFeatures(item.Value, false);
            }
        }


        /// <summary>
        /// This function is to set the value of the input step and the fall height to 0 by default

        /// </summary>
        /// <param name="eventArgs"></param>
        /// <param name="parameters"></param>
        public void SetInputStepAndFallHeightDefault_AI(FeatureEventArgs[] eventArgs, params string[] parameters)
        {
            List<Feature> updatedList = new List<Feature>();

            // All collected features are saved through this WW_SECTION class, so only WW_SECTION
            // features may be added to the list.
            FeatureClass attrFeatureClass = this.Connection.FeatureClasses["WW_SECTION"];

            foreach (FeatureEventArgs e in eventArgs)
            {
                Feature newFeature = e.Feature;

                FeatureClass fc = newFeature.FeatureClass;

                // Events of any other class are ignored.
                if (string.Equals(fc.Name, "WW_SECTION", StringComparison.OrdinalIgnoreCase))
                {
                    bool bNeedSave = false;

                    // A missing attribute leaves that value untouched and does not by itself mark
                    // the feature for saving.
                    Attribute attrInputStep = newFeature.Attributes["INPUT_STEP"];
                    if (attrInputStep != null)
                    {
                        // A value that is already 0 is also rewritten and marks the feature for
                        // saving, so a section inserted with both values at 0 is still updated.
                        // For example, INPUT_STEP null and FALL_HEIGHT 1.5 gives INPUT_STEP 0.0
                        // with FALL_HEIGHT unchanged.
                        if (attrInputStep.IsDBNull || (attrInputStep.ValueDouble == 0))
                        {
                            attrInputStep.Value = 0.0;
                            bNeedSave = true;
                        }
                    }

                    Attribute attrFallHeight = newFeature.Attributes["FALL_HEIGHT"];
                    if (attrFallHeight != null)
                    {
                        if (attrFallHeight.IsDBNull || (attrFallHeight.ValueDouble == 0))
                        {
                            attrFallHeight.Value = 0.0;
                            bNeedSave = true;
                        }
                    }

                    if (bNeedSave)
                    {
                        updatedList.Add(newFeature);
                    }
                }
            }

            // A single batch update, skipped when no section needed a value.
            if (updatedList.Count > 0)
            {
                attrFeatureClass.UpdateFeatures(updatedList, false);
            }



        }



        #region private util functions

        /// <summary>
        /// Compares two utility features by the FID of their attribute features. Null features and
        /// missing attribute features count as equal to each other and unequal to any feature that
        /// has one.
        /// </summary>
        private bool SameAttrFeature(UtilityFeature first, UtilityFeature second)
        {
            Feature firstFeature = (first == null) ? null : first.AttrFeature;
            Feature secondFeature = (second == null) ? null : second.AttrFeature;

            if (firstFeature == null)
            {
                return (secondFeature == null);
            }

            return (secondFeature != null && firstFeature.FID == secondFeature.FID);
        }

        /// <summary>
        /// Resolves the utility class through UtilityFeatureClassFactory and wraps the geometry
        /// feature; null input or an unresolved class gives null.
        /// </summary>
        private static UtilityFeature GetUtilityFeatureFromGeomFeature(Feature feature)
        {
            if (feature == null)
            {
                return null;
            }

            UtilityFeatureClass uClass = UtilityFeatureClassFactory.GetInstance(feature);
            if (uClass != null)
            {
                return uClass.GetUtilityFeature(feature);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Attribute-side counterpart that returns every utility feature for one attribute feature,
        /// or an empty array when no utility class is resolved; unlike the geometry variant it does
        /// not test its argument for null.
        /// </summary>
        private static UtilityFeature[] GetUtilityFeatureFromAttrFeature(Feature attrFeature)
        {
            UtilityFeatureClass uClass = UtilityFeatureClassFactory.GetInstance(attrFeature);
            if (uClass != null)
            {
                return uClass.GetUtilityFeatures(attrFeature);
            }
            else
            {
                return new UtilityFeature[0];
            }
        }

        /// <summary>
        /// Returns the dictionary held for the container through GetValue/SetValue, creating and
        /// storing an empty Hashtable on first use, so the result is never null. The before rules
        /// write DictEntries keys into it, and the after rules read them back under the same keys.
        /// </summary>
        private IDictionary GetDict(IDataContainer container)
        {
            IDictionary dict = GetValue(container) as IDictionary;
            if (dict == null)
            {
                dict = new Hashtable();
                SetValue(container, dict);
            }
            return dict;
        }

        /// <summary>
        /// Recounts the sections at a manhole: lines leaving the point go into NR_OUTPUT_SECTION
        /// and lines arriving go into NR_INPUT_SECTION. Returns the changed attribute feature for
        /// the caller to save, or null when the point, its attribute feature or either attribute is
        /// missing, or nothing changed.
        /// </summary>
        private static Feature UpdateNbrOfSectionsForManholeAtPoint(UtilityPoint manholePoint)
        {
            // get all sections at this manhole

            if (manholePoint == null)
            {
                return null;
            }

            Feature attrFeature = manholePoint.AttrFeature;
            if (attrFeature == null)
            {
                return null;
            }

            Attribute inputSectionAttribute = attrFeature.Attributes["NR_INPUT_SECTION"];
            Attribute outputSectionAttribute = attrFeature.Attributes["NR_OUTPUT_SECTION"];

            // Features lacking either count attribute are left alone.
            if (inputSectionAttribute == null || outputSectionAttribute == null)
            {
                return null;
            }

            List<UtilityLine> leaveUtilityLines, arriveUtilityLines;

            // geometric connectivity will cleverly keep track of input/output utility lines

            manholePoint.GetConnectedStartingEndingLines(out leaveUtilityLines, out arriveUtilityLines);

            bool changed = false;

            // A DBNull value is always written, even for a count of 0. For example, 2 arriving and
            // 1 leaving lines against stored values 2 and 0 rewrites only NR_OUTPUT_SECTION to 1
            // and returns the feature.
            if (outputSectionAttribute.IsDBNull || outputSectionAttribute.ValueInt != leaveUtilityLines.Count)
            {
                outputSectionAttribute.Value = leaveUtilityLines.Count;
                changed = true;
            }
            if (inputSectionAttribute.IsDBNull || inputSectionAttribute.ValueInt != arriveUtilityLines.Count)
            {
                inputSectionAttribute.Value = arriveUtilityLines.Count;
                changed = true;
            }

            // Null tells the caller there is nothing to save.
            if (!changed)
            {
                return null;
            }
            
            return attrFeature;
        }

        #endregion
    }
}
