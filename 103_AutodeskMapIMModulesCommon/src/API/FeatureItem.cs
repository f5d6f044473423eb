/*
 * Wraps one Feature from a feature class in a typed item and maps between features and feature
 * item subclasses. An instance keeps the wrapped Feature and the feature class name it had when
 * built, and reaches its connection and class through them for update, insert, delete, re-read and
 * existence checks. Static factories find features by FID, by parent column or by FID lists and
 * wrap each one through CreateInstance, which calls a static Get(Feature) on the target type or
 * else its Feature constructor. RegisterFeatureItemProviderAssembly fills a static per-connection
 * map from feature class name to item type, which GetFeatureItemFromFeature reads to pick the type
 * for a bare Feature.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Reflection;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.Provider;
using JetBrains.Annotations;
using log4net;

namespace Autodesk.Map.IM.Modules.Common.API {
    
    /// <summary>
    /// Base for all Feature Items.
    /// </summary>
    /// <seealso cref="IFeatureItem"/>
    [System.Diagnostics.DebuggerDisplay("{FeatureClass.Name,nq}, Fid = {FID}")]
    public abstract class FeatureItem : IFeatureItem {
        /// <summary>
        /// Set only by the Feature constructor and used to look up the class through the connection
        /// each time FeatureClass is read.
        /// </summary>
        private readonly String _featureClassName;
        /// <summary>
        /// Holds the wrapped feature; Insert and ReGetFeatureFromDatabase replace it directly, so
        /// their assignments skip the null check in the Feature setter.
        /// </summary>
        [NotNull]
        private Feature _feature;

        private static readonly ILog _logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Static and shared by every connection, so each key starts with GetConnectionKey; the
        /// comparer makes lookups ignore case, so class names differing only in case share one
        /// entry.
        /// </summary>
        protected static readonly Dictionary<string, Type> featureItemAttributeCache = new Dictionary<string, Type>(100, StringComparer.InvariantCultureIgnoreCase);

        /// <summary>
        /// Column name used for the FID property's attribute and passed to the in-condition builder
        /// in the column based Get.
        /// </summary>
        public const string ATTRIBUTE_FID = "FID";

        #region ObjectModel
        /// <summary>
        /// Called from the base constructor before any subclass constructor body runs, so an
        /// override should decide only from its argument and not from state the subclass sets up
        /// later.
        /// </summary>
        protected abstract bool IsValidFeatureClass(FeatureClass featureClass);

        [NotNull]
        public virtual Feature Feature {
            get { return _feature; }
            // Reachable only from subclasses, which may swap the wrapped feature; a null value
            // throws here.
            protected set {
                if (value == null)
                    throw new ArgumentNullException("value");

                _feature = value;
            }
        }

        [FeatureAttribute(ATTRIBUTE_FID)]
        public virtual Int64 FID {
            get { return Feature.FID; }
        }

        [NotNull]
        public virtual FeatureClass FeatureClass {
            // The class is looked up by the stored name on every read, through the connection of
            // the currently wrapped feature.
            get { return Connection.FeatureClasses.Get(_featureClassName); }
        }

        [NotNull]
        public virtual TBConnection Connection {
            // Follows the wrapped feature, so it changes if the feature is replaced with one from
            // another connection.
            get { return Feature.FeatureClass.Connection; }
        }

        /// <summary>
        /// Only stored here; nothing in this class reads it.
        /// </summary>
        public virtual Boolean IsMemoryMode { get; set; }
        #endregion

        /// <summary>
        /// Rejects a null feature or one from a class this subtype does not accept, then records
        /// the class name used later for lookups and SQL.
        /// </summary>
        protected FeatureItem([NotNull] Feature feature) {
            if (feature == null)
                throw new ArgumentNullException("feature");

            if (!IsValidFeatureClass(feature.FeatureClass))
                throw new ArgumentException("The given feature belongs to the wrong feature class.", "feature");

            _feature = feature;
            _featureClassName = feature.FeatureClass.Name;
        }

        /// <summary>
        /// Leaves both fields null; until a subclass sets Feature, every member that goes through
        /// Feature or the stored name cannot work.
        /// </summary>
        internal FeatureItem() {
            // This constructor should be private. But we want/need to be able to inherit with only names changed.
        }

        #region Methods
        /// <summary>
        /// An unmodified feature returns true without any database call.
        /// </summary>
        public virtual bool Update() {
            Feature featureCopy = Feature;
#pragma warning disable 612,618
            if (featureCopy.Modified) {
                // The update receives the feature by reference and may hand back another instance;
                // it is stored only when the update reports success, so a failed update keeps the
                // current feature.
                bool result = FeatureClass.UpdateFeature(ref featureCopy);

                if (result)
                    Feature = featureCopy;

                return result;
            }
#pragma warning restore 612,618
            return true;
        }

        /// <summary>
        /// Deletes by FID in the class resolved from the stored name; the wrapped feature object
        /// itself is left as it is.
        /// </summary>
        public virtual bool Delete() {
            return FeatureClass.DeleteFeature(FID);
        }

        /// <summary>
        /// Passes the field itself by reference, so whatever instance the insert returns becomes
        /// the wrapped feature with no null check.
        /// </summary>
        public virtual bool Insert() {
            return FeatureClass.InsertFeature(ref _feature);
        }

        /// <summary>
        /// Does nothing when there are no pending changes; otherwise it first tries to re-read the
        /// row.
        /// </summary>
        public virtual void Reset() {
            if (!Feature.Modified)
                return;
            
            // When the row cannot be read back, the changes are dropped by giving the feature a
            // new Attributes built from the class's attribute definitions.
            if (!ReGetFeatureFromDatabase())
                Feature.Attributes = new Attributes(FeatureClass.Attributes, FeatureClass);
        }

        /// <summary>
        /// Loads the row with the same FID from the feature's own class; on success it replaces the
        /// wrapped feature and clears cached fields, and on a missing row it changes nothing and
        /// returns false.
        /// </summary>
        public virtual Boolean ReGetFeatureFromDatabase() {
            Feature feature = _feature.FeatureClass.GetFeature(_feature.FID);
            if (feature != null) {
                _feature = feature;

                // Subclass fields derived from the old feature would be stale, so marked ones are
                // nulled to be rebuilt on demand.
                ClearFeatureCache();

                return true;
            };

            return false;
        }

        /// <summary>
        /// Nulls every instance field of the runtime type that carries
        /// ClearFeatureCacheFieldAttribute, so subclasses can mark lazily filled values to be
        /// recomputed.
        /// </summary>
        public virtual void ClearFeatureCache() {
            // This reflection call does not return private fields declared on base classes, so a
            // marked cache field must be declared on the runtime type or be non-private to be
            // found.
            MemberInfo[] infos = GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
            foreach (MemberInfo memberInfo in infos) {
                FieldInfo fieldInfo = memberInfo as FieldInfo;
                if (fieldInfo == null)
                    continue;

                // Readonly fields, constants and value-typed fields are skipped because they
                // cannot be set to null here.
                if (fieldInfo.IsInitOnly || fieldInfo.IsLiteral || fieldInfo.FieldType.IsValueType)
                    continue;

                if (!fieldInfo.IsDefined(typeof(ClearFeatureCacheFieldAttribute), true))
                    continue;

                fieldInfo.SetValue(this, null);
            }
        }

        /// <summary>
        /// Queries the table named by the stored class name for the current FID, which is bound as
        /// a parameter.
        /// </summary>
        public virtual Boolean IsInDatabase() {
            using (Command cmd = Connection.CreateCommand()) {
                cmd.CommandText = string.Format(CultureInfo.InvariantCulture,
                    "select 1 from {0} where FID = :fid",
                    _featureClassName);
                cmd.Parameters.Add(new DataParameter("fid", DbDataType.Int64, FID, ParameterDirection.Input));
                
                // Any returned row gives a non-null scalar, so the answer is true for one or more
                // matches and false for none.
                Object result = cmd.ExecuteScalar();
                if (result != null)
                    return true;

                return false;
            }
        }

        /// <summary>
        /// Delegates the privilege check for the given operations to the feature class.
        /// </summary>
        public virtual Boolean IsDatabaseOperationAllowed([NotNull] params PrivilegeType[] operations) {
            return FeatureClass.IsDatabaseOperationAllowed(operations);
        }
        #endregion

        #region Static Methods
        /// <summary>
        /// Creates a new instance of the subclass <see cref="T"/> of FeatureItem,
        /// by creating a new feature of the tableName.
        /// Insert() is NOT called in this method.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="connection"></param>
        /// <param name="tableName"></param>
        /// <returns></returns>
        [NotNull]
        public static T CreateNew<T>([NotNull] TBConnection connection, [NotNull] string tableName) where T : FeatureItem {
            if (connection == null)
                throw new ArgumentNullException("connection");

            if (tableName == null)
                throw new ArgumentNullException("tableName");

            // IsSubclassOf is false for the type itself, so only types derived from these two
            // classes are refused; the same pair of checks repeats in every static factory.
            if (typeof(T).IsSubclassOf(typeof(UtilityFeatureItem)))
                throw new InvalidOperationException("Method can't be used by a subclass of UtilityFeatureItem.");

            if (typeof(T).IsSubclassOf(typeof(SoftSplitUtilityLineFeatureItem)))
                throw new InvalidOperationException("Method can't be used by a subclass of SoftSplitUtilityLineFeatureItem.");

            FeatureClass featureClass = connection.FeatureClasses.Get(tableName);

            // The new feature exists only in memory until Insert is called on the returned item.
            Feature newFeature = featureClass.CreateFeature();

            return CreateInstance<T>(newFeature);
        }

        /// <summary>
        /// Returns null when the class has no feature with that FID; an empty table name is
        /// rejected like a null one.
        /// </summary>
        [CanBeNull]
        public static T Get<T>([NotNull] TBConnection connection, [NotNull] string tableName, Int64 fid) where T : class, IFeatureItem {
            if (connection == null)
                throw new ArgumentNullException("connection");

            if (String.IsNullOrEmpty(tableName))
                throw new ArgumentNullException("tableName");

            if (typeof(T).IsSubclassOf(typeof(UtilityFeatureItem)))
                throw new InvalidOperationException("Method can't be used by a subclass of UtilityFeatureItem.");

            if (typeof(T).IsSubclassOf(typeof(SoftSplitUtilityLineFeatureItem)))
                throw new InvalidOperationException("Method can't be used by a subclass of SoftSplitUtilityLineFeatureItem.");

            FeatureClass featureClass = connection.FeatureClasses.Get(tableName);

            Feature feature = featureClass.GetFeature(fid);
            if (feature == null)
                return null;

            return CreateInstance<T>(feature);
        }

        /// <summary>
        /// Finds the child row whose given column holds the parent FID; the column name is placed
        /// into the where clause and the FID is bound as a parameter.
        /// </summary>
        [CanBeNull]
        public static T Get<T>([NotNull] TBConnection connection, [NotNull] string childTableName, [NotNull] string childColumnName, Int64 parentFid) where T : class, IFeatureItem {
            if (connection == null)
                throw new ArgumentNullException("connection");

            if (String.IsNullOrEmpty(childTableName))
                throw new ArgumentNullException("childTableName");

            if (String.IsNullOrEmpty(childColumnName))
                throw new ArgumentNullException("childColumnName");

            if (typeof(T).IsSubclassOf(typeof(UtilityFeatureItem)))
                throw new InvalidOperationException("Method can't be used by a subclass of UtilityFeatureItem.");

            if (typeof(T).IsSubclassOf(typeof(SoftSplitUtilityLineFeatureItem)))
                throw new InvalidOperationException("Method can't be used by a subclass of SoftSplitUtilityLineFeatureItem.");

            FeatureClass featureClass = connection.FeatureClasses.Get(childTableName);

            string whereClause = string.Format(CultureInfo.InvariantCulture,
                "{0} = :parentFid",
                childColumnName);

            DataParameter parentFidParameter = new DataParameter("parentFid", DbDataType.Int64, parentFid, ParameterDirection.Input);

            // Sorting by FID ascending makes the chosen row the one with the lowest FID when
            // several match.
            FeatureList features = featureClass.GetFeatures(whereClause, new[] { parentFidParameter }, "fid ASC");

            if (features.Count == 0)
                return null;

            // Several matches are only logged; the first, lowest FID row is still returned.
            if (features.Count > 1)
                _logger.WarnFormat(CultureInfo.InvariantCulture,
                    "More than one feature found when getting features with the following where clause: {0}.{1} = {2}",
                    childTableName,
                    childColumnName,
                    parentFid);

            return CreateInstance<T>(features[0]);
        }

        /// <summary>
        /// Forwards with T as both item type and collection element type.
        /// </summary>
        [NotNull]
        public static C Get<T, C>([NotNull] TBConnection connection, [NotNull] string tableName) where T : class, IFeatureItem where C : FeatureItemCollection<T> {
            return Get<T, T, C>(connection, tableName);
        }

        /// <summary>
        /// Loads every feature of the class and wraps each one as T in a collection of the
        /// interface type I.
        /// </summary>
        [NotNull]
        public static C Get<I, T, C>([NotNull] TBConnection connection, [NotNull] string tableName) where I : class, IFeatureItem where T : class, I, IFeatureItem where C : FeatureItemCollection<I> {
            if (connection == null)
                throw new ArgumentNullException("connection");

            if (string.IsNullOrEmpty(tableName))
                throw new ArgumentNullException("tableName");

            if (typeof(T).IsSubclassOf(typeof(UtilityFeatureItem)))
                throw new InvalidOperationException("Method can't be used by a subclass of UtilityFeatureItem.");

            if (typeof(T).IsSubclassOf(typeof(SoftSplitUtilityLineFeatureItem)))
                throw new InvalidOperationException("Method can't be used by a subclass of SoftSplitUtilityLineFeatureItem.");

            FeatureClass featureClass = connection.FeatureClasses.Get(tableName);
            
            FeatureList features = featureClass.GetFeatures(true);

            // The collection is created by reflection with a capacity equal to the feature count.
            C result = FeatureItemCollection<I>.CreateInstance<C>(connection, features.Count);
            foreach (Feature feature in features) {
                T tmp = CreateInstance<T>(feature);
                
                // A feature that cannot be wrapped aborts the whole load with an exception.
                if (tmp != null)
                    result.Add(tmp);
                else
                    throw new InvalidOperationException(string.Format("Could not create a \"{0}\" from \"{1}\" ({2})", typeof(T), feature.FeatureClass.Name, feature.FID));
            }

            return result;
        }

        [NotNull]
        public static C Get<T, C>([NotNull] TBConnection connection, [NotNull] string tableName, [NotNull] IEnumerable<Int64> fids) where T : class, IFeatureItem where C : FeatureItemCollection<T> {
            return Get<T, T, C>(connection, tableName, fids);
        }

        [NotNull]
        public static C Get<I, T, C>([NotNull] TBConnection connection, [NotNull] string tableName, [NotNull] IEnumerable<Int64> fids) where I : class, IFeatureItem where T : class, I, IFeatureItem where C : FeatureItemCollection<I> {
            if (connection == null)
                throw new ArgumentNullException("connection");

            if (String.IsNullOrEmpty(tableName))
                throw new ArgumentNullException("tableName");

            if (fids == null)
                throw new ArgumentNullException("fids");

            if (typeof(T).IsSubclassOf(typeof(UtilityFeatureItem)))
                throw new InvalidOperationException("Method can't be used by a subclass of UtilityFeatureItem.");

            if (typeof(T).IsSubclassOf(typeof(SoftSplitUtilityLineFeatureItem)))
                throw new InvalidOperationException("Method can't be used by a subclass of SoftSplitUtilityLineFeatureItem.");

            FeatureClass featureClass = connection.FeatureClasses.Get(tableName);

            // Only features whose FIDs are in the given sequence are loaded.
            FeatureList features = featureClass.GetFeatures(true, fids);

            C result = FeatureItemCollection<I>.CreateInstance<C>(connection, features.Count);
            foreach (Feature feature in features) {
                T tmp = CreateInstance<T>(feature);

                // Unlike the other collection loaders, a feature that cannot be wrapped is logged
                // and left out, so the result may have fewer items than features read.
                if (tmp != null)
                    result.Add(tmp);
                else
                    _logger.WarnFormat("Could not create a \"{0}\" from \"{1}\" ({2})", typeof(T), feature.FeatureClass.Name, feature.FID);
            }

            return result;
        }

        [NotNull]
        public static C Get<T, C>([NotNull] TBConnection connection, [NotNull] string tableName, [NotNull] string column, Int64 fid) where T : class, IFeatureItem where C : FeatureItemCollection<T> {
            return Get<T, T, C>(connection, tableName, column, fid);
        }

        [NotNull]
        public static C Get<I, T, C>([NotNull] TBConnection connection, [NotNull] string tableName, [NotNull] string column, Int64 fid) where I : class, IFeatureItem where T : class, I, IFeatureItem where C : FeatureItemCollection<I> {
            // Wraps the single value in a one-element array, so the lookup runs as a list match on
            // the given column.
            return Get<I, T, C>(connection, tableName, column, new[] { fid });
        }

        [NotNull]
        public static C Get<T, C>([NotNull] TBConnection connection, [NotNull] string tableName, [NotNull] string column, [NotNull] IEnumerable<Int64> fids) where T : class, IFeatureItem where C : FeatureItemCollection<T> {
            return Get<T, T, C>(connection, tableName, column, fids);
        }

        /// <summary>
        /// Loads the features whose given column matches any value in the list, running one query
        /// per condition produced by the connection.
        /// </summary>
        [NotNull]
        public static C Get<I, T, C>([NotNull] TBConnection connection, [NotNull] string tableName, [NotNull] string column, [NotNull] IEnumerable<Int64> fids) where I : class, IFeatureItem where T : class, I, IFeatureItem where C : FeatureItemCollection<I> {
            if (connection == null)
                throw new ArgumentNullException("connection");

            if (String.IsNullOrEmpty(tableName))
                throw new ArgumentNullException("tableName");

            if (fids == null)
                throw new ArgumentNullException("fids");

            if (typeof(T).IsSubclassOf(typeof(UtilityFeatureItem)))
                throw new InvalidOperationException("Method can't be used by a subclass of UtilityFeatureItem.");

            if (typeof(T).IsSubclassOf(typeof(SoftSplitUtilityLineFeatureItem)))
                throw new InvalidOperationException("Method can't be used by a subclass of SoftSplitUtilityLineFeatureItem.");

            FeatureClass featureClass = connection.FeatureClasses.Get(tableName);

            C result;
            // A sized sequence lets the result be pre-sized, and an empty one returns an empty
            // collection before any query; other sequences start with the default capacity.
            if (fids is ICollection) {
                ICollection tmp = (ICollection) fids;
                if (tmp.Count == 0)
                    return FeatureItemCollection<I>.CreateInstance<C>(connection, 0);

                result = FeatureItemCollection<I>.CreateInstance<C>(connection, tmp.Count);
            } else {
                result = FeatureItemCollection<I>.CreateInstance<C>(connection);
            }

            // Each yielded pair is a where clause and its parameters; results of all the queries
            // are appended to the same collection in order.
            foreach (KeyValuePair<String, IList<DataParameter>> condition in featureClass.Connection.BuildMultipleInConditionsEnumerable(column, fids, ATTRIBUTE_FID, featureClass.Attributes.Get(column))) {
                FeatureList features = featureClass.GetFeatures(condition.Key, condition.Value);

                foreach (Feature feature in features) {
                    T tmp2 = CreateInstance<T>(feature);
                    if (tmp2 != null)
                        result.Add(tmp2);
                    else
                        throw new InvalidOperationException(string.Format("Could not create a \"{0}\" from \"{1}\" ({2})", typeof(T), feature.FeatureClass.Name, feature.FID));
                }
            }

            return result;
        }


        /// <summary>
        /// Creates a new feature item of type <typeparamref name="T"/> using the <paramref name="feature">input feature</paramref>.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="feature"></param>
        /// <returns>An instance of <typeparamref name="T"/> wrapping <paramref name="feature"/>, or null.</returns>
        [CanBeNull]
        public static T CreateInstance<T>([NotNull] Feature feature) where T : class, IFeatureItem {
            if (feature == null)
                throw new ArgumentNullException("feature");

            // Same refusal as in the factories, so direct wrapping of types derived from these two
            // classes is blocked as well.
            if (typeof(T).IsSubclassOf(typeof(UtilityFeatureItem)))
                throw new InvalidOperationException("Method can't be used by a subclass of UtilityFeatureItem.");

            if (typeof(T).IsSubclassOf(typeof(SoftSplitUtilityLineFeatureItem)))
                throw new InvalidOperationException("Method can't be used by a subclass of SoftSplitUtilityLineFeatureItem.");

            // The cast to T throws if the created object is not a T.
            return (T) CreateInstance(feature, typeof (T));
        }

        /// <summary>
        /// Builds an item of the given type for a feature, used by the generic wrapper and by the
        /// registry lookup.
        /// </summary>
        [CanBeNull]
        private static IFeatureItem CreateInstance([NotNull] Feature feature, [NotNull] Type type) {
            if (feature == null)
                throw new ArgumentNullException("feature");

            if (type == null)
                throw new ArgumentNullException("type");


            BindingFlags staticFlags = BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public;
            // A static Get(Feature) declared on the type, of any visibility, takes priority and
            // lets the type choose how, or whether, to build the item.
            MethodInfo getMethod = type.GetMethod("Get", staticFlags, null, new[] { typeof(Feature) }, null);
            if (getMethod != null)
                return (FeatureItem) getMethod.Invoke(null, new object[] { feature });


            // Otherwise a constructor taking a Feature is called, private ones included; the
            // result is cast to FeatureItem, so the type must derive from it.
            BindingFlags instanceFlags = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.CreateInstance;
            return (FeatureItem) Activator.CreateInstance(type, instanceFlags, null, new object[] { feature }, null);
        }
        #endregion

        #region Object Overrides
        /// <summary>
        /// Two items are equal when both wrap a feature and their FIDs match; the feature class and
        /// the runtime type are not compared.
        /// </summary>
        public override bool Equals([CanBeNull] object obj) {
            if (obj == null)
                return false;

            FeatureItem a = obj as FeatureItem;
            if (a == null)
                return false;

            // With no wrapped feature on either side, only the same instance counts as equal.
            if (Feature == null || a.Feature == null) // fallback, if ever happens...
                return ReferenceEquals(this, a);
            else
                return FID == a.FID;
        }

        /// <summary>
        /// Hashes by FID to stay consistent with Equals, falling back to the object hash when no
        /// feature is wrapped.
        /// </summary>
        public override Int32 GetHashCode() {
            if (Feature == null)
                return base.GetHashCode();

            return FID.GetHashCode();
        }
        #endregion
        /// <summary>
        /// Returns null when no item type is registered for the feature's class on its connection.
        /// </summary>
        [CanBeNull]
        public static IFeatureItem GetFeatureItemFromFeature([NotNull] Feature feature) {
            if (feature == null)
                throw new ArgumentNullException("feature");
            Type type;
            string connectionKey = GetConnectionKey(feature.FeatureClass.Connection);
            // Built like the keys in registration, so for connection string S and class A the key
            // is S%%A.
            string key = connectionKey + feature.FeatureClass.Name;

            bool hasFeature = featureItemAttributeCache.TryGetValue(key, out type);

            if (!hasFeature) {
                return null;
            }

            return CreateInstance(feature, type);
        }

        /// <summary>
        /// Registers the given assembly for all the featureItems it implements. 
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="assembly"></param>
        public static void RegisterFeatureItemProviderAssembly([NotNull] TBConnection connection, [NotNull] Assembly assembly) {
            // Scans the assembly for types marked with FeatureItemAttribute and maps each named
            // feature class on this connection to that type.
            if (connection == null)
                throw new ArgumentNullException("connection");

            if (null == assembly)
                throw new ArgumentNullException("assembly");

            string connectionKey = GetConnectionKey(connection);
            
            Type[] assemblyTypes = null;
            // If some types fail to load, the ones that did load are still used; failed entries
            // arrive as null and are skipped below.
            try {
                assemblyTypes = assembly.GetTypes();
            } catch (ReflectionTypeLoadException ex) {
                assemblyTypes = ex.Types;
            }

            foreach (var type in assemblyTypes) {
                if (type == null) continue;
                object[] customAttributes = type.GetCustomAttributes(typeof(FeatureItemAttribute), false);
                if (customAttributes.Length != 0) {//if type has attribute FeatureItemAttribute
                    // A type can carry several attributes and so be mapped to several feature
                    // classes.
                    foreach (FeatureItemAttribute attribute in customAttributes) {
                        string key = connectionKey + attribute.FeatureClassName;
                        // A name already registered for this connection is overwritten, so the
                        // type registered last wins.
                        if (!featureItemAttributeCache.ContainsKey(key)) {
                            featureItemAttributeCache.Add(key, type);
                        } else {
                            featureItemAttributeCache[key] = type;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gives the per-connection prefix of registry keys.
        /// </summary>
        [NotNull]
        protected static string GetConnectionKey([NotNull] Connection connection) {
            if (connection == null) throw new ArgumentNullException("connection");
            // Two connection objects with the same connection string share one set of
            // registrations; the separator parts the string from the class name in the key.
            return connection.ConnectionString + "%%";
        }
    }
}
