/*
 * Wraps a WW_PROTECTION_AREA polygon feature as a typed object. Its properties each read and write
 * one column of the underlying Feature: a nullable creation date and three text fields. The
 * Markers relation collects WW_MARKER rows whose FID_FEATURE equals this feature's FID; it is
 * built on first read and then kept. Callers can test a Feature with IsValidFeature before
 * wrapping it, and IsValidFeatureClass supplies the same class-name check to the base class.
 */
using System;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Modules.Common.API;
using JetBrains.Annotations;
using log4net;
using Attribute = Autodesk.Map.IM.Data.Attribute;

namespace Autodesk.Map.IM.Modules.WasteWater.API
{
    [FeatureItem("WW_PROTECTION_AREA")]
    public class ProtectionArea : PolygonFeatureItem
    {
        // ReSharper disable once InconsistentNaming
        private static readonly ILog logger = LogManager.GetLogger(typeof (ProtectionArea));
        public const string FEATURE_CLASS_NAME = "WW_PROTECTION_AREA";
        public const string ATTRIBUTE_DATE_CREATION = "DATE_CREATION";
        public const string ATTRIBUTE_NAME_NUMBER = "NAME_NUMBER";
        public const string ATTRIBUTE_NARRATIVE = "NARRATIVE";
        /// <summary>
        /// Column read and written as plain text by UserFlag, with empty string standing in for no
        /// value.
        /// </summary>
        public const string ATTRIBUTE_USER_FLAG = "USER_FLAG";
        /// <summary>
        /// Starts null and is filled by the first read of Markers, which then keeps returning this
        /// instance.
        /// </summary>
        [ClearFeatureCacheField] private FeatureItemCollection<Marker> collectionMarkers;

        /// <summary>
        /// The body adds no checks; the feature is handed to the PolygonFeatureItem base unchanged.
        /// </summary>
        public ProtectionArea([NotNull] Feature feature)
            : base(feature)
        {
        }

        #region Attribute properties
        /// <summary>
        ///  Date Creation
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_DATE_CREATION)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_DATE_CREATION)]
        public DateTime? DateCreation
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_DATE_CREATION);
                return attribute.ValueNullableDateTime;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_DATE_CREATION);
                // A null date is written as a database null; any other value is stored as the
                // DateTime it holds.
                if (value != null)
                {
                    attribute.Value = value.Value;
                }
                else
                {
                    attribute.Value = null;
                }
            }
        }
        /// <summary>
        ///  Name Number
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_NAME_NUMBER)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_NAME_NUMBER)]
        [CanBeNull]
        public string NameNumber
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER);
                // A database null reads back as "", so callers get an empty string rather than
                // null.
                return attribute.IsDBNull ? string.Empty : attribute.ValueString;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER);
                // Null and "" are both stored as an empty string, never as a database null, so an
                // unset value and a cleared one read back the same.
                if (!string.IsNullOrEmpty(value))
                {
                    attribute.Value = value;
                }
                else
                {
                    attribute.Value = string.Empty;
                }
            }
        }
        /// <summary>
        ///  Narrative
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_NARRATIVE)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_NARRATIVE)]
        [CanBeNull]
        public string Narrative
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_NARRATIVE);
                // Same mapping as NameNumber: a database null is returned as "".
                return attribute.IsDBNull ? string.Empty : attribute.ValueString;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_NARRATIVE);
                // Null or "" is written as "", matching the other text properties.
                if (!string.IsNullOrEmpty(value))
                {
                    attribute.Value = value;
                }
                else
                {
                    attribute.Value = string.Empty;
                }
            }
        }
        /// <summary>
        ///  User Flag
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_USER_FLAG)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_USER_FLAG)]
        [CanBeNull]
        public string UserFlag
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_USER_FLAG);
                // A database null reads back as "".
                return attribute.IsDBNull ? string.Empty : attribute.ValueString;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_USER_FLAG);
                // Null or "" is stored as "", not as a database null.
                if (!string.IsNullOrEmpty(value))
                {
                    attribute.Value = value;
                }
                else
                {
                    attribute.Value = string.Empty;
                }
            }
        }
        #endregion
        
        #region Relations
        [ChildRelation("WW_MARKER", "FID_FEATURE", "FID", RelationType.OneToMany)]
        [NotNull]
        public FeatureItemCollection<Marker> Markers
        {
            get
            {
                // Built once; every later read returns the cached collection without another
                // query.
                if (collectionMarkers == null)
                {
                    // Outside memory mode the markers are queried by FID_FEATURE; in memory mode
                    // an empty collection on the same connection is made and nothing is read.
                    if (IsMemoryMode == false)
                    {
                        collectionMarkers = Get<Marker, FeatureItemCollection<Marker>>(Connection, "WW_MARKER", "FID_FEATURE", FID);
                    }
                    else
                    {
                        collectionMarkers = new FeatureItemCollection<Marker>(Connection);
                    }
                }
                return collectionMarkers;
            }
        }

        #endregion

        protected override bool IsValidFeatureClass(FeatureClass featureClass)
        {
            // Ordinal, case-sensitive comparison, so only the exact name WW_PROTECTION_AREA
            // matches.
            return string.Equals(FEATURE_CLASS_NAME, featureClass.Name);
        }

        /// <summary>
        ///   Validates if feature is valid for this feature item
        /// </summary>
        /// <param name="feature">Feature to check</param>
        /// <returns>
        ///   True if feature is valid for this feature item, otherwise false
        /// </returns>
        public static bool IsValidFeature(Feature feature)
        {
            // A null feature gives false with a debug log entry instead of throwing.
            if (feature == null)
            {
                logger.Debug("argument is null");
                return false;
            }

            logger.DebugFormat("Validate feature {0} fc: {1}", feature.FID,
                               feature.FeatureClass);

            // Same exact name test as IsValidFeatureClass, applied to the feature's class.
            return string.Equals(FEATURE_CLASS_NAME, feature.FeatureClass.Name);
        }
    }
}
