using Autodesk.Map.IM.Data;

namespace Autodesk.Map.IM.ImportExport
{
    /// <summary>
    /// Default Export Callback Handler implementation.
    /// </summary>
    public class DefaultExportCallbackHandler : IExportCallbackHandler
    {
        /// <summary>
        /// Each callback is optional; a null callback means "include everything" for its decision.
        /// </summary>
        private IncludeChildFeatureCallback includeChildFeature;
        private IncludeDomainValueCallback includeDomainValue;
        private IncludeRelationCallback includeRelationCallback;

        /// <summary>Initializes a new instance of the <see cref="DefaultExportCallbackHandler"/> class.</summary>
        public DefaultExportCallbackHandler()
            : this(null, null, null)
        {

        }

        /// <summary>Initializes a new instance of the <see cref="DefaultExportCallbackHandler"/> class.</summary>
        /// <param name="includeChildFeature">The include child feature call back.</param>
        /// <param name="includeDomainValue">The include domain value call back.</param>
        /// <param name="includeRelationCallback">The include Relation Call back.</param>
        public DefaultExportCallbackHandler(IncludeChildFeatureCallback includeChildFeature,
                                            IncludeDomainValueCallback includeDomainValue,
                                            IncludeRelationCallback includeRelationCallback)
        {
            this.includeChildFeature = includeChildFeature;
            this.includeDomainValue = includeDomainValue;
            this.includeRelationCallback = includeRelationCallback;
        }
        /// <summary>Determines whether the specified feature is to be included in the export operation based on its inclusion in its parent feature.</summary>
        /// <param name="exportedParentFeature">The parent feature that has been exported.</param>
        /// <param name="childFeature">The child feature joined to the parent</param>
        /// <returns>True if the child feature is to be exported. Otherwise false.</returns>
        public bool IncludeChildFeature(Feature exportedParentFeature, Feature childFeature)
        {
            // Without a callback, every child feature is included.
            return null == includeChildFeature || includeChildFeature(exportedParentFeature, childFeature);
        }

        /// <summary>Determines whether the DomainEntry is to be included in the exported feature based on its inclusion in a parent feature or the export set as a whole.</summary>
        /// <param name="exportedFeature">The feature that has been exported.</param>
        /// <param name="domain">The domain that stores the given value.</param>
        /// <param name="domainEntry">The Entry</param>
        /// <returns>True if the value is to be exported. Otherwise false.</returns>
        public bool IncludeDomainValue(Feature exportedFeature, Domain domain, DomainEntry domainEntry)
        {
            // Without a callback, every domain value is included.
            return null == includeDomainValue || includeDomainValue(exportedFeature, domain, domainEntry);
        }

        /// <summary>Determines whether the Relation is to be included in the export properties of the feature being serialized.</summary>
        /// <param name="exportedFeature">The feature that has been exported.</param>
        /// <param name="relation">The relation.</param>
        /// <returns>true if the relation is to be exported. Otherwise false.</returns>
        public bool IncludeRelation(Feature exportedFeature, Relation relation)
        {
            // Without a callback, every relation is included.
            return null == includeRelationCallback || includeRelationCallback(exportedFeature, relation);
        }
    }
}
