/*
 * Wraps either one plain feature or a utility feature that pairs an attribute feature with a
 * geometry feature, and exposes both behind one item with FID, geometry and connection accessors.
 * The constructors decide which of the two modes applies and record the attribute and geometry
 * feature class names. Later lookups resolve the classes from those names through the connection.
 * When a utility feature is set, Feature and GeomFeature read through it and their setters throw;
 * otherwise both return the same stored feature. Derived classes supply the LRS data table, the
 * class check and the insert, update and delete logic, and ReGetFeatureFromDatabase reloads the
 * wrapped state and then clears cached fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL.Queries;
using Autodesk.Map.IM.Data.DAL.Queries.Support;
using Autodesk.Map.IM.Data.Doc.Lrs;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.LRS.DataModel.Properties;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Tools.Extensions;
using Autodesk.Map.IM.Utilities;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.LRS.DataModel.DataAccess
{
    public abstract class LRSGeometryFeatureItem : IGeometryFeatureItem
    {
        /// <summary>
        /// Set only in utility mode. Whether it is null decides the path taken by Feature,
        /// GeomFeature and ReGetFeatureFromDatabase.
        /// </summary>
        private UtilityFeature utilityFeature;
        /// <summary>
        /// Used only when no utility feature is set. It then serves as both the attribute feature
        /// and the geometry feature.
        /// </summary>
        protected Feature theFeature;

        /// <summary>
        /// Class names are kept instead of FeatureClass objects, so FeatureClass and
        /// GeomFeatureClass look the class up again through Connection on each access. For a plain
        /// feature both names are the same.
        /// </summary>
        [NotNull] private readonly string featureClassName;
        [NotNull] private readonly string geomFeatureClassName;
        protected abstract ILRSDataTable LrsDataTable { get; }

        #region FeatureItem

        protected LRSGeometryFeatureItem([NotNull] Feature feature)
        {
            IEnumerable<UtilityFeatureClass> ufcs;
            // A plain feature must itself belong to a valid class and is stored directly. Both
            // class names then come from its own class.
            if (!feature.IsUtilityFeature(out ufcs))
            {
                if (!IsValidFeatureClass(feature.FeatureClass))
                {
                    throw new ArgumentException(@"The given feature belongs to the wrong feature class.", "feature");
                }

                Feature = feature;
                this.featureClassName = this.geomFeatureClassName = feature.FeatureClass.Name;
            }
            else
            {
                // Attribute-side feature: the first utility class is taken, and the first utility
                // feature it returns for this feature is used. An empty result throws
                // LrsInvalidOperationException.
                if (feature.FeatureClass.IsAttributeTable)
                {
                    var ufc = ufcs.First();
                    UtilityFeature[] ufs = ufc.GetUtilityFeatures(feature);
                    if (ufs.Length == 0)
                    {
                        throw new LrsInvalidOperationException(Resources.Execption_FeatureIsASoftSplittedUtilityFeature(feature.FID));
                    }

                    if (!IsValidFeatureClass(ufs[0].UtilityFeatureClass.GeomFeatureClass))
                    {
                        throw new ArgumentException(@"The given feature belongs to the wrong feature class.", "feature");
                    }

                    UtilityFeature = ufs[0];
                    this.featureClassName = ufs[0].UtilityFeatureClass.AttrFeatureClass.Name;
                    this.geomFeatureClassName = ufs[0].UtilityFeatureClass.GeomFeatureClass.Name;
                }
                else
                {
                    // Geometry-side feature: a single candidate utility class is used as is. With
                    // several, the F_CLASS_ID_ATTR value picks the one whose attribute class ID
                    // matches. For example, with attribute class IDs 10 and 12 and a value of 12,
                    // the second class is chosen. No match leaves ufc null and throws.
                    var ufcList = ufcs.ToList();
                    UtilityFeatureClass ufc;
                    if (ufcList.Count == 1)
                    {
                        ufc = ufcList[0];
                    }
                    else
                    {
                        var attributeFID = feature.Attributes.Get("F_CLASS_ID_ATTR").ValueLong;
                        ufc = ufcList.Where(x => x.AttrFeatureClass.ID == attributeFID).FirstOrDefault();
                    }

                    if(ufc == null)
                    {
                        throw new InvalidOperationException($"UtilitFeatureClass not found for {feature.FeatureClass.Name} ({feature.FID})");
                    }

                    if (!IsValidFeatureClass(ufc.GeomFeatureClass))
                    {
                        throw new ArgumentException(@"The given feature belongs to the wrong feature class.", "feature");
                    }

                    UtilityFeature uf = ufc.GetUtilityFeature(feature);
                    UtilityFeature = uf;
                    this.featureClassName = uf.UtilityFeatureClass.AttrFeatureClass.Name;
                    this.geomFeatureClassName = uf.UtilityFeatureClass.GeomFeatureClass.Name;
                }
            }
        }

        /// <summary>
        /// Wraps an existing utility feature. Validity is checked against its geometry class, as in
        /// the feature constructor.
        /// </summary>
        protected LRSGeometryFeatureItem([NotNull] UtilityFeature utilityFeature)
        {
            if (!IsValidFeatureClass(utilityFeature.UtilityFeatureClass.GeomFeatureClass))
            {
                throw new ArgumentException(@"The given feature belongs to the wrong feature class.", "feature");
            }

            UtilityFeature = utilityFeature;
            this.geomFeatureClassName = utilityFeature.UtilityFeatureClass.GeomFeatureClass.Name;
            this.featureClassName = utilityFeature.UtilityFeatureClass.AttrFeatureClass.Name;
        }



        /// <summary>
        /// Returns the first LRS definition whose axis segment table or axis asset table name
        /// equals the derived class's data table name, ignoring case. If none matches, it throws,
        /// and the message names this item's own FeatureClass.
        /// </summary>
        public Lrs LRS
        {
            get
            {
                Lrs lrs;
                if (!Connection.LrsDefinitions.TryGetFirst(out lrs,
                    l => string.Equals(l.AxisSegmentTableName, LrsDataTable.FeatureClass.Name, StringComparison.OrdinalIgnoreCase)
                        || string.Equals(l.AxisAssetTableName, LrsDataTable.FeatureClass.Name, StringComparison.OrdinalIgnoreCase)))
                {
                    throw new InvalidOperationException(Resources.Exception_CouldNotFindTheLRSDefinition(FeatureClass.Name));
                }

                return lrs;
            }
        }

        public UtilityFeature UtilityFeature
        {
            get { return utilityFeature; }
            protected set { utilityFeature = value; }
        }

        /// <exception cref="T:Autodesk.Map.IM.Data.DataAccessException">Opening a Connection failed.</exception>
        public UtilityFeatureClass UtilityFeatureClass
        {
            get
            {
                if (UtilityFeature == null)
                {
                    return null;
                }

                return UtilityFeature.UtilityFeatureClass;
            }
        }

        /// <summary>
        /// In utility mode this is the utility feature's attribute feature, so it can be null when
        /// only geometry exists.
        /// </summary>
        [CanBeNull]
        public Feature Feature
        {
            get
            {
                if (UtilityFeature != null)
                {
                    return UtilityFeature.AttrFeature;
                }

                return theFeature;
            }
            // Refused in utility mode because the getter would keep reading from the utility
            // feature, and the assigned value would never be seen.
            protected set
            {
                if (UtilityFeature != null)
                {
                    throw new InvalidOperationException("This is a utility feature wrapper. Utility feature has to be updated.");
                }

                theFeature = value;
            }
        }

        /// <summary>
        /// The interface version throws when there is no attribute feature, whereas the public FID
        /// below returns null.
        /// </summary>
        long IFeatureItem.FID
        {
            get
            {
                if (Feature == null)
                {
                    throw new InvalidOperationException("Feature is not available");
                }
                return Feature.FID;
            }
        }

        public long? FID
        {
            get
            {
                if (Feature == null)
                {
                    return null;
                }
                return Feature.FID;
            }
        }

        /// <exception cref="T:Autodesk.Map.IM.Data.DataAccessException">Opening a Connection failed.</exception>
        public FeatureClass FeatureClass
        {
            get { return Connection.FeatureClasses.Get(featureClassName); }
        }
        /// <exception cref="T:Autodesk.Map.IM.Data.DataAccessException">Opening a Connection failed.</exception>
        public TBConnection Connection
        {
            // Prefers the attribute feature's connection and falls back to the geometry feature's.
            // With neither, it throws, and so does every property that resolves a class through
            // it.
            get
            {
                if (Feature != null)
                {
                    return Feature.FeatureClass.Connection;
                }

                if (GeomFeature != null)
                {
                    return GeomFeature.FeatureClass.Connection;
                }

                throw new InvalidOperationException("No attribute or geom feature assigned");
            }
        }

        public virtual bool IsMemoryMode { get; set; }

        public abstract bool Update();

        public abstract bool Delete();

        public abstract bool Insert();

        public abstract bool IsDatabaseOperationAllowed(params PrivilegeType[] operations);

        public abstract bool IsValidFeatureClass(FeatureClass featureClass);

        /// <summary>
        /// In utility mode, builds a fresh utility feature from the attribute feature reloaded by
        /// FID, paired with the current geometry FID if there is one. With no attribute FID, it
        /// reloads the geometry feature and pairs it with no attribute feature. With neither FID,
        /// it throws. In plain mode, it reloads by class and FID and returns false if the row is
        /// gone, keeping the old feature.
        /// </summary>
        public virtual bool ReGetFeatureFromDatabase()
        {
            if (this.utilityFeature != null)
            {
                // FID and FIDGeom are still read from the current utility feature here, before it
                // is replaced, so they name the records to reload.
                Feature af = this.FID != null
                    ? this.FeatureClass.GetFeature((long)this.FID)
                    : null;
                UtilityFeature uf = null;

                if (af != null && this.FIDGeom != null)
                {
                    uf = this.UtilityFeatureClass.GetUtilityFeature((long)this.FIDGeom, af);
                }
                else if (af != null && this.FIDGeom == null)
                {
                    uf = this.UtilityFeatureClass.GetUtilityFeature(null, af);
                }
                else if (this.FIDGeom != null)
                {
                    Feature gf = this.GeomFeatureClass.GetFeature((long)this.FIDGeom);
                    uf = this.UtilityFeatureClass.GetUtilityFeature(gf, null);
                }
                else
                {
                    throw new InvalidOperationException("No Attribute nor geometry feature are available to create utility feature");
                }

                this.UtilityFeature = uf;
                // The cache is cleared only after the new utility feature is set, so cached values
                // are rebuilt from the reloaded data.
                ClearFeatureCache();
            }
            else
            {
                Feature newFeature = theFeature.FeatureClass.GetFeature(theFeature.FID);
                if (newFeature != null)
                {
                    theFeature = newFeature;
                    ClearFeatureCache();
                }
                else
                {
                    return false;
                }
            }

            return true;
        }

        /// <remarks>
        /// This method clears all fields of the current instance that has the
        /// <see cref="ClearFeatureCacheFieldAttribute" />.<br />
        /// Derived classes may override this method and <b>must</b> call the base implementation.
        /// </remarks>
        public virtual void ClearFeatureCache()
        {
            // Reflection runs on the runtime type, so fields declared by the derived class are
            // found. Readonly, const and value-type fields are skipped because they cannot or
            // should not be set to null.
            foreach (FieldInfo fieldInfo in GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance))
            {
                if (!fieldInfo.IsInitOnly &&
                    !fieldInfo.IsLiteral &&
                    !fieldInfo.FieldType.IsValueType &&
                    fieldInfo.IsDefined(typeof(ClearFeatureCacheFieldAttribute), true))
                {
                    fieldInfo.SetValue(this, null);
                }
            }
        }

        /// <exception cref="T:Autodesk.Map.IM.Data.DataAccessException">Opening a Connection failed.</exception>
        public virtual bool IsInDatabase()
        {
            // Only the attribute FID is checked when it exists. Otherwise the geometry FID is
            // checked, and with neither the result is false.
            bool isInDb = false;

            //For other FIs both should be null, If only one is set, 
            //the Update/insert methods have to be overridden

            if (FID != null)
            {
                isInDb = IsInDatabase(featureClassName, FID.Value);
            }
            else
            {
                if (FIDGeom != null)
                {
                    isInDb = IsInDatabase(geomFeatureClassName, FIDGeom.Value);
                }
            }

            return isInDb;
        }

        /// <exception cref="T:Autodesk.Map.IM.Data.DataAccessException">Opening a Connection failed.</exception>
        private bool IsInDatabase(string fcName, long fid)
        {
            // Builds SELECT 1 FROM the class table WHERE FID equals the given value, and runs it
            // on Connection. Any returned row counts as present.
            QTable table = new QTable(fcName);
            QField field = new QField(table, "FID");

            var query = new Query()
                .Select(Expression.Constant(1))
                .From(table)
                .Where(field == fid);

            return query.Execute(Connection).Any();
        }
        #endregion

        #region GeometryFeatureItem

        /// <summary>
        /// The getter returns null when there is no geometry feature, and the setter throws in that
        /// case. Setting changes only the in-memory feature; saving is left to Update or Insert.
        /// </summary>
        public Geometry Geometry
        {
            get
            {
                if (GeomFeature == null)
                {
                    return null;
                }

                return GeomFeature.Geometry;
            }
            set
            {
                if (GeomFeature == null)
                {
                    throw new InvalidOperationException("Geometry feature is not available");
                }

                GeomFeature.Geometry = value;
            }
        }

        public long? FIDGeom
        {
            get
            {
                if (GeomFeature == null)
                {
                    return null;
                }

                return GeomFeature.FID;
            }
        }

        /// <summary>
        /// The interface version throws when there is no geometry feature instead of returning
        /// null.
        /// </summary>
        long IGeometryFeatureItem.FIDGeom
        {
            get
            {
                if (FIDGeom == null)
                {
                    throw new InvalidOperationException("Utility has no geometry feature.");
                }

                return (long)FIDGeom;
            }
        }

        /// <exception cref="T:Autodesk.Map.IM.Data.DataAccessException">Opening a Connection failed.</exception>
        public FeatureClass GeomFeatureClass
        {
            get { return Connection.FeatureClasses.Get(geomFeatureClassName); }
        }

        Feature IGeometryFeatureItem.GeomFeature => GeomFeature;

        /// <summary>
        /// Requires both a geometry feature and a non-null geometry on it.
        /// </summary>
        public bool HasGeometry
        {
            get { return GeomFeature != null && Geometry != null; }
        }

        /// <exception cref="T:Autodesk.Map.IM.Data.DataAccessException">Opening a Connection failed.</exception>
        public double Tolerance
        {
            get
            {
                return GeomFeatureClass.Tolerance;
            }
        }

        /// <exception cref="T:Autodesk.Map.IM.Data.DataAccessException">Opening a Connection failed.</exception>
        public int Dimensions
        {
            get { return GeomFeatureClass.Dimensions; }
        }

        /// <summary>
        /// In plain mode this is the same object that Feature returns. In utility mode it is the
        /// utility feature's geometry feature and may be null.
        /// </summary>
        [CanBeNull]
        public Feature GeomFeature
        {
            get
            {
                if (utilityFeature != null)
                {
                    return utilityFeature.GeomFeature;
                }

                return theFeature;
            }
            protected set
            {
                if (utilityFeature != null)
                {
                    throw new InvalidOperationException("This is a Utility wrapper. Replace utility feature.");
                }

                theFeature = value;
            }
        }

        public void LoadGeometry()
        {
        }

        #endregion

    }
}
