namespace Autodesk.Map.IM.Data
{
    using JetBrains.Annotations;

    using System.Collections.Generic;

    /// <summary>
    /// Interface declaring methods a FeatureRule must support 
    /// to deal with sessionidentification for one or more select statements in an UpdateFeature.
    /// </summary>
    public interface ITopologyFeatureRule
    {
        /// <summary>
        /// Start topology burst with a list of feature classes.
        /// </summary>
        [NotNull]
        ITopologyBurst StartTopologyBurst([NotNull] FeatureClass featureClass);

        /// <summary>
        /// Start topology burst with a list of feature classes.
        /// </summary>
        [NotNull]
        ITopologyBurst StartTopologyBurst([NotNull][ItemNotNull] ICollection<FeatureClass> featureClasses);
    }
}
