/*
 * Exposes the polygon's area as a nullable double, kept in the feature's AREA attribute, where a
 * database null stands for no area.
 */
using System;
using Autodesk.Map.IM.Data;
using JetBrains.Annotations;
using DataAttribute = Autodesk.Map.IM.Data.Attribute;

namespace Autodesk.Map.IM.Modules.Common.API
{
    /// <summary>
    /// Base for feature items whose geometry is a polygon; the area is an attribute of the feature.
    /// </summary>
    public abstract class PolygonFeatureItem : GeometryFeatureItem, IPolygonFeatureItem
    {
        #region Constants

        public const string ATTRIBUTE_AREA = "AREA";

        #endregion

        #region Cnstr/Dstr

        protected PolygonFeatureItem([NotNull] Feature feature)
            : base(feature)
        {
        }

        #endregion

        #region IPolygonFeatureItem Members

        [FeatureAttribute(ATTRIBUTE_AREA)]
        public double? Area
        {
            get
            {
                DataAttribute da = Feature.Attributes.Get(ATTRIBUTE_AREA);
                // A DBNull attribute becomes null instead of being read as a double, so an unset
                // area reads as no value rather than 0.
                if (da.IsDBNull) return null;
                return da.ValueDouble;
            }
            set
            {
                DataAttribute da = Feature.Attributes.Get(ATTRIBUTE_AREA);
                // Null is stored as DBNull.Value, the form the getter tests with IsDBNull, so a
                // cleared area reads back as null.
                if (value == null)
                    da.Value = DBNull.Value;
                else
                    da.Value = value;
            }
        }

        #endregion
    }
}
