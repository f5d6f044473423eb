/*
 * Wraps a WW_FILM_FRAME row that holds a start frame, an end frame and a frame rate for the film
 * named by FID_FILM. Each property is a nullable number read from or written to the underlying
 * Feature on every access, with null written through as a database null. The Film property
 * resolves the owning film from FID_FILM. The validity checks accept only features of the
 * WW_FILM_FRAME class.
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
    [FeatureItem("WW_FILM_FRAME")]
    public class FilmFrame : FeatureItem
    {
        public const string FEATURE_CLASS_NAME = "WW_FILM_FRAME";
        public const string ATTRIBUTE_END_FRAME = "END_FRAME";
        public const string ATTRIBUTE_FID_FILM = "FID_FILM";
        public const string ATTRIBUTE_FPS = "FPS";
        public const string ATTRIBUTE_START_FRAME = "START_FRAME";

        /// <summary>
        /// Used only by IsValidFeature for debug messages.
        /// </summary>
        private static readonly ILog logger = LogManager.GetLogger(typeof(FilmFrame));

        public FilmFrame([NotNull] Feature feature) : base(feature)
        {
        }
        /// <summary>
        /// Nullable. Nothing here ties it to StartFrame, so a value below StartFrame is stored as
        /// given.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_END_FRAME)]
        [AttributeValidationRule("WW_FILM_FRAME", "END_FRAME")]
        public Int64? EndFrame {
            get
            {
                var a = Feature.Attributes.Get(ATTRIBUTE_END_FRAME);
                return a.ValueNullableLong;
            }
            set
            {
                var a = Feature.Attributes.Get(ATTRIBUTE_END_FRAME);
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
        /// Key of the owning film; both Film.FilmFrame and Film.FilmFrames query this column.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_FID_FILM)]
        [AttributeValidationRule("WW_FILM_FRAME", "FID_FILM")]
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
        /// Stored as a whole number; null clears it.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_FPS)]
        [AttributeValidationRule("WW_FILM_FRAME", "FPS")]
        public Int64? Fps {
            get
            {
                var a = Feature.Attributes.Get(ATTRIBUTE_FPS);
                return a.ValueNullableLong;
            }
            set
            {
                var a = Feature.Attributes.Get(ATTRIBUTE_FPS);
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
        /// Nullable and independent of EndFrame; null clears the attribute.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_START_FRAME)]
        [AttributeValidationRule("WW_FILM_FRAME", "START_FRAME")]
        public Int64? StartFrame {
            get
            {
                var a = Feature.Attributes.Get(ATTRIBUTE_START_FRAME);
                return a.ValueNullableLong;
            }
            set
            {
                var a = Feature.Attributes.Get(ATTRIBUTE_START_FRAME);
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
        #region Parent Relations
        /// <summary>
        /// Returns null without a lookup when FilmFID is null. Otherwise it fetches the WW_FILM row
        /// with that FID on every read.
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
        /// name is exactly WW_FILM_FRAME.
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
