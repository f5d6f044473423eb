/*
 * Defines the argument objects passed to feature and feature-class events: after-the-fact
 * (EventArgs) and cancelable (CancelEventArgs) variants keyed either by a Feature instance or by a
 * feature class plus FID, plus split, join, TID and coordinate-system variants. The feature and
 * FID classes also act as an IDataContainer, a small key/value store that handlers can use to pass
 * extra data along with the event; the store is created on the first SetValue unless the caller
 * supplies a dictionary. Split and join information is attached afterwards through internal
 * setters, and the IsPartOfSplit/IsPartOfJoin flags simply report whether those links were set.
 * FeatureEventArgs can also be built from a class and FID alone and loads the Feature only when it
 * is first asked for.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Tools.Extensions;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Events
{
    /// <summary>
    /// Arguments for a feature event. They either carry a Feature directly or, through the internal
    /// constructor, a feature class and FID from which the Feature is loaded on demand.
    /// </summary>
    public class FeatureEventArgs : EventArgs, IDataContainer
    {
        private Data.Feature _feature;
        private FeatureSplitEventArgs _splitArgs;
        private FeatureJoinEventArgs _joinArgs;
        /// <summary>
        /// Backing store for the IDataContainer members. It may be the caller's dictionary, stored
        /// by reference so handler writes land in that same dictionary, or null until SetValue
        /// creates one.
        /// </summary>
        private IDictionary<object, object> _data;
        private readonly bool _undoing;
        private readonly bool _cloning;

        #region EventArgs

        public FeatureEventArgs(Data.Feature feature) : this(feature, null, false, false)
        { }

        /// <summary>
        /// Every other constructor ends here. With a null feature and no class set, Feature and
        /// FeatureClass return null and FID returns 0.
        /// </summary>
        public FeatureEventArgs(Data.Feature feature, IDictionary<object, object> dataDictionary, bool undoing = false, bool cloning = false)
        {
            _feature = feature;
            _data = dataDictionary;
            _undoing = undoing;
            _cloning = cloning;
        }

        #endregion

        #region Lazy loading optimization

        /// <summary>
        /// fid and featureClass are used only while _feature is null; once a feature is known, FID
        /// and FeatureClass read from it instead.
        /// </summary>
        private long fid;
        private Data.FeatureClass featureClass;
        private readonly Func<Data.FeatureClass, long, Data.Feature> lazyLoading;

        /// <summary>
        /// Defers loading. It passes a null feature to the main constructor and keeps only the
        /// class and FID, so a handler that never reads Feature causes no fetch; cloning is always
        /// false on this path.
        /// </summary>
        internal FeatureEventArgs(Data.FeatureClass featureClass, long fid, IDictionary<object, object> dataDictionary, bool undoing, bool transactionRollback)
            : this(null, dataDictionary, undoing, false)
        {
            this.fid = fid;
            this.featureClass = featureClass;

            // GetFeature is called with both flags false. lazyLoading is assigned only here, and
            // the Feature getter reaches it only when featureClass is non-null, which this
            // constructor is the only one to set.
            lazyLoading = (fc, featureID) => fc.GetFeature(featureID, false, false);
            TransactionRollback = transactionRollback;
        }

        #endregion

        /// <summary>
        /// This tests the field rather than the Feature property, so reading FID never triggers a
        /// lazy load; it falls back to the stored fid until the feature has been loaded.
        /// </summary>
        public long FID => _feature != null ? Feature.FID : fid;

        public Data.FeatureClass FeatureClass => _feature != null ? Feature.FeatureClass : featureClass;

        public Data.Feature Feature
        {
            get
            {
                // The first read loads and caches the feature. If the load returns null, _feature
                // stays null and the next read tries again.
                if (_feature == null)
                {
                    if (featureClass == null) return null;
                    _feature = lazyLoading(featureClass, fid);
                }
                return _feature;
            }
        }

        public bool IsPartOfSplit => _splitArgs != null;

        public FeatureSplitEventArgs SplitEventArgs
        {
            get { return _splitArgs; }
            internal set { _splitArgs = value; }
        }

        public bool IsPartOfJoin => _joinArgs != null;

        public FeatureJoinEventArgs JoinEventArgs
        {
            get { return _joinArgs; }
            internal set { _joinArgs = value; }
        }

        public bool Undoing => _undoing;

        public bool Cloning => _cloning;

        public bool TransactionRollback { get; private set; }

        /// <summary>
        /// A later call with an equal key overwrites the earlier value, because the indexer assigns
        /// rather than adds.
        /// </summary>
        public void SetValue(object key, object value)
        {
            if (_data == null)
            {
                _data = new HashMap<object, object>();
            }
            _data[key] = value;
        }

        /// <summary>
        /// When no value was ever set and no dictionary was supplied, this reports false with a
        /// null value instead of touching the store.
        /// </summary>
        public bool TryGetValue(object key, out object value)
        {
            if (_data == null)
            {
                value = null;
                return false;
            }

            return _data.TryGetValue(key, out value);
        }

        /// <summary>
        /// Uses the static type T as the key, so only one value per type is kept. For example,
        /// SetValue&lt;int&gt;(1) then SetValue&lt;int&gt;(2) leaves 2, which
        /// TryGetValue&lt;int&gt;(out v) then returns.
        /// </summary>
        public void SetValue<T>(T value)
        {
            SetValue(typeof(T), value);
        }

        /// <summary>
        /// Delegates to the TryGetValue&lt;T, object&gt; extension on _data, which reads the entry
        /// under key and gives it back as T.
        /// </summary>
        public bool TryGetValue<T>(object key, out T value)
        {
            return _data.TryGetValue<T, object>(key, out value);
        }

        /// <summary>
        /// Reads the entry stored by SetValue&lt;T&gt;, looking it up under typeof(T).
        /// </summary>
        public bool TryGetValue<T>(out T value)
        {
            return _data.TryGetValue<T, object>(typeof(T), out value);
        }
    }

    /// <summary>
    /// Cancelable counterpart of FeatureEventArgs. It always holds the Feature directly, and its
    /// data store starts empty because no constructor accepts a dictionary.
    /// </summary>
    public class FeatureCancelEventArgs : CancelEventArgs, IDataContainer
    {
        private Data.Feature _feature;
        private FeatureSplitCancelEventArgs _splitArgs;
        private FeatureJoinCancelEventArgs _joinArgs;
        private IDictionary<object, object> _data;
        private readonly bool _undoing;
        private readonly bool _cloning;

        #region EventArgs

        /// <summary>
        /// The cancel argument sets the initial Cancel value through the CancelEventArgs base.
        /// </summary>
        public FeatureCancelEventArgs(Data.Feature feature, bool cancel = false, bool undoing = false, bool cloning = false)
            : base(cancel)
        {
            _feature = feature;
            _undoing = undoing;
            _cloning = cloning;
        }

        #endregion

        public Data.Feature Feature => _feature;

        public bool IsPartOfSplit => _splitArgs != null;

        public FeatureSplitCancelEventArgs SplitEventArgs
        {
            get { return _splitArgs; }
            internal set { _splitArgs = value; }
        }

        public bool IsPartOfJoin => _joinArgs != null;

        public FeatureJoinCancelEventArgs JoinEventArgs
        {
            get { return _joinArgs; }
            internal set { _joinArgs = value; }
        }

        /// <summary>
        /// Returns null until the first SetValue call creates the store.
        /// </summary>
        public IDictionary<object, object> DataDictionary => _data;

        public bool Undoing => _undoing;

        public bool Cloning => _cloning;

        public void SetValue(object key, object value)
        {
            if (_data == null)
            {
                _data = new HashMap<object, object>();
            }
            _data[key] = value;
        }

        public bool TryGetValue(object key, out object value)
        {
            if (_data == null)
            {
                value = null;
                return false;
            }

            return _data.TryGetValue(key, out value);
        }

        public void SetValue<T>(T value)
        {
            SetValue(typeof(T), value);
        }

        public bool TryGetValue<T>(object key, out T value)
        {
            return _data.TryGetValue<T, object>(key, out value);
        }

        public bool TryGetValue<T>(out T value)
        {
            return _data.TryGetValue<T, object>(typeof(T), out value);
        }
    }

    /// <summary>
    /// Arguments for an event identified by feature class and FID only; no Feature object is held
    /// or loaded.
    /// </summary>
    public class FidEventArgs : EventArgs, IDataContainer
    {
        private Data.FeatureClass _fc;
        private long _fid;
        private FeatureSplitEventArgs _splitArgs;
        private FeatureJoinEventArgs _joinArgs;
        private IDictionary<object, object> _data;
        private readonly bool _undoing;

        #region EventArgs

        public FidEventArgs(Data.FeatureClass fc, long fid)
            : this(fc, fid, false)
        { }

        public FidEventArgs(Data.FeatureClass fc, long fid, bool undoing)
            : this(fc, fid, null, undoing)
        { }

        public FidEventArgs(Data.FeatureClass fc, long fid, IDictionary<object, object> dataDictionary)
            : this(fc, fid, dataDictionary, false)
        { }

        public FidEventArgs(Data.FeatureClass fc, long fid, IDictionary<object, object> dataDictionary, bool undoing)
            : this(fc, fid, dataDictionary, undoing, false) { }

        /// <summary>
        /// All the shorter constructors chain here. Unless given, undoing and transactionRollback
        /// default to false and the data dictionary to null.
        /// </summary>
        public FidEventArgs(Data.FeatureClass fc, long fid, IDictionary<object, object> dataDictionary, bool undoing, bool transactionRollback)
        {
            TransactionRollback = transactionRollback;
            _fid = fid;
            _fc = fc;

            _data = dataDictionary;
            _undoing = undoing;
        }

        #endregion

        public long FID => _fid;

        public Data.FeatureClass FeatureClass => _fc;

        public bool IsPartOfSplit => _splitArgs != null;

        public FeatureSplitEventArgs SplitEventArgs
        {
            get { return _splitArgs; }
            internal set { _splitArgs = value; }
        }

        public bool IsPartOfJoin => _joinArgs != null;

        public FeatureJoinEventArgs JoinEventArgs
        {
            get { return _joinArgs; }
            internal set { _joinArgs = value; }
        }

        public bool Undoing => _undoing;

        public bool TransactionRollback { get; private set; }

        public void SetValue(object key, object value)
        {
            if (_data == null)
            {
                _data = new HashMap<object, object>();
            }
            _data[key] = value;
        }

        public bool TryGetValue(object key, out object value)
        {
            if (_data == null)
            {
                value = null;
                return false;
            }

            return _data.TryGetValue(key, out value);
        }

        public void SetValue<T>(T value)
        {
            SetValue(typeof(T), value);
        }

        public bool TryGetValue<T>(object key, out T value)
        {
            return _data.TryGetValue<T, object>(key, out value);
        }

        public bool TryGetValue<T>(out T value)
        {
            return _data.TryGetValue<T, object>(typeof(T), out value);
        }
    }

    /// <summary>
    /// Class for event delegate
    /// </summary>
    public class TidEventArgs : EventArgs
    {
        /// <summary>
        /// Holds only the class and the TID passed in; it has no data store and no split or join
        /// links.
        /// </summary>
        private Data.FeatureClass _fc;
        private long _tid;

        public TidEventArgs(Data.FeatureClass fc, long tid)
        {
            _fc = fc;
            _tid = tid;
        }

        public long TID => _tid;

        public Data.FeatureClass FeatureClass => _fc;
    }

    /// <summary>
    /// Cancelable FID arguments. Depending on the constructor used, FeatureClass may be null or
    /// Cancel may start as true.
    /// </summary>
    public class FidCancelEventArgs : CancelEventArgs, IDataContainer
    {
        private Data.FeatureClass _fc;
        private long _fid;
        private FeatureSplitCancelEventArgs _splitArgs;
        private FeatureJoinCancelEventArgs _jointArgs;
        private IDictionary<object, object> _data;
        private bool _undoing;

        public FidCancelEventArgs(Data.FeatureClass fc, long fid)
            : this(fc, fid, false)
        { }

        /// <summary>
        /// Starts with Cancel false, because the parameterless base constructor is used.
        /// </summary>
        public FidCancelEventArgs(Data.FeatureClass fc, long fid, bool undoing)
        {
            _fc = fc;
            _fid = fid;
            _undoing = undoing;
        }

        public FidCancelEventArgs(long fid, bool cancel)
            : this(fid, cancel, false)
        { }

        /// <summary>
        /// Leaves FeatureClass null, so handlers receiving arguments built this way cannot rely on
        /// it.
        /// </summary>
        public FidCancelEventArgs(long fid, bool cancel, bool undoing)
            : base(cancel)
        {
            _fid = fid;
            _undoing = undoing;
        }

        public long FID => _fid;

        public Data.FeatureClass FeatureClass => _fc;

        public bool IsPartOfSplit => _splitArgs != null;

        public FeatureSplitCancelEventArgs SplitEventArgs
        {
            get { return _splitArgs; }
            internal set { _splitArgs = value; }
        }

        public bool IsPartOfJoin => _jointArgs != null;

        public FeatureJoinCancelEventArgs JoinEventArgs
        {
            get { return _jointArgs; }
            internal set { _jointArgs = value; }
        }

        public bool Undoing => _undoing;

        /// <summary>
        /// Null until the first SetValue call, because no constructor accepts a dictionary.
        /// </summary>
        public IDictionary<object, object> DataDictionary => _data;

        public void SetValue(object key, object value)
        {
            if (_data == null)
            {
                _data = new HashMap<object, object>();
            }
            _data[key] = value;
        }

        public bool TryGetValue(object key, out object value)
        {
            if (_data == null)
            {
                value = null;
                return false;
            }

            return _data.TryGetValue(key, out value);
        }

        public void SetValue<T>(T value)
        {
            SetValue(typeof(T), value);
        }

        public bool TryGetValue<T>(object key, out T value)
        {
            return _data.TryGetValue<T, object>(key, out value);
        }

        public bool TryGetValue<T>(out T value)
        {
            return _data.TryGetValue<T, object>(typeof(T), out value);
        }
    }

    /// <summary>
    /// Cancelable split arguments: the feature being split plus the list of features the split
    /// would produce. Cancel, undoing and cloning all start false.
    /// </summary>
    public class FeatureSplitCancelEventArgs : FeatureCancelEventArgs
    {
        private readonly Data.FeatureList newFeatures;

        public FeatureSplitCancelEventArgs(Data.Feature feature, Data.FeatureList newFeatures)
            : base(feature)
        {
            this.newFeatures = newFeatures;
        }

        public Data.FeatureList NewFeatures => newFeatures;
    }

    /// <summary>
    /// Split arguments carrying the original feature and the resulting NewFeatures. They can be
    /// linked from other FeatureEventArgs through SplitEventArgs.
    /// </summary>
    public class FeatureSplitEventArgs : FeatureEventArgs
    {
        private readonly Data.FeatureList newFeatures;

        public FeatureSplitEventArgs(Data.Feature feature, Data.FeatureList newFeatures)
            : this(feature, newFeatures, null)
        { }

        /// <summary>
        /// The optional dictionary becomes the shared data store. Undoing and cloning are always
        /// false for split arguments.
        /// </summary>
        public FeatureSplitEventArgs(Data.Feature feature, Data.FeatureList newFeatures, IDictionary<object, object> dataDictionary)
            : base(feature, dataDictionary, false, false)
        {
            this.newFeatures = newFeatures;
        }

        public Data.FeatureList NewFeatures => newFeatures;
    }

    /// <summary>
    /// Cancelable join arguments: OldFeatures are the inputs of the join and feature is its result.
    /// Note that the list comes before the feature in the parameter order.
    /// </summary>
    public class FeatureJoinCancelEventArgs : FeatureCancelEventArgs
    {
        private readonly Data.FeatureList oldFeatures;

        public FeatureJoinCancelEventArgs(Data.FeatureList oldFeatures, Data.Feature feature)
            : base(feature)
        {
            this.oldFeatures = oldFeatures;
        }

        public Data.FeatureList OldFeatures => oldFeatures;
    }

    public class FeatureJoinEventArgs : FeatureEventArgs
    {
        private readonly Data.FeatureList oldFeatures;

        /// <summary>
        /// Same parameter order as the cancelable variant: input features first, then the joined
        /// result.
        /// </summary>
        public FeatureJoinEventArgs(Data.FeatureList oldFeatures, Data.Feature feature)
            : this(oldFeatures, feature, null)
        { }

        /// <summary>
        /// Undoing and cloning are always false. The dictionary, if given, is kept by reference as
        /// the data store.
        /// </summary>
        public FeatureJoinEventArgs(Data.FeatureList oldFeatures, Data.Feature feature, IDictionary<object, object> dataDictionary)
            : base(feature, dataDictionary, false, false)
        {
            this.oldFeatures = oldFeatures;
        }

        public Data.FeatureList OldFeatures => oldFeatures;
    }

    /// <summary>
    /// Uses to modify CoordinateSystem and LengthUnit in Database
    /// </summary>
    public class CoordinateSystemCancelEventArgs : CancelEventArgs
    {
        /// <summary>
        /// Create CoordinateSystemCancelEventArgs
        /// </summary>
        /// <param name="coordinateSystem">Description of the coordinate system in the database</param>
        /// <param name="lengthUnit">Length unit of which the database's geometry records</param>
        public CoordinateSystemCancelEventArgs([CanBeNull] ICsDescription coordinateSystem, MeasuringUnit lengthUnit)
        {
            // The coordinate system may be null, as the CanBeNull annotation allows. Both values
            // can later be replaced only from within this assembly, through the internal setters.
            CoordinateSystem = coordinateSystem;
            LengthUnit = lengthUnit;
        }

        /// <summary>
        /// Description of the coordinate system to be setted
        /// </summary>
        public ICsDescription CoordinateSystem { get; internal set; }

        /// <summary>
        /// Length Unit to be setted
        /// </summary>
        public MeasuringUnit LengthUnit { get; internal set; }
    }

    /// <summary>
    /// Uses to modify CoordinateSystem and LengthUnit in Database
    /// </summary>
    public class CoordinateSystemEventArgs : EventArgs
    {
        /// <summary>
        /// Create CoordinateSystemEventArgs
        /// </summary>
        /// <param name="coordinateSystem">Description of the coordinate system in the database</param>
        /// <param name="lengthUnit">Length unit of which the database's geometry records</param>
        public CoordinateSystemEventArgs([CanBeNull] ICsDescription coordinateSystem, MeasuringUnit lengthUnit)
        {
            // Stores the values unchanged; as in the cancelable variant, a null coordinate system
            // is allowed and the setters are internal.
            CoordinateSystem = coordinateSystem;
            LengthUnit = lengthUnit;
        }

        /// <summary>
        /// Description of the coordinate system to be setted
        /// </summary>
        public ICsDescription CoordinateSystem { get; internal set; }

        /// <summary>
        /// Length Unit to be setted
        /// </summary>
        public MeasuringUnit LengthUnit { get; internal set; }
    }
}
