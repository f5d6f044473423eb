/*
 * Matches an imported child feature against the main document through its parent. The parent is
 * matched first, and main-document features are then looked up whose matching attribute holds one
 * of the matched parents' FIDs. A parent is required at construction and is reported as this
 * feature's only dependency. When the child is new, its matching attribute is set from the
 * parent's mapped or matched FID.
 */
using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Modules.WasteWater.API;
using System.Linq;

namespace Autodesk.Map.IM.Modules.WasteWater.Exchange.DataMatching
{
    internal class ChildFeatureToMatch : SimpleFeatureToMatch
    {
        /// <summary>
        /// Never null after construction, because both constructors reject a null parent.
        /// </summary>
        private IFeatureToMatch parent;

        internal ChildFeatureToMatch(Feature childFeature, string childAttribute, ICollection<ImportedFeature> imported, IFeatureToMatch parent, WasteWaterOptions wwOptions)
            : base(childFeature, childAttribute, imported, wwOptions)
        {
            if (parent == null)
            {
                throw new ArgumentNullException("parent");
            }
            
            this.parent = parent;
        }

        internal ChildFeatureToMatch(Feature childFeature, string childAttribute, ICollection<ImportedFeature> imported, Feature mainFeature, IFeatureToMatch parent, List<ReportImportConflict> reportImportConflict, WasteWaterOptions wwOptions)
            : base(childFeature, childAttribute, imported, mainFeature, reportImportConflict, wwOptions)
        {
            if (parent == null)
            {
                throw new ArgumentNullException("parent");
            }

            this.parent = parent;
        }

        public override ICollection<KeyValuePair<IFeatureToMatch, IFeatureToMatch>> CalculateDependencies()
        {
            List<KeyValuePair<IFeatureToMatch, IFeatureToMatch>> retVal = new List<KeyValuePair<IFeatureToMatch, IFeatureToMatch>>();

            // A single pair, keyed by the parent with this child as the value.
            retVal.Add(new KeyValuePair<IFeatureToMatch, IFeatureToMatch>(Parent, this));

            return retVal;
        }

        public override IFeatureToMatch Parent
        {
            get { return parent; }
        }

        protected override Feature[] InternalFindFeaturesInMainDocument(TBConnection connection)
        {
            // The class is looked up by the child's own feature class name. If it is missing, an
            // error is added, nothing is returned and the feature is not flagged as new.
            FeatureClass fc = connection.FeatureClasses[base.Feature.FeatureClass.Name];

            if (fc == null)
            {
                AddError(DataMatchingError.CanNotFindMainFeatureClass(base.Feature.FeatureClass));
                IsNewFeature = false;
                return new Feature[] { };
            }

            // The child's lookup depends on the parent's matches, so the parent is matched here
            // first.
            IList<Feature> parents = parent.FindFeaturesInMainDocument(connection);

            // With no parent match, the child takes the parent's new-state. A new parent that is
            // not in the import is reported as an error.
            if (parents.Count == 0)
            {
                if (parent.HasErrors)
                {
                    AddError(DataMatchingError.ErrorWhileMatchingParentFeature());
                }

                IsNewFeature = this.Parent.IsNewFeature;

                if (IsNewFeature && !this.Parent.IsInImport)
                {
                    AddError(DataMatchingError.ParentNewAndNotInImport(this.Parent.Feature));
                }

                return new Feature[] { };
            }

            // Several parent matches are reported but still all used in the child lookup.
            if (parents.Count > 1)
            {
                AddError(DataMatchingError.MultipleMatchingFeatures());
            }

            List<long> parentIds = new List<long>();

            for (int i = 0; i < parents.Count; i++)
            {
                parentIds.Add(parents[i].FID);
            }

            List<Feature> features = new List<Feature>();
            // The parent FIDs may be spread over several conditions, and the results of each
            // condition are combined. For example, parent FIDs 10 and 12 find children whose
            // matching attribute is 10 or 12.
            foreach (var clause in connection.BuildMultipleInConditionsEnumerable(MatchingAttributeName, parentIds, "fid", fc.Attributes[MatchingAttributeName]))
            {
                foreach (var feature in fc.GetFeatures(clause.Key, clause.Value))
                {
                    features.Add(feature);
                }
            }
            if (features.Count > 1)
            {
                AddError(DataMatchingError.MultipleMatchingFeatures());
            }

            // The child counts as new only when no main-document feature refers to a matched
            // parent.
            IsNewFeature = (features.Count == 0);

            return features.ToArray();
        }

        protected override Collections.Generic.HashSet<string> GetSpecialAttributesForMatching()
        {
            Collections.Generic.HashSet<string> retVal = base.GetSpecialAttributesForMatching();
            // The matching attribute is handled as special because its value comes from the parent
            // below.
            retVal.Put(MatchingAttributeName);
            return retVal;
        }

        protected override void SetValuesOfSpecialAttributes(Feature f, IDictionary<long, long> fidMapping)
        {
            base.SetValuesOfSpecialAttributes(f, fidMapping);

            // Only new features get the parent reference written.
            if (IsNewFeature && this.Parent != null)
            {
                long pFID;

                // The mapping of the parent's imported FID is preferred. For example, if parent
                // FID 5 maps to 842, the attribute becomes 842. Otherwise the matched parent's FID
                // is used, or null when there is none.
                if (!fidMapping.TryGetValue(this.Parent.Feature.FID, out pFID))
                {
                    Feature matchP = this.Parent.MatchingFeature;

                    if (matchP == null)
                    {
                        f.Attributes[MatchingAttributeName].Value = null;
                        return;
                    }
                    pFID = matchP.FID;
                }

                f.Attributes[MatchingAttributeName].Value = pFID;
            }
        }
    }
}
