using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Reflection;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Utilities;
using HashMap = Autodesk.Map.IM.Collections.Generic.HashMap<long, Autodesk.Map.IM.Data.Feature>;
using log4net;

using JetBrains.Annotations;

// FLOWS
using static Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology;

namespace Autodesk.Map.IM.Modules.Common.API
{
    /// <summary>
    /// Represents a feature item, bound to a <see cref="UtilityFeature"/>
    /// This class is used if you want a 1-to-1 relationship between a persistent feature 
    /// and a <see cref="IFeatureItem"/>
    /// </summary>
    [DebuggerDisplay("Geom: {GeomFeatureClass.Name,nq}, Attribute: {FeatureClass.Name,nq}, Fid = {FID}")]
    public abstract class UtilityFeatureItem : LogicalTopologyFeatureItem, IUtilityFeatureItem
    {
        #region Members

        /// <summary>
        /// One logger is shared by all subclasses because the type is taken from this declaring
        /// method.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        [NotNull]
        private UtilityFeature _utilityFeature;

        #endregion

        #region Constructors

        /// <summary>
        /// Creates an instance of <see cref="UtilityFeatureItem"/>.
        /// </summary>
        /// <param name="utilityFeature">The <see cref="UtilityFeature"/>, must not be <c>null</c></param>
        [DelegationMethod]
        protected UtilityFeatureItem([NotNull] UtilityFeature utilityFeature)
            : base(utilityFeature != null ? utilityFeature.AttrFeature : null, utilityFeature != null ? utilityFeature.GeomFeature : null,
				   utilityFeature != null ? utilityFeature.UtilityFeatureClass.Utility.Topology : null)
        {
            // The base call has already run with nulls when utilityFeature is null; this check
            // then turns it into an ArgumentNullException.
            if (utilityFeature == null)
            {
                throw new ArgumentNullException("utilityFeature");
            }
            _utilityFeature = utilityFeature;
        }

		/// <summary>
		/// Leaves _utilityFeature unset, so the members that read UtilityFeature cannot be used on
		/// an instance built this way.
		/// </summary>
		internal UtilityFeatureItem() { } //For proxy

		#endregion

		#region Public Properties
		/// <summary>
		/// Gets the associated <see cref="Feature"/>.
		/// </summary>
		public override Feature Feature
        {
            get
            {
                // Overrides the base feature so the item always reflects the current utility
                // feature, including after ReGetFeatureFromDatabase swaps it.
                return UtilityFeature.AttrFeature;
            }
        }
        /// <summary>
        /// Gets the associated <see cref="Feature"/> in the topology that is associated with this <see cref="Feature"/>.
        /// </summary>
        [CanBeNull]
        public override Feature FeatureInTopology
        {
            get
            {
                return UtilityFeature.GeomFeature;
            }
        }

        /// <summary>
        /// Gets the attribute <see cref="Feature"/>.
        /// </summary>
        public virtual Feature AttrFeature
        {
            get { return UtilityFeature.AttrFeature; }
        }

        /// <summary>
        /// Gets the geomatry <see cref="Feature"/>.
        /// </summary>
        public virtual Feature GeomFeature
        {
            get { return UtilityFeature.GeomFeature; }
        }

        long IGeometryFeatureItem.FIDGeom
        {
            get
            {
                // The explicit interface member turns a missing geometry into an exception,
                // whereas the public FIDGeom returns null.
                if (FIDGeom == null)
                {
                    throw new FeatureItemHasNoGeometryFeatureException(this);
                }
                return FIDGeom.Value;
            }
        }

        /// <summary>
        /// Gets the associated <see cref="Utility"/>
        /// </summary>
        public Utility Utility
        {
            get
            {
                return UtilityFeatureClass.Utility;
            }
        }

        /// <summary>
        /// Gets the associated <see cref="UtilityFeatureClass"/>
        /// </summary>
        public UtilityFeatureClass UtilityFeatureClass
        {
            get
            {
                return UtilityFeature.UtilityFeatureClass;
            }
        }

