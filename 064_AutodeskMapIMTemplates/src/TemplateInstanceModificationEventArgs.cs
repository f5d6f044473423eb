using System;
using System.Collections.Generic;

using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Templates.Data;

namespace Autodesk.Map.IM.Templates
{
    /// <summary>
    /// EventArgs that are sent when a template instance is modified.
    /// </summary>
    public class TemplateInstanceModificationEventArgs : EventArgs
    { // class TemplateInstanceModificationEventArgs

        /// <summary>
        /// Holds its own copy of the collection passed in, so later changes to the caller's
        /// collection do not show through Features.
        /// </summary>
        private List<Feature> features;
        private FeatureGroup featureGroup;
    
        public TemplateInstanceModificationEventArgs(ICollection<Feature> features, FeatureGroup featureGroup)
        { // <init>
            // A null collection is rejected; an empty one is accepted and gives an empty Features.
            if (features == null)
            { // no features
                throw new ArgumentNullException("features");
            } // no features

            this.features = new List<Feature>(features);
            // The feature group is not checked and may be null.
            this.featureGroup = featureGroup;
        } // <init>
    
        /// <summary>
        /// Gets the features that are modified.
        /// </summary>
        public ICollection<Feature> Features
        { // Features
            get
            { // get
                // Each call wraps the private list in a new read-only view, so handlers cannot add
                // or remove features.
                return new ReadOnlyCollection<Feature, List<Feature>>(this.features);
            } // get
        } // Features
    
        /// <summary>
        /// Gets the featuregroup that is modified.
        /// </summary>
        public FeatureGroup FeatureGroup
        { // FeatureGroup
            get
            { // get
                return this.featureGroup;
            } // get
        } // FeatureGroup
    } // class TemplateInstanceModificationEventArgs
} // namespace Autodesk.Map.IM.Templates
