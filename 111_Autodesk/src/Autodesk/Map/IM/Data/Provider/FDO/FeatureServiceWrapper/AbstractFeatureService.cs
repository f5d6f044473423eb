using OSGeo.FDO.Connections;
using OSGeo.MisaLor;
using System;
using Autodesk.Map.IM.TbpReader;
using JetBrains.Annotations;


namespace Autodesk.Map.IM.Data.Provider.FDO.FeatureServiceWrapper
{
    /// <summary>
    /// Base for concrete feature services. Each subclass supplies its FeatureServiceType and
    /// MisaLor services, and registers itself with the shared manager when its plug-in is
    /// initialised.
    /// </summary>
    public abstract class AbstractFeatureService: IFeatureService
    {
        protected abstract FeatureServiceType FeatureServiceType { get; }
        public abstract MgResourceService ResourceService { get; }
        public abstract MgFeatureService FeatureService { get; }
        public abstract string FeatureResourceIdPrefix { get; }

        public abstract bool NeedsNewXml { get; }

        public abstract bool UseFdoConnection { get; }

        public abstract bool IsNestedTransaction(MgTransaction transaction);
        public abstract MgResourceIdentifier GetTranslatedFeatureSourceIdentifer(string featureSourceResourceIdentifier);

        /// <summary> 
        /// Registers the feature service.
        /// </summary>
        /// <param name="definition">The plugin definition.</param>
        /// <exception cref="System.ArgumentNullException"><paramref name="definition"/> is null </exception>
        [PlugInInit]
        protected virtual void RegisterService([NotNull] PlugInDefinition definition)
        {
            if (definition == null)
                throw new ArgumentNullException("definition");
            // Registers this instance under its own FeatureServiceType, using the plug-in
            // definition's Priority.
            FeatureServiceManagerFactory.Instance.RegisterFeatureService(this, FeatureServiceType,
                                                                         definition.Priority);
        }
        /// <summary>
        /// The base version always returns null, so callers must cope with no connection unless a
        /// subclass overrides this.
        /// </summary>
        public virtual IConnection GetFdoConnection(MgResourceIdentifier resourceId)
        {
            return null;
        }
    }
}
