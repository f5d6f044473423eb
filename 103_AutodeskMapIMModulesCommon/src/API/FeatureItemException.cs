/*
 * Defines the feature item exception hierarchy: an abstract base over ModuleException and two
 * serializable exceptions for a feature item without geometry. The second derives from the first,
 * so a handler for the first also catches it.
 */
using Autodesk.Map.IM.Modules.Common.Properties;

namespace Autodesk.Map.IM.Modules.Common.API
{
    [System.Serializable]
    public abstract class FeatureItemException : ModuleException
    {
        protected FeatureItemException(string message) : base(message)
        {
        }

        protected FeatureItemException(string message, System.Exception innerException) : base(message, innerException)
        {
        }

        protected FeatureItemException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }
    }

    [System.Serializable]
    public class FeatureItemHasNoGeometryException : FeatureItemException
    {
        /// <summary>
        /// The message is formatted from the item's feature class caption and its FID, so both item
        /// and item.FeatureClass must be non-null.
        /// </summary>
        public FeatureItemHasNoGeometryException(IFeatureItem item)
            : base(string.Format(Resources.ExceptionTextItem01HasNoGeometry, item.FeatureClass.Caption, item.FID))
        {
        }

        public FeatureItemHasNoGeometryException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }
    }

    [System.Serializable]
    public class FeatureItemHasNoGeometryFeatureException : FeatureItemHasNoGeometryException
    {
        /// <summary>
        /// Adds no data of its own and reuses the parent's message; catch blocks can tell it apart
        /// only by its type.
        /// </summary>
        public FeatureItemHasNoGeometryFeatureException(IFeatureItem item) : base(item)
        {
        }

        public FeatureItemHasNoGeometryFeatureException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }
    }
}
