/*
 * Wraps a WW_FILM_FEATURE row, which links a film to a feature through two nullable keys, FID_FILM
 * and FID_FEATURE, and also holds an inspection direction and a name or number. The attribute
 * properties read and write the underlying Feature directly, with no caching. The parent
 * properties resolve the film and the WW_SECTION row from those keys on each read, and return null
 * when the key is null. The static and override validity checks accept only the WW_FILM_FEATURE
 * class name, compared ordinally.
 */
using System;

using log4net;

using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DataValidation;

using JetBrains.Annotations;
// ReSharper disable CheckNamespace
namespace Autodesk.Map.IM.Modules.WasteWater.API
{
    [FeatureItem("WW_FILM_FEATURE")]
    public class FilmFeature : FeatureItem
    {
        public const string FEATURE_CLASS_NAME = "WW_FILM_FEATURE";
        public const string ATTRIBUTE_FID_FEATURE = "FID_FEATURE";
        public const string ATTRIBUTE_FID_FILM = "FID_FILM";
        public const string ATTRIBUTE_ID_INSPECTION_DIRECTION = "ID_INSPECTION_DIRECTION";
        public const string ATTRIBUTE_NAME_NUMBER = "NAME_NUMBER";

        /// <summary>
        /// Used only by IsValidFeature for debug messages.
        /// </summary>
        private static readonly ILog logger = LogManager.GetLogger(typeof(FilmFeature));

        public FilmFeature([NotNull] Feature feature) : base(feature)
        {
        }
        /// <summary>
        /// Key of the linked feature, which Section resolves in WW_SECTION. Writing null clears the
        /// attribute.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_FID_FEATURE)]
        [AttributeValidationRule("WW_FILM_FEATURE", "FID_FEATURE")]
        public Int64? FeatureFID {
            get
            {
                var a = Feature.Attributes.Get(ATTRIBUTE_FID_FEATURE);
                return a.ValueNullableLong;
            }
            set
            {
                var a = Feature.Attributes.Get(ATTRIBUTE_FID_FEATURE);
                if (value != null)
                {
                    a.Value = value.Value;
                }
                else
                {
                    a.Value = null;
                }
            }
        }
        /// <summary>
        /// Key of the owning film; Film.FilmFeatures filters on this column.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_FID_FILM)]
        [AttributeValidationRule("WW_FILM_FEATURE", "FID_FILM")]
        public Int64? FilmFID {
            get
            {
                var a = Feature.Attributes.Get(ATTRIBUTE_FID_FILM);
                return a.ValueNullableLong;
            }
            set
            {
                var a = Feature.Attributes.Get(ATTRIBUTE_FID_FILM);
                if (value != null)
                {
                    a.Value = value.Value;
                }
                else
                {
                    a.Value = null;
                }
            }
        }
        /// <summary>
        /// Nullable identifier written as given; null clears it.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_ID_INSPECTION_DIRECTION)]
        [AttributeValidationRule("WW_FILM_FEATURE", "ID_INSPECTION_DIRECTION")]
        public Int64? InspectionDirectionID {
            get
            {
                var a = Feature.Attributes.Get(ATTRIBUTE_ID_INSPECTION_DIRECTION);
                return a.ValueNullableLong;
            }
            set
            {
                var a = Feature.Attributes.Get(ATTRIBUTE_ID_INSPECTION_DIRECTION);
                if (value != null)
                {
                    a.Value = value.Value;
                }
                else
                {
                    a.Value = null;
                }
            }
        }
        /// <summary>
        /// Never returns null despite the annotation: a database null reads as an empty string, and
        /// a null or empty write stores an empty string.
        /// </summary>
        [CanBeNull]
        [FeatureAttribute(ATTRIBUTE_NAME_NUMBER)]
        [AttributeValidationRule("WW_FILM_FEATURE", "NAME_NUMBER")]
        public String NameNumber {
            get
            {
                var a = Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER);
                if( a.IsDBNull )
                    return string.Empty;
                return a.ValueString;
            }
            set
            {
                var a = Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER);
                if (!string.IsNullOrEmpty(value))
                {
                    a.Value = value;
                }
                else
                {
                    a.Value = String.Empty;
                }
            }
        }
        #region Parent Relations
        /// <summary>
        /// Resolves the key through SoftSplitUtilityLineFeatureItem.Get rather than the base Get
        /// used for Film, and always looks in WW_SECTION. A null FeatureFID returns null at once,
        /// without a query.
        /// </summary>
        [CanBeNull]
        [ParentRelation("WW_SECTION", "FID", "FID_FEATURE")]
        public Section Section {
        get
            {
                if (FeatureFID == null)
                {
                    return null;
                }
                return SoftSplitUtilityLineFeatureItem.Get<Section>(Connection, "WW_SECTION", FeatureFID.Value);
            }
        }
        /// <summary>
        /// Fetches the owning Film by FilmFID on every read, since nothing is cached here; a null
        /// key gives null.
        /// </summary>
        [CanBeNull]
        [ParentRelation("WW_FILM", "FID", "FID_FILM")]
        public Film Film {
        get
            {
                if (FilmFID == null)
                {
                    return null;
                }
                return Get<Film>(Connection, "WW_FILM", FilmFID.Value);
            }
        }
        #endregion
        #region Child Relations
        #endregion
        /// <summary>
        /// Ordinal, case-sensitive match on the class name.
        /// </summary>
        protected override bool IsValidFeatureClass(FeatureClass featureClass)
        {
            return FEATURE_CLASS_NAME.Equals(featureClass.Name, StringComparison.Ordinal);
        }

        /// <summary>
        /// A null argument is logged and returns false. Any other feature passes only if its class
        /// name is exactly WW_FILM_FEATURE.
        /// </summary>
        public static bool IsValidFeature(Feature feature)
        {
            if (feature == null)
            {
               logger.Debug("argument is null");
                return false;
            }
            logger.DebugFormat("Validate feature {0} fc: {1}", feature.FID,feature.FeatureClass );
            return FEATURE_CLASS_NAME.Equals(feature.FeatureClass.Name, StringComparison.Ordinal);
        }
    }
}
