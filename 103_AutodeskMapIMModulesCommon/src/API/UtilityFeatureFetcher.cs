using System;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Utilities;
using JetBrains.Annotations;
using log4net;

namespace Autodesk.Map.IM.Modules.Common.API
{
    /// <summary>
    /// Extended FeatureItemFetcher that can be used to create <see cref="IUtilityFeatureItem"/>.
    /// </summary>
    public abstract class UtilityFeatureFetcher : FeatureItemFetcher, IUtilityFeatureFetcher
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(UtilityFeatureFetcher));


        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="connection">Used <see cref="TBConnection"/></param>
        protected UtilityFeatureFetcher([NotNull] TBConnection connection) : base(connection)
        {
        }

        /// <summary>
        /// Returns or creates and returns the <see cref="IUtilityFeatureItem"/> object.
        /// </summary>
        /// <param name="utilityFeature">Original <see cref="UtilityFeature"/></param>
        /// <returns></returns>
        [CanBeNull]
        public virtual T GetFeatureItem<T>([NotNull] UtilityFeature utilityFeature) where T : class, IUtilityFeatureItem
        {
            return GetFeatureItem<T>(utilityFeature: utilityFeature, throwException: false);
        }

        /// <summary>
        /// Returns or creates and returns the <see cref="IFeatureItem"/> object.
        /// </summary>
        /// <param name="utilityFeature">Original <see cref="UtilityFeature"/></param>
        /// <param name="throwException">Throw exceptions on errors if true</param>
        /// <returns></returns>
        [CanBeNull]
        public virtual T GetFeatureItem<T>([NotNull] UtilityFeature utilityFeature, bool throwException) where T : class, IUtilityFeatureItem
        {
            if (utilityFeature == null)
            {
                throw new ArgumentNullException(nameof(utilityFeature));
            }

            // The type registered for T wins over the feature's class; this lookup never throws,
            // so a missing mapping for T only moves on to the class-name lookup.
            Type featureItemType = GetFeatureItemTypeCached<T>(throwException: false);
            if (featureItemType == null)
            {
                // Only the attribute feature class is tried here, never the geometry class, unlike
                // the non-generic overload.
                featureItemType = GetFeatureItemTypeCached(featureClasseName: utilityFeature.UtilityFeatureClass.AttrFeatureClass.Name, throwException: throwException);
            }

            if (featureItemType == null)
            {
                return null;
            }
            else
            {
                if (Log.IsInfoEnabled)
                {
                    // The log call is guarded because building the arguments reads feature class
                    // and FID even when info logging is off.
                    Log.InfoFormat("Create UtilityFeatureItem instance for \"{0}\" FID: {1} with \"{2}\" ({3})", utilityFeature.AttrFeature.FeatureClass.Name, utilityFeature.AttrFeature.FID, featureItemType, typeof(T));
                }

                // The cast throws InvalidCastException if the type registered for the class name
                // does not implement T and throwException is true; otherwise null is returned.
                object instance = CreateInstance(featureItemType, utilityFeature, throwException);
                return throwException ? (T)instance : instance as T;
            }
        }

        /// <summary>
        /// Returns or creates and returns the <see cref="IUtilityFeatureItem"/> object.
        /// </summary>
        /// <param name="utilityFeature">Original <see cref="UtilityFeature"/></param>
        /// <returns></returns>
        [CanBeNull]
        public virtual IUtilityFeatureItem GetFeatureItem([NotNull] UtilityFeature utilityFeature)
        {
            return GetFeatureItem(utilityFeature: utilityFeature, throwException: false);
        }

        /// <summary>
        /// Returns or creates and returns the <see cref="IUtilityFeatureItem"/> object.
        /// </summary>
        /// <param name="utilityFeature">Original <see cref="UtilityFeature"/></param>
        /// <param name="throwException">Throw exceptions on errors if true</param>
        /// <returns></returns>
        [CanBeNull]
        public virtual IUtilityFeatureItem GetFeatureItem([NotNull] UtilityFeature utilityFeature, bool throwException)
        {
            if (utilityFeature == null)
            {
                throw new ArgumentNullException(nameof(utilityFeature));
            }

            // Seek FeatureItem for Attribute FeatureClass
            try
            {
                if (Log.IsDebugEnabled)
                {
                    Log.Debug("Use AttributeFeatureClassName of UtilityFeature to get the implemented FeatureItem Class");
                }
                // Throws FeatureItemTypeNotFoundException even when throwException is false, so
                // the catch below can log the miss and fall through to the geometry class.
                Type featureItemType = GetFeatureItemTypeCached(utilityFeature.AttrFeature.FeatureClass.Name, throwException: true);
                if (featureItemType != null)
                {
                    if (Log.IsInfoEnabled)
                    {
                        Log.InfoFormat("Create instance for \"{0}\" FID: {1} with \"{2}\"", utilityFeature.AttrFeature.FeatureClass.Name, utilityFeature.AttrFeature.FID, featureItemType);
                    }

                    // A type found for the attribute class returns here, so the geometry class is
                    // only consulted when the attribute class has no mapping.
                    return (IUtilityFeatureItem)CreateInstance(featureItemType, utilityFeature, throwException);
                }
            }
            catch (FeatureItemTypeNotFoundException)
            {
                if (Log.IsErrorEnabled)
                {
                    Log.ErrorFormat("Failed to find a FeatureItem class for the UtilityFeature AttributeFeatureClass \"{0}\"", utilityFeature.AttrFeature.FeatureClass.Name);
                }
            }

            // Seek FeatureItem for Geometry FeatureClass
            if (Log.IsDebugEnabled)
            {
                Log.Debug("Use GeometryFeatureClassName of UtilityFeature to get the implemented FeatureItem Class");
            }

            // Called with throwException false so a miss here reaches the single,
            // caller-controlled exception below instead.
            Type featureItemType1 = GetFeatureItemTypeCached(utilityFeature.GeomFeature.FeatureClass.Name, throwException: false);
            if (featureItemType1 != null)
            {
                if (Log.IsInfoEnabled)
                {
                    // Assumes GeomFeature is set; a utility feature without a geometry feature
                    // would fail here rather than return null.
                    Log.InfoFormat("Create instance for \"{0}\" FID: {1} with \"{2}\"", utilityFeature.GeomFeature.FeatureClass.Name, utilityFeature.GeomFeature.FID, featureItemType1);
                }

                return (IUtilityFeatureItem)CreateInstance(featureItemType1, utilityFeature, throwException);
            }

            // Not found -> throw exception if requested
            if (throwException)
            {
                // The exception names the attribute feature class even though the geometry class
                // was tried as well.
                throw new FeatureItemTypeNotFoundException(utilityFeature.AttrFeature.FeatureClass.Name, registerAssemblies);
            }

            // Nothing Found -> return null (no FeatureItem for this UtilityFeature found)
            return null;
        }
    }
}
