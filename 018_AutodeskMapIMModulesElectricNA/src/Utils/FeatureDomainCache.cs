using System.Collections;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Forms.UserControls.DataBinding;
using log4net;

namespace Autodesk.Map.IM.Modules.ElectricNA.Utils
{
    /// <summary>
    /// Caches per-name lists of values for feature classes and domains, keyed by Name, so a feature
    /// class and a domain with the same name share one entry.
    /// </summary>
    public class FeatureDomainCache : TableCache
    {
        private static ILog Log = LogManager.GetLogger(typeof(FeatureDomainCache));

        /// <summary>
        /// Default construtor.
        /// </summary>
        public FeatureDomainCache() : base()
        { }
        /// <summary>
        /// Obtain the cached values for the specified FeatureClass.
        /// </summary>
        /// <param name="featureClass"></param>
        /// <returns></returns>
        public IList this[FeatureClass featureClass]
        {
            get { return base[featureClass.Name]; }
        }
        /// <summary>
        /// Obtain the cached values for the specific domain.
        /// </summary>
        /// <param name="domain"></param>
        /// <returns></returns>
        public IList this[Domain domain]
        {
            get { return base[domain.Name]; }
        }
        /// <summary>
        /// Identifies if the specified FeatureClass has entries cached.
        /// </summary>
        /// <param name="featureClass"></param>
        /// <returns></returns>
        internal bool Contains(FeatureClass featureClass)
        {
            return base.Contains(featureClass.Name);
        }
        /// <summary>
        /// Identifies if the specified Domain has entries cached.
        /// </summary>
        /// <param name="domain"></param>
        /// <returns></returns>
        internal bool Contains(Domain domain)
        {
            return base.Contains(domain.Name);
        }
        internal void Add(FeatureClass featureClass, IList list)
        {
            Log.DebugFormat("Add new values for the FeatureClass {0}", featureClass.Name);
            // Detaching first keeps a re-added feature class from holding two Inserted handlers,
            // which would add each new feature to the list twice.
            if (base.Contains(featureClass.Name))
            {
                FeatureClass featureClassToRemove = featureClass;
                featureClassToRemove.Inserted -= relatedFC_Inserted;
            }
            // Adds the list under the feature class name; whether an existing entry is replaced or
            // rejected depends on TableCache.Add.
            base.Add(featureClass.Name, list);
            Log.Debug("Attach listener for FeatureClass.Inserted");
            // Keeps the cached list in step with the table: each feature inserted later is
            // appended as a FeaturePropertyItem.
            featureClass.Inserted += relatedFC_Inserted;
        }

        internal void Add(Domain domain, IList list)
        {
            Log.DebugFormat("Add new values for the Domain {0}", domain.Name);
            // Domains get no listener, so their cached list stays as it was given until it is
            // added again.
            base.Add(domain.Name, list);
        }
        public void Remove(FeatureClass featureClass)
        {
            // The Inserted handler stays attached after removal, but it does nothing while the
            // name is absent from the cache.
            base.Remove(featureClass.Name);
        }
        void relatedFC_Inserted(object sender, Events.FeatureEventArgs e)
        {
            // Guards against events that arrive after Remove or for a name that has no list.
            if (Contains(e.FeatureClass))
            {
                IList featurePropertyItems = this[e.FeatureClass];
                featurePropertyItems.Add(new FeaturePropertyItem(e.Feature));
            }
        }
    }
}
