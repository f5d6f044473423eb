/*
 * Exposes the nullable INVALID_GEOMETRY_ERROR attribute of a polygon feature as a typed property.
 * Database null is mapped to and from a C# null, for feature item classes built on polygon
 * features.
 */
using Autodesk.Map.IM.Data;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Modules.Common.API
{
    /// <summary>
    /// <p>CompoundPolygonFeatureItem.</p>
    /// <p>Can be overriden by FeatureItems that have FeatureClasses with attribute
    /// <code>INVALID_GEOMETRY_ERROR</code>. Suitable for compound polygon feature
    /// inserts and updates.</p>
    /// </summary>
    public abstract class CompoundPolygonFeatureItem : PolygonFeatureItem, ICompoundPolygonFeatureItem
    {
        /// <summary>
        /// Attribute name used both for the FeatureAttribute mapping and for every read and write
        /// of the value below.
        /// </summary>
        public const string ATTRIBUTE_INVALID_GEOMETRY_ERROR = "INVALID_GEOMETRY_ERROR";

        protected CompoundPolygonFeatureItem([NotNull] Feature feature) : base(feature)
        {
        }

        /// <inheritdoc/>        
        [FeatureAttribute(ATTRIBUTE_INVALID_GEOMETRY_ERROR)]
        public double? InvalidGeometryError
        {
            get
            {
                Attribute attr = Feature.Attributes.Get(ATTRIBUTE_INVALID_GEOMETRY_ERROR);
                // A database null reads as null; any stored value is read through ValueLong and
                // returned as a double?.
                return !attr.IsDBNull ? attr.ValueLong : (double?)null;
            }
            set
            {
                Attribute attr = Feature.Attributes.Get(ATTRIBUTE_INVALID_GEOMETRY_ERROR);
                // Null is written as DBNull.Value, which is the value the getter's IsDBNull check
                // recognises.
                if (value == null)
                {
                    attr.Value = System.DBNull.Value;
                }
                else
                {
                    attr.Value = value;
                }
            }
        }
    }
}
