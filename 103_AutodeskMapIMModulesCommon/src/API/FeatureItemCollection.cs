using System;
using System.Collections.Generic;
using System.Reflection;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Modules.Common.API {
    /// <summary>
    /// Strongly typed collection with 
    /// <see cref="T"> FeatureItems</see>.
    /// </summary>
    /// <typeparam name="T">Typed FeatureItem.</typeparam>
    public class FeatureItemCollection<T> : ExpiringCollection<T>, IEnumerable<IFeatureItem> where T : class, IFeatureItem {

        public FeatureItemCollection([NotNull] TBConnection connection)
            : base(connection) { }

        public FeatureItemCollection([NotNull] TBConnection connection, Int32 capacity)
            : base(connection, capacity) { }

        public FeatureItemCollection([NotNull] TBConnection connection, [NotNull] IEnumerable<T> collection)
            : base(connection, collection) { }

        public override Boolean IsExpired {
            get {
                // A collection that is not observed on an open connection reports only the base
                // flag.
                if (lastExpiringCheck == DateTime.MinValue)
                    return base.IsExpired;

                if (base.IsExpired)
                    return true;

                // GetFidTids advances lastExpiringCheck by ref, so each call only sees changes
                // made since the previous check.
                FidTidArray result = Connection.UFID.GetFidTids(ref lastExpiringCheck);

                Autodesk.Map.IM.Collections.Generic.HashSet<Int64> lookup = new Autodesk.Map.IM.Collections.Generic.HashSet<Int64>(result.Count);

                // The lookup is allocated before this check, so an empty change set still costs
                // one allocation.
                if (result.Count == 0)
                    return false;

                foreach (Int64 fid in result.FIDs) {
                    lookup.Put(fid);
                }

                // Any changed FID that belongs to an item here marks the collection expired for
                // good, through the base flag.
                foreach (T item in internalList) {
                    if (lookup.Contains(item.FID)) {
                        base.IsExpired = true;

                        return true;
                    }
                }

                return false;
            }
        }


        public override Boolean WatchExpiration {
            get { return true; }
            // Expiration is always watched. Assigned values are ignored.
            set { }
        }

        DateTime lastExpiringCheck = DateTime.MinValue;

        protected override void AttachContentObservingEventHandlers() {
            // The start time is taken only once, and only while the connection is open. Detaching
            // an emptied collection resets it, so a later attach starts a fresh window.
            if (lastExpiringCheck == DateTime.MinValue && Connection.IsOpen) {
                // only set last check once:
                lastExpiringCheck = Connection.UFID.DatabaseTime;
            }
        }

        protected override void DetachContentObservingEventHandlers() {
            if (Count == 0)
                lastExpiringCheck = DateTime.MinValue;
        }

        /// <summary>
        /// A linear scan over all items that returns the first match, or null when no item has the
        /// FID.
        /// </summary>
        public virtual T this[Int64 fid] {
            get {
                foreach (IFeatureItem tmp in this) {
                    T featureItem = (T)tmp;
                    if (featureItem.Feature.FID == fid)
                        return featureItem;
                }

                return null;
            }
        }

        /// <summary>
        /// Gets the element at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index of the element to get.</param>
        /// <returns>The element at the specified index.</returns>
        public T this[Int32 index] {
            get { return base[index]; }
        }

        public virtual Boolean Contains(Int64 fid) {
            return this[fid] != null;
        }

        [NotNull]
        public List<Int64> GetFIDs() {
            List<Int64> fids = new List<Int64>(Count);

            foreach (T featureItem in internalList) {
                fids.Add(featureItem.FID);
            }

            return fids;
        }

        [NotNull]
        public List<Feature> GetFeatures() {
            List<Feature> features = new List<Feature>(Count);

            foreach (FeatureItem featureItem in this) {
                features.Add(featureItem.Feature);
            }

            return features;
        }


        /// <summary>
        /// Creates an instance of a feature item collection.
        /// </summary>
        /// <typeparam name="C">Collection</typeparam>
        /// <param name="connection"><see cref="TBConnection"/></param>
        /// <param name="capacity">Initial capacity</param>
        /// <returns>A strongly typed instance of <c>C</c></returns>
        [NotNull]
        public static C CreateInstance<C>([NotNull] TBConnection connection, Int32 capacity) where C : FeatureItemCollection<T> {
            // The collection type must have a constructor taking (TBConnection, Int32). If it does
            // not, Activator throws. If the created object is not a C, the as-cast yields null.
            return Activator.CreateInstance(typeof(C),
                                            BindingFlags.Instance | BindingFlags.Public |
                                            BindingFlags.NonPublic | BindingFlags.CreateInstance, null,
                                            new object[] { connection, capacity }, null) as C;
        }


        /// <summary>
        /// Creates an instance of a collection.
        /// </summary>
        /// <typeparam name="C"></typeparam>
        /// <param name="connection"></param>
        /// <returns></returns>
        [NotNull]
        public static C CreateInstance<C>([NotNull] TBConnection connection) where C : FeatureItemCollection<T> {
            return Activator.CreateInstance(typeof(C),
                                            BindingFlags.Instance | BindingFlags.Public |
                                            BindingFlags.NonPublic | BindingFlags.CreateInstance, null,
                                            new object[] { connection }, null) as C;
        }

        #region IEnumerable<IFeatureItem> Members

        [NotNull]
        public new IEnumerator<IFeatureItem> GetEnumerator() {
            IEnumerator<T> e = (IEnumerator<T>) base.GetEnumerator();
            while (e.MoveNext())
                yield return e.Current;
        }

        [NotNull]
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
            return base.GetEnumerator();
        }

        #endregion

    }
}