        /// <summary>
        /// Gets the associated <see cref="UtilityFeature"/>
        /// </summary>
        [NotNull]
        public UtilityFeature UtilityFeature
        {
            get
            {
                return _utilityFeature;
            }
            private set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }
                _utilityFeature = value;
                // Clears the cached feature state so nothing derived from the old utility feature
                // outlives the swap.
                ClearFeatureCache();
            }
        }

        /// <summary>
        /// Gets the FIDAttr of the <see cref="Feature"/>.
        /// </summary>
        public long FIDAttr
        {
            get
            {
                // The item's identity is the attribute feature's FID, not the geometry FID.
                return FID;
            }
        }

        /// <summary>
        /// Gets the FIDGeom of <see cref="GeomFeature"/>.
        /// </summary>
        public long? FIDGeom
        {
            get
            {
                if (GeomFeature == null)
                {
                    return null;
                }
                else
                {
                    return GeomFeature.FID;
                }
            }
        }

        /// <summary>
        /// Gets the attribute <see cref="FeatureClass"/>
        /// </summary>
        public FeatureClass AttrFeatureClass
        {
            get { return UtilityFeatureClass.AttrFeatureClass; }
        }
        /// <summary>
        /// Gets the geometry <see cref="GeomFeatureClass"/>
        /// </summary>
        public FeatureClass GeomFeatureClass
        {
            get { return UtilityFeatureClass.GeomFeatureClass; }
        }

        /// <summary>
        /// returns true when there was found a geometry
        /// </summary>
        public bool HasGeometry
        {
            get
            {
                return Geometry != null;
            }
        }

        /// <summary>
        /// Gets the tolerance of <see cref="GeomFeatureClass"/>
        /// </summary>
        public double Tolerance
        {
            get
            {
                return GeomFeatureClass.Tolerance;
            }
        }

        /// <summary>
        /// Gets the dimensions if <see cref="GeomFeatureClass"/>
        /// </summary>
        public int Dimensions
        {
            get
            {
                return GeomFeatureClass.Dimensions;
            }
        }

        /// <summary>
        /// Gets or sets the geometry of the associated geometry <see cref="Feature"/>.
        /// </summary>
        /// <value>The <see cref="Geometry"/> or <value>null</value> if the utility does not have a geometry.</value>
        /// <exception cref="FeatureItemHasNoGeometryFeatureException">There is no geometry feature associated with this <see cref="FeatureItem"/>.</exception>
        [CanBeNull]
        public virtual Geometry Geometry
        {
            get
            {
                // A missing geometry feature returns null when read but throws when written.
                if (UtilityFeature.GeomFeature == null)
                {
                    return null;
                }

                Geometry geometry = UtilityFeature.GeomFeature.Geometry;
                return geometry;
            }
            set
            {
                if (UtilityFeature.GeomFeature == null)
                {
                    throw new FeatureItemHasNoGeometryFeatureException(this);
                }
                UtilityFeature.GeomFeature.Geometry = value;
            }
        }

        #endregion

        #region public methods

        /// <summary>
        /// Saves changes back to the database
        /// </summary>
        /// <returns><value>true</value> if SAVED, otherwise, <value>false</value></returns>
        public override bool Update()
        {
            // Update, Delete and Insert go through the utility feature class so the attribute and
            // geometry records are handled together, not only the attribute feature.
            return UtilityFeatureClass.UpdateModified(UtilityFeature);
        }

        /// <summary>
        /// Deletes the <see cref="FeatureItem"/> from the datasource
        /// </summary>
        /// <returns><value>true</value> if DELETED, otherwise, <value>false</value></returns>
        public override bool Delete()
        {
            return UtilityFeatureClass.DeleteFeature(UtilityFeature);
        }

        /// <summary>
        /// Saves current <see cref="FeatureItem"/> back to the database
        /// </summary>
        /// <returns><value>true</value> if FEATURE IS SAVED, otherwise, <value>false</value></returns>
        public override bool Insert()
        {
            bool saved = UtilityFeatureClass.InsertFeature(UtilityFeature);
            return saved;
        }

        /// <summary>
        /// Re-gets the underlying <see cref="Feature"/>.
        /// </summary>
        public override bool ReGetFeatureFromDatabase()
        {
            // Reloads by attribute FID first; a deleted attribute record returns false and leaves
            // the current utility feature in place.
            Feature af = AttrFeatureClass.GetFeature(FIDAttr);
            if (af == null)
            {
                return false;
            }

            UtilityFeature uf = null;
            // An item with no geometry feature can never be reloaded, because uf stays null and
            // the method returns false.
            if (FIDGeom != null)
            {
                uf = UtilityFeatureClass.GetUtilityFeature(FIDGeom.Value, af);
            }

            if (uf == null)
            {
                return false;
            }
            // Assigning through the setter also clears the feature cache.
            UtilityFeature = uf;
            return true;
        }

        /// <summary>
        /// Returns true if the nested table(s) support the specified database operations, otherwise false.
        /// </summary>
        /// <param name="operations"></param>
        public override bool IsDatabaseOperationAllowed([NotNull]params PrivilegeType[] operations)
        {
            // An operation is allowed only if both the attribute table and the geometry table
            // permit it.
            return base.IsDatabaseOperationAllowed(operations) && GeomFeatureClass.IsDatabaseOperationAllowed(operations);
        }

        /// <summary>
        /// Tests if two instances of <see cref="UtilityFeatureItem"/> equals.
        /// </summary>
        /// <param name="obj">the element (<see cref="UtilityFeatureItem"/>) that will be compared </param>
        /// <returns><value>true</value> when two instances equals, otherwise, <value>false</value></returns>
        public override bool Equals([CanBeNull] object obj)
        {
            if (obj == null)
            {
                return false;
            }

            UtilityFeatureItem other = obj as UtilityFeatureItem;
            if (other == null)
            {
                return false;
            }

            // Items without a feature have no FID to compare, so they fall back to reference
            // identity; GetHashCode follows the same split to stay consistent.
            if (Feature == null || other.Feature == null)
            {
                return ReferenceEquals(this, other);
            }
            // Compares only attribute FIDs, not feature classes, so items from different tables
            // with the same FID count as equal.
            return (FID == other.FID);
        }

        /// <summary>
        /// Gets the HashCode of the <see cref="UtilityFeatureItem"/>
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            if (Feature == null)
            {
                return base.GetHashCode();
            }
            else
            {
                return FID.GetHashCode();
            }
        }

        /// <summary>
        /// Checks whether the geometry feature has network connections
        /// </summary>
        /// <returns>the flow of the connections</returns>
        public override Flow HasConnections()
        {
            // Without a geometry feature there is nothing in the topology to connect, so no lookup
            // is made.
            if (FIDGeom == null)
            {
                return Flow.None;
            }

            // ElementFinder is disposed as soon as the single query returns.
            using (ElementFinder ef = new ElementFinder(Utility))
            {
                return ef.HasConnections(FIDGeom.Value);
            }
        }

        /// <summary>
        /// Gets all connected utility feature items.
        /// </summary>
        /// <param name="featureItemFetcher">so the right feature item could retrieved</param>
        /// <returns>All connected features</returns>
        public FeatureItemCollection<ILogicalTopologyFeatureItem> GetConnectedFeatureItems(IUtilityFeatureFetcher featureItemFetcher)
        {
            if (featureItemFetcher == null)
            {
                throw new ArgumentNullException("featureItemFetcher");
            }
            // Starts from an empty set of visited FIDs.
            HashMap coll = GetLinkedFeatures(new Autodesk.Map.IM.Collections.Generic.HashSet<long>());

            FeatureItemCollection<ILogicalTopologyFeatureItem> result = new FeatureItemCollection<ILogicalTopologyFeatureItem>(Connection, coll.Count);
            foreach (Feature f in coll.Values)
            {
                // The fetcher must also implement IFeatureItemFetcher, or this cast throws
                // InvalidCastException.
                IFeatureItem item = ((IFeatureItemFetcher)featureItemFetcher).GetFeatureItem(f, true);
                ILogicalTopologyFeatureItem geom = item as ILogicalTopologyFeatureItem;
                if (geom == null)
                {
                    // A fetcher returning a non-topology item aborts the whole call rather than
                    // skipping that feature.
                    throw new InvalidOperationException(string.Format("{0} does not implement IGeometryFeatureItem", item.GetType().FullName));
                }
                result.Add(geom);
            }
            return result;
        }
        #endregion

        #region public static methods


        /// <summary>
        /// Creates a new instance of the specified utility feature
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="attributeTableName"></param>
        /// <returns>the new instance</returns>
        /// <exception cref="FeatureClassNotFoundException">When the specified <paramref name="attributeTableName"/> could not be found in the <paramref name="connection"/>.</exception>
        [NotNull]
        public static T CreateNew<T>([NotNull] TBConnection connection, [NotNull] string attributeTableName) where T : UtilityFeatureItem
        {
            if (connection == null)
            {
                throw new ArgumentNullException("connection");
            }
            // Unlike the Get overloads, an empty table name passes this check and ends in
            // FeatureClassNotFoundException instead.
            if (attributeTableName == null)
            {
                throw new ArgumentNullException("attributeTableName");
            }

            UtilityFeatureClass featureClass = GetUtilityFeatureClass(connection, attributeTableName);
            if (featureClass == null)
            {
                throw new FeatureClassNotFoundException(attributeTableName);
            }
            UtilityFeature utilityFeature = featureClass.Create();
            return CreateInstance<T>(utilityFeature);
        }
        
        /// <summary>
        /// Gets a utility feature item in terms of a <see cref="Feature"/>.
        /// </summary>
        /// <param name="connection">the utility network database connection</param>
        /// <param name="attributeTableName">The name of the attribute table name of the utility item</param>
        /// <param name="attrFid">the feature unique identifier of <see cref="Feature"/></param>
        /// <returns>the utility feature item, or <value>null</value> when this specified fid is a wrong one.</returns>
        [CanBeNull]
        public static T Get<T>([NotNull] TBConnection connection, [NotNull]string attributeTableName, long attrFid) where T : UtilityFeatureItem
        {
            if (connection == null)
            {
                throw new ArgumentNullException("connection");
            }
            if (string.IsNullOrEmpty(attributeTableName))
            {
                throw new ArgumentNullException("attributeTableName");
            }

            UtilityFeatureClass featureClass = GetUtilityFeatureClass(connection, attributeTableName);
            if (featureClass == null)
            {
                throw new FeatureClassNotFoundException(attributeTableName);
            }

            // Only non-line classes are accepted here; for line classes this overload throws.
            if (featureClass.IsLine)
            {
                throw new InvalidFeatureClassTypeException(featureClass.GeometryType);
            }
            
            Feature af = featureClass.AttrFeatureClass.GetFeature(attrFid);

            if (af == null)
            {
               return null;
            }

            // An attribute feature can map to several utility features; only the first is returned
            // and the rest are silently ignored.
            UtilityFeature[] uf = featureClass.GetUtilityFeatures(af);
            if (uf.Length == 0)
            {
                return null;
            }

            return CreateInstance<T>(uf[0]);
        }


        /// <summary>
        /// Gets a utility feature item in terms of a <see cref="Feature"/>.
        /// </summary>
        /// <param name="connection">the utility network database connection</param>
        /// <param name="parentFid">The FID of the parent of the line</param>
        /// <param name="childAttributeTableName">Name of attribute table on the child feature class (i.e. the line)</param>
        /// <param name="childAttributeColumnName">Column name of the foreign key column to the parent feature</param>
        /// <returns>the first utility feature item matching the criteria, or <value>null</value> when there is no matching item.</returns>
        [CanBeNull]
        public static T Get<T>([NotNull] TBConnection connection, [NotNull] string childAttributeTableName, [NotNull] string childAttributeColumnName, long parentFid) where T : UtilityFeatureItem
        {
            if (connection == null)
            {
                throw new ArgumentNullException("connection");
            }
            if (string.IsNullOrEmpty(childAttributeTableName))
            {
                throw new ArgumentNullException("childAttributeTableName");
            }
            if (string.IsNullOrEmpty(childAttributeColumnName))
            {
                throw new ArgumentNullException("childAttributeColumnName");
            }
            UtilityFeatureClass featureClass = GetUtilityFeatureClass(connection, childAttributeTableName);
            if (featureClass == null)
            {
                throw new FeatureClassNotFoundException(childAttributeTableName);
            }

            // The column name goes into the SQL text as given, and only the FID is bound as a
            // parameter; the column must therefore be a real column name.
            string whereClause = string.Format(CultureInfo.InvariantCulture, "{0} = :ParentFid", childAttributeColumnName);
            DataParameter parameter = new DataParameter("ParentFid", DbDataType.Int64, parentFid, System.Data.ParameterDirection.Input);
            // Ordering by fid ASC makes the pick of afs[0] deterministic when several rows match,
            // for example the lowest FID of 7 and 12 is 7.
            FeatureList afs = featureClass.AttrFeatureClass.GetFeatures(whereClause, new[] { parameter }, "fid ASC");

            if (afs.Count == 0)
            {
                return null;
            }

            // Duplicates are logged but still resolved to the first row, not rejected.
            if (afs.Count > 1)
            {
                Log.WarnFormat(System.Globalization.CultureInfo.InvariantCulture, "More than one feature found when getting features with the following where clause: {0}.{1} = {2}", childAttributeTableName, childAttributeColumnName, parentFid);
            }

            UtilityFeature[] ufs = featureClass.GetUtilityFeatures(afs[0]);

            if (ufs.Length == 0)
            {
                return null;
            }

            if (ufs.Length > 1)
            {
                Log.WarnFormat(System.Globalization.CultureInfo.InvariantCulture, "More than one utility feature found when getting features with the following where clause: {0}.{1} = {2}", childAttributeTableName, childAttributeColumnName, parentFid);
            }

            return CreateInstance<T>(ufs[0]);
        }

        /// <summary>
        /// Gets a semantic collection of utility feature items in terms of a collection of attribute fids.
        /// </summary>
        /// <param name="connection">the utility network database connection</param>
        /// <param name="attributeTableName">the name of the attribute table name of the utility item</param>
        /// <param name="attrFids">the collection of attribute feature ids</param>
        /// <returns>A semantic collection of utility feature items</returns>
        [NotNull]
        public static C Get<T, C>([NotNull]TBConnection connection, [NotNull]string attributeTableName, [NotNull]IEnumerable<long> attrFids) where T : UtilityFeatureItem
                                                                                                                                        where C : FeatureItemCollection<T>
        {
            if (connection == null)
            {
                throw new ArgumentNullException("connection");
            }
            if (string.IsNullOrEmpty(attributeTableName))
            {
                throw new ArgumentNullException("attributeTableName");
            }
            if (attrFids == null)
            {
                throw new ArgumentNullException("attrFids");
            }

            UtilityFeatureClass featureClass = GetUtilityFeatureClass(connection, attributeTableName);
            if (featureClass == null)
            {
                throw new FeatureClassNotFoundException(attributeTableName);
            }

            // Unknown FIDs are simply absent from the list, so the result can be shorter than
            // attrFids.
            FeatureList fl = featureClass.AttrFeatureClass.GetFeatures(false, attrFids);
            if (fl.Count == 0)
            {
                // No utility feature lookup is made when no attribute rows match.
                return FeatureItemCollection<T>.CreateInstance<C>(connection, 0);
            }
            List<UtilityFeature> ufs = featureClass.GetUtilityFeaturesFromAttrFeatures(fl);
            C result = FeatureItemCollection<T>.CreateInstance<C>(connection, ufs.Count);

            foreach (UtilityFeature uf in ufs)
            {
                result.Add(CreateInstance<T>(uf));
            }

            return result;
        }

        /// <summary>
        /// Gets a semantic collection of utility feature items in terms of a single fid.
        /// </summary>
        /// <param name="connection">the utility network database connection</param>
        /// <param name="attrTableName">the name of the attribute table name of the utility item</param>
        /// <param name="attrColumnName">name of the Fid or Fk column</param>
        /// <param name="fid">the attribute fid or fk fid</param>
        /// <returns>A semantic collection of utility feature items</returns>
        [NotNull]
        public static C Get<T, C>([NotNull] TBConnection connection, [NotNull]string attrTableName, [NotNull]string attrColumnName, long fid) where T : UtilityFeatureItem
                                                                                                                                        where C : FeatureItemCollection<T>
        {
            return Get<T, C>(connection, attrTableName, attrColumnName, new[] { fid });
        }

        /// <summary>
        /// Gets a semantic collection of utility feature items in terms of a collection of attribute fids.
        /// </summary>
        /// <param name="connection">the utility network database connection</param>
        /// <param name="attrTableName">the name of the attribute table name of the utility item</param>
        /// <param name="attrColumnName">name of the Fid or Fk column</param>
        /// <param name="fids">the collection of attribute feature ids or fk fids</param>
        /// <returns>A semantic collection of utility feature items</returns>
        [NotNull]
        public static C Get<T, C>([NotNull]TBConnection connection, [NotNull]string attrTableName, [NotNull]string attrColumnName, [NotNull]IEnumerable<long> fids) where T : UtilityFeatureItem
                                                                                                                                        where C : FeatureItemCollection<T>
        {
            if (connection == null)
            {
                throw new ArgumentNullException("connection");
            }
            if (string.IsNullOrEmpty(attrTableName))
            {
                throw new ArgumentNullException("attrTableName");
            }
            if (string.IsNullOrEmpty(attrColumnName))
            {
                throw new ArgumentNullException("attrColumnName");
            }
            if (fids == null)
            {
                throw new ArgumentNullException("fids");
            }

            UtilityFeatureClass featureClass = GetUtilityFeatureClass(connection, attrTableName);
            if (featureClass == null)
            {
                throw new FeatureClassNotFoundException(attrTableName);
            }
            
            C result;

            // Only an ICollection exposes Count without enumerating, so a plain enumerable gets a
            // collection of default capacity and is enumerated just once, inside the IN condition
            // builder.
            if (fids is ICollection)
            {
                ICollection col = (ICollection)fids;
                if (col.Count == 0)
                {
                    return FeatureItemCollection<T>.CreateInstance<C>(connection, 0);
                }
                result = FeatureItemCollection<T>.CreateInstance<C>(connection, col.Count);
            }
            else
            {
                result = FeatureItemCollection<T>.CreateInstance<C>(connection);
            }

            // The builder splits the FIDs into several IN conditions, one query per chunk, so a
            // long list does not exceed a single statement's limits.
            foreach (KeyValuePair<string, IList<DataParameter>> kvp in featureClass.Connection.BuildMultipleInConditionsEnumerable(attrColumnName, fids, "fid", featureClass.AttrFeatureClass.Attributes.Get(attrColumnName)))
            {
                FeatureList fl = featureClass.AttrFeatureClass.GetFeatures(kvp.Key, kvp.Value);
                List<UtilityFeature> ufs = featureClass.GetUtilityFeaturesFromAttrFeatures(fl);
                foreach (UtilityFeature uf in ufs)
                {
                    result.Add(CreateInstance<T>(uf));
                }
            }
            return result;
        }
        #endregion

        #region privaet static methods

        /// <summary>
        /// Creates an instance of <see cref="UtilityFeatureItem"/> with a <see cref="UtilityFeature"/>
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="utilityFeature"></param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException"></exception>
        [NotNull]
        public static T CreateInstance<T>([NotNull]UtilityFeature utilityFeature) where T : UtilityFeatureItem
        {
            if (utilityFeature == null)
            {
                throw new ArgumentNullException("utilityFeature");
            }

            // The result is cast to T, so a Get factory on T returning another UtilityFeatureItem
            // subtype causes an InvalidCastException here.
            UtilityFeatureItem item = CreateInstance(utilityFeature, typeof(T));
            return (T)item;
        }

        /// <summary>
        /// Creates an instance of <see cref="UtilityFeatureItem"/> with a <see cref="UtilityFeature"/>
        /// </summary>
        /// <param name="utilityFeature"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException"></exception>
        [NotNull]
        private static UtilityFeatureItem CreateInstance([NotNull]UtilityFeature utilityFeature, [NotNull]Type type)
        {
            if (utilityFeature == null)
            {
                throw new ArgumentNullException("utilityFeature");
            }
            if (type == null)
            {
                throw new ArgumentNullException("type");
            }

            BindingFlags flags = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
            // A static Get(UtilityFeature) on the type takes priority over its constructor.
            MethodInfo method = type.GetMethod("Get", flags, null, new[] { typeof(UtilityFeature) }, null);

            if (method != null)
            {
                // The argument passed is the UtilityFeature that the Get signature expects.
                return (UtilityFeatureItem)method.Invoke(null, new object[] { utilityFeature });
            }

            flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.CreateInstance;
            // Otherwise uses a constructor taking a UtilityFeature, which may be protected like
            // the one above; a missing one throws MissingMethodException.
            return (UtilityFeatureItem)Activator.CreateInstance(type, flags, null, new object[] { utilityFeature }, null);
        }

        /// <summary>
        /// Gets the <see cref="UtilityFeatureClass"/> out of the connection.
        /// </summary>
        /// <param name="connection">the utility network database connection</param>
        /// <param name="attributeTableName">The name of the attribute table</param>
        /// <returns>The <see cref="UtilityFeatureClass"/></returns>
        /// <exception cref="ArgumentNullException">Throws when <paramref name="connection"/> is <value>null</value>.</exception>
        [CanBeNull]
        private static UtilityFeatureClass GetUtilityFeatureClass([NotNull]TBConnection connection, [NotNull]string attributeTableName)
        {
            if (connection == null)
            {
                throw new ArgumentNullException("connection");
            }

            // Returns null for an unknown table name; the callers turn that into
            // FeatureClassNotFoundException.
            FeatureClass fc = connection.FeatureClasses[attributeTableName];
            if (fc == null)
            {
                return null;
            }

            // A class that exists but is not a utility class also yields null here.
            UtilityFeatureClass featureClass = UtilityFeatureClassFactory.GetInstance(fc);
            return featureClass;
        }
        #endregion

        #region Utility method
        /// <summary>
        /// Gets a om utility feature item from a feature.
        /// </summary>
        /// <param name="attributeFeature">a feature from a utility feature class</param>
        /// <returns>the utility feature item, or <value>null</value> when this specified feature is not found or a wrong feature.</returns>
        [CanBeNull]
        public static UtilityFeatureItem GetFeatureItemFromFeature([NotNull] Feature attributeFeature)
        {
            if (attributeFeature == null)
            {
                throw new ArgumentNullException("attributeFeature");
            }

            //intercept to find out the provider/name/version/database
            string connectionKey = GetConnectionKey(attributeFeature.FeatureClass.Connection);

            // The key is the connection key concatenated with the class name with no separator, so
            // types are registered per database.
            string featureItemKey = connectionKey + attributeFeature.FeatureClass.Name;

            Type featureItemType;
            bool hasType = featureItemAttributeCache.TryGetValue(featureItemKey, out featureItemType);

            // Only attribute classes registered in the cache produce an item; all others return
            // null without any database access.
            if (!hasType)
            {
                return null;
            }

            UtilityFeatureClass featureClass = UtilityFeatureClassFactory.GetInstance(attributeFeature);
            if (featureClass == null)
            {
                return null;
            }

            UtilityFeature[] utilityFeatures = featureClass.GetUtilityFeatures(attributeFeature);
            if (utilityFeatures.Length == 0)
            {
                return null;
            }

            if (utilityFeatures.Length > 1)
            {
                Log.WarnFormat(CultureInfo.InvariantCulture, "More than one feature found when getting a utility feature with the following attribute FID: {0}", attributeFeature.FID);
            }

            // Several utility features for one attribute feature are logged, and only the first is
            // wrapped.
            return CreateInstance(utilityFeatures[0], featureItemType);
        }

        /// <summary>
        /// Gets a om utility feature item from a utility feature.
        /// </summary>
        /// <param name="utilityFeature">a utility feature</param>
        /// <returns>the utility feature item, or <value>null</value> when no feature item type is registered for the feature.</returns>
        [CanBeNull]
        public static UtilityFeatureItem GetFeatureItemFromFeature([NotNull] UtilityFeature utilityFeature)
        {
            if (utilityFeature == null)
            {
                throw new ArgumentNullException("utilityFeature");
            }

            //intercept to find out the provider/name/version/database
            string connectionKey = GetConnectionKey(utilityFeature.UtilityFeatureClass.Connection);

            // Keyed on the attribute class name so it matches the key of the Feature overload for
            // the same record.
            string featureItemKey = connectionKey + utilityFeature.UtilityFeatureClass.AttrFeatureClass.Name;

            Type featureItemType;
            bool hasType = featureItemAttributeCache.TryGetValue(featureItemKey, out featureItemType);

            if (!hasType)
            {
                return null;
            }

            return CreateInstance(utilityFeature, featureItemType);
        }
        #endregion
    }
}
