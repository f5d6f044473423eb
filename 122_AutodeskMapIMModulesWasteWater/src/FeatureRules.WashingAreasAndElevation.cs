/*
 * Keeps foreign-key links between wastewater features in step with their geometry and recomputes
 * elevation-related attributes of sections, manholes and covers. Each public handler receives a
 * batch of FeatureCancelEventArgs, filters it by feature class name, and either writes the link
 * onto the incoming feature or loads related features and saves them with UpdateFeature. Washing
 * areas link to sections through FID_WASHING_AREA, and drain areas link to sub drain areas through
 * FID_DRAIN_AREA, with handlers for both sides of each link. Elevation handling builds a
 * ComputeSectionAttributeData for each affected section and runs PerformCalculations, which works
 * through a priority-ordered list of attribute formulas. The shared _lockComputeSectionElevation
 * flag stops a nested call from recomputing while an outer one is still running.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Events;
using Autodesk.Map.IM.FeatureRules;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Modules.WasteWater.API;
using Autodesk.Map.IM.Utilities;
using Attribute = Autodesk.Map.IM.Data.Attribute;

namespace Autodesk.Map.IM.Modules.WasteWater
{
   using Autodesk.Map.IM.Tools.Delegates;

   public partial class FeatureRules : FeatureRulePlugIn
   {
      /// <summary>
      /// Sets FID_WASHING_AREA on incoming WW_SECTION features from the washing areas their
      /// geometry lies in. It only acts when the section's utility class is a line string.
      /// </summary>
      public void ConnSectionWashingArea_BI(FeatureCancelEventArgs[] eventArgs, params string[] parameters)
      {
         // Features are grouped by class first, so the utility class lookup runs once per class
         // and not once per feature.
         foreach (var featureClassGroups in eventArgs.Select((FeatureCancelEventArgs e) => e.Feature).GroupByFeatureClass())
         {
            var featureClass = featureClassGroups.Key;
            if (string.Equals(featureClass.Name, "WW_SECTION", StringComparison.Ordinal))
            {
               var ufc = UtilityFeatureClassFactory.GetInstance(featureClass);
               if (ufc != null && ufc.GeometryType == FeatureClassType.LineString)
               {
                  // A section's attribute feature can have several utility lines, so the lines are
                  // grouped by attribute FID. Each group then stands for one section.
                  foreach (var ufGroups in ufc.GetUtilityFeaturesFromAttrFeatures(featureClassGroups.Value).Cast<UtilityLine>()
                     .GroupBy((UtilityLine uf) => uf.AttrFeature.FID))
                  {
                     Feature newWashingArea = null;
                     // The set collects distinct area FIDs across every line of the section. An
                     // area hit by two lines is counted once.
                     var washingAreaFIDs = new Autodesk.Map.IM.Collections.Generic.HashSet<long>(EqualityComparers.Int64EqualityComparer.Instance);
                     foreach (var uf in ufGroups)
                     {
                        // The first line's attribute feature receives the result. Each line in the
                        // group shares that FID, and a group is never empty, so this is never null
                        // after the loop.
                        newWashingArea ??= uf.AttrFeature;
                        var geomFeature = uf.GeomFeature;
                        if (geomFeature != null)
                        {
                           foreach (var affectingAreaFID in FindAreasForFeature(geomFeature, "WW_WASHING_AREA"))
                           {
                              washingAreaFIDs.Put(affectingAreaFID);
                           }
                        }
                     }

                     // The link is set only when exactly one area covers the section. Example:
                     // line A lies in area 7 and line B in areas 7 and 9, so the set is {7, 9} and
                     // nothing is written. With zero or several areas the existing value is left
                     // unchanged, not cleared.
                     if (washingAreaFIDs.Count == 1)
                     {
                        // The loop only pulls out the single element of the set.
                        foreach (var washingAreaFID in washingAreaFIDs)
                        {
                           newWashingArea.Attributes["FID_WASHING_AREA"].Value = washingAreaFID;
                        }
                     }
                  }
               }
            }
         }
      }

      /// <summary>
      /// Handles WW_LINE features. When a line lies in exactly one washing area, that area's FID is
      /// written to the WW_SECTION referenced by the line's FID_ATTR, and the section is saved.
      /// </summary>
      public void ConnSectionWashingArea_BU(FeatureCancelEventArgs[] eventArgs, params string[] parameters)
      {
         foreach (var eventArg in eventArgs)
         {
            var wwLineFeature = eventArg.Feature;
            var featureClass = wwLineFeature.FeatureClass;
            if (featureClass?.Name.Equals("WW_LINE", StringComparison.InvariantCulture) == true)
            {
               // Only this line's geometry is checked, not the section's other lines.
               var affectingAreaFIDs = FindAreasForFeature(wwLineFeature, "WW_WASHING_AREA");

               if (affectingAreaFIDs.Count == 1)
               {
                  var wwSectionClass = Connection.FeatureClasses["WW_SECTION"];
                  var fidAttrAttribute = wwLineFeature.Attributes["FID_ATTR"];
                  // A line without FID_ATTR has no section to update, so it is skipped.
                  if (!fidAttrAttribute.IsDBNull)
                  {
                     var fidAttr = fidAttrAttribute.ValueLong;
                     var wwSection = wwSectionClass.GetFeature(fidAttr);

                     // GetFeature may return null for an FID with no matching row. In that case no
                     // update is attempted.
                     if (wwSection != null)
                     {
                        var fidWashingAreaAttribute = wwSection.Attributes["FID_WASHING_AREA"];
                        fidWashingAreaAttribute.Value = affectingAreaFIDs[0];
                        wwSectionClass.UpdateFeature(ref wwSection);
                     }
                  }
               }
            }
         }
      }

      /// <summary>
      /// Runs for a washing area that is inserted or updated, and re-links all WW_SECTION features
      /// to match the area's current footprint.
      /// </summary>
      public void ConnWashingAreaSection_BIU(FeatureCancelEventArgs[] eventArgs, params string[] parameters)
      {
         foreach (var eventArg in eventArgs)
         {
            var washingArea = eventArg.Feature;
            var featureClass = washingArea.FeatureClass;
            if (string.Compare(featureClass.Name, "WW_WASHING_AREA", StringComparison.OrdinalIgnoreCase) == 0)
            {
               var wwSectionClass = Connection.FeatureClasses["WW_SECTION"];
               var ufc = UtilityFeatureClassFactory.GetInstance(wwSectionClass);
               // The sections whose utility geometry falls inside the area are the new set of
               // linked sections.
               var utilityFeaturesAffected = FindUtilityFeaturesInArea(washingArea, ufc);
               // Keying by the attribute FID collapses several utility lines of one section into a
               // single entry.
               var sectionFIDtoUfDictionary = new HashMap<long, UtilityFeature>();
               foreach (var uf in utilityFeaturesAffected)
               {
                  sectionFIDtoUfDictionary.Put(uf.AttrFeature.FID, uf);
               }

               // These are the sections that currently point at this area in the database. The
               // filter is built by appending the area FID to the attribute name.
               var wwSections = wwSectionClass.GetFeatures(false, "FID_WASHING_AREA=" + washingArea.FID);
               foreach (var wwSection in wwSections)
               {
                  // A section that points here but no longer lies inside the area has its link
                  // cleared. Clearing runs before assignment, so a section that is still inside is
                  // only written once, by the loop below.
                  if (!sectionFIDtoUfDictionary.ContainsKey(wwSection.FID))
                  {
                     var feat = wwSection;
                     var attribute = feat.Attributes["FID_WASHING_AREA"];
                     attribute.Value = DBNull.Value;
                     wwSectionClass.UpdateFeature(ref feat);
                  }
               }

               // Every section found inside the area is written, even when it already held this
               // FID.
               foreach (var uf in sectionFIDtoUfDictionary.Values)
               {
                  var feat = uf.AttrFeature;
                  var attribute = feat.Attributes["FID_WASHING_AREA"];
                  attribute.Value = washingArea.FID;
                  wwSectionClass.UpdateFeature(ref feat);
               }
            }
         }
      }       

      /// <summary>
      /// Sets FID_DRAIN_AREA on an incoming WW_SUB_DRAIN_AREA feature that has geometry. The value
      /// goes onto the event's own feature, and UpdateFeature is not called.
      /// </summary>
      public void ConnSubAreaWDrainArea_BIU(FeatureCancelEventArgs[] eventArgs, params string[] parameters)
      {
         foreach (var eventArg in eventArgs)
         {
            var subDrainArea = eventArg.Feature;
            var featureClass = subDrainArea.FeatureClass;
            if (featureClass != null &&
                string.Equals(featureClass.Name, "WW_SUB_DRAIN_AREA", StringComparison.OrdinalIgnoreCase) &&
                subDrainArea.Geometry != null)
            {
               var drainAreas = FindDrainAreasForSubDrainArea(subDrainArea);
               var fidDrainAreaAttribute = subDrainArea.Attributes["FID_DRAIN_AREA"];
               // No enclosing drain area clears the link and one sets it. With two or more, the
               // current value stays as it is.
               if (drainAreas.Count == 0)
               {
                  fidDrainAreaAttribute.Value = DBNull.Value;
               }
               else if (drainAreas.Count == 1)
               {
                  fidDrainAreaAttribute.Value = drainAreas[0].FID;
               }
            }
         }
      }

      /// <summary>
      /// Keeps the subDrainArea list current with drainAreaClass
      /// </summary>
      /// <param name="eventArgs"></param>
      /// <param name="parameters"></param>
      public void ConnDrainAreaWSubArea_BIU(FeatureCancelEventArgs[] eventArgs, params string[] parameters)
      {
         // Each feature must have a class and a valid polygon within the class tolerance before
         // its class name is checked.
         foreach (var eventArg in eventArgs)
         {
            var drainArea = eventArg.Feature;
            var featureClass = drainArea.FeatureClass;
            if (featureClass != null && drainArea.Geometry != null)
            {
               var drainAreaPolygon = drainArea.Geometry as Polygon;
               if (drainAreaPolygon != null && drainAreaPolygon.IsValid(featureClass.Tolerance))
               {
                  if (string.Compare(featureClass.Name, "WW_DRAIN_AREA", StringComparison.OrdinalIgnoreCase) == 0)
                  {
                     // Sub drain areas that now lie in this drain area are compared with those
                     // that reference it through FID_DRAIN_AREA.
                     var subDrainAreas = FindSubDrainAreasForDrainArea(drainArea);
                     var subDrainAreaClass = featureClass.Connection.FeatureClasses["WW_SUB_DRAIN_AREA"];
                     var drainAreaFilter = "FID_DRAIN_AREA=" + drainArea.FID;
                     var subDrainAreasAffected = subDrainAreaClass.GetFeatures(false, drainAreaFilter);
                     foreach (var subDrainArea in subDrainAreasAffected)
                     {
                        // A sub area that references this drain area but is no longer found inside
                        // it has its link set to null and is saved.
                        if (!subDrainAreas.Contains(subDrainArea))
                        {
                           var feat = subDrainArea;
                           var attribute = feat.Attributes["FID_DRAIN_AREA"];
                           attribute.Value = DBNull.Value;
                           subDrainAreaClass.UpdateFeature(ref feat);
                        }
                     }
                     // Every sub area found inside is then linked and saved, whatever its previous
                     // value.
                     foreach (var subDrainArea in subDrainAreas)
                     {
                        var feat = subDrainArea;
                        var attribute = feat.Attributes["FID_DRAIN_AREA"];
                        attribute.Value = drainArea.FID;
                        subDrainAreaClass.UpdateFeature(ref feat);
                     }
                  }
               }
            }
         }
      }

      /// <summary>
      /// Updates the computed attribute values of sections, manholes and covers which have been added or modified
      /// </summary>
      /// <param name="eventArgs"></param>
      /// <param name="parameters"></param>
      public void ComputeSectionElevation_BIU(FeatureCancelEventArgs[] eventArgs, params string[] parameters)
      {
         // The priorities are loaded from WasteWaterOptions on first use through ??=. They are
         // then reused for every feature in this call.
         ComputeSectionAttributePriority[] attributePriorities = null;
         // Grouping by feature class lets the computable-attribute list and the class-name branch
         // be chosen once per class.
         var newOrModifiedFeaturesByFeatureClass = eventArgs.GroupBy(e => e.Feature.FeatureClass, EqualityComparers.DefaultEqualityComparer<FeatureClass>.Instance);
         foreach (var featureClassGroup in newOrModifiedFeaturesByFeatureClass)
         {
            var featureClass = featureClassGroup.Key;
            var featuresToHandle = new List<Feature>();
            foreach (var eventArg in featureClassGroup)
            {
               // Features that arrive as part of a join are skipped entirely.
               if (!eventArg.IsPartOfJoin)
               {
                  var attrFeature = eventArg.Feature;
                  // Despite its name, this flag becomes false as soon as one computable attribute
                  // of the class reports Modified. The feature is handled only in that case, so a
                  // feature with no modified computable attribute is left out.
                  var hasModifiedComputableAttributes = true;
                  foreach (var attr in ComputeSectionAttributePriority.GetComputableAttributes(featureClass))
                  {
                     var computableAttr = ComputeSectionAttributePriority.GetAttribute(attr, attrFeature);
                     if (computableAttr != null && computableAttr.Modified)
                     {
                        hasModifiedComputableAttributes = false;
                        break;
                     }
                  }

                  if (!hasModifiedComputableAttributes)
                  {
                     featuresToHandle.Add(attrFeature);
                  }
               }
            }

            if (featuresToHandle.Count > 0)
            {
               System.Collections.IEnumerable attrAndUfFeatures;
               // Manholes are turned into utility features because NodeFeature.Create needs a
               // UtilityPoint. The whole class is skipped when there is no utility class for it.
               if (string.Equals(featureClass.Name, "WW_MANHOLE", StringComparison.OrdinalIgnoreCase))
               {
                  var ufc = UtilityFeatureClassFactory.GetInstance(featureClass);
                  if (ufc == null)
                  {
                     continue;
                  }
                  attrAndUfFeatures = ufc.GetUtilityFeaturesFromAttrFeatures(featuresToHandle);
               }
               else
               {
                  attrAndUfFeatures = featuresToHandle;
               }

               // The enumerable is non-generic because it holds either plain Features or, for
               // manholes, UtilityPoints. The cast below depends on that split.
               foreach (var attrAndUfFeature in attrAndUfFeatures)
               {
                  var attrFeature = attrAndUfFeature as Feature;
                  UtilityPoint ufManhole = null;
                  if (attrFeature == null)
                  {
                     ufManhole = (UtilityPoint)attrAndUfFeature;
                     attrFeature = ufManhole.AttrFeature;
                  }
                  // While the flag is set, any re-entrant call of this handler skips its features.
                  // The finally block clears the flag again, including when a branch leaves
                  // through continue.
                  if (!_lockComputeSectionElevation)
                  {
                     _lockComputeSectionElevation = true;
                     try
                     {
                        // A cover refers to up to two manholes through FID_FEATURE_1 and
                        // FID_FEATURE_2. Sections are recomputed around each of them, with this
                        // cover as the given cover feature.
                        if (string.Equals(featureClass.Name, "WW_COVER", StringComparison.OrdinalIgnoreCase))
                        {
                           var manholeClass = featureClass.Connection.FeatureClasses["WW_MANHOLE"];
                           var startMhAttr = attrFeature.Attributes["FID_FEATURE_1"];
                           var endMhAttr = attrFeature.Attributes["FID_FEATURE_2"];

                           var manholeFids = new List<long>();
                           if (!startMhAttr.IsDBNull)
                           {
                              manholeFids.Add(startMhAttr.ValueLong);
                           }

                           if (!endMhAttr.IsDBNull)
                           {
                              // When both attributes hold the same FID, for example 42 and 42, the
                              // manhole is listed once so it is not computed twice.
                              if (manholeFids.Count == 0 || manholeFids[0] != endMhAttr.ValueLong)
                              {
                                 manholeFids.Add(endMhAttr.ValueLong);
                              }
                           }

                           if (manholeFids.Count != 0)
                           {
                              var manholeFeats = manholeClass.GetFeatures(true, manholeFids);
                              if (manholeFeats.Count != 0)
                              {
                                 // The loaded manhole attribute features are converted into
                                 // utility points. Each one is handed on as a NodeFeature.
                                 var manholeUfs = UtilityFeatureClass.CreateUtilityFeaturesFromMixedAttrFeatures(manholeFeats);
                                 foreach (UtilityPoint uf in manholeUfs)
                                 {
                                    var manhole = NodeFeature.Create(uf);
                                    attributePriorities ??= new WasteWaterOptions(Connection).ComputeSectionAttributePriorities;
                                    PerformCalculationsForManhole(manhole, attrFeature, attributePriorities);
                                 }

                                 continue;
                              }
                           }
                        }
                        else if (string.Equals(featureClass.Name, "WW_MANHOLE", StringComparison.OrdinalIgnoreCase))
                        {
                           // For a manhole, no cover is passed in. PerformCalculationsForManhole
                           // then looks up the manhole's first cover with a Z value.
                           attributePriorities ??= new WasteWaterOptions(Connection).ComputeSectionAttributePriorities;
                           var manhole = NodeFeature.Create(ufManhole);
                           PerformCalculationsForManhole(manhole, null, attributePriorities);
                           continue;
                        }
                        else if (string.Equals(featureClass.Name, "WW_SECTION", StringComparison.OrdinalIgnoreCase))
                        {
                           // Every related feature is wrapped in a cached lazy value, so a manhole
                           // or cover is only loaded if a formula actually asks for it, and only
                           // once.
                           var section = new Lazy<Section>(() => new Section(attrFeature)).GetCached();
                           var startManhole = new Lazy<NodeFeature>(() => section.Invoke().StartManhole).GetCached();
                           var endManhole = new Lazy<NodeFeature>(() => section.Invoke().EndManhole).GetCached();

                           var startCoverAttrFeature = new Lazy<Feature>(() =>
                           {
                              var startMh = startManhole.Invoke();
                              return startMh?.FirstCoverFeatureWithZValue;
                           }).GetCached();

                           var endCoverAttrFeature = new Lazy<Feature>(() =>
                           {
                              var endMh = endManhole.Invoke();
                              return endMh?.FirstCoverFeatureWithZValue;
                           }).GetCached();

                           var data = new ComputeSectionAttributeData(section, startManhole, endManhole, startCoverAttrFeature, endCoverAttrFeature);
                           attributePriorities ??= new WasteWaterOptions(Connection).ComputeSectionAttributePriorities;
                           PerformCalculations(data, attributePriorities);

                           // The section itself is not saved here; it is the feature raising the
                           // event. Only the related manholes and covers are written back.
                           data.UpdateStartManhole();
                           data.UpdateEndManhole();
                           data.UpdateStartCover();
                           data.UpdateEndCover();
                        }
                     }
                     finally
                     {
                        _lockComputeSectionElevation = false;
                     }
                  }
               }
            }
         }
      }

       /// <summary>
       /// Performs all the calculations for the outputSections and inputSections of the given Manhole
       /// </summary>
       /// <param name="manhole"></param>
       /// <param name="coverAttrFeature"></param>
       /// <param name="attributePriorities"></param>
       private void PerformCalculationsForManhole(NodeFeature manhole, Feature coverAttrFeature, ComputeSectionAttributePriority[] attributePriorities)
       {
           // Recomputes every section entering or leaving the manhole. The manhole is treated as
           // the start node of its output sections and the end node of its input sections.
           if (manhole == null)
           {
               return;
           }
           Lazy<Feature> coverFeatureLazy;
           bool updateCover;
           bool updateManhole;
           // Without a cover argument, the caller is a manhole change. The cover is looked up and
           // saved, and the manhole is not saved. With a cover argument it is the other way round:
           // the given cover is not saved and the manhole is.
           if (coverAttrFeature == null)
           {
               coverFeatureLazy = new Lazy<Feature>(() => manhole.FirstCoverFeatureWithZValue).GetCached();
               updateCover = true;
               updateManhole = false;
           }
           else
           {
               // Here the lazy value only returns the feature already passed in, so it is not
               // wrapped with GetCached.
               coverFeatureLazy = new Lazy<Feature>(() => coverAttrFeature);
               updateCover = false;
               updateManhole = true;
           }

           var outputSections = manhole.OutputSections;
           foreach (var outputSection in outputSections)
           {
               var section = outputSection;
               var endManhole = new Lazy<NodeFeature>(() => section.EndManhole).GetCached();
               var endCoverAttrFeature = new Lazy<Feature>(() =>
               {
                   var endMh = endManhole.Invoke();
                   return endMh?.FirstCoverFeatureWithZValue;
               }).GetCached();

               // For an output section this manhole and its cover take the start positions. The
               // far end's manhole and cover are loaded lazily.
               var data = new ComputeSectionAttributeData(new Lazy<Section>(() => section), new Lazy<NodeFeature>(() => manhole), endManhole, coverFeatureLazy, endCoverAttrFeature);
               PerformCalculations(data, attributePriorities);

               if (updateManhole)
               {
                   data.UpdateStartManhole();
               }

               if (updateCover)
               {
                   data.UpdateStartCover();
               }

               // The far end and the section are always saved, whichever feature triggered the
               // calculation.
               data.UpdateEndManhole();
               data.UpdateEndCover();
               data.UpdateSection();
           }
           var inputSections = manhole.InputSections;
           foreach (var inputSection in inputSections)
           {
               var section = inputSection;
               var startManhole = new Lazy<NodeFeature>(() => section.StartManhole).GetCached();
               var startCoverAttrFeature = new Lazy<Feature>(() =>
               {
                   var startMh = startManhole.Invoke();
                   return startMh?.FirstCoverFeatureWithZValue;
               }).GetCached();

               // For an input section the roles are reversed: this manhole and its cover take the
               // end positions.
               var data = new ComputeSectionAttributeData(new Lazy<Section>(() => inputSection), startManhole, new Lazy<NodeFeature>(() => manhole), startCoverAttrFeature, coverFeatureLazy);
               PerformCalculations(data, attributePriorities);


               if (updateManhole)
               {
                   data.UpdateEndManhole();
               }

               if (updateCover)
               {
                   data.UpdateEndCover();
               }

               data.UpdateStartManhole();
               data.UpdateStartCover();
               data.UpdateSection();
           }

           // If there are no input or output sections to the manhole, just update the manhole or its cover
           if (inputSections.Count == 0 && outputSections.Count == 0)
           {
               // With no sections attached, no section or far end is passed. Only the formulas
               // that need just this manhole and its cover can produce values.
               var data = new ComputeSectionAttributeData(null, new Lazy<NodeFeature>(() => manhole), null, coverFeatureLazy, null);
               PerformCalculations(data, attributePriorities);

               if (updateManhole)
               {
                   data.UpdateStartManhole();
               }

               if (updateCover)
               {
                   data.UpdateStartCover();
               }
           }
       }

       /// <summary>
       /// Performs all the necessary calculations for the WW_SECTION and WW_MANHOLE if they are based on the priority options
       /// </summary>
       /// <param name="data">The data to perform the calculations on.</param>
       /// <param name="attributePriorities">The priorities that have to be heeded in the calculations.</param>
       private void PerformCalculations(ComputeSectionAttributeData data, ComputeSectionAttributePriority[] attributePriorities)
       {
         // Every priority is put in the map, disabled ones too, so dependent lookups and the
         // formulas can see all of them through data.Priorities.
         var priorityMap = new HashMap<ComputeSectionAttribute, ComputeSectionAttributePriority>();
         for (int i = 0; i < attributePriorities.Length; i++)
         {
            priorityMap.Put(attributePriorities[i].Attribute, attributePriorities[i]);
         }
         data.Priorities = priorityMap;

         // The work list holds only enabled attributes, in ascending Priority order, and is used
         // as a queue taken from the front.
         var attrPriorities = new List<ComputeSectionAttributePriority>(attributePriorities.Where(a => a.Enabled).OrderBy(a => a.Priority));
         while (attrPriorities.Count > 0)
         {
            var attrPriority = attrPriorities[0];
            attrPriorities.RemoveAt(0);
            if (attrPriority.Enabled)
            {
               // An attribute missing from the data, or lacking a formula for it, is skipped
               // without affecting the rest of the list.
               var attribute = attrPriority.GetAttribute(data);
               if (attribute == null)
               {
                  continue;
               }

               var formula = attrPriority.GetFormulaForAttribute(data);
               if (formula == null)
               {
                  continue;
               }

               var computedAttrValue = formula(data);
               var currentAttrValue = attribute.ValueNullableDouble;
               // Values are compared as nullable doubles. When the computed value equals the
               // stored one, nothing changes and no dependent attribute is queued.
               if (currentAttrValue == computedAttrValue)
               {
                  continue;
               }

               attribute.Value = computedAttrValue;
               var prioritiesAdded = false;
               // After a value changes, its enabled dependents that are not already waiting are
               // appended. That includes dependents already handled earlier, so they are computed
               // again against the new value.
               var dependentAttributes = ComputeSectionAttributePriority.GetDependentAttributes(attrPriority.Attribute);
               for (int i = 0; i < dependentAttributes.Length; i++)
               {
                  var depAttrPriority = priorityMap[dependentAttributes[i]];
                  if (depAttrPriority.Enabled && !attrPriorities.Contains(depAttrPriority))
                  {
                     attrPriorities.Add(depAttrPriority);
                     prioritiesAdded = true;
                  }
               }

               // Re-sorting keeps the queue in priority order. Example: with A=1, B=2, C=3 and C
               // already done, a change to A that re-adds C leaves [B, C], so B still runs before
               // C.
               if (prioritiesAdded)
               {
                  attrPriorities.Sort((a1, a2) => a1.Priority.CompareTo(a2.Priority));
               }
            }
         }
       }
   }
}
