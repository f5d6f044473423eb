/*
 * Feature rules that keep a dimension consistent when one of its line or point parts is deleted.
 * The before-delete rule runs while the deleted feature can still be read. It decides whether a
 * related feature should go as well and stores a CleanupInfo for the event with SetValue. The
 * after-delete rule reads that value back with GetValue and deletes the recorded feature. Both
 * rules act only on line-string and point classes whose parent class is a dimension class.
 */
using System;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.FeatureRules;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.DAL.Queries;
using Autodesk.Map.IM.Events;

namespace Autodesk.Map.IM.Construct
{
    public class DimensioningCleanupRules : FeatureRulePlugIn
    {
        private const string GROUP_NAME = "DimensionCleanup";
        /// <summary>
        /// Holds what the after-delete rule needs: the FID to delete and whether it came from a
        /// line or a point, which decides the class it is deleted from.
        /// </summary>
        private class CleanupInfo
        {
            private long topFID;
            private FeatureClassType fClassType;

            public long TopFID { get { return topFID; } }
            public FeatureClassType FeatureClassType { get { return fClassType; } }

            public CleanupInfo(long topFID, FeatureClassType featureClassType)
            {
                this.topFID = topFID;
                this.fClassType = featureClassType;
            }
        }

        /// <summary>
        /// Returns true unconditionally, so the rules never depend on a license check.
        /// </summary>
        public override bool LicenseAvailable()
        {
            return true;
        }

        /// <summary>
        /// Runs before line-string or point features are deleted and records a follow-up deletion
        /// only for parts of a dimension.
        /// </summary>
        [BeforeDeleteFeatureRuleDef(75,
            "DimensionCleanup_BD",
            "CleanupDimensionBeforeDelete",
            "6.00.45",
            IsDefaultRule = false,
            Group = GROUP_NAME)]
        [RuleFeatureClassType(FeatureClassType.LineString)]
        [RuleFeatureClassType(FeatureClassType.Point)]
        private void DimensionCleanup_BD(FidCancelEventArgs[] eventArgs, params string[] parameters)
        {
            foreach (FidCancelEventArgs e in eventArgs)
            {
                long fid = e.FID;
                FeatureClass fc = e.FeatureClass;

                Feature f = fc.GetFeature(fid);

                // The feature is loaded before deletion; a missing feature, or a class whose
                // parent is not a dimension class, records nothing.
                if (f != null && fc.ParentFeatureClass != null && fc.ParentFeatureClass.Type == FeatureClassType.Dimension)
                {
                    if (fc.Type == FeatureClassType.LineString)
                    {
                        string lineType = f.Attributes["LINE_TYPE"].ValueString;
                            
                            // Only line types starting with "AL", or equal to "OA" or "OAB", lead
                            // to a cleanup. The comparison is ordinal and case-sensitive.
                            if (string.IsNullOrEmpty(lineType) == false && 
                                (lineType.StartsWith("AL", StringComparison.Ordinal) ||
                                (lineType == "OA") ||
                                (lineType == "OAB")))
                            {
                                FeatureList fl = f.ParentFeatures;
                                // The parent dimension is recorded only when the line has exactly
                                // one parent feature.
                                if (fl.Count == 1)
                                {
                                    SetValue(e, new CleanupInfo(fl[0].FID, FeatureClassType.LineString));
                                }                              
                            }                  
                        
                    }
                    else if (fc.Type == FeatureClassType.Point)
                    {
                        string pointType = f.Attributes["POINT_TYPE"].ValueString;
                        if (string.IsNullOrEmpty(pointType) == false)
                        {
                            // Only point types "OS" and "OE" are handled, and what is recorded is
                            // the FID in FID_LINE, not a parent.
                            if (pointType.Equals("OS")
                                || pointType.Equals("OE"))
                            {
                                // A null FID_LINE records nothing.
                                if (!f.Attributes["FID_LINE"].IsDBNull)
                                {
                                    SetValue(e, new CleanupInfo(f.Attributes["FID_LINE"].ValueLong, FeatureClassType.Point));
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs after deletion and acts only on events that the before-delete rule tagged with a
        /// CleanupInfo.
        /// </summary>
        [AfterDeleteFeatureRuleDef(135,
            "DimensionCleanup_AD",
            "CleanupDimensionAfterDelete",
            "6.00.45",
            IsDefaultRule = false,
            Group = GROUP_NAME)]
        [RuleFeatureClassType(FeatureClassType.LineString)]
        [RuleFeatureClassType(FeatureClassType.Point)]
        private void DimensionCleanup_AD(FidEventArgs[] eventArgs, params string[] parameters)
        {
            foreach (FidEventArgs e in eventArgs)
            {
                long fid = e.FID;
                FeatureClass fc = e.FeatureClass;

                CleanupInfo info = GetValue(e) as CleanupInfo;
                if (info != null)
                {
                    if (info.FeatureClassType == FeatureClassType.LineString)
                    {
                        // For a deleted line, the recorded parent is deleted from the dimension
                        // class itself.
                        fc.ParentFeatureClass.DeleteFeature(info.TopFID);
                    }
                    else if (info.FeatureClassType == FeatureClassType.Point)
                    {
                        // delete unused dimensioning line
                        if (fc.ParentFeatureClass.ChildFeatureClasses[0].Type == FeatureClassType.LineString)
                        {
                            fc.ParentFeatureClass.ChildFeatureClasses[0].DeleteFeature(info.TopFID);
                        }
                        else
                        {
                            fc.ParentFeatureClass.ChildFeatureClasses[1].DeleteFeature(info.TopFID);
                        }
                    }
                }
            }
        }
    }
}
