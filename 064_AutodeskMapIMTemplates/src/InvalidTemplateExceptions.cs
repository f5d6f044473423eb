/*
 * Defines an abstract base for invalid-template errors on top of IndustryModelException, and
 * concrete subclasses for the specific cases. Each subclass formats a message from a resource
 * format string, filled with a template name or numeric IDs. The message constructors are
 * internal, so new instances come only from this assembly. The protected constructors take
 * SerializationInfo and are the ones used when a [Serializable] exception is deserialized.
 */
using System;
using Autodesk.Map.IM.Data.Doc.Templates;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Templates.Properties;

namespace Autodesk.Map.IM.Templates
{
    [Serializable]
    public abstract class InvalidTemplateException : IndustryModelException
    {
        /// <summary>
        /// Subclasses pass an already formatted message. This class adds no state of its own.
        /// </summary>
        internal InvalidTemplateException(string message) : base(message)
        {
        }
        protected InvalidTemplateException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }
    }

    #region Later

    [Serializable]
    public class FeatureClassInTemplateNotFoundException : InvalidTemplateException
    {
        /// <summary>
        /// The message uses template.Name, so a null template throws before the base constructor
        /// runs.
        /// </summary>
        internal FeatureClassInTemplateNotFoundException(Template template) : base(string.Format(Resources.TemplateReferencesNonExistingFeatureClass, template.Name)) { }
        protected FeatureClassInTemplateNotFoundException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }
    }

    [Serializable]
    public class ReferenceRowInTemplateNotFoundException : InvalidTemplateException
    {
        private long? refRowID;

        /// <summary>
        /// The row ID is kept in a separate property, while the message names only the template.
        /// </summary>
        internal ReferenceRowInTemplateNotFoundException(Template template, long? refRowID) : base(string.Format(Resources.TemplateReferencesNonExistingReferenceRow, template.Name))
        {
            this.refRowID = refRowID;
        }
        protected ReferenceRowInTemplateNotFoundException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }

        public long? RefRowID
        {
            get { return refRowID; }
            // A public setter, so code that catches this exception can change the stored row ID.
            set { refRowID = value; }
        }
    }

    [Serializable]
    public class TemplateFeatureForTemplateRelationNotFoundException : InvalidTemplateException
    {
        internal TemplateFeatureForTemplateRelationNotFoundException(Template template) : base(string.Format(Resources.TemplateFeatureForTemplateRelationNotFound, template.Name)) { }
        protected TemplateFeatureForTemplateRelationNotFoundException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }
    }

    [Serializable]
    public class RelationInTemplateNotFoundException : InvalidTemplateException
    {
        internal RelationInTemplateNotFoundException(Template template) : base(string.Format(Resources.TemplateReferencesNonExistingRelation, template.Name)) { }
        protected RelationInTemplateNotFoundException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }
    }

    [Serializable]
    public class TemplateNotFoundException : InvalidTemplateException
    {
        /// <summary>
        /// The numeric template ID is formatted into the message with the current culture, because
        /// string.Format gets no provider here.
        /// </summary>
        internal TemplateNotFoundException(long templateId) : base(string.Format(Resources.TemplateNotFound, templateId)) { }
        protected TemplateNotFoundException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }
    }

    [Serializable]
    public class TemplateFeatureAlreadyInstantiatedException : InvalidTemplateException
    {
        /// <summary>
        /// The message carries both the template feature's ID and the ID of the feature group
        /// involved.
        /// </summary>
        internal TemplateFeatureAlreadyInstantiatedException(Autodesk.Map.IM.Data.Doc.Templates.TemplateFeature templateFeature, long featureGroupId) : base(string.Format(Resources.TemplateFeatureAlreadyInstantiated, templateFeature.ID, featureGroupId)) { }
        protected TemplateFeatureAlreadyInstantiatedException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }
    }

    [Serializable]
    public class FeatureClassOfTemplateFeatureNotFoundException : InvalidTemplateException
    {
        /// <summary>
        /// The message names the template feature by ID and the feature class ID it refers to.
        /// </summary>
        internal FeatureClassOfTemplateFeatureNotFoundException(Autodesk.Map.IM.Data.Doc.Templates.TemplateFeature templateFeature, long featureClassId) : base(string.Format(Resources.FeatureClassOfTemplateFeatureNotFound, templateFeature.ID, featureClassId)) { }
        protected FeatureClassOfTemplateFeatureNotFoundException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }
    }

    [Serializable]
    public class FeatureGroupInsertionPointNotDefinedException : InvalidTemplateException
    {
        /// <summary>
        /// Both the format call and the ID's ToString use CurrentCulture explicitly. This gives the
        /// same text as the implicit formatting used by the other constructors.
        /// </summary>
        internal FeatureGroupInsertionPointNotDefinedException(long featureGroupId) : base(string.Format(System.Globalization.CultureInfo.CurrentCulture, Resources.FeatureGroupInsertionPointNotDefined, featureGroupId.ToString(System.Globalization.CultureInfo.CurrentCulture))) { }
        protected FeatureGroupInsertionPointNotDefinedException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }
    }

    #endregion
}
