using System;
using System.Collections.Generic;
using System.Linq;
using log4net;
using Autodesk.Map.IM.Data;
using JetBrains.Annotations;
using DbException = Autodesk.Map.IM.Exception.DbException;
using System.Reflection;


namespace Autodesk.Map.IM.Schematics.Core.BusinessObjects
{
    /// <summary>
    /// This class represents a container for complete Schematic location features (containing geometry, symbols and a location data).
    /// </summary>
    public class SchemaFeatureClass
    {
        #region Fields

        /// <summary>
        /// One logger is shared by every instance of this class.
        /// </summary>
        private static readonly ILog logger = LogManager.GetLogger(
            MethodBase.GetCurrentMethod().DeclaringType);

        private readonly Data.DAL.FidGetter fidGetter;
           
        private readonly TBConnection connection;

        private readonly FeatureClass locationFeatureClass;
       
        /// <summary>
        /// Keyed by SchemaFeature.LookupKey, which is the geometry FID, or the attribute FID when
        /// no geometry is linked. Features without a key are never stored.
        /// </summary>
        private readonly Dictionary<object, SchemaFeature> data = 
            new Dictionary<object, SchemaFeature>(); 

        #endregion

        /// <summary>
        /// Contructs this SchemaFeatureClass object.
        /// </summary>
        internal SchemaFeatureClass([NotNull] FeatureClass locationFeatureClass)
        {
            if (locationFeatureClass == null)
                throw new ArgumentNullException("locationFeatureClass");
            this.locationFeatureClass = locationFeatureClass;
            connection = locationFeatureClass.Connection;
            fidGetter = Data.DAL.FidGetter.Create(connection);
            // Each call to NextFid draws from a reserved block of two FIDs.
            fidGetter.AutoReserveAmount = 2;
            Initialize();
        }

        #region Properties

        /// <summary>
        /// Gets a schema feature via its lookup key. 
        /// 
        /// The lookup key is the utility instance's geometry FID, but if this one is not set, 
        /// we will use the utility's attribute FID. 
        /// </summary> 
        [CanBeNull]
        public SchemaFeature this[object lookupKey]
        {
            get
            {
                // An unknown key returns null.
                SchemaFeature sf;
                return data.TryGetValue(lookupKey, out sf) ? sf : null;
            }
        }


        /// <summary>
        /// Get the connection to database.
        /// </summary>
        [NotNull]
        public TBConnection Connection
        {
            get
            {
                return connection;
            }
        }

        /// <summary>
        /// Get the location feature class used for Schematic diagram.
        /// </summary>
        [NotNull]
        public FeatureClass LocationFeatureClass
        {
            get
            {
                return locationFeatureClass;
            }
        }

        #endregion

        /// <summary>
        /// Prepare this SchemaFeatureClass and initialize internal state.
        /// </summary> 
        protected internal void Initialize()
        {
            // Loop and create schema features
            foreach (Feature feature in locationFeatureClass.GetFeatures(false))
            {
                var sf = new SchemaFeature(this, feature);
                if (sf.LookupKey != null)
                {
                    // When keys collide, the first location feature wins and later ones are only
                    // logged. They stay out of the collection and are never saved.
                    if (!data.ContainsKey(sf.LookupKey))
                    {
                        data.Add(sf.LookupKey, sf);
                    }
                    else
                    {
                        logger.WarnFormat("There exist more than one location feature ({0} and {1}) to a utility feature (GeomFid: {2}, AttrFid: {3})", 
                            data[sf.LookupKey].LocationFeature.FID, sf.LocationFeature.FID, sf.GeomFeature == null ? "null" : sf.GeomFeature.FID.ToString(), sf.AttrFeature == null ? "null" : sf.AttrFeature.FID.ToString());
                    }
                }
                else
                {
                    logger.WarnFormat("The location feature '{0}' contains empty attributes for '{1}' and '{2}'", sf.LocationFeature.GetStringForUser(), SchemaFeature.FID_ATTR, SchemaFeature.FID_GEOM);
                }
            }
        }

