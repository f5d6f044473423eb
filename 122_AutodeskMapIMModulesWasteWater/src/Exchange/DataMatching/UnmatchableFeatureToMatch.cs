/*
 * A feature to match whose lookup in the main document returns no features and marks itself as not
 * new. Both constructors use the feature's primary key attribute name as the matching attribute
 * and record the given errors on it.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Modules.WasteWater.API;

namespace Autodesk.Map.IM.Modules.WasteWater.Exchange.DataMatching
{
    /// <summary>
    /// Special feature to match that always fails (no features found in main document)
    /// </summary>
    class UnmatchableFeatureToMatch : SimpleFeatureToMatch
    {
        public UnmatchableFeatureToMatch([NotNull]Feature feature, [CanBeNull]ICollection<ImportedFeature> imported, [NotNull]params DataMatchingError[] errors)
            : base(feature, feature.Attributes.PrimaryKey.Name, imported, null as WasteWaterOptions, errors)
        {
        }

        /// <summary>
        /// This overload also takes a main feature, and it adds each error through AddError instead
        /// of handing the errors to the base constructor.
        /// </summary>
        public UnmatchableFeatureToMatch([NotNull]Feature feature, [CanBeNull]ICollection<ImportedFeature> imported, [CanBeNull]Feature mainFeature, [NotNull]params DataMatchingError[] errors)
            : base(feature, feature.Attributes.PrimaryKey.Name, imported, mainFeature, null, null as WasteWaterOptions)
        {
            foreach (DataMatchingError error in errors)
            {
                AddError(error);
            }
        }

        protected override Feature[] InternalFindFeaturesInMainDocument(TBConnection connection)
        {
            // An empty result with IsNewFeature false reports the feature as neither matched nor
            // new.
            this.IsNewFeature = false;
            return new Feature[0];
        }
    }
}
