using System;
using System.Linq;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.PlaneGeometry;
using JetBrains.Annotations;
using log4net;
using Geometry = Autodesk.Map.IM.Graphic.Geometry;

using Attribute=Autodesk.Map.IM.Data.Attribute;

namespace Autodesk.Map.IM.Schematics.Core.BusinessObjects
{
    /// <summary>
    /// This class is a container for a location feature and the associated element features
    /// (geometry / point and attribute / symbol).
    /// Suitable for creating, updating or deleting all these features simultaneously from 
    /// the location feature's perspective.
    /// </summary>
    public class SchemaFeature
    {
        /// <summary>
        /// These four names are the attribute columns on a location feature that link it to its
        /// geometry and attribute features and to their feature classes.
        /// </summary>
        internal static readonly string FID_GEOM      = "FID_GEOM";
        internal static readonly string FID_ATTR      = "FID_ATTR";
        internal static readonly string F_CLASS_ID_GEOM = "F_CLASS_ID_GEOM";
        internal static readonly string F_CLASS_ID_ATTR = "F_CLASS_ID_ATTR";
        public static readonly string ORIENTATION     = "ORIENTATION";

        #region Member variables / global constants

        private readonly FeatureClass locationFeatureClass;
        private readonly SchemaFeatureClass fc;

        // Attribute definitions in Location Class, only for internal usage
        private readonly Attribute fidGeomAttr;
        private readonly Attribute fidAttrAttr;
        private readonly Attribute fClassIdGeomAttr;
        private readonly Attribute fClassIdAttrAttr;
        
        // Attribute values for geometry and attribute FC items
        internal long geomFeatureFID;
        internal long attrFeatureFID;

        /// <summary>
        /// Flag to determine if a schemaFeature is a new entity or not.
        /// </summary> 
        private bool isNew;

        private bool modified;

        /// <summary>
        /// Read once in the constructor from the location feature, so the FID never changes
        /// afterward.
        /// </summary>
        private readonly long fid;

        private Geometry geometry;

        private static readonly ILog logger = LogManager.GetLogger(typeof(SchemaFeature));

        private Feature geomFeature;
        private Feature attrFeature;
        private Feature locationFeature;
        internal long fClassIdGeom;
        internal long fClassIdAttr;

        #endregion

        /// <summary>
        /// Construct a fully initialized schema feature.
        /// </summary> 
        internal SchemaFeature([NotNull] SchemaFeatureClass fc, [NotNull] Feature locationFeature)
        {
            // The arguments are checked before Initializing is set, so a bad call never leaves the
            // flag stuck at true.
            if (locationFeature == null)
                throw new ArgumentNullException("locationFeature");
            if (fc == null)
                throw new ArgumentNullException("fc");

            // Initializing stays true while the stored link values load, so property setters do
            // not mark the object as modified.
            Initializing = true;

            this.locationFeature = locationFeature;
            this.fc = fc;

            // Get connection, geom and attr definition           
            locationFeatureClass = this.fc.LocationFeatureClass;

            // Global attributes
            fid = LocationFeature.FID;

            // Location Attributes
            fidGeomAttr = locationFeature.Attributes[FID_GEOM];
            fidAttrAttr = locationFeature.Attributes[FID_ATTR];
            fClassIdGeomAttr = LocationFeature.Attributes[F_CLASS_ID_GEOM];
            fClassIdAttrAttr = LocationFeature.Attributes[F_CLASS_ID_ATTR];

            // A missing or DBNull column leaves the value at 0, and 0 means "not linked"
            // everywhere else in this class.
            if (fidGeomAttr != null && !fidGeomAttr.IsDBNull)
                geomFeatureFID = fidGeomAttr.ValueLong;
            if (fidAttrAttr != null && !fidAttrAttr.IsDBNull)
                attrFeatureFID = fidAttrAttr.ValueLong;
            if (fClassIdGeomAttr != null && !fClassIdGeomAttr.IsDBNull)
                fClassIdGeom = fClassIdGeomAttr.ValueLong;
            if (fClassIdAttrAttr != null && !fClassIdAttrAttr.IsDBNull)
                fClassIdAttr = fClassIdAttrAttr.ValueLong;
            Initializing = false;
        }

