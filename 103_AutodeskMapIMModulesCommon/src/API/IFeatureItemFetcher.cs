/*
 * Declares how features, or their FIDs, are turned into typed feature item wrappers. The wrapper
 * type is resolved either from an interface type T or from a feature class name. New items can
 * also be created, or digitized on a Document with a prompt. Every lookup except
 * GetFeatureItem<T>(long featureFID) has a twin that takes a throwException flag.
 */
using System;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Forms;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Modules.Common.API
{
    /// <summary>
    /// Fetcher that creates <see cref="IFeatureItem"/> objects for features.
    /// </summary>
    public interface IFeatureItemFetcher
    {
        /// <summary>
        /// Unique name of the fetcher
        /// </summary>
        string UniqueName { get; }

        /// <summary>
        /// Used connection
        /// </summary>
        TBConnection Connection { get; }

        /// <summary>
        /// This FID lookup has no throwException twin, unlike the Feature overloads below.
        /// </summary>
        [CanBeNull]
        T GetFeatureItem<T>(long featureFID) where T : class, IFeatureItem;

        [CanBeNull]
        T GetFeatureItem<T>(Feature feature) where T : class, IFeatureItem;

        [CanBeNull]
        T GetFeatureItem<T>(Feature feature, bool throwException) where T : class, IFeatureItem;

        /// <summary>
        /// Annotated never null, so callers may iterate the result without a null check.
        /// </summary>
        [NotNull]
        FeatureItemCollection<T> GetFeatureItems<T>(long[] featureFIDs) where T : class, IFeatureItem;

        [NotNull]
        FeatureItemCollection<T> GetFeatureItems<T>(long[] featureFIDs, bool throwException) where T : class, IFeatureItem;

        [NotNull]
        FeatureItemCollection<IFeatureItem> GetFeatureItems(long[] featureFIDs);

        [NotNull]
        FeatureItemCollection<IFeatureItem> GetFeatureItems(long[] featureFIDs, bool throwException);

        [CanBeNull]
        IFeatureItem GetFeatureItem(Feature feature);

        [CanBeNull]
        IFeatureItem GetFeatureItem(Feature feature, bool throwException);

        [CanBeNull]
        IFeatureItem GetFeatureItem(long featureFID);

        [CanBeNull]
        IFeatureItem GetFeatureItem(long featureFID, bool throwException);

        /// <summary>
        /// Resolves the wrapper type from the interface T alone, while the string overloads below
        /// resolve it from a feature class name.
        /// </summary>
        [CanBeNull]
        Type GetFeatureItemType<T>() where T : class, IFeatureItem;

        [CanBeNull]
        Type GetFeatureItemType<T>(bool throwException) where T : class, IFeatureItem;

        [CanBeNull]
        Type GetFeatureItemType(string featureClassName);

        [CanBeNull]
        Type GetFeatureItemType(string featureClassName, bool throwException);

        /// <summary>
        /// Gives the feature class names bound to T, and may be null.
        /// </summary>
        [CanBeNull]
        string[] GetFeatureItemFeatureClassNames<T>() where T : class, IFeatureItem;

        [CanBeNull]
        string[] GetFeatureItemFeatureClassNames<T>(bool throwException) where T : class, IFeatureItem;

        T CreateNew<T>() where T : class, IFeatureItem;

        T DigitizeFeatureItem<T>(Document document, string prompt) where T : class, IFeatureItem;

        FeatureItemCollection<T> DigitizeFeatureItems<T>(Document document, string prompt) where T : class, IFeatureItem;

        /// <summary>
        /// Unlike the two digitize calls above, this one takes an explicit feature class name.
        /// </summary>
        T DigitizeFeatureItem<T>(Document document, string featureClassName, string prompt) where T : class, IFeatureItem;
    }
}
