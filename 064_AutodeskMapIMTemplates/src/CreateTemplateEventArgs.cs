/*
 * Event data that carries one collection of template feature information and one of template
 * relation information; the constructor rejects either being null and stores them as given.
 */
using System;
using System.Collections.Generic;

namespace Autodesk.Map.IM.Templates
{
    public class CreateTemplateEventArgs : EventArgs
    {
        private ICollection<TemplateFeatureInformation> templateFeatures;	
        private ICollection<TemplateRelationInformation> templateRelations;	

        /// <summary>
        /// Internal, so only this assembly creates these arguments; an empty collection is
        /// accepted, only null throws.
        /// </summary>
        internal CreateTemplateEventArgs(ICollection<TemplateFeatureInformation> templateFeatures, ICollection<TemplateRelationInformation> templateRelations)
        {
            if (templateFeatures == null)
            {
                throw new ArgumentNullException("templateFeatures");
            }
            if (templateRelations == null)
            {
                throw new ArgumentNullException("templateRelations");
            }
            this.templateFeatures = templateFeatures;
            this.templateRelations = templateRelations;
        }

        /// <summary>
        /// Returns the stored collection itself, so any change made through it reaches the
        /// collection the constructor received.
        /// </summary>
        public ICollection<TemplateFeatureInformation> TemplateFeatures
        {
            get { return templateFeatures; }
        }

        public ICollection<TemplateRelationInformation> TemplateRelations
        {
            get { return templateRelations; }
        }
    }
}
