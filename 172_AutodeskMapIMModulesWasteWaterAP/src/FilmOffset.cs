/*
 * Wraps a WW_FILM_OFFSET row that pairs an MPEG frame number with a TC frame number for the film
 * named by FID_FILM. Each property reads or writes one nullable number on the underlying Feature,
 * and Film resolves the owning film from FID_FILM. Film.SortedFilmOffsets loads these rows ordered
 * by MPEGFRAMENO.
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
    [FeatureItem("WW_FILM_OFFSET")]
    public class FilmOffset : FeatureItem
    {
        public const string FEATURE_CLASS_NAME = "WW_FILM_OFFSET";
        public const string ATTRIBUTE_FID_FILM = "FID_FILM";
        public const string ATTRIBUTE_MPEGFRAMENO = "MPEGFRAMENO";
        public const string ATTRIBUTE_TCFRAMENO = "TCFRAMENO";

        /// <summary>
        /// Used only by IsValidFeature for debug messages.
        /// </summary>
        private static readonly ILog logger = LogManager.GetLogger(typeof(FilmOffset));

        public FilmOffset([NotNull] Feature feature) : base(feature)
        {
        }
        /// <summary>
        /// Key of the owning film. Setting null clears it, and Film then returns null.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_FID_FILM)]
        [AttributeValidationRule("WW_FILM_OFFSET", "FID_FILM")]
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
        /// Sort key for Film.SortedFilmOffsets. Rows where it is null are still loaded, and the
        /// database decides where they fall in the order.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_MPEGFRAMENO)]
        [AttributeValidationRule("WW_FILM_OFFSET", "MPEGFRAMENO")]
        public Int64? MpegFrameNo {
            get
            {
                var a = Feature.Attributes.Get(ATTRIBUTE_MPEGFRAMENO);
                return a.ValueNullableLong;
            }
            set
            {
                var a = Feature.Attributes.Get(ATTRIBUTE_MPEGFRAMENO);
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
        /// Paired with MpegFrameNo in the same row; nothing here relates the two values.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_TCFRAMENO)]
        [AttributeValidationRule("WW_FILM_OFFSET", "TCFRAMENO")]
        public Int64? TcFrameNo {
            get
            {
                var a = Feature.Attributes.Get(ATTRIBUTE_TCFRAMENO);
                return a.ValueNullableLong;
            }
            set
            {
                var a = Feature.Attributes.Get(ATTRIBUTE_TCFRAMENO);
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
        /// Returns null when FilmFID is null. Otherwise it fetches the owning WW_FILM row on every
        /// read, without caching.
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
        /// name is exactly WW_FILM_OFFSET.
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
