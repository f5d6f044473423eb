/*
 * Matches a geometry feature that was soft-split into several parts. It first matches the parent,
 * then loads every feature of the same-named class whose matching attribute holds any parent FID.
 * When more than one comes back, it keeps only those whose geometry equals this feature's within
 * twice the class SDO tolerance. A missing class, parent problems, a wrong part count and no or
 * several geometric matches are recorded as errors, and IsNewFeature is set from the outcome.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Modules.WasteWater.API;

namespace Autodesk.Map.IM.Modules.WasteWater.Exchange.DataMatching
{
    class UtilityGeomFeatureWithSoftSplitToMatch : UtilityGeomFeatureToMatch
    {
        /// <summary>
        /// The other parts of the split besides this feature. Null means there are none, and the
        /// constructors reject an empty array.
        /// </summary>
        Feature[] otherParts;

        public UtilityGeomFeatureWithSoftSplitToMatch(Feature geomFeature, [CanBeNull]Feature[] otherParts, 
            ICollection<ImportedFeature> imported, IFeatureToMatch attribute, WasteWaterOptions wwOptions)
            :base(geomFeature, imported, attribute, wwOptions)
        {
            // Rejecting an empty array leaves null as the only way to say there are no other
            // parts.
            if (otherParts != null && otherParts.Length == 0)
            {
                throw new ArgumentException("otherParts.Length == 0");
            }
            this.otherParts = otherParts;
        }

        public UtilityGeomFeatureWithSoftSplitToMatch(Feature geomFeature, [CanBeNull]Feature[] otherParts, 
            ICollection<ImportedFeature> imported, [CanBeNull] Feature mainFeature, IFeatureToMatch attribute, List<ReportImportConflict> reportImportConflict, WasteWaterOptions wwOptions)
            :base(geomFeature, imported, mainFeature, attribute, reportImportConflict, wwOptions)
        {
            if (otherParts != null && otherParts.Length == 0)
            {
                throw new ArgumentException("otherParts.Length == 0");
            }
            this.otherParts = otherParts;
        }
        

        protected override Feature[] InternalFindFeaturesInMainDocument(TBConnection connection)
        {
            // The expected number of parts is this feature plus the others: two other parts give
            // 3, and null gives 1.
            int fidCount = otherParts == null ? 1 : otherParts.Length + 1;

            FeatureClass featureClass = connection.FeatureClasses[Feature.FeatureClass.Name];
            if (featureClass == null)
            {
                // Without the class in the main document nothing can be matched, so the feature is
                // marked not new and gets no matches.
                this.AddError(DataMatchingError.CanNotFindMainFeatureClass(Feature.FeatureClass));
                this.IsNewFeature = false;
                return new Feature[0];
            }

            // The parent is matched first because the children are looked up by the FIDs of the
            // parent's matches.
            IList<Feature> parents = this.Parent.FindFeaturesInMainDocument(connection);

            if (parents.Count == 0)
            {
                if (this.Parent.HasErrors)
                {
                    this.AddError(DataMatchingError.ErrorWhileMatchingParentFeature());
                }
                // With no parent match, the child takes over the parent's new-state. A new parent
                // that is not in the import is recorded as an error.
                this.IsNewFeature = this.Parent.IsNewFeature;

                if (this.IsNewFeature && !this.Parent.IsInImport)
                {
                    this.AddError(DataMatchingError.ParentNewAndNotInImport(this.Parent.Feature));
                }

                return new Feature[0];
            }

            if (parents.Count > 1)
            {
                // Several parent matches are flagged, but all of them are still used in the lookup
                // below.
                this.AddError(DataMatchingError.MultipleMatchingFeatures());
            }

            List<long> parentFids = new List<long>();
            for (int i = 0; i < parents.Count; i++)
            {
                parentFids.Add(parents[i].FID);
            }

            var inConditions = new List<Feature>();
            // Each condition and parameter pair built over the parent FIDs is queried on its own,
            // and all the results are gathered into one list.
            var conditionsWithParameters = connection.BuildMultipleInConditionsEnumerable(MatchingAttributeName, parentFids, "fid", featureClass.Attributes[MatchingAttributeName]);
            foreach (var conditionWithParameters in conditionsWithParameters)
            {
                var features = featureClass.GetFeatures(conditionWithParameters.Key, conditionWithParameters.Value);

                foreach (var featureToAdd in features)
                {
                    inConditions.Add(featureToAdd);
                }
            }

            if (inConditions.Count == 0)
            {
                // A matched parent with no children in the main document means this part is new.
                this.IsNewFeature = true;
                return new Feature[0];
            }

            this.IsNewFeature = false;

            // The part count is checked only with exactly one parent, because with several parents
            // the found features span more than one parent. For example, 3 expected parts and 2
            // found features record an error.
            if (fidCount != inConditions.Count && parents.Count == 1)
            {
                this.AddError(DataMatchingError.DifferentNumberOfSoftSplits(fidCount, inConditions.Count));
            }

            if (inConditions.Count > 1)
            {
                List<Feature> sameGeom = new List<Feature>();
                // For example, an SDOTolerance of 0.005 allows geometries to differ by up to 0.01.
                double maxTolerance = Feature.FeatureClass.SDOTolerance * 2d;

                foreach (Feature item in inConditions)
                {
                    if (GeometryComparer.Equals(this.Feature.Geometry, item.Geometry, maxTolerance))
                    {
                        sameGeom.Add(item);
                    }
                }

                if (sameGeom.Count == 0)
                {
                    this.AddError(DataMatchingError.UnableToFindMatchingSoftSplit());
                }
                else if (sameGeom.Count > 1)
                {
                    this.AddError(DataMatchingError.MultipleMatchingFeatures());
                }

                // The result becomes the geometric matches even when there are none or several;
                // those cases were flagged above.
                inConditions = sameGeom;
            }
            // A single found feature is returned without the geometry check.
            return inConditions.ToArray();
        }
    }
}