        #region Properties

        /// <summary>
        /// Gets a flag to indicate if this SchemaFeature is new (hasn't been written to FS), or not.
        /// 
        /// If it is new, it will be written on Commit to the file system.
        /// 
        /// This property is a mirror of BaseBO.New, but you as a developer may set the new 
        /// flag here at wish. Setting this value to false before calling commit() will cause 
        /// a mismatch (bad thing).
        /// </summary>         
        public bool New
        {
            get { return isNew; }
            protected internal set
            {
                isNew = value;
            }
        }

        /// <summary>
        /// Gets a flag to indicate if this SchemaFeature has been updated (hasn't been written to FS), or not.
        /// 
        /// If it has been updated, it will be written on Commit to the file system.
        /// </summary>         
        public bool Modified
        {
            get { return modified; }
        }

        /// <summary>
        /// While this is true, the Geometry, GeomFeature and AttrFeature setters store their value
        /// without setting modified.
        /// </summary>
        internal bool Initializing { get; set; }

        /// <summary>
        /// Gets the global FID to this utility feature.
        /// </summary>         
        public long FID
        {
            get { return fid; }
        }
        
        /// <summary>
        /// Gets or sets the topology point or logical topology geometries to be related to the items.
        /// </summary>
        [CanBeNull]
        public Geometry Geometry
        {
            get
            {
                // Falls back to the location feature's geometry on first read and caches it, so
                // later changes to LocationFeature.Geometry are not seen here.
                if (geometry == null)
                    geometry = LocationFeature.Geometry;
                return geometry;
            }
            set
            {
                geometry = value;

                // Assigning the same geometry again still marks the feature as modified.
                if (Initializing == false)
                    modified = true;
            }
        }

        /// <summary>
        /// Geometry feature
        /// </summary>
        [CanBeNull]
        public Feature GeomFeature
        {
            get
            {
                // Loaded lazily from the FID stored in the location feature, not from
                // geomFeatureFID, so FID changes made through the setter only show in the getter
                // after a commit.
                if (geomFeature == null &&
                    !fidGeomAttr.IsDBNull &&
                    FClassGeom != null)
                    geomFeature = FClassGeom.GetFeature(fidGeomAttr.ValueLong);
                return geomFeature;
            }
            set
            {
                geomFeature = value;

                if (!Initializing)
                    modified = true;

                // Setting null clears both the FID and the class ID to 0, which removes this link
                // from LookupKey.
                if (geomFeature != null)
                {
                    geomFeatureFID = geomFeature.FID;
                    fClassIdGeom = geomFeature.FeatureClass.ID;
                }
                else
                {
                    geomFeatureFID = 0;
                    fClassIdGeom = 0;
                }
            }
        }

        /// <summary>
        /// Attribute feature
        /// </summary>
        [CanBeNull]
        public Feature AttrFeature
        {
            get
            {
                // Loaded lazily from the stored attribute value, in the same way as GeomFeature.
                if (attrFeature == null &&
                    !fidAttrAttr.IsDBNull &&
                    FClassAttr != null)
                    attrFeature = FClassAttr.GetFeature(fidAttrAttr.ValueLong);
                return attrFeature;
            }
            set
            {
                attrFeature = value;
                if (!Initializing)
                    modified = true;

                // Setting null resets the FID and the class ID to 0, so LookupKey falls back to
                // the geometry FID or to null.
                if (attrFeature != null)
                {
                    attrFeatureFID = attrFeature.FID;
                    fClassIdAttr = attrFeature.FeatureClass.ID;
                }
                else
                {
                    attrFeatureFID = 0;
                    fClassIdAttr = 0;
                }
            }
        }

     
        [NotNull]
        public Feature LocationFeature
        {
            get { return locationFeature; }
        }
        /// <summary>
        /// Geometry feature class
        /// </summary>
        [CanBeNull]
        public FeatureClass FClassGeom
        {
            get
            {
                // When no geometry link exists, fClassIdGeom is 0, so the lookup uses ID 0.
                return fc.Connection.FeatureClasses[fClassIdGeom];
            }
        }

