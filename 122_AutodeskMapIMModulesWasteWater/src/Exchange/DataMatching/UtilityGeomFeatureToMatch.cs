/*
 * Matches a geometry feature to its attribute parent through FID_ATTR, which is passed to
 * ChildFeatureToMatch as the matching attribute name along with the attribute's feature to match.
 * It declares one dependency, on that parent, and adds F_CLASS_ID_ATTR to the special attributes.
 * When the feature is new, it writes into that attribute the ID of the feature class that has the
 * parent's class name on the feature's own connection.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Modules.WasteWater.API;

namespace Autodesk.Map.IM.Modules.WasteWater.Exchange.DataMatching
{
    class UtilityGeomFeatureToMatch : ChildFeatureToMatch
    {
        public UtilityGeomFeatureToMatch(Feature geomFeature, ICollection<ImportedFeature> imported, IFeatureToMatch attribute, WasteWaterOptions wwOptions)
            : base(geomFeature, "FID_ATTR", imported, attribute, wwOptions)
        {
        }

        public UtilityGeomFeatureToMatch(Feature geomFeature, ICollection<ImportedFeature> imported, [CanBeNull] Feature mainFeature, IFeatureToMatch attribute, List<ReportImportConflict> reportImportConflict, WasteWaterOptions wwOptions)
            : base(geomFeature, "FID_ATTR", imported, mainFeature, attribute, reportImportConflict, wwOptions)
        {
        }

        public override ICollection<KeyValuePair<IFeatureToMatch, IFeatureToMatch>> CalculateDependencies()
        {
            List<KeyValuePair<IFeatureToMatch, IFeatureToMatch>> deps = new List<KeyValuePair<IFeatureToMatch, IFeatureToMatch>>();
            // The single pair puts this feature first and its Parent second.
            deps.Add(new KeyValuePair<IFeatureToMatch, IFeatureToMatch>((IFeatureToMatch)this, this.Parent));
            return deps;
        }

        protected override Autodesk.Map.IM.Collections.Generic.HashSet<string> GetSpecialAttributesForMatching()
        {
            Autodesk.Map.IM.Collections.Generic.HashSet<string> attributeNames = base.GetSpecialAttributesForMatching();
            // The base set is extended with F_CLASS_ID_ATTR, the attribute that
            // SetValuesOfSpecialAttributes below fills in.
            attributeNames.Put("F_CLASS_ID_ATTR");
            return attributeNames;
        }

        protected override void SetValuesOfSpecialAttributes(Feature f, IDictionary<long, long> fidMapping)
        {
            // The base values are applied first, and the class ID is written after them.
            base.SetValuesOfSpecialAttributes(f, fidMapping);

            // Only new features get a class ID, and only when they have a parent; features that
            // already exist keep their stored value.
            if (this.IsNewFeature)
            {
                if (this.Parent != null)
                {
                    // set class id of the parent's feature class
                    var parentFeatureClass = this.Parent.Feature.FeatureClass;
                    // The parent's class is looked up by name on f's connection, so the ID written
                    // is the one valid there. If no class with that name exists, the attribute is
                    // set to null.
                    var fcForFeature = f.FeatureClass.Connection.FeatureClasses[parentFeatureClass.Name];
                    if (fcForFeature == null)
                    {
                        f.Attributes["F_CLASS_ID_ATTR"].Value = null;
                    }
                    else
                    {
                        f.Attributes["F_CLASS_ID_ATTR"].Value = fcForFeature.ID;
                    }
                }
            }
        }
    }
}
