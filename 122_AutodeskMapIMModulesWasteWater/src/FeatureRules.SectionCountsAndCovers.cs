/*
 * Handlers for the waste water feature rules, run around insert, update and delete events, that
 * keep derived attributes in step with edits. The before-event handlers put the section's utility
 * feature and its start and end manhole points into each event's dictionary through GetDict. The
 * matching after-event handlers read those entries back so they can refresh the section count of
 * both old and new manholes through UpdateNbrOfSectionsForManholeAtPoint. Within a batch, manholes
 * are collected in FID-keyed maps so each is refreshed once before UpdateFeatures saves them.
 * Other handlers fill in maintenance dates, subdrain areas and inhabitant density, and link covers
 * to point detail features through two FID slots.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Events;
using Autodesk.Map.IM.FeatureRules;
using Autodesk.Map.IM.Utilities;
using Attribute = Autodesk.Map.IM.Data.Attribute;

namespace Autodesk.Map.IM.Modules.WasteWater
{
  /// <summary>
  /// Contains predefined feature restric rules.
  /// </summary>
#pragma warning disable 1591 // Disable warning CS1591

  public partial class FeatureRules : FeatureRulePlugIn
  {
    #region should only be run by one user at one time.

    #region Next maintenance date

    /// <summary>
    /// Computes the next inspection date as a sum of inspection date and inspection period.
    /// 
    /// Runs before insert and update.
    /// </summary>
    /// <param name="eventArgs">Feature event args.</param>
    /// <param name="parameters">Additional parameters.</param>
    public void ComputeNextMaintenanceDate_BIU(FeatureCancelEventArgs[] eventArgs, params string[] parameters)
    {
      // Each event is handled on its own, and the result is written onto the feature before it is
      // saved, so no separate update call is needed.
      foreach (FeatureCancelEventArgs featureEvent in eventArgs)
      {
        Feature feature = featureEvent.Feature;
        FeatureClass fc = feature.FeatureClass;
        if ((fc == null) || (feature == null))
          continue;
        Attribute attrNextDate = feature.Attributes["MAINTENANCE_NEXT_DATE"];
        Attribute attrDate = feature.Attributes["MAINTENANCE_DATE"];
        Attribute attrPeriod = feature.Attributes["MAINTENANCE_PERIOD"];

        // Without both a date and a period there is nothing to add, so any stored next date is
        // left as it is.
        if (attrDate == null || attrDate.IsDBNull || attrPeriod == null || attrPeriod.IsDBNull)
          continue;

        // A next date that the editor set in this same edit wins over the computed one.
        if (attrNextDate != null && attrNextDate.Modified) // set by the editor
          continue;

        // The date is recomputed only when one of its inputs changed, so saving other attributes
        // keeps a stored next date.
        if (attrDate.Modified || attrPeriod.Modified)
        {
          DateTime date = attrDate.ValueDateTime;
          // The period counts days and may be fractional: a period of 30 gives the date 30 days
          // later, and 1.5 adds one day and twelve hours.
          DateTime nextDate = date.AddDays(attrPeriod.ValueDouble);
          attrNextDate.Value = nextDate;
        }
      }
    }
    #endregion

    #region Compute nbr of section or nbr of line bounded by manhole
    /// <summary>
    /// Recomputes lines that are geometrically located within the updated manholes.
    /// 
    /// Runs after insert.
    /// </summary>
    /// <param name="eventArgs">Feature event args.</param>
    /// <param name="parameters">Additional parameters.</param>
    public void CompNbrOfSectionsManhole_AI(FeatureEventArgs[] eventArgs, params string[] parameters)
    {
      // Inserted features are grouped by feature class, and only the WW_MANHOLE group is handled
      // here.
      foreach (KeyValuePair<FeatureClass, FeatureList> kvp in (from e in eventArgs select e.Feature).GroupByFeatureClass())
      {
        FeatureClass fc = kvp.Key;
        if (string.Equals(fc.Name, "WW_MANHOLE", StringComparison.OrdinalIgnoreCase))
        {
          // Keyed by manhole FID, so a manhole that shows up more than once in the batch is
          // counted and saved once.
          HashMap<long, Feature> sectionMap = new HashMap<long, Feature>(EqualityComparers.Int64EqualityComparer.Instance);
          // The inserted features are attribute features here, so the utility features are built
          // from the attribute side.
          foreach (UtilityFeature uf in UtilityFeatureClass.CreateUtilityFeaturesFromMixedAttrFeatures(kvp.Value))
          {
            UtilityPoint up = (UtilityPoint)uf;
            // A point with no attribute feature has no manhole record to update.
            if (up.AttrFeature != null && !sectionMap.ContainsKey(up.AttrFeature.FID))
            {
              Feature updatedManhole = UpdateNbrOfSectionsForManholeAtPoint(up);
              // A null result is not collected, so nothing is saved for that point.
              if (updatedManhole != null)
              {
                sectionMap.Add(updatedManhole.FID, updatedManhole);
              }
            }
          }
          // All refreshed manholes are saved in one call once the whole group has been processed.
          fc.UpdateFeatures(sectionMap.Values, false);
        }
      }
    }

    /// <summary>
    /// Recomputes lines that are geometrically located within the updated manholes.
    /// 
    /// Runs after update.
    /// </summary>
    /// <param name="eventArgs">Feature event args.</param>
    /// <param name="parameters">Additional parameters.</param>
    public void CompNbrOfSectionsManhole_AU(FeatureEventArgs[] eventArgs, params string[] parameters)
    {
      foreach (KeyValuePair<FeatureClass, FeatureList> kvp in (from e in eventArgs select e.Feature).GroupByFeatureClass())
      {
        FeatureClass fc = kvp.Key;
        // Manhole geometry lives in WW_POINT, so a moved manhole is seen through this class and
        // not through WW_MANHOLE.
        if (string.Equals(fc.Name, "WW_POINT", StringComparison.OrdinalIgnoreCase))
        {
          // we can not assume that the 'manholes' were the only points updated, so we need to
          // filter those before computing nbr of sections
          HashMap<long, Feature> sectionMap = new HashMap<long, Feature>(EqualityComparers.Int64EqualityComparer.Instance);
          // Unlike the insert handler, these are geometry features, so the utility features are
          // built from the geometry side.
          foreach (UtilityFeature uf in UtilityFeatureClass.CreateUtilityFeaturesFromMixedGeomFeatures(kvp.Value))
          {
            UtilityPoint up = (UtilityPoint)uf;
            if (up.AttrFeature != null && !sectionMap.ContainsKey(up.AttrFeature.FID))
            {
              Feature updatedManhole = UpdateNbrOfSectionsForManholeAtPoint(up);
              if (updatedManhole != null)
              {
                sectionMap.Add(updatedManhole.FID, updatedManhole);
              }
            }
          }
          foreach (KeyValuePair<FeatureClass, FeatureList> classGroup in sectionMap.Values.GroupByFeatureClass())
          {
            classGroup.Key.UpdateFeatures(sectionMap.Values, false);
          }
        }
      }
    }


    /// <summary>
    /// Computes # of sections or # of lines bounded by manhole.
    /// 
    /// Runs before insert and update (and switch).
    /// </summary>
    /// <param name="eventArgs">Feature event args.</param>
    /// <param name="parameters">Additional parameters.</param>
    public void ComputeNbrOfSections_BIU(FeatureCancelEventArgs[] eventArgs, params string[] parameters)
    {
      // Keyed by FID, with Put overwriting, so if a FID appears twice the last event args for it
      // are kept.
      HashMap<long, FeatureCancelEventArgs> cancelMap = new HashMap<long, FeatureCancelEventArgs>(EqualityComparers.Int64EqualityComparer.Instance);
      for (int i = 0; i < eventArgs.Length; i++)
      {
        FeatureCancelEventArgs fca = eventArgs[i];
        // Attribute table rows are skipped because only geometry features are turned into utility
        // features below.
        if (fca.Feature != null && !fca.Feature.FeatureClass.IsAttributeTable)
        {
          cancelMap.Put(fca.Feature.FID, fca);
        }

      }
      // find features and check who's reference has been modified, but not geometry...
      foreach (KeyValuePair<FeatureClass, FeatureList> kvp in (from e in cancelMap.Values select e.Feature).GroupByFeatureClass())
      {
        FeatureClass fc = kvp.Key;
        foreach (UtilityFeature uf in UtilityFeatureClass.CreateUtilityFeaturesFromMixedGeomFeatures(kvp.Value))
        {
          FeatureCancelEventArgs fca;
          // The geometry FID finds the event that owns the dictionary where the before state is
          // kept.
          if (cancelMap.TryGetValue(uf.GeomFeature.FID, out fca))
          {
            FeatureClass attrFeatureClass = uf.UtilityFeatureClass.AttrFeatureClass;
            // Only lines whose attribute class is WW_SECTION count toward a manhole's section
            // total.
            if (attrFeatureClass != null && string.Equals(attrFeatureClass.Name, "WW_SECTION", StringComparison.OrdinalIgnoreCase))
            {
              UtilityLine ul = (UtilityLine)uf;
              IDictionary dict = GetDict(fca);
              // The utility feature is kept in the event dictionary alongside the manhole points.
              dict[DictEntries.UtilityFeature] = uf;

              // find start and end manholes of updated line...
              // note: we expect that the manholes are not changed concurrently...
              UtilityPoint startPoint, endPoint;
              // These endpoints are taken before the edit is saved, so they are the manholes the
              // section was joined to before. The after handler compares them with the endpoints
              // it finds after saving.
              ul.GetStartEndPoints(out startPoint, out endPoint);
              if (startPoint != null && startPoint.AttrFeature != null)
              {
                string fcName = startPoint.AttrFeature.FeatureClass.Name;
                // Only WW_MANHOLE endpoints are recorded. When an end has no manhole its entry
                // stays unset, and the after handler reads it as no previous manhole.
                if (string.Equals(fcName, "WW_MANHOLE", StringComparison.OrdinalIgnoreCase))
                {
                  dict[DictEntries.StartManholePoint] = startPoint;
                }
              }
              if (endPoint != null && endPoint.AttrFeature != null)
              {
                string fcName = endPoint.AttrFeature.FeatureClass.Name;
                if (string.Equals(fcName, "WW_MANHOLE", StringComparison.OrdinalIgnoreCase))
                {
                  dict[DictEntries.EndManholePoint] = endPoint;
                }
              }
            }
          }
        }
      }
    }


    /// <summary>
    /// Computes # of sections or # of lines bounded by manhole.
    /// 
    /// Runs after insert and update (and switch).
    /// </summary>
    /// <param name="eventArgs">Feature event args.</param>
    /// <param name="parameters">Additional parameters.</param>
    public void ComputeNbrOfSections_AIU(FeatureEventArgs[] eventArgs, params string[] parameters)
    {
      // Filled the same way as in the before handler, so each FID maps to the event whose
      // dictionary the before handler filled.
      HashMap<long, FeatureEventArgs> featureMap = new HashMap<long, FeatureEventArgs>(EqualityComparers.Int64EqualityComparer.Instance);
      for (int i = 0; i < eventArgs.Length; i++)
      {
        FeatureEventArgs e = eventArgs[i];
        if (e.Feature != null && !e.FeatureClass.IsAttributeTable)
        {          
          featureMap.Put(e.FID, e);
        }
      }

      foreach (KeyValuePair<FeatureClass, FeatureList> kvp in (from e in featureMap.Values select e.Feature).GroupByFeatureClass())
      {
        FeatureClass fc = kvp.Key;
        // Cleared for each feature-class group, so a manhole is refreshed at most once within a
        // group.
        HashMap<long, Feature> manholeAttrMap = new HashMap<long, Feature>(EqualityComparers.Int64EqualityComparer.Instance);         
        foreach (UtilityFeature uf in UtilityFeatureClass.CreateUtilityFeaturesFromMixedGeomFeatures(kvp.Value))
        {
          FeatureEventArgs e;
          if (featureMap.TryGetValue(uf.GeomFeature.FID, out e))
          {
            FeatureClass attrFeatureClass = uf.UtilityFeatureClass.AttrFeatureClass;
            if (attrFeatureClass != null && string.Equals(attrFeatureClass.Name, "WW_SECTION", StringComparison.OrdinalIgnoreCase))
            {
              UtilityLine sectionLine = (UtilityLine)uf;
              UtilityPoint startPoint, endPoint;
              // These endpoints are read after the save, so they describe the section's new
              // connections.
              sectionLine.GetStartEndPoints(out startPoint, out endPoint);

              IDictionary attrs = GetDict(e);
              // Entries the before handler did not set come back as null through the as cast.
              UtilityPoint prevStartManholePoint = attrs[DictEntries.StartManholePoint] as UtilityPoint;
              UtilityPoint prevEndManholePoint = attrs[DictEntries.EndManholePoint] as UtilityPoint;

              // Counts are refreshed only when the start manhole changed. The old manhole loses
              // the section and the new one gains it. For example, if a section's start moves from
              // manhole A to manhole B, both A and B are refreshed. If the end stays on C, C is
              // not touched.
              if (!SameAttrFeature(prevStartManholePoint, startPoint))
              {
                if (prevStartManholePoint != null && prevStartManholePoint.AttrFeature != null &&
                  !manholeAttrMap.ContainsKey(prevStartManholePoint.AttrFeature.FID))
                {
                  Feature updatedManhole = UpdateNbrOfSectionsForManholeAtPoint(prevStartManholePoint);
                  if (updatedManhole != null)
                  {
                    manholeAttrMap.Add(updatedManhole.FID, updatedManhole);
                  }
                }
                // Unlike the before handler, the new endpoint is not checked to be a WW_MANHOLE
                // here, so any attributed point is passed on.
                if (startPoint != null && startPoint.AttrFeature != null &&
                  !manholeAttrMap.ContainsKey(startPoint.AttrFeature.FID))
                {
                  Feature updatedManhole = UpdateNbrOfSectionsForManholeAtPoint(startPoint);
                  if (updatedManhole != null)
                  {
                    manholeAttrMap.Add(updatedManhole.FID, updatedManhole);
                  }
                }
              }
              // The end side follows the same steps as the start side, and the shared map stops a
              // manhole at both ends from being refreshed twice.
              if (!SameAttrFeature(prevEndManholePoint, endPoint))
              {
                if (prevEndManholePoint != null && prevEndManholePoint.AttrFeature != null &&
                  !manholeAttrMap.ContainsKey(prevEndManholePoint.AttrFeature.FID))
                {
                  Feature updatedManhole = UpdateNbrOfSectionsForManholeAtPoint(prevEndManholePoint);
                  if (updatedManhole != null)
                  {
                    manholeAttrMap.Add(updatedManhole.FID, updatedManhole);
                  }
                }
                if (endPoint != null && endPoint.AttrFeature != null &&
                  !manholeAttrMap.ContainsKey(endPoint.AttrFeature.FID))
                {
                  Feature updatedManhole = UpdateNbrOfSectionsForManholeAtPoint(endPoint);
                  if (updatedManhole != null)
                  {
                    manholeAttrMap.Add(updatedManhole.FID, updatedManhole);
                  }
                }
              }
            }
          }
        }
        // Saves are grouped by class so each UpdateFeatures call gets features of its own class.
        foreach (KeyValuePair<FeatureClass, FeatureList> classGroup in manholeAttrMap.Values.GroupByFeatureClass())
        {
          classGroup.Key.UpdateFeatures(classGroup.Value, false);
        }
      }
    }


    /// <summary>
    /// Computes # of sections or # of lines bounded by manhole.
    /// 
    /// Runs before delete.
    /// </summary>
    /// <param name="eventArgs">Fid event args.</param>
    /// <param name="parameters">Additional parameters.</param>
    public void ComputeNbrOfSections_BD(FidCancelEventArgs[] eventArgs, params string[] parameters)
    {
      HashMap<long, FidCancelEventArgs> featureMap = new HashMap<long, FidCancelEventArgs>(EqualityComparers.Int64EqualityComparer.Instance);

      // Delete events carry only a class and a FID, so only events of the WW_LINE feature class
      // are kept by comparing classes.
      FeatureClass lineFC = Connection.FeatureClasses["WW_LINE"];
      for (int i = 0; i < eventArgs.Length; i++)
      {
        FidCancelEventArgs e = eventArgs[i];
        if (e.FeatureClass.Equals(lineFC))
        {
          featureMap.Put(e.FID, e);
        }
      }

      // find features and check who's reference has been modified, but not geometry...
      foreach (KeyValuePair<FeatureClass, ICollection<long>> kvp in
        (from e in featureMap.Values select new FcFidPair(e.FeatureClass, e.FID)).ToFcFidMap())
      {
        // The deleted lines are still stored in the database at this point, so their geometry and
        // connections can be read here.
        FeatureClass fc = kvp.Key;

        // The features are loaded by FID because the delete events carry no feature objects.
        foreach (UtilityFeature uf in UtilityFeatureClass.CreateUtilityFeaturesFromMixedGeomFeatures(
          fc.GetFeatures(true, kvp.Value)))
        {
          FidCancelEventArgs e;
          if (featureMap.TryGetValue(uf.GeomFeature.FID, out e))
          {
            FeatureClass attrFeatureClass = uf.UtilityFeatureClass.AttrFeatureClass;
            // A WW_SECTION line with no attribute feature has no section to subtract, so it is
            // skipped.
            if (attrFeatureClass != null && uf.AttrFeature != null &&
              string.Equals(attrFeatureClass.Name, "WW_SECTION", StringComparison.OrdinalIgnoreCase))
            {
              UtilityLine ul = (UtilityLine)uf;
              if (ul.AttrFeature != null) // case where a WW_LINE only has a leftover orphaned Inspection_Defect.
              {
                IDictionary dict = GetDict(e);
                dict[DictEntries.UtilityFeature] = uf;

                // find start and end manholes of removed line.
                UtilityPoint startPoint, endPoint;
                // The endpoints are taken from the exterior points of the soft-split line, not
                // from the segment's own start and end as the insert and update path does.
                SoftSplitUtilityLine sul = ul.GetSoftSplitUtilityLine();
                // These points must be captured now, because after the delete the line is gone and
                // its connections can no longer be found.
                sul.GetExteriorPointsOfLine(out startPoint, out endPoint);
                if (startPoint != null && startPoint.AttrFeature != null)
                {
                  string fcName = startPoint.AttrFeature.FeatureClass.Name;
                  if (string.Equals(fcName, "WW_MANHOLE", StringComparison.OrdinalIgnoreCase))
                  {
                    dict[DictEntries.StartManholePoint] = startPoint;
                  }
                }
                if (endPoint != null && endPoint.AttrFeature != null)
                {
                  string fcName = endPoint.AttrFeature.FeatureClass.Name;
                  if (string.Equals(fcName, "WW_MANHOLE", StringComparison.OrdinalIgnoreCase))
                  {
                    dict[DictEntries.EndManholePoint] = endPoint;
                  }
                }
              }
            }
          }
        }
      }
    }


    /// <summary>
    /// Computes # of sections or # of lines bounded by manhole.
    /// 
    /// Runs after delete.
    /// </summary>
    /// <param name="eventArgs">Fid event args.</param>
    /// <param name="parameters">Additional parameters.</param>
    public void ComputeNbrOfSections_AD(FidEventArgs[] eventArgs, params string[] parameters)
    {
      // One map serves the whole batch, so a manhole shared by several deleted lines is refreshed
      // and saved once.
      HashMap<long, Feature> manholeAttrMap = new HashMap<long, Feature>(EqualityComparers.Int64EqualityComparer.Instance);
      foreach (FidEventArgs e in eventArgs)
      {
        long fid = e.FID;
        FeatureClass fc = e.FeatureClass;
        // This class name comparison is case-sensitive, unlike the other comparisons here.
        if (fc != null && string.Equals(fc.Name, "WW_LINE", StringComparison.Ordinal))
        {
          IDictionary dict = GetDict(e);
          // Only the points that the before-delete handler recorded show which manholes lost a
          // section. Without them nothing is refreshed.
          UtilityPoint prevStartManholePoint = dict[DictEntries.StartManholePoint] as UtilityPoint;
          UtilityPoint prevEndManholePoint = dict[DictEntries.EndManholePoint] as UtilityPoint;

          if (prevStartManholePoint != null && prevStartManholePoint.AttrFeature != null &&
            !manholeAttrMap.ContainsKey(prevStartManholePoint.AttrFeature.FID))
          {
            Feature updatedManhole = UpdateNbrOfSectionsForManholeAtPoint(prevStartManholePoint);
            if (updatedManhole != null)
            {
              manholeAttrMap.Add(updatedManhole.FID, updatedManhole);
            }
          }
          if (prevEndManholePoint != null && prevEndManholePoint.AttrFeature != null &&
            !manholeAttrMap.ContainsKey(prevEndManholePoint.AttrFeature.FID))
          {
            Feature updatedManhole = UpdateNbrOfSectionsForManholeAtPoint(prevEndManholePoint);
            if (updatedManhole != null)
            {
              manholeAttrMap.Add(updatedManhole.FID, updatedManhole);
            }
          }
        }
      }
      // Saves are grouped by class because UpdateFeatures is called on one feature class at a
      // time.
      foreach (KeyValuePair<FeatureClass, FeatureList> kvp in manholeAttrMap.Values.GroupByFeatureClass())
      {
        kvp.Key.UpdateFeatures(kvp.Value, false);
      }
    }
    #endregion

    #region Connect cover

    /// <summary>
    /// Connects WW_COVER to the parent manhole's => point detail polygon inside feature...
    /// 
    /// Runs before insert and update.
    /// </summary>
    /// <param name="eventArgs">Feature event args.</param>
    /// <param name="parameters">Additional parameters.</param>
    public void ConnectCover_BIU(FeatureCancelEventArgs[] eventArgs, params string[] parameters)
    {
      foreach (FeatureCancelEventArgs e in eventArgs)
      {
        Feature feature = e.Feature;
        FeatureClass fc = feature.FeatureClass;
        // Only covers are handled. The link is written onto the cover before it is saved.
        if (fc != null && string.Compare(fc.Name, "WW_COVER", StringComparison.OrdinalIgnoreCase) == 0)
        {
          //Find Polygon, then Point feature inside polygon
          UtilityPoint[] pointFeatures = FindPolygonPointDetailsForPoint(feature);
          // The cover is linked only when exactly one point detail is found. With none or several
          // found, the slots are left as they are.
          if (pointFeatures.Length == 1)
          {
            //Update relation attribute on WW_COVER, point to polygon...
            Attribute firstSlot = feature.Attributes["FID_FEATURE_1"];
            // A cover holds up to two links, one in each slot, and the same FID is never written
            // into both.
            Attribute secondSlot = feature.Attributes["FID_FEATURE_2"];
            long pointFid = pointFeatures[0].AttrFeature.FID;
            // For point 7: slots (empty, empty) become (7, empty); (5, empty) become (5, 7);
            // (empty, 7) and (7, empty) stay unchanged; and (5, 6) stays unchanged because both
            // slots are full.
            if (firstSlot.IsDBNull && (secondSlot.IsDBNull || Convert.ToInt64(secondSlot.Value) != pointFid))
              firstSlot.Value = pointFeatures[0].AttrFeature.FID;
            else if (secondSlot.IsDBNull && Convert.ToInt64(firstSlot.Value) != pointFid)
              secondSlot.Value = pointFeatures[0].AttrFeature.FID;
          }
        }
      }
    }


    /// <summary>
    /// Connects WW_COVER to the parent manhole's => point detail polygon inside feature...
    /// 
    /// Runs after insert and update.
    /// </summary>
    /// <param name="eventArgs">Feature event args.</param>
    /// <param name="parameters">Additional parameters.</param>
    public void ConnectCoverPolygon_AIU(FeatureEventArgs[] eventArgs, params string[] parameters)
    {
      foreach (FeatureEventArgs e in eventArgs)
      {
        Feature feature = e.Feature;
        FeatureClass fc = feature.FeatureClass;
        // Runs after the point detail polygon is saved, so the covers it finds must be updated and
        // saved explicitly.
        if (fc != null && feature != null && string.Compare(fc.Name, "WW_POINT_DETAIL_POLYGON", StringComparison.OrdinalIgnoreCase) == 0)
        {
          //Find Point feature inside polygon, then Polygon feature to point
          Attribute pointFIDAttribute = feature.Attributes["FID_POINT"];
          // A polygon with no FID_POINT value has no point to link its covers to.
          if (!pointFIDAttribute.IsDBNull)
          {
            long fidPoint = Convert.ToInt64(pointFIDAttribute.Value);
            // FID_POINT holds a WW_POINT geometry FID, and the attribute feature to link is
            // reached through the utility feature built from it.
            Feature geomFeature = Connection.FeatureClasses["WW_POINT"].GetFeature(fidPoint);
            UtilityFeature uFeature = GetUtilityFeatureFromGeomFeature(geomFeature);
            if (uFeature != null)
            {
              Feature pointFeature = uFeature.AttrFeature;
              if (pointFeature != null)
              {
                //Find Cover Features...
                Feature[] coverFeatures = FindCoversForPolygonPointDetails(feature);
                // The cover class is looked up once and used to save each cover in the loop below.
                FeatureClass coverFc = Connection.FeatureClasses["WW_COVER"];
                for (int i = 0; i < coverFeatures.Length; i++)
                {
                  //Update relation attribute on WW_COVER, polygon to point...
                  //Check so that it's not already assigned
                  Attribute firstSlot = coverFeatures[i].Attributes["FID_FEATURE_1"];
                  Attribute secondSlot = coverFeatures[i].Attributes["FID_FEATURE_2"];
                  // A cover that already names this point in either slot is skipped, so repeated
                  // updates do not fill the second slot with a duplicate.
                  if (firstSlot != null && !firstSlot.IsDBNull)
                  {
                    long fidPP = Convert.ToInt64(firstSlot.Value);
                    if (fidPP == pointFeature.FID)
                      continue; // next Cover Feature...
                  }
                  if (secondSlot != null && !secondSlot.IsDBNull)
                  {
                    long fidPP = Convert.ToInt64(secondSlot.Value);
                    if (fidPP == pointFeature.FID)
                      continue; // next Cover Feature...
                  }
                  // ... wasn't connected before, so connect...
                  if (firstSlot != null && firstSlot.IsDBNull)
                    firstSlot.Value = uFeature.AttrFeature.FID; // Polygon...
                  else if (secondSlot != null && secondSlot.IsDBNull)
                    secondSlot.Value = uFeature.AttrFeature.FID; // Polygon...
                  // Every cover that reaches this point is saved, even when both slots were full
                  // and nothing was assigned.
                  coverFc.UpdateFeature(ref coverFeatures[i]);
                }
              }
            }
          }
        }
      }
    }

    #endregion


    #region Compute subdrain area

    /// <summary>
    /// Computes subdrain areas and inhabitant density.
    /// 
    /// Runs before insert and update.
    /// </summary>
    /// <param name="eventArgs">Feature event args.</param>
    /// <param name="parameters">Additional parameters.</param>
    public void ComputeSubDrainArea_BIU(FeatureCancelEventArgs[] eventArgs, params string[] parameters)
    {
      // Each subdrain feature is handled on its own, and the values are written onto it before it
      // is saved.
      foreach (FeatureCancelEventArgs featureEvent in eventArgs)
      {
        Feature feature = featureEvent.Feature;

        FeatureClass fc = feature.FeatureClass;
        if ((fc == null) || (feature == null))
          continue;
      
        Attribute attrCoveredArea = feature.Attributes["COVERED_AREA"];
        Attribute attrArea = feature.Attributes["AREA"];
        Attribute attrDischarge = feature.Attributes["DISCHARGE_COEFFICIENT"];
        // The covered area keeps the unit of AREA. For example, an area of 1000 with a coefficient
        // of 0.3 gives a covered area of 300.
        if (attrCoveredArea != null && attrArea != null && !attrArea.IsDBNull
          && attrDischarge != null && !attrDischarge.IsDBNull)
        {
          double area = attrArea.ValueDouble;
          double coeff = attrDischarge.ValueDouble;

          double coveredArea = area * coeff;
          attrCoveredArea.Value = coveredArea;
        }

        Attribute attrNotCoveredArea = feature.Attributes["NOT_COVERED_AREA"];
        if (attrNotCoveredArea != null && attrArea != null && !attrArea.IsDBNull
          && attrDischarge != null && !attrDischarge.IsDBNull)
        {
          double area = attrArea.ValueDouble;
          double coeff = attrDischarge.ValueDouble;

          // This is the remainder of the same area: 1000 with a coefficient of 0.3 gives 700, so
          // the covered and not covered areas always add up to AREA.
          double notCoveredArea = area * (1 - coeff);
          attrNotCoveredArea.Value = notCoveredArea;
        }

        Attribute attrInhabDens = feature.Attributes["INHABITANT_DENSITY"];
        Attribute attrInhab = feature.Attributes["INHABITANT"];
        // Density is computed only when both the inhabitants and the area are known. Otherwise the
        // stored density is left unchanged.
        if (attrInhabDens != null && attrInhab != null && !attrInhab.IsDBNull
          && attrArea != null && !attrArea.IsDBNull)
        {
          double inhabDen = attrInhab.ValueDouble;
          double area = attrArea.ValueDouble;

          // The area is converted to square meters first, so the density is inhabitants per square
          // meter whatever unit AREA is stored in. For example, 500 inhabitants on 2 hectares,
          // which is 20000 square meters, gives 0.025.
          area = Conversion.FromUnitToUnit(area, attrArea.Unit.Unit, MeasuringUnit.SquareMeter);
          // Double division does not throw, so an area of zero gives infinity or NaN instead of an
          // error.
          double inhabDensity = inhabDen / area;
          attrInhabDens.Value = inhabDensity;
        }
      }
    }

    #endregion

    #endregion
  }
#pragma warning restore 1591 // Enable warning CS1591
}