        /// <summary>
        /// Adds a new schema feature. 
        /// </summary> 
        public void Add([NotNull] SchemaFeature sf)
        {
            if (sf == null)
                throw new ArgumentNullException("sf");
            if (sf.LookupKey != null)
            {
                // Unlike Initialize, a duplicate key here makes the dictionary throw
                // ArgumentException.
                data.Add(sf.LookupKey, sf);
                return;
            }
            logger.WarnFormat("The location feature '{0}' contains empty attributes for '{1}' and '{2}'", sf.LocationFeature.GetStringForUser(), SchemaFeature.FID_ATTR, SchemaFeature.FID_GEOM);
        }

        /// <summary>
        /// Removes an existing schema feature.
        /// </summary> 
        public void Remove([NotNull] SchemaFeature sf)
        {
            if (sf == null)
                throw new ArgumentNullException("sf");
            // Remove uses the current key. If a link changed after Add, the old key stays in the
            // dictionary.
            if (sf.LookupKey != null) 
                data.Remove(sf.LookupKey);
        }

        /// <summary>
        /// Checks if the lookup key exists.
        /// </summary> 
        public bool ContainsKey([NotNull] object key)
        {
            if (key == null) 
                throw new ArgumentNullException("key");
            return data.ContainsKey(key);
        }

        /// <summary>
        /// Checks if the given item exists.
        /// </summary> 
        public bool ContainsValue([NotNull] SchemaFeature sf)
        {
            if (sf == null)
                throw new ArgumentNullException("sf");
            return data.ContainsValue(sf);
        }


        /// <summary>
        /// The function to commit all schema features to database. 
        /// </summary> 
        public bool SaveAll()
        {
            // Only items held in the dictionary are saved. Keyless features that Add skipped are
            // never written.
            var insertList = new List<Feature>(data.Count);
            var newList = new List<SchemaFeature>();
            foreach (var sf in data.Values)
            {
                // We check if the consistency between the underlying feature classes are kept by repairing illegal attribute values
                sf.ResumeValues();
                if (sf.New) 
                {
                    insertList.Add(sf.LocationFeature);
                    // New is cleared only after InsertFeatures succeeds, so a failed insert is
                    // retried on a later call.
                    newList.Add(sf);
                }
                else if (sf.Modified)
                {
                    sf.Update();
                }
            }
            // Returns true only when something was inserted. Updates alone give false.
            if (insertList.Count > 0)
            {
                locationFeatureClass.InsertFeatures(insertList);
                foreach (var sf in newList)
                    sf.New = false;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Reserve a fid block
        /// </summary> 
        public void ReserveFids(int amount)
        {
            fidGetter.ReserveFids(amount);
        }


        /// <summary>
        /// Creates a new <see cref="SchemaFeature" />.
        /// </summary> 
        [NotNull]
        public SchemaFeature CreateSchemaFeature(long geomFID, long geomFCFID, 
            long attrFID, long attrFCFID)
        {
            // An attribute link is required. A nonpositive value throws ArgumentNullException even
            // though the value is not null.
            if (attrFID <= 0)
                throw new ArgumentNullException("attrFID");
            if (attrFCFID <= 0)
                throw new ArgumentNullException("attrFCFID");
            var loc = locationFeatureClass.CreateFeature(fidGetter.NextFid);
            loc.Attributes.Get(SchemaFeature.FID_ATTR).Value = attrFID;
            loc.Attributes.Get(SchemaFeature.F_CLASS_ID_ATTR).Value = attrFCFID;
            // The geometry link is optional and is set only when both its FID and class ID are
            // positive.
            if (geomFID > 0 && geomFCFID > 0)
            {
                loc.Attributes.Get(SchemaFeature.FID_GEOM).Value = geomFID;
                loc.Attributes.Get(SchemaFeature.F_CLASS_ID_GEOM).Value = geomFCFID;
            }
            // The new feature is not added to this collection. The caller must call Add before
            // SaveAll will insert it.
            var s = new SchemaFeature(this, loc) { New = true };
            return s;
        }
    }
}
