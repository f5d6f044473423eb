using System;

using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Templates;

namespace Autodesk.Map.IM.Templates
{
    /// <summary>
    /// Information during connecting a <see cref="Template"/>.
    /// </summary>
    /// <remarks>
    /// A set of <see cref="Feature"/> instantiation of a 
    /// <see cref="Template"/> are connected via oriented
    /// <see cref="Relation"/> . A <see cref="Relation"/>
    /// is parsed as <see cref="TemplateRelationInformation"/>
    /// and associated with src and dst <see cref="Feature"/>s.
    /// </remarks>
    public class TemplateRelationInformation
    { // class TemplateRelationInformation

      // fields
        private Relation relation;
        /// <summary>
        /// Both ends are held as TemplateFeatureInformation, not as bare features, so the role
        /// information of each end stays with the relation.
        /// </summary>
        private TemplateFeatureInformation parentFeature;
        private TemplateFeatureInformation childFeature;
        
      // constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="TemplateRelationInformation"/> class.
        /// </summary>
        /// <param name="relation">relation</param>
        /// <param name="parentFeature">parentFeature</param>
        /// <param name="childFeature">childFeature</param>
        public TemplateRelationInformation(
            Relation relation, 
            TemplateFeatureInformation parentFeature,
            TemplateFeatureInformation childFeature)
        { // ctor
            // All three arguments are required, so Relation, ParentFeature and ChildFeature never
            // return null.
            if (null == relation)
            { // null relation
                throw new ArgumentNullException("relation");
            } // null relation
            if (null == parentFeature)
            { // null parentfeature
                throw new ArgumentNullException("parentFeature");
            } // null parentfeature
            if (null == childFeature)
            { // null childfeature
                throw new ArgumentNullException("childFeature");
            } // null childfeature

            // assignment
            this.relation = relation;
            // The parent end and the child end are kept apart because the relation is oriented;
            // swapping them reverses its direction.
            this.parentFeature = parentFeature;
            this.childFeature = childFeature;
        }
        
      // properties

        /// <summary>
        /// Gets relation.
        /// </summary>
        public Relation Relation
        { // Relation
            get 
            { // get
                return this.relation;
            } // getter
        } // Relation

        /// <summary>
        /// Gets the parent <see cref="Feature"/>s, that is, <see cref="Relation.Parent"/> <see cref="Feature"/>s.
        /// </summary>
        /// <remarks>
        /// An oriented <see cref="Relation"/> has 2 roles: 
        /// <see cref="Relation.Parent"/> and <see cref="Relation.Child"/>.
        /// </remarks>
        public TemplateFeatureInformation ParentFeature
        { // ParentFeature
            get 
            { // get
                return this.parentFeature;
            } // getter
        } // ParentFeature

        /// <summary>
        /// Gets the child <see cref="Feature"/>s, that is, <see cref="Relation.Child"/> <see cref="Feature"/>s.
        /// </summary>
        /// <remarks>
        /// An oriented <see cref="Relation"/> has 2 roles: 
        /// <see cref="Relation.Parent"/> and <see cref="Relation.Child"/>.
        /// </remarks>
        public TemplateFeatureInformation ChildFeature
        { // ChildFeature
            get 
            { // get
                return this.childFeature;
            } // getter
        }                               // ChildFeature
    } // class TemplateRelationInformation
} // namespace Autodesk.Map.IM.Templates