        /// <summary>
        /// Attribute feature class
        /// </summary>
        [CanBeNull]
        public FeatureClass FClassAttr
        {
            get
            {
                return fc.Connection.FeatureClasses[fClassIdAttr];
            }
        }

        /// <summary>
        /// Gets the Lookup key.
        /// 
        /// Returns geometry fid if defined, else attribute fid.
        /// </summary> 
        [CanBeNull]
        public object LookupKey
        {
            get
            {
                // The geometry FID takes priority. For example, geom 12 and attr 40 gives key 12,
                // and geom 0 and attr 40 gives key 40. Both values are boxed longs, so keys
                // compare by value in a dictionary.
                if (geomFeatureFID != 0)
                    return geomFeatureFID;
                if (attrFeatureFID != 0)
                    return attrFeatureFID;
                return null;
            }
        }

        /// <summary>
        /// Gets the length of this element
        /// </summary>
        public double Length
        {
            get
            {
                // Uses the linked geometry feature's shape when there is one, otherwise the
                // location feature's shape. Anything that is not a line string counts as length 0.
                Feature f = GeomFeature ?? LocationFeature;
                if (f == null)
                    return 0;
                LineString ls = f.Geometry as LineString;
                if (ls == null)
                    return 0;
                return ls.Length;
            }
        }
        #endregion

        #region Public functions

        /// <summary>
        /// Write the updated values to the file system
        /// </summary>         
        public bool Update()
        {
            // The location feature is passed by ref, so the feature class may replace the instance
            // held here.
            bool updated = locationFeatureClass.UpdateFeature(ref locationFeature);
            if (updated)
            {
                modified = false;
            }
            return updated;
        }

        /// <summary>
        /// Delete a schema feature.
        /// </summary>
        public bool Delete()
        {
            try
            {
                // A database error is logged and reported as false rather than thrown.
                return locationFeatureClass.DeleteFeature(FID);
            }
            catch (Autodesk.Map.IM.Exception.DbException.DatabaseException e)
            {
                logger.Warn(e.Message, e);
                return false;
            }
        } 
        #endregion

        /// <summary>
        /// The underlying FCs might contain invalid values - we need to check before committing
        /// </summary>
        internal void ResumeValues()
        {
            // Writes are skipped when nothing changed, so an unmodified feature keeps its stored
            // values untouched.
            if (Modified)
            {
                LocationFeature.Geometry = Geometry;
                LineString line = Geometry as LineString;
                if (line != null)
                {
                    // The line is simplified with the feature class tolerance. If conversion or
                    // simplification returns null, the unsimplified geometry assigned above is
                    // kept.
                    Line2D convertedLine = line.ToLine2D();
                    if (convertedLine != null)
                    {
                        Line2D simplified = convertedLine.GetSimplified(Tolerance.Create(locationFeatureClass.Tolerance));
                        if (simplified != null)
                            locationFeature.Geometry = simplified.ToLineString();
                    }
                }
                // A link is written back only when its FID is nonzero. A cleared link keeps its
                // old stored value.
                if (geomFeatureFID != 0)
                {
                    fidGeomAttr.Value = geomFeatureFID;
                    fClassIdGeomAttr.Value = fClassIdGeom;
                }

                if (attrFeatureFID != 0)
                {
                    fidAttrAttr.Value = attrFeatureFID;
                    fClassIdAttrAttr.Value = fClassIdAttr;
                }
            }
        }

        public override bool Equals([CanBeNull] object obj)
        {
            if ((obj == null) || (GetType() != obj.GetType()))
                return false;
            SchemaFeature sf = (SchemaFeature)obj;
            // Equality and the hash use only the two linked FIDs. Two location features that point
            // to the same features are treated as equal, whatever their own FIDs.
            if (geomFeatureFID == sf.geomFeatureFID && attrFeatureFID == sf.attrFeatureFID)
                return true;
            return false;
        }

        public override int GetHashCode()
        {
            return geomFeatureFID.GetHashCode()*29 ^ attrFeatureFID.GetHashCode();
        }
  
    }
}
