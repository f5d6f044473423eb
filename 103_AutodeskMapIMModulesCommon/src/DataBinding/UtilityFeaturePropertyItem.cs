/*
 * Adapts a utility feature, a pair of an attribute feature and a geometry feature, to the
 * data-binding property item model. The base item is built on the attribute feature, while
 * GeomFeature is served from the pair. The static GetDefinitionInstance overloads create new
 * features for the classes, link the geometry side to the attribute side through two attributes
 * and wrap the pair. They return null when select rights are missing on either class. After an
 * update the pair is fetched again from the attribute feature.
 */
using System;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Forms.UserControls.DataBinding;
using Autodesk.Map.IM.Utilities;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Modules.Common.DataBinding
{
    public class UtilityFeaturePropertyItem : FeaturePropertyItem
    {
        /// <summary>
        /// Geometry feature attributes that hold the attribute feature's class ID and FID, which
        /// link the two halves of a utility feature.
        /// </summary>
        private const string GeomFC_FCIdAttr = "F_CLASS_ID_ATTR";
        private const string GeomFC_FidAttr = "FID_ATTR";

        /// <summary>
        /// Not readonly because OnUpdated replaces it with a freshly fetched utility feature.
        /// </summary>
        private UtilityFeature utilityFeature;

        /// <summary>
        /// utilityFeature must be non-null, because its AttrFeature is read for the base
        /// constructor.
        /// </summary>
        public UtilityFeaturePropertyItem(
            [NotNull] UtilityFeature utilityFeature
            ) : base(utilityFeature.AttrFeature)
        {
            this.utilityFeature = utilityFeature;
        }

        public UtilityFeature UtilityFeature
        {
            get { return utilityFeature; }
        }
        
        public override Feature GeomFeature
        {
            get
            {
                return utilityFeature.GeomFeature;
            }
        }

        [CanBeNull]
        public static UtilityFeaturePropertyItem GetDefinitionInstance(
            [NotNull] TBConnection connection,
            [NotNull] string attributeFeatureClassName
            )
        {
            if (connection == null)
            {
                throw new ArgumentNullException("connection");
            }
            FeatureClass attributeFeatureClass;
            // attributeFeatureClassName is not validated here; the lookup result is passed
            // straight on.
            attributeFeatureClass = connection.FeatureClasses.Get(attributeFeatureClassName);
            return GetDefinitionInstance(attributeFeatureClass);
        }

        [CanBeNull]
        public static UtilityFeaturePropertyItem GetDefinitionInstance(
            [NotNull] FeatureClass attributeFeatureClass
            )
        {
            // Builds a new feature of the class and hands it to the Feature overload, which works
            // out whether the class is the attribute or the geometry side.
            Feature attrFeature = new Feature(attributeFeatureClass);
            return GetDefinitionInstance(attrFeature);
        }

        [CanBeNull]
        public static UtilityFeaturePropertyItem GetDefinitionInstance([NotNull] Feature feature)
        {
            // A null factory result, or missing select rights on either the geometry or the
            // attribute class, gives null.
            UtilityFeatureClass utilityFeatureClass = UtilityFeatureClassFactory.GetInstance(feature);
            if (utilityFeatureClass == null ||
                !utilityFeatureClass.GeomFeatureClass.IsDatabaseOperationAllowed(PrivilegeType.Select) ||
                !utilityFeatureClass.AttrFeatureClass.IsDatabaseOperationAllowed(PrivilegeType.Select))
            {
                return null;
            }

            Feature attrFeature;
            Feature geomFeature;
            // The given feature is kept on whichever side its class matches, and only the other
            // side is created new. Any feature whose class is not the attribute class is treated
            // as the geometry feature.
            if (utilityFeatureClass.AttrFeatureClass == feature.FeatureClass)
            {
                attrFeature = feature;
                geomFeature = new Feature(utilityFeatureClass.GeomFeatureClass);
            }
            else
            {
                attrFeature = new Feature(utilityFeatureClass.AttrFeatureClass);
                geomFeature = feature;
            }

            // The link attributes are always overwritten, so a geometry feature passed in is
            // relinked to the newly created attribute feature.
            geomFeature.Attributes.Get(GeomFC_FCIdAttr).Value = attrFeature.FeatureClass.ID;
            geomFeature.Attributes.Get(GeomFC_FidAttr).Value = attrFeature.FID;

            UtilityFeature utilityFeature = utilityFeatureClass.GetUtilityFeature(geomFeature, attrFeature);
            return new UtilityFeaturePropertyItem(utilityFeature);
        }

        [CanBeNull]
        public static UtilityFeaturePropertyItem GetDefinitionInstance(
             [NotNull] UtilityFeatureClass utilityFeatureClass
            )
        {
            if (utilityFeatureClass == null)
            {
                throw new ArgumentNullException("utilityFeatureClass");
            }

            if (!utilityFeatureClass.GeomFeatureClass.IsDatabaseOperationAllowed(PrivilegeType.Select) ||
                !utilityFeatureClass.AttrFeatureClass.IsDatabaseOperationAllowed(PrivilegeType.Select))
            {
                return null;
            }

            Feature attrFeature;
            Feature geomFeature;
            attrFeature = new Feature(utilityFeatureClass.AttrFeatureClass);
            geomFeature = new Feature(utilityFeatureClass.GeomFeatureClass);

            // Unlike the Feature overload, each link attribute is written only when it is null or
            // differs from the attribute feature's class ID or FID.
            if (geomFeature.Attributes.Get(GeomFC_FCIdAttr).IsDBNull
                || geomFeature.Attributes.Get(GeomFC_FCIdAttr).ValueLong != attrFeature.FeatureClass.ID)
            {
                geomFeature.Attributes.Get(GeomFC_FCIdAttr).Value = attrFeature.FeatureClass.ID;
            }
            if (geomFeature.Attributes.Get(GeomFC_FidAttr).IsDBNull
                || geomFeature.Attributes.Get(GeomFC_FidAttr).ValueLong != attrFeature.FID)
            {
                geomFeature.Attributes.Get(GeomFC_FidAttr).Value = attrFeature.FID;
            }

            UtilityFeature utilityFeature = utilityFeatureClass.GetUtilityFeature(geomFeature, attrFeature);
            return new UtilityFeaturePropertyItem(utilityFeature);
        }

        protected override void OnUpdated([NotNull] DynamicItemEventArgs e)
        {
            UtilityFeatureClass utilityFeatureClass = UtilityFeature.UtilityFeatureClass;
            // Fetches the utility feature again from the current attribute feature before base
            // handling, so UtilityFeature and GeomFeature reflect the update during and after
            // base.OnUpdated.
            utilityFeature = utilityFeatureClass.GetUtilityFeature(Feature);
            base.OnUpdated(e);
        }

        public override int GetHashCode()
        {
            // Delegates to the base, so items the base treats as equal share a hash code.
            return base.GetHashCode();
        }

        public override bool Equals([CanBeNull] object item)
        {
            if (item == null)
            {
                return false;
            }

            // A bare UtilityFeature is compared with the wrapped one instead, so an item can equal
            // the UtilityFeature it wraps.
            if (item is UtilityFeature)
            {
                return Equals(utilityFeature, item);
            }

            // Uses an exact type match, so items of different classes never compare equal.
            if (item.GetType() != GetType())
            {
                return false;
            }

            return base.Equals((UtilityFeaturePropertyItem)item);
        }
    }
}
