using System;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Modules.Common.API
{
    /// <summary>
    /// Marks a feature item type (class or interface) with the name of the feature class it wraps.
    /// The fetchers read it to find the item type for a feature class and the feature classes of an
    /// item type; a type may stand for several feature classes.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface, AllowMultiple = true)]
    public sealed class FeatureItemAttribute : Attribute
    {
        public FeatureItemAttribute([NotNull] string featureClassName)
        {
            FeatureClassName = featureClassName;
        }

        /// <summary>
        /// Name of the feature class that the marked type wraps.
        /// </summary>
        [NotNull]
        public string FeatureClassName { get; private set; }
    }

    /// <summary>
    /// Marks a feature item property with the name of the feature attribute it reads and writes.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class FeatureAttributeAttribute : Attribute
    {
        public FeatureAttributeAttribute([NotNull] string attributeName)
        {
            AttributeName = attributeName;
        }

        /// <summary>
        /// Name of the feature attribute behind the marked property.
        /// </summary>
        [NotNull]
        public string AttributeName { get; private set; }
    }

    /// <summary>
    /// Marks a reference field of a feature item that caches data read from the feature;
    /// ClearFeatureCache sets every marked field back to null.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class ClearFeatureCacheFieldAttribute : Attribute
    {
    }
}
