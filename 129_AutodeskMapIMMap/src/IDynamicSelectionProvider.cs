using System.Collections.Generic;
using Autodesk.Map.IM.Data;

namespace Autodesk.Map.IM.Map
{
    /// <summary>
    /// Provides a filterable selection of features of one feature class.
    /// </summary>
    public interface IDynamicSelectionProvider
    {
        /// <summary>
        /// Gets the filter options.  The key is the unique filter ID and the value is the name of the filter
        /// </summary>
        /// <value>The filter options.</value>
        IDictionary<long, string> FilterOptions { get; }

        /// <summary>
        /// Gets or sets the filter.
        /// </summary>
        /// <value>The filter.</value>
        long Filter { get; set; }

        /// <summary>
        /// Gets the feature class associated with the selection.
        /// </summary>
        /// <value>The feature class.</value>
        FeatureClass FeatureClass { get; }

        /// <summary>
        /// Gets an enumerable representation of the selected features.
        /// </summary>
        /// <value>The features.</value>
        IEnumerable<Feature> Features { get; }


        /// <summary>
        /// Gets the count of selected features.
        /// </summary>
        /// <value>The count.</value>
        long Count { get; }
    }
}
