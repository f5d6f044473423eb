using Autodesk.MisaLor.Studio.UI.WebLayoutEditor.Xml;

namespace Autodesk.MisaLor.Studio.UI.WebLayoutEditor
{
    /// <summary>
    /// Represents an instance of WebLayout model object
    /// </summary>
    public class WebLayoutResourceReference : WebLayoutModelObject
    {
        /// <summary>
        /// Passed to SetProperty as the name of the changed property.
        /// </summary>
        public static string PROP_RESOURCEID = "ResourceId";

        // Member Variables
        private string resourceId;

        /// <summary>
        /// Constructs a new ResourceReference object
        /// </summary>
        public WebLayoutResourceReference()
        {
        }

        /// <summary>
        /// Gets or sets the resource id referenced in this instance
        /// </summary>
        public string ResourceId
        {
            get { return resourceId; }
            set { SetProperty(ref resourceId, value, PROP_RESOURCEID); }
        }

        /// <summary>
        /// Builds and returns a ResourceReferenceType from the contained values
        /// </summary>
        /// <returns>ResourceReferenceType wrapped in an object.</returns>
        public virtual object GetXMLObject()
        {
            ResourceReferenceType resourceReference = new ResourceReferenceType();
            GetXMLParams(resourceReference);
            return resourceReference;
        }

        /// <summary>
        /// Sets the state of the instance of ResourceReference with the contained values in the ResourceReferenceType object.
        /// </summary>
        /// <param name="xmlObject">ResourceReferenceType xmlObject</param>
        public virtual void SetXMLObject(object xmlObject)
        {
            // Null or any other type is ignored and the current id is kept.
            if (xmlObject != null && xmlObject is ResourceReferenceType)
            {
                ResourceReferenceType resourceReference = (ResourceReferenceType)xmlObject;
                // Assigns the field directly, bypassing SetProperty.
                this.resourceId = resourceReference.ResourceId;
            }
        }

        /// <summary>
        /// Subclasses override this to fill their own XML type; objects of another type are left
        /// untouched.
        /// </summary>
        protected virtual void GetXMLParams(object xmlObject)
        {
            if (xmlObject != null && xmlObject is ResourceReferenceType)
            {
                ResourceReferenceType resourceReference = xmlObject as ResourceReferenceType;
                // A null id is written as an empty string, so it reads back as empty, not null.
                resourceReference.ResourceId = this.resourceId == null ? string.Empty : this.resourceId;
            }
        }
    }
}
