/*
 * Resolves and instantiates feature item wrapper types for the features of a connection by
 * scanning registered assemblies with reflection. A lookup runs either by requested interface,
 * taking the first concrete implementing type, or by feature class name, matching a
 * FeatureItemAttribute, and successful results are cached per fetcher. Instances come from a
 * static Get factory method when the type has one, otherwise from a constructor taking the
 * feature. Each fetcher stores itself in the connection's UserTags under its UniqueName while
 * being constructed, and the static GetInstance reads it back from there. RegisterAssembly must
 * run before lookups can succeed, because the search covers only registered assemblies.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Reflection;
using System.Runtime.CompilerServices;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc;
using Autodesk.Map.IM.Forms;
using JetBrains.Annotations;
using log4net;

namespace Autodesk.Map.IM.Modules.Common.API {
    public abstract class FeatureItemFetcher : IFeatureItemFetcher {
        
        private static readonly ILog Log = LogManager.GetLogger(typeof(FeatureItemFetcher));

        /// <summary>
        /// Name of the optional static factory method that CreateInstance looks for; it is matched
        /// ignoring case.
        /// </summary>
        protected const string StaticGetMethodName = "Get";

        /// <summary>
        /// Maps a requested interface type to the concrete feature item type found for it. Only
        /// successful lookups are stored, so a miss rescans the assemblies on every call.
        /// </summary>
        private readonly Dictionary<Type, Type> interfaceTypeCache
            = new Dictionary<Type, Type>();

        /// <summary>
        /// Keyed ignoring case, so "PIPE" and "pipe" share one entry, in line with the
        /// case-insensitive attribute comparison used during the scan.
        /// </summary>
        private readonly Dictionary<string, Type> featureClassNameTypeCache
            = new Dictionary<string, Type>(StringComparer.InvariantCultureIgnoreCase);

        /// <summary>
        /// Caches the static Get method per concrete type, including a null entry when the type has
        /// none, so the reflection lookup runs once per type. ClearCache does not touch this cache.
        /// </summary>
        private readonly Dictionary<Type, MethodInfo> typeStaticGetMethodInfo
            = new Dictionary<Type, MethodInfo>();

        private readonly TBConnection connection;

        /// <summary>
        /// Search order for type lookups. RegisterAssembly inserts at index 0, so the most recently
        /// registered assembly is searched first.
        /// </summary>
        protected internal readonly List<Assembly> registerAssemblies
            = new List<Assembly>();

        /// <summary>
        /// Key under which the fetcher is stored in the connection's UserTags; AddInstance rejects
        /// a null or empty value.
        /// </summary>
        public abstract string UniqueName {
            get;
        }

        protected FeatureItemFetcher([NotNull] TBConnection connection) {
            // Runs before this.connection is set and before any derived constructor body, so a
            // derived UniqueName must not depend on fields set in the derived constructor. An
            // earlier fetcher with the same UniqueName on this connection is replaced.
            AddInstance(connection, this);
            this.connection = connection;
        }

        [NotNull]
        public TBConnection Connection {
            get {
                return connection;
            }
        }

        public abstract T CreateNew<T>() where T : class, IFeatureItem;

        public abstract T DigitizeFeatureItem<T>([NotNull] Document document, string prompt)
            where T : class, IFeatureItem;

        public abstract FeatureItemCollection<T> DigitizeFeatureItems<T>([NotNull] Document document, string prompt)
            where T : class, IFeatureItem;

        public abstract T DigitizeFeatureItem<T>([NotNull] Document document, [NotNull] string featureClassName,
                                                 string prompt)
            where T : class, IFeatureItem;

        [CanBeNull]
        protected Type GetFeatureItemTypeCached<T>(bool throwException)
            where T : class, IFeatureItem {
            Type type = typeof (T);
            // Interfaces declared in this library's own assembly are never resolved here; the null
            // result makes GetFeatureItem<T> fall back to the feature class name lookup.
            if (type.Assembly.Equals(typeof (FeatureItemFetcher).Assembly)) {
                return null;
            }
            if (interfaceTypeCache.ContainsKey(type)) {
                Type cachedType = interfaceTypeCache[type];
                if (Log.IsDebugEnabled) {
                    Log.DebugFormat(
                        "Return FeatureItem \"{0}\" for the interface \"{1}\" from cache", cachedType.FullName,
                        type.FullName);
                }
                return cachedType;
            }

            if (Log.IsDebugEnabled) {
                Log.Debug("Type is not cached. Call GetFeatureItemType to fetch the type");
            }

            // Goes through GetFeatureItemType<T>(), which calls the virtual
            // GetFeatureItemType<T>(bool) with false, so a derived override decides the mapping.
            // The exception below is raised only when the caller asks for it.
            Type featureItemType = GetFeatureItemType<T>();
            if (featureItemType == null) {
                if (throwException) {
                    throw new FeatureItemTypeNotFoundException(type, registerAssemblies);
                }
                return null;
            }

            if (Log.IsDebugEnabled) {
                Log.DebugFormat(
                    "Cache the type \"{0}\" for the interface \"{1}\"", featureItemType.FullName, type.FullName);
            }
            // Reached only after the ContainsKey miss above, so Add does not meet an existing key.
            interfaceTypeCache.Add(type, featureItemType);
            return featureItemType;
        }

        [CanBeNull]
        protected Type GetFeatureItemTypeCached([NotNull] string featureClasseName, bool throwException) {
            // An empty name is rejected with ArgumentNullException just like null.
            if (string.IsNullOrEmpty(featureClasseName)) {
                throw new ArgumentNullException("featureClasseName");
            }

            if (featureClassNameTypeCache.ContainsKey(featureClasseName)) {
                Type cachedType = featureClassNameTypeCache[featureClasseName];
                if (Log.IsDebugEnabled) {
                    Log.DebugFormat(
                        "Return FeatureItem \"{0}\" for the feature class name \"{1}\" from cache", cachedType.FullName,
                        featureClasseName);
                }
                return cachedType;
            }

            if (Log.IsDebugEnabled) {
                Log.DebugFormat("Type is not cached for \"{0}\". Call GetFeatureItemType to fetch the type",
                                featureClasseName);
            }

            // The virtual GetFeatureItemType(string, bool) is called with false. It returns null
            // both when the feature class is unknown to the connection and when no attributed type
            // matches, and both cases become FeatureItemTypeNotFoundException here if
            // throwException is set.
            Type featureItemType = GetFeatureItemType(featureClasseName);
            if (featureItemType == null) {
                if (throwException) {
                    throw new FeatureItemTypeNotFoundException(featureClasseName, registerAssemblies);
                }
                return null;
            }

            if (Log.IsDebugEnabled) {
                Log.DebugFormat(
                    "Cache the type \"{0}\" for the feature class name \"{1}\"", featureItemType.FullName,
                    featureClasseName);
            }
            featureClassNameTypeCache.Add(featureClasseName, featureItemType);
            return featureItemType;
        }

#region IFeatureItemFetcher Members
        
        /// <summary>
        /// Cached types survive RegisterAssembly, so a newly registered assembly only takes effect
        /// for keys that are already cached after this call. The static Get method cache is kept.
        /// </summary>
        public void ClearCache() {
            Log.Info("Clear the cache");
            interfaceTypeCache.Clear();
            featureClassNameTypeCache.Clear();
        }

        [CanBeNull]
        public FeatureItemCollection<T> GetFeatureItems<T>([NotNull] long[] featureFIDs) where T : class, IFeatureItem {
            // Defaults to throwing, unlike the single-item GetFeatureItem overloads, which default
            // to false.
            return GetFeatureItems<T>(featureFIDs, true);
        }

        [CanBeNull]
        public virtual FeatureItemCollection<T> GetFeatureItems<T>([NotNull] long[] featureFIDs, bool throwException)
            where T : class, IFeatureItem {
            if (featureFIDs == null) {
                throw new ArgumentNullException("featureFIDs");
            }

            // Capacity is the FID count, but features that cannot be wrapped are skipped when
            // throwException is false, so the result can hold fewer items.
            var collection = new FeatureItemCollection<T>(connection, featureFIDs.Length);

            if (featureFIDs.Length <= 0) {
                // "featureFIDs" is an empty collection. No need for further investigation
                return collection;
            }

            // deduct the feature class name from the first feature 
            FeatureClass featureClass = connection.FeatureClasses.GetFeatureClassWithFID(featureFIDs[0]);
            // All FIDs are assumed to belong to the first FID's feature class: the class is taken
            // from featureFIDs[0] and later asked for every FID in the array.
            Feature firstFeature = featureClass.GetFeature(featureFIDs[0]);

            // get the FeatureItem type for the requested interface
            Type featureItemType = GetFeatureItemType<T>(false);
            // This interface lookup uses the uncached GetFeatureItemType<T>(false), so every call
            // rescans the registered assemblies. A trial instance is built from the first feature
            // and discarded; if it cannot be built, the type is dropped and the lookup by feature
            // class name is used instead.
            if (featureItemType != null) {
                object featureItem = CreateInstance(featureItemType, firstFeature, false);
                if (featureItem == null) {
                    featureItemType = null;
                }
            }
            if (featureItemType == null) {
                featureItemType = GetFeatureItemTypeCached(featureClass.Name, throwException);
            }
            if (featureItemType == null) {
                return null;
            }
            // A type found by feature class name need not implement T; in that case the whole call
            // returns null rather than an empty collection.
            if (!typeof (T).IsAssignableFrom(featureItemType)) {
                return null;
            }

            // get all features
            FeatureList features = featureClass.GetFeatures(true, featureFIDs);

            foreach (Feature feature in features) {
                if (Log.IsInfoEnabled) {
                    Log.InfoFormat(@"Create instance for ""{0}"" FID: {1} with ""{2}""",
                                   feature.FeatureClass.Name, feature.FID, featureItemType);
                }
                // With throwException false, a feature whose instance fails is logged in
                // CreateInstance and left out. With true, the first failure propagates and no
                // collection is returned.
                T featureItem = (T) CreateInstance(featureItemType, feature, throwException);
                if (featureItem != null) {
                    collection.Add(featureItem);
                }
            }

            return collection;
        }

        [NotNull]
        public FeatureItemCollection<IFeatureItem> GetFeatureItems([NotNull] long[] featureFIDs) {
            return GetFeatureItems(featureFIDs, true);
        }

        [NotNull]
        public FeatureItemCollection<IFeatureItem> GetFeatureItems([NotNull] long[] featureFIDs, bool throwException) {
            if (featureFIDs == null) {
                throw new ArgumentNullException("featureFIDs");
            }

            var collection = new FeatureItemCollection<IFeatureItem>(connection, featureFIDs.Length);
            if (featureFIDs.Length <= 0) {
                // "featureFIDs" is an empty collection. No need for further investigation
                return collection;
            }

            // Groups FIDs by feature class so each class is resolved and read once. Example: FIDs
            // 1, 2, 3, where 1 and 3 are in class A and 2 is in class B, give A→[1, 3] and B→[2];
            // items therefore come out grouped by class, not in input order.
            var data = new Dictionary<FeatureClass, List<long>>();
            foreach (long fid in featureFIDs) {
                FeatureClass featureClass = connection.FeatureClasses.GetFeatureClassWithFID(fid);
                if (!data.ContainsKey(featureClass)) {
                    data.Add(featureClass, new List<long>());
                }
                data[featureClass].Add(fid);
            }

            foreach (KeyValuePair<FeatureClass, List<long>> pair in data) {
                FeatureClass featureClass = pair.Key;
                // With throwException false, classes without a matching feature item type are
                // skipped silently, so the result may cover only part of the requested FIDs.
                Type featureItemType = GetFeatureItemTypeCached(featureClass.Name, throwException);
                if (featureItemType == null) {
                    continue;
                }

                // get all features
                FeatureList features = featureClass.GetFeatures(true, pair.Value);
                foreach (Feature feature in features) {
                    if (Log.IsInfoEnabled) {
                        Log.InfoFormat(@"Create instance for ""{0}"" FID: {1} with ""{2}""",
                                       feature.FeatureClass.Name, feature.FID, featureItemType);
                    }
                    IFeatureItem featureItem = (IFeatureItem) CreateInstance(featureItemType, feature, throwException);
                    if (featureItem != null) {
                        collection.Add(featureItem);
                    }
                }
            }

            return collection;
        }

        [CanBeNull]
        public T GetFeatureItem<T>([NotNull] Feature feature) where T : class, IFeatureItem {
            // Defaults to not throwing, unlike GetFeatureItems<T>.
            return GetFeatureItem<T>(feature, false);
        }

        [CanBeNull]
        public virtual T GetFeatureItem<T>([NotNull] Feature feature, bool throwException)
            where T : class, IFeatureItem {
            if (feature == null) {
                throw new ArgumentNullException("feature");
            }

            // get the FeatureItem type for the feature via the cache
            Type featureItemType = GetFeatureItemTypeCached<T>(false);
            // Same probe as in GetFeatureItems<T>: the interface-based type is kept only if an
            // instance can be built from this feature, otherwise the lookup falls back to the
            // feature's class name. The probe instance is discarded and a second one is created at
            // the end.
            if (featureItemType != null) {
                object featureItem = CreateInstance(featureItemType, feature, false);
                if (featureItem == null) {
                    featureItemType = null;
                }
            }
            if (featureItemType == null) {
                featureItemType = GetFeatureItemTypeCached(feature.FeatureClass.Name, throwException);
            }
            if (featureItemType == null) {
                return null;
            }
            if (!typeof (T).IsAssignableFrom(featureItemType)) {
                return null;
            }

            if (Log.IsInfoEnabled) {
                Log.InfoFormat(@"Create instance for ""{0}"" FID: {1} with ""{2}"" ({3})",
                               feature.FeatureClass.Name, feature.FID, featureItemType, typeof (T));
            }
            return (T) CreateInstance(featureItemType, feature, throwException);
        }

        [CanBeNull]
        protected virtual object CreateInstance([NotNull] Type type, [NotNull] object parameter, bool throwException)
        {
            if (type == null) {
                throw new ArgumentNullException("type");
            }
            if (parameter == null) {
                throw new ArgumentNullException("parameter");
            }

            MethodInfo staticMethod;
            // The method is looked up using the runtime type of the first parameter seen for this
            // type, and cached under the type alone. Later calls for the same type reuse that
            // result whatever parameter they pass.
            if (!typeStaticGetMethodInfo.ContainsKey(type)) {
                Type parameterType = parameter.GetType();
                // IgnoreCase lets a static method named get or GET match; Public together with
                // NonPublic also admits a private factory.
                staticMethod = type.GetMethod(StaticGetMethodName,
                    BindingFlags.IgnoreCase | BindingFlags.Static
                    | BindingFlags.Public | BindingFlags.NonPublic
                    | BindingFlags.InvokeMethod | BindingFlags.IgnoreReturn,
                    null, new[] {parameterType}, null);
                typeStaticGetMethodInfo.Add(type, staticMethod);
            }
            staticMethod = typeStaticGetMethodInfo[type];

            try {
                // A static Get(parameter) factory takes precedence over constructors, and its
                // result, null included, goes straight to the caller. Without one, a public or
                // non-public instance constructor taking the parameter is used.
                if (staticMethod != null) {
                    // call static method for factory-pattern  
                    return staticMethod.Invoke(null, new[] { parameter });
                } else {
                    // no static method - try constructor
                    return Activator.CreateInstance(type,
                        BindingFlags.Instance | BindingFlags.Public |
                        BindingFlags.NonPublic | BindingFlags.CreateInstance,
                        null, new object[] { parameter }, (CultureInfo) null);
                }
            } catch (System.Exception ex) {
                // Exceptions thrown inside the factory method or constructor arrive wrapped in
                // TargetInvocationException and are rethrown as caught.
                if (throwException) {
                    throw;
                }
                // Failures are only logged here, so callers get null and cannot tell a failed
                // creation from a factory that returned null.
                Log.Error(string.Format(@"Could not create an instance of ""{0}""", type),
                          ex);
            }
            return null;
        }

        [CanBeNull]
        public virtual IFeatureItem GetFeatureItem([NotNull] Feature feature) {
            return GetFeatureItem(feature, false);
        }

        [CanBeNull]
        public IFeatureItem GetFeatureItem([NotNull] Feature feature, bool throwException) {
            if (feature == null) {
                throw new ArgumentNullException("feature");
            }

            // This overload uses only the feature class name and never the interface-based lookup.
            Type featureItemType = GetFeatureItemTypeCached(feature.FeatureClass.Name,
                                                                       throwException);
            if (featureItemType == null) {
                return null;
            }

            if (Log.IsInfoEnabled) {
                Log.InfoFormat(@"Create instance for ""{0}"" FID: {1} with ""{2}""",
                               feature.FeatureClass.Name, feature.FID, featureItemType);
            }
            return (IFeatureItem) CreateInstance(featureItemType, feature, throwException);
        }

        [CanBeNull]
        public IFeatureItem GetFeatureItem(long featureFID) {
            return GetFeatureItem(featureFID, false);
        }

        [CanBeNull]
        public IFeatureItem GetFeatureItem(long featureFID, bool throwException) {
            // Returns null instead of throwing when the FID has no feature class or no feature,
            // even with throwException set; the flag affects only type lookup and instance
            // creation.
            FeatureClass featureClass = connection.FeatureClasses.GetFeatureClassWithFID(featureFID);
            if (featureClass == null) {
                return null;
            }

            Type featureItemType = GetFeatureItemTypeCached(featureClass.Name, throwException);
            if (featureItemType == null) {
                return null;
            }

            Feature feature = featureClass.GetFeature(featureFID);
            if (feature == null) {
                Log.DebugFormat("Feature {0} not found", featureFID);
                return null;
            }
            
            if (Log.IsInfoEnabled) {
                Log.InfoFormat(@"Create instance for ""{0}"" FID: {1} with ""{2}""",
                               feature.FeatureClass.Name, feature.FID, featureItemType);
            }
            return (IFeatureItem) CreateInstance(featureItemType, feature, throwException);
        }

        [CanBeNull]
        public Type GetFeatureItemType<T>() where T : class, IFeatureItem {
            return GetFeatureItemType<T>(false);
        }

        [CanBeNull]
        public virtual Type GetFeatureItemType<T>(bool throwException)
            where T : class, IFeatureItem {
            // Used only in the debug message. The search below covers registerAssemblies, which
            // includes this fetcher's own assembly only if it was registered.
            Type feItFetcherType = GetType();
            Type tType = typeof (T);
            if (Log.IsDebugEnabled) {
                Log.DebugFormat(@"Search the assembly ""{0}"" for the FeatureItem implementation of ""{1}""",
                    feItFetcherType.Assembly.FullName, tType.FullName);
            }

            return GetFeatureItemType(tType, throwException);
        }

        [CanBeNull]
        private Type GetFeatureItemType([NotNull] Type iFeatureItem, bool throwException) {
            if (iFeatureItem == null) {
                throw new ArgumentNullException("iFeatureItem");
            }

            // Assemblies are tried newest registration first, and inside each one the types are
            // scanned from the end of the GetTypes array. The first concrete assignable type wins,
            // so with several implementations of one interface only one is ever returned.
            foreach (Assembly registerAssembly in registerAssemblies) {
                Type[] types = registerAssembly.GetTypes();
                for (int i = types.Length - 1; i >= 0; i--) {
                    Type type = types[i];
                    if (type.IsInterface || type.IsAbstract) {
                        continue;
                    }
                    if (iFeatureItem.IsAssignableFrom(type)) {
                        return type;
                    }
                }
            }

            if (throwException) {
                throw new FeatureItemTypeNotFoundException(iFeatureItem, registerAssemblies);
            }
            return null;
        }

        [CanBeNull]
        public Type GetFeatureItemType([NotNull] string featureClassName) {
            return GetFeatureItemType(featureClassName, false);
        }

        [CanBeNull]
        public virtual Type GetFeatureItemType([NotNull] string featureClassName, bool throwException) {
            // A name unknown to the connection yields null, or FeatureClassNotFoundException,
            // before any assembly is scanned.
            FeatureClass featureClass = connection.FeatureClasses[featureClassName];
            if (featureClass == null) {
                if (throwException) {
                    throw new FeatureClassNotFoundException(featureClassName);
                }
                return null;
            }
            Type tType = typeof (IFeatureItem);
            return GetFeatureItemType(featureClassName, tType, throwException);
        }

        [CanBeNull]
        private Type GetFeatureItemType([CanBeNull] string featureClassName, [NotNull] Type interfaceType,
                                        bool throwException) {
            if (interfaceType == null) {
                throw new ArgumentNullException("interfaceType");
            }

            // Same order as the interface search. A type matches when it is concrete, implements
            // interfaceType and carries a FeatureItemAttribute, inherited ones included, whose
            // FeatureClassName equals featureClassName ignoring case. A class with several
            // attributes can serve several feature classes.
            foreach (Assembly registerAssembly in registerAssemblies) {
                Type attrType = typeof (FeatureItemAttribute);
                Type[] types = registerAssembly.GetTypes();
                for (int i = types.Length - 1; i >= 0; i--) {
                    Type type = types[i];
                    if (type.IsInterface || type.IsAbstract) {
                        continue;
                    }
                    if (!interfaceType.IsAssignableFrom(type)) {
                        continue;
                    }
                    if (!type.IsDefined(attrType, true)) {
                        continue;
                    }

                    // implemented interface is IFeatureItem, type is not an interface or 
                    // abstract class and contains a FeatureItemAttribute
                    var attributes = (FeatureItemAttribute[]) type.GetCustomAttributes(attrType, true);
                    foreach (FeatureItemAttribute attribute in attributes) {
                        if (attribute.FeatureClassName.Equals(featureClassName,
                                                              StringComparison.InvariantCultureIgnoreCase)) {
                            return type;
                        }
                    }
                }
            }

            if (throwException) {
                throw new FeatureItemTypeNotFoundException(featureClassName, registerAssemblies);
            }
            return null;
        }

        [NotNull]
        public string[] GetFeatureItemFeatureClassNames<T>() where T : class, IFeatureItem {
            return GetFeatureItemFeatureClassNames<T>(false);
        }

        [NotNull]
        public virtual string[] GetFeatureItemFeatureClassNames<T>(bool throwException) where T : class, IFeatureItem {
            Type tType = typeof (T);

            // If T itself carries no FeatureItemAttribute, it is replaced by its first concrete
            // implementation from the registered assemblies.
            if (!tType.IsDefined(typeof (FeatureItemAttribute), true)) {
                tType =
                    GetFeatureItemType(tType, throwException);
            }
            // When no implementation is found and throwException is false, the result is an empty
            // array, never null.
            if (tType == null) {
                return new string[0];
            }

            // Reached when the resolved implementation has no FeatureItemAttribute; this throws
            // regardless of throwException.
            if (!tType.IsDefined(typeof (FeatureItemAttribute), true)) {
                throw new MissingFeatureItemAttributeException(typeof (T));
            }

            var attributes =
                (FeatureItemAttribute[]) tType.GetCustomAttributes(typeof (FeatureItemAttribute), true);
            // Duplicates are removed with case-sensitive comparison, keeping the first occurrence:
            // attributes for "A", "a" and "A" give ["A", "a"].
            var names = new List<string>(attributes.Length);
            foreach (FeatureItemAttribute attribute in attributes) {
                if (!names.Contains(attribute.FeatureClassName)) {
                    names.Add(attribute.FeatureClassName);
                }
            }
            return names.ToArray();
        }

        [CanBeNull]
        public abstract T GetFeatureItem<T>(long featureFID) where T : class, IFeatureItem;

        [NotNull]
        public static IFeatureItemFetcher GetInstance([NotNull] TBConnection connection,
                                                      [NotNull] string uniqueName) {
            // Defaults to throwing when no fetcher is registered under uniqueName.
            return GetInstance(connection, uniqueName, true);
        }

        [CanBeNull]
        public static IFeatureItemFetcher GetInstance([NotNull] TBConnection connection, [NotNull] string uniqueName,
                                                      bool throwException) {
            if (string.IsNullOrEmpty(uniqueName)) {
                throw new ArgumentNullException("uniqueName");
            }
            if (connection == null) {
                throw new ArgumentNullException("connection");
            }

            // fetch instance by its unique name
            if (!ContainsInstance(connection, uniqueName)) {
                if (throwException) {
                    throw new FeatureItemFetcherException(
                        string.Format(@"IFeatureItemFetcher with the unique name ""{0}"" is not registered.",
                                      uniqueName));
                }

                return null;
            }

            // Same key shape as AddInstance: the IFeatureItemFetcher interface type plus the
            // unique name.
            var userTagKey = new UserTagKey(typeof (IFeatureItemFetcher), uniqueName);
            IFeatureItemFetcher fetcher;
            if (connection.UserTags.TryGetValue(userTagKey, out fetcher)) {
                return fetcher;
            }
            // Reached when the key exists but TryGetValue yields no fetcher; this throws even when
            // throwException is false.
            throw new InvalidOperationException(
                string.Format("IFeatureItemFetcher \"{0}\" was never instantiated", uniqueName));
        }

        /// <summary>
        /// connection must be non-null; only uniqueName is validated here.
        /// </summary>
        public static bool ContainsInstance([NotNull] TBConnection connection, [NotNull] string uniqueName) {
            if (string.IsNullOrEmpty(uniqueName)) {
                throw new ArgumentNullException("uniqueName");
            }

            var userTagKey = new UserTagKey(typeof (IFeatureItemFetcher), uniqueName);
            return connection.UserTags.ContainsKey(userTagKey);
        }
        
        private static void AddInstance([NotNull] TBConnection connection,
                                       [NotNull] IFeatureItemFetcher featureItemFetcher) {
            if (featureItemFetcher == null) {
                throw new ArgumentNullException("featureItemFetcher");
            }
            if (string.IsNullOrEmpty(featureItemFetcher.UniqueName)) {
                throw new FeatureItemFetcherException(
                    string.Format(@"The unique name for the feature item fetcher ""{0}"" is null or empty",
                                  featureItemFetcher.GetType().FullName));
            }

            var userTagKey = new UserTagKey(typeof (IFeatureItemFetcher), featureItemFetcher.UniqueName);
            // Removing first turns registration into an overwrite: the newest fetcher for a unique
            // name replaces the older one on the connection.
            if (connection.UserTags.ContainsKey(userTagKey)) {
                connection.UserTags.Remove(userTagKey);
            }

            connection.UserTags.Add(userTagKey, featureItemFetcher, false);
        }

        public void RegisterAssembly([NotNull] Assembly assembly) {
            if (assembly == null) {
                throw new ArgumentNullException("assembly");
            }

            // The newest registration of an assembly wins. 
            if (registerAssemblies.Contains(assembly)) {
                // An already registered assembly is moved to the front rather than added twice:
                // with [A, B] registered, registering B gives [B, A].
                registerAssemblies.Remove(assembly);
            }
            registerAssemblies.Insert(0, assembly);
        }

#endregion
    }
}
