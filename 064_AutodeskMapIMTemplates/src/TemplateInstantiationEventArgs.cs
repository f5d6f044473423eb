using System;
using System.Collections.Generic;

using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Templates;
using Autodesk.Map.IM.Templates.Data;

namespace Autodesk.Map.IM.Templates
{
    /// <summary>
    /// Giving information about the template instantion process.
    /// </summary>
    public class TemplateInstantiationEventArgs : EventArgs
    { // class TemplateInstantiationEventArgs

      // fields
        private FeatureGroup featureGroup;
        // Template that is instantiated.
        private Autodesk.Map.IM.Data.Doc.Templates.Template template;
        // Relation between TemplateFeature and new feature.
        private IDictionary<Autodesk.Map.IM.Data.Doc.Templates.TemplateFeature, Feature> instantiating;

      // properties
        /// <summary>
        /// Gets a value indicating whether featuregroup.
        /// </summary>
        public bool HasFeatureGroup
        { // get
            // True only while a feature group has been assigned; the constructor accepts null, and
            // the internal setter can set or clear it later.
            get 
            { // get
                return (null != this.featureGroup);
            } // getter
        } // HasFeatureGroup

        /// <summary>
        /// Gets the <see cref="FeatureGroup"/>
        /// that all instances will belong to.
        /// </summary>
        /// <remarks>
        /// When instantiating a <see cref="Template"/>, 
        /// all <see cref="Feature"/>s that are generated
        /// belong to one <see cref="FeatureGroup"/>.
        /// </remarks>
        public FeatureGroup FeatureGroup
        { // get
            get 
            { // get
                return this.featureGroup;
            } // getter
            // Only code in this assembly may replace the group, so handlers outside it see it as
            // fixed.
            internal set 
            { // set
                this.featureGroup = value;
            } // setter
        } // FeatureGroup

        /// <summary>
        /// Gets the <see cref="Autodesk.Map.IM.Data.Doc.Templates.Template"/>
        /// that the <see cref="TemplateInstance"/> will
        /// be generated from.
        /// </summary>
        /// <remarks>
        /// See the help for a detailed
        /// description of the term <i>Template</i>.
        /// </remarks>
        public Autodesk.Map.IM.Data.Doc.Templates.Template Template
        { // get
            get 
            { // get
                return this.template;
            } // getter
        } // Template

        /// <summary>
        /// Gets the newly generated features.
        /// </summary>
        /// <remarks>
        /// The <see cref="TemplateFeature"/> belong to <see cref="Template"/>.
        ///</remarks>
        public IDictionary<Autodesk.Map.IM.Data.Doc.Templates.TemplateFeature, Feature> NewInstances
        { // get
            get 
            { // get
                // Returns the caller's dictionary itself, not a copy, so changes made through it
                // reach the instantiation code.
                return this.instantiating;
            } // getter
        } // NewInstances

        /// <summary>
        /// Template and mapping must not be null; the feature group may be null, and
        /// HasFeatureGroup reports whether it is set.
        /// </summary>
        internal TemplateInstantiationEventArgs(FeatureGroup featureGroup,
            Autodesk.Map.IM.Data.Doc.Templates.Template template, 
            IDictionary<Autodesk.Map.IM.Data.Doc.Templates.TemplateFeature, Feature> instantiating)
        { // ctor
            if (null == template)
            { // t == null
                throw new ArgumentNullException("template");
            } // t == null
            if (null == instantiating)
            { // f == null
                throw new ArgumentNullException("instantiating");
            } // f == null

            // The dictionary is stored by reference and is not copied.
            this.featureGroup = featureGroup;
            this.template = template;
            this.instantiating = instantiating;
        } //ctor
    } // class TemplateInstantiationEventArgs
} // namespace Autodesk.Map.IM.Templates
