using System;

namespace Autodesk.Map.IM.Data.DAL.Structure.Tables
{
    /// <summary>
    /// The FeatureTableFactory is responsible for creating correct FeatureTables
    /// for a connection.
    /// </summary>
    public static class FeatureTableFactory
    {        
        #region Methods
        
        /// <summary>
        /// Creates a suitable (auto-generated) FeatureTable instance for the <see cref="FeatureClass"/>.
        /// </summary>
        /// <param name="featureClass"><see cref="FeatureClass"/> for which the FeatureTable is to be generated.</param>
        /// <param name="objectAlreadyExists">bolean that indicates if the feature table already exists</param>
        /// <returns>
        /// The auto-generated FeatureTable that is vendor-specific for the <see cref="FeatureClass"/>.
        /// </returns>
        public static FeatureTable Create( FeatureClass featureClass , bool objectAlreadyExists)
        {
            // An existing object always becomes a VirtualFeatureTable with IsVirtual set, whatever
            // its class type, and is returned without adding missing attributes.
            FeatureTable featureTable = null;
            if (objectAlreadyExists)
            {
                featureTable = new VirtualFeatureTable(featureClass);
                featureTable.IsVirtual = true;
                return featureTable; 
            }

            // Any type not listed here, including new FeatureClassType values, throws
            // NotSupportedException.
            switch (featureClass.Type)
            {
                case Data.FeatureClassType.Point:
                    featureTable = new PointFeatureTable(featureClass);
                    break;
                case Data.FeatureClassType.LineString:
                    featureTable = new LineFeatureTable(featureClass);
                    break;
                case Data.FeatureClassType.Polygon:
                    featureTable = new PolygonFeatureTable(featureClass);
                    break;
                case Data.FeatureClassType.Label:
                    featureTable = new LabelFeatureTable(featureClass);
                    break;
                case Data.FeatureClassType.Collection:
                    featureTable = new CollectionFeatureTable(featureClass);
                    break;
                case Data.FeatureClassType.Attribute:
                    featureTable = new AttributeFeatureTable(featureClass);
                    break;
                // Centroid classes use AreaPointFeatureTable.
                case Data.FeatureClassType.Centroid:
                    featureTable = new AreaPointFeatureTable(featureClass);
                    break;
                // Both compound types share VirtualCompoundFeatureTable.
                case Data.FeatureClassType.CompoundPolygon:
                    featureTable = new VirtualCompoundFeatureTable(featureClass);
                    break;
                case Data.FeatureClassType.CompoundLineString:
                    featureTable = new VirtualCompoundFeatureTable(featureClass);
                    break;
                case Data.FeatureClassType.Dimension:
                    featureTable = new DimensionFeatureTable(featureClass);
                    break;
                default:
                    throw new NotSupportedException();
            }
            // Check for validation,cursor,snap and tid attributes
            featureTable.AddMissingAttributes(featureClass.Attributes);
            // Attributes the class defines beyond the standard columns have been merged in at this
            // point, so they are part of the table that gets created.
            return featureTable;
        }
        #endregion
    }
}
