using System;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Modules.Common.API;
using JetBrains.Annotations;
using log4net;

namespace Autodesk.Map.IM.Modules.Electric.Common.API
{
    /// <summary>
    /// Object that holds a selected segmentduct.
    /// </summary>
    [FeatureItem(FEATURE_CLASS_NAME)]
    public class SegmentDuct : FeatureItem
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(SegmentDuct));

        /// <summary>
        ///     Name of this class.
        /// </summary>
        public const string FEATURE_CLASS_NAME = "EL_SEGMENT_DUCT";

        /// <summary>
        /// FeatureItemFetcher to use to retrieve other features.
        /// </summary>
        private IFeatureItemFetcher featureItemFetcher;

        #region Attributes

        /// <summary>
        ///     Attribute name of DateCreation.
        /// </summary>
        public const string ATTRIBUTE_DATE_CREATION = "DATE_CREATION";

        /// <summary>
        ///     Attribute name of FidDuct.
        /// </summary>
        public const string ATTRIBUTE_FID_DUCT = "FID_DUCT";

        /// <summary>
        ///     Attribute name of OffsetHor.
        /// </summary>
        public const string ATTRIBUTE_OFFSET_HOR = "OFFSET_HOR";

        /// <summary>
        ///     Attribute name of OffsetVer.
        /// </summary>
        public const string ATTRIBUTE_OFFSET_VER = "OFFSET_VER";

        /// <summary>
        ///     Attribute name of PositionNumber.
        /// </summary>
        public const string ATTRIBUTE_POSITION_NUMBER = "POSITION_NUMBER";

        /// <summary>
        ///     Attribute name of FidSegment.
        /// </summary>
        public const string ATTRIBUTE_FID_SEGMENT = "FID_SEGMENT";

        #endregion

        #region Set/Gets

        #region Offset

        /// <summary>
        /// Sets the offset hor and ver.
        /// </summary>
        /// <param name="offsetX">The offset X.</param>
        /// <param name="offsetY">The offset Y.</param>
        public void SetOffset(double offsetX, double offsetY)
        {
            // Both offsets are written as values, never null; to clear an offset, set OffsetHor or
            // OffsetVer to null directly.
            OffsetHor = offsetX;
            OffsetVer = offsetY;
        }

        /// <summary>
        /// Gets the offset hor and ver.
        /// </summary>
        /// <param name="offsetX">The offset X.</param>
        /// <param name="offsetY">The offset Y.</param>
        public void GetOffset(out double offsetX, out double offsetY)
        {
            // A null offset in the database is reported as 0, so callers cannot tell a stored zero
            // from an unset value through this method; read OffsetHor directly when that matters.
            if (OffsetHor.HasValue) {
                offsetX = OffsetHor.Value;
            } else {
                offsetX = 0;
            }

            // Same rule as the horizontal offset: a null vertical offset reads as 0.
            if (OffsetVer.HasValue) {
                offsetY = OffsetVer.Value;
            } else {
                offsetY = 0;
            }
        }

        #endregion Offset

        #endregion

        /// <summary>
        /// Determines whether this instance is valid.
        /// </summary>
        /// <param name="errorMsg">The error message.</param>
        /// <returns>
        /// <c>true</c> if this instance is valid; <c>false</c> otherwise.
        /// </returns>
        public bool IsValid(out string errorMsg)
        {
            errorMsg = string.Empty;

            // Checks run in a fixed order and stop at the first failure, so errorMsg only ever
            // reports one missing attribute: duct first, then segment, then position number.
            if (!DuctFID.HasValue) {
                errorMsg = string.Format(Electric.Common.Properties.Resources.exception_InvalidFeature01Attr2CantBeNull,FeatureClass.Caption, FID, ATTRIBUTE_FID_DUCT );
                return false;
            }

            if (!SegmentFID.HasValue) {
                errorMsg = string.Format(Electric.Common.Properties.Resources.exception_InvalidFeature01Attr2CantBeNull, FeatureClass.Caption, FID, ATTRIBUTE_FID_SEGMENT);
                return false;
            }

            if (!PositionNumber.HasValue) {
                errorMsg = string.Format(Electric.Common.Properties.Resources.exception_PositionNumberIsNull01, FeatureClass.Caption, FID);
                return false;
            }

            // Offsets are not checked here; a null offset is accepted and read back as zero by
            // GetOffset.
            return true;
        }

        #region Constructor

        /// <summary>
        /// Gets the SegmentDuct from the given feature. When the feature is not valid null will be returned
        /// </summary>
        /// <param name="feature">The feature.</param>
        /// <returns></returns>
        public static new SegmentDuct Get(Feature feature)
        {
            SegmentDuct toReturn = null;

            // Only features of the EL_SEGMENT_DUCT class are wrapped; a null feature or one of
            // another class yields null instead of an exception.
            if (IsValidFeature(feature)) {
                toReturn = new SegmentDuct(feature);
            }

            return toReturn;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SegmentDuct"/> class.
        /// </summary>
        /// <param name="feature">The feature.</param>
        public SegmentDuct([NotNull] Feature feature) : base(feature)
        {
            // empty
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets the featureItemFetcher to use to retrieve other features / feature items.
        /// </summary>
        /// <value>
        /// The feature item fetcher.
        /// </value>
        [NotNull]
        public IFeatureItemFetcher FeatureItemFetcher
        {
            get
            {
                if (featureItemFetcher == null)
                {
                    // The fetcher is created on first use and then cached for the life of this
                    // item, so every later GetDuct or GetSegment call reuses the same instance for
                    // this connection.
                    featureItemFetcher = Modules.Common.API.FeatureItemFetcher.GetInstance(Connection, "ElectricFeatureFetcher", true);

                }

                return featureItemFetcher;
            }
        }

        #region Specific

        #region Attributes

        /// <summary>
        /// Gets or sets the duct FID.
        /// </summary>
        /// <value>
        /// The duct FID.
        /// </value>
        [AttributeValidationRule("EL_SEGMENT_DUCT","FID_DUCT")]
        public long? DuctFID
        {
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_FID_DUCT);
                // A database null maps to a null FID; any stored value is read as a long.
                return attribute.IsDBNull ? (long?)null : attribute.ValueLong;
            }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_FID_DUCT);
                // Assigning null writes a database null; the value is boxed so the attribute
                // receives either a long or null.
                attribute.Value = value.HasValue ? value.Value : (object)null;
            }
        }

        /// <summary>
        /// Gets or sets the offset hor.
        /// </summary>
        /// <value>
        /// The offset hor.
        /// </value>
        [AttributeValidationRule("EL_SEGMENT_DUCT", "OFFSET_HOR")]
        public double? OffsetHor
        {
            get
            {
                var offsetHor = Feature.Attributes.Get(ATTRIBUTE_OFFSET_HOR);
                // A database null maps to null here, unlike GetOffset, which turns it into 0.
                return offsetHor.IsDBNull ? (double?) null : offsetHor.ValueDouble;
            }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_OFFSET_HOR);
                attribute.Value = value.HasValue ? value.Value : (object) null;
            }
        }

        /// <summary>
        /// Gets or sets the offset ver.
        /// </summary>
        /// <value>
        /// The offset ver.
        /// </value>
        [AttributeValidationRule("EL_SEGMENT_DUCT", "OFFSET_VER")]
        public double? OffsetVer
        {
            get
            {
                var offsetVer = Feature.Attributes.Get(ATTRIBUTE_OFFSET_VER);
                return offsetVer.IsDBNull ? (double?) null : offsetVer.ValueDouble;

            }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_OFFSET_VER);
                attribute.Value = value.HasValue ? value.Value : (object) null;
            }
        }

        /// <summary>
        /// Gets or sets the position number.
        /// </summary>
        /// <value>
        /// The position number.
        /// </value>
        [AttributeValidationRule("EL_SEGMENT_DUCT", "POSITION_NUMBER")]
        public long? PositionNumber
        {
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_POSITION_NUMBER);
                return attribute.IsDBNull ? (long?)null : attribute.ValueLong;
            }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_POSITION_NUMBER);
                attribute.Value = value.HasValue ? value.Value : (object) null;
            }
        }

        /// <summary>
        /// Gets or sets the segment FID.
        /// </summary>
        /// <value>
        /// The segment FID.
        /// </value>
        [AttributeValidationRule("EL_SEGMENT_DUCT", "FID_SEGMENT")]
        public long? SegmentFID
        {
            get
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_FID_SEGMENT);
                return attribute.IsDBNull ? (long?)null : attribute.ValueLong; 
            }
            set
            {
                var attribute = Feature.Attributes.Get(ATTRIBUTE_FID_SEGMENT);
                attribute.Value = value.HasValue ? value.Value : (object) null;
            }
        }
        #endregion Attributes

        #endregion

        #endregion

        #region Methods

        /// <summary>
        /// Gets the Duct that corresponds to the FID stored in the attributes of this item
        /// </summary>
        /// <returns>
        /// The related duct, or null if no related duct exists.
        /// </returns>
        [CanBeNull]
        public IDuct GetDuct()
        {
            // Without a stored duct FID there is nothing to look up, so null is returned without
            // touching the fetcher.
            if (!DuctFID.HasValue) {
                return null;
            }

            // This may still return null when the stored FID does not match an existing duct.
            return FeatureItemFetcher.GetFeatureItem<IDuct>(DuctFID.Value);
        }

        /// <summary>
        /// Gets the segment that corresponds to the FID stored in the attributes of this item
        /// </summary>
        /// <returns>
        /// The related segment, or null if no related segment exists.
        /// </returns>
        [CanBeNull]
        public ISegment GetSegment()
        {
            // Without a stored segment FID null is returned without touching the fetcher.
            if (!SegmentFID.HasValue) {
                return null;
            }

            return FeatureItemFetcher.GetFeatureItem<ISegment>(SegmentFID.Value);
        }

        /// <summary>
        /// Gets all cross section ducts of this duct.
        /// </summary>
        /// <returns>Collection containing the cross section ducts.</returns>
        [NotNull]
        public FeatureItemCollection<CrossSectionDuct> GetCrossSectionDucts()
        {
            // Cross-section ducts point back to this item through their FID_SEGMENT_DUCT
            // attribute, so the lookup filters EL_CS_DUCT on this item's FID rather than on the
            // duct or segment FID.
            var crossSectionDucts = Get<CrossSectionDuct, FeatureItemCollection<CrossSectionDuct>>(Connection, "EL_CS_DUCT", "FID_SEGMENT_DUCT", FID);
            return crossSectionDucts;
        }

        /// <summary>
        /// Gets the number of cross section ducts for this duct
        /// </summary>
        /// <returns>The number of cross section ducts.</returns>
        public long GetCrossSectionDuctsCount()
        {
            var fc = Connection.FeatureClasses.Get("EL_CS_DUCT");

            // The filter text is built by formatting FID into a quoted-column equality, e.g. FID
            // 42 gives "FID_SEGMENT_DUCT" = 42; this counts the same rows GetCrossSectionDucts
            // loads, without fetching them.
            return fc.GetFeatureCount(string.Format("\"{0}\" = {1}", "FID_SEGMENT_DUCT", FID));
        }
        #endregion

        /// <summary>
        /// Validates if the featureclass has allowed name.
        /// </summary>
        /// <param name="featureClass">The FeatureClass.</param>
        /// <returns><c>True</c>when valid, False otherwise.</returns>
        protected override bool IsValidFeatureClass([CanBeNull] FeatureClass featureClass)
        {
            if (featureClass == null)
            {
                Log.Debug("argument is null");
                return false;
            }

            // The debug check avoids formatting the message when debug logging is off.
            if (Log.IsDebugEnabled)
            {
                Log.DebugFormat("Validate FeatureClass {0}", featureClass.Name);
            }


            // The class name comparison ignores case, so "el_segment_duct" also passes.
            return string.Equals(FEATURE_CLASS_NAME, featureClass.Name, StringComparison.InvariantCultureIgnoreCase);
        }


        /// <summary>
        /// Validate given feature.
        /// </summary>
        /// <param name="feature">the feature to check</param>
        /// <returns>true if valid, false otherwise.</returns>
        public static bool IsValidFeature([CanBeNull] Feature feature)
        {
            if (feature == null)
            {
                Log.Debug("argument is null");
                return false;
            }

            if (Log.IsDebugEnabled)
            {
                Log.DebugFormat("Validate feature {0} fc: {1}", feature.FID, feature.FeatureClass);
            }

            // As in IsValidFeatureClass, the match is case-insensitive on the feature class name.
            return string.Equals(FEATURE_CLASS_NAME, feature.FeatureClass.Name, StringComparison.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// Creates a <see cref="SegmentDuct"/> by first creating a feature on the featureclass in the given connection.
        /// </summary>
        /// <param name="connection">The connection.</param>
        /// <returns>the newly created item.</returns>
        [NotNull]
        public static SegmentDuct CreateNew([NotNull]TBConnection connection)
        {
            if (connection == null) 
            { 
                // The null check runs before any lookup so a missing connection fails with a clear
                // argument error.
                throw new ArgumentNullException("connection");
            }

            FeatureClass fc = connection.FeatureClasses.Get(FEATURE_CLASS_NAME);
            // The new feature has no attributes set, so IsValid returns false until duct FID,
            // segment FID and position number are assigned.
            Feature feature = fc.CreateFeature();
            return new SegmentDuct(feature);
        }

        /// <summary>
        /// Gets a <see cref="SegmentDuct"/> by searching for the given FID.
        /// </summary>
        /// <param name="connection">The connection.</param>
        /// <param name="fid">The fid.</param>
        /// <returns>new instance or null if no item with given fid could be found.</returns>
        [CanBeNull]
        public static SegmentDuct Get([NotNull]TBConnection connection, long fid)
        {
            if (connection == null)
            {
                throw new ArgumentNullException("connection");
            }
            FeatureClass fc = connection.FeatureClasses.Get(FEATURE_CLASS_NAME);
            // A fid with no matching feature yields null rather than an exception.
            Feature feature = fc.GetFeature(fid);

            if (feature == null) {
                return null;
            }

            return new SegmentDuct(feature);
        }

    /// <summary>
    /// Gets the specified <see cref="SegmentDuct"/>s by searching for the given FIDs. If a given FID
    /// cannot be found, no <see cref="SegmentDuct"/> instance will be created for the given FID.
    /// </summary>
    /// <param name="connection">The connection.</param>
    /// <param name="fids">The FIDs.</param>
    /// <returns>Collection containing the <see cref="SegmentDuct"/>s that were found.</returns>
    [NotNull]
    public static FeatureItemCollection<SegmentDuct> Get([NotNull] TBConnection connection, [NotNull] long[] fids)
    {
        // FIDs that match no feature are skipped, so the collection can hold fewer items than
        // fids; an empty array gives an empty collection.
        var collection = Get<SegmentDuct, FeatureItemCollection<SegmentDuct>>(connection, FEATURE_CLASS_NAME, fids);
        return collection;
    }
    }
}
