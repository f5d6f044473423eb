using System;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Modules.Electric.Common.Properties;
using JetBrains.Annotations;
using log4net;
using Autodesk.Map.IM.Modules.Common;

namespace Autodesk.Map.IM.Modules.Electric.Common.API
{
    /// <summary>Functions to create and edit DuctDuct objects.</summary>
    [FeatureItem(FEATURE_CLASS_NAME)]
    public class DuctDuct : FeatureItem, IComparable<DuctDuct>
    {
        /// <summary>Name of the feature class.</summary>
        public const string FEATURE_CLASS_NAME = "EL_DUCT_DUCT";

        /// <summary>Logger for DuctDuct.</summary>
        private static readonly ILog Log = LogManager.GetLogger(typeof(DuctDuct));

        // featureItemFetcher
        private IFeatureItemFetcher featureItemFetcher;

        /// <summary>Name of the Date_Creation attribute.</summary>
        public const string ATTRIBUTE_DATE_CREATION = "DATE_CREATION";

        /// <summary>Name of the FID_DUCT attribute.</summary>
        public const string ATTRIBUTE_FID_DUCT = "FID_DUCT";

        /// <summary>Name of the OFFSET_HOR attribute.</summary>
        public const string ATTRIBUTE_OFFSET_HOR = "OFFSET_HOR";

        /// <summary>Name of the OFFSET_VER attribute.</summary>
        public const string ATTRIBUTE_OFFSET_VER = "OFFSET_VER";

        /// <summary>Name of the FID_OUTER_DUCT attribute.</summary>
        public const string ATTRIBUTE_FID_OUTER_DUCT = "FID_OUTER_DUCT";

        /// <summary>Name of the POSITION_NUMBER attribute.</summary>
        public const string ATTRIBUTE_POSITION_NUMBER = "POSITION_NUMBER";

        /// <summary>Sets Offset</summary>
        public void SetOffset(double offsetX, double offsetY)
        {
            // Both offsets are written to the feature attributes at once. There is no range check
            // here, and negative values are stored as given.
            OffsetHor = offsetX;
            OffsetVer = offsetY;
        }

        /// <summary>Gets Offset</summary>
        public void GetOffset(out double offsetX, out double offsetY)
        {
            // An offset that is not set reads as 0. A caller cannot tell a stored zero from a
            // missing value, so use OffsetHor or OffsetVer directly when that matters.
            if (OffsetHor != null)
            {
                offsetX = (double)OffsetHor;
            }
            else
            {
                offsetX = 0;
            }

            if (OffsetVer != null)
            {
                offsetY = (double)OffsetVer;
            }
            else
            {
                offsetY = 0;
            }
        }

        /// <summary>Gets DuctDuct Outer Duct</summary>
        [CanBeNull]
        public IDuct GetOuterDuct()
        {
            // The electric tools must be present even when OuterDuctFID is null. The service
            // itself is never used after this check.
            var electricService = ElectricHelper.GetInstance(this.Connection);
            if (electricService == null)
            {
                throw new ElectricToolsNotFoundException();
            }

            // A missing reference gives null and no fetch is made. A set FID that points at no
            // duct is left to FeatureItemFetcher.
            if (OuterDuctFID == null)
            {
                return null;
            }

            // The fetched item is typed as IDuct, so the outer duct is looked up like any other
            // duct, not as a DuctDuct.
            var result = FeatureItemFetcher.GetFeatureItem<IDuct>(OuterDuctFID.Value);
            return result;
        }

        /// <summary>Validates whether all mandatory attributes for this DuctDuct are set. This means that e.g. DuctFID, OuterDuctFID and PositionNumber are set.</summary>
        public bool IsValid(out string errorMsg)
        {
            // The checks run in a fixed order and report only the first failure. For example, with
            // both DuctFID and PositionNumber null, only the FID_DUCT message is returned.
            errorMsg = string.Empty;

            if (DuctFID == null)
            {
                errorMsg = String.Format(Resources.exception_InvalidFeature01Attr2CantBeNull,
                    FeatureClass.Caption, FID, DuctDuct.ATTRIBUTE_FID_DUCT);
                return false;
            }

            if (OuterDuctFID == null)
            {
                errorMsg = String.Format(Resources.exception_InvalidFeature01Attr2CantBeNull,
                    FeatureClass.Caption, FID, DuctDuct.ATTRIBUTE_FID_OUTER_DUCT);
                return false;
            }

            // Only null is rejected. Zero, negative or duplicate position numbers within the same
            // outer duct pass this check.
            if (PositionNumber == null)
            {
                errorMsg = String.Format(Resources.exception_PositionNumberIsNull01, FeatureClass.Caption, FID);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Compares the current instance (<see cref="PositionNumber"/>) with another instance (<see cref="PositionNumber"/>).
        /// </summary>
        /// <param name="other">An object to compare with this instance.</param>
        /// <returns>A 32-bit signed integer that indicates the relative order of the objects being compared. 
        /// The return value has the following meanings: 
        /// Less than zero: This instance precedes obj in the sort order. 
        /// Zero: This instance occurs in the same position in the sort order as obj. 
        /// Greater than zero: This instance follows obj in the sort order.</returns>
        public int CompareTo(DuctDuct other)
        {
            // CompareTo reads other.PositionNumber without a null check on other, so passing a
            // null DuctDuct throws NullReferenceException.
            if (this.PositionNumber == null)
            {
                if (other.PositionNumber == null)
                {
                    // they are equal
                    return 0;
                }

                // A null PositionNumber sorts after any set one, so in an ascending sort ducts
                // without a position go to the end, and two null ones compare as equal.
                return 1; // "other" might not have this property - other is greater
            }

            if (other.PositionNumber == null)
            {
                // This is the mirror of the case above. Without it, CompareTo would read
                // other.PositionNumber.Value, which throws when the position is null.
                return -1; // this is in any case less
            }

            return this.PositionNumber.Value.CompareTo(other.PositionNumber.Value);
        }

        /// <summary>Gets a DuctDuct instance for a given feature.</summary>
        /// <remarks>If the feature isn't a valid DuctDuct null is returned.</remarks>
        [CanBeNull]
        public static DuctDuct Get(Feature feature)
        {
            // This constructs the DuctDuct only after the class-name check passes, so a feature
            // from another class gives null instead of an object with wrong attributes.
            return IsValidFeature(feature) ? new DuctDuct(feature) : null;
        }

        /// <summary>Class constructor.</summary>
        /// <remarks>Use this constructor to open an existing DuctDuct feature.</remarks>
        public DuctDuct([NotNull] Autodesk.Map.IM.Data.Feature feature)
            : base(feature)
        {

        }

        /// <summary>Gets the FeatureItemFetcher</summary>
        [NotNull]
        public IFeatureItemFetcher FeatureItemFetcher
        {
            get
            {
                // The fetcher is created on first use and cached for this instance. The
                // "ElectricFeatureFetcher" key must match the name the electric module registers.
                featureItemFetcher ??= Autodesk.Map.IM.Modules.Common.API.FeatureItemFetcher.GetInstance(this.Connection, "ElectricFeatureFetcher", true);
                return featureItemFetcher;
            }
        }

        /// <summary>Gets/sets the value for the attribute FID_DUCT. </summary>
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_DUCT)]
        public long? DuctFID
        {
            get
            {
                var result = Feature.Attributes[ATTRIBUTE_FID_DUCT];
                // A database null maps to a null long?. ValueLong is read only when the attribute
                // has a value.
                return result.IsDBNull ? null : (long?)result.ValueLong;
            }
            set
            {
                var attr = Feature.Attributes[ATTRIBUTE_FID_DUCT];
                // A null value clears the attribute to a database null, which IsValid then reports
                // for FID_DUCT.
                if (value != null)
                {
                    attr.Value = value.Value;
                }
                else
                {
                    attr.Value = null;
                }
            }
        }

        /// <summary>Gets/sets the value for the attribute OFFSET_HOR. </summary>
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_OFFSET_HOR)]
        public double? OffsetHor
        {
            get
            {
                var result = Feature.Attributes[ATTRIBUTE_OFFSET_HOR];
                return result.IsDBNull ? null : (double?)result.ValueDouble;
            }
            set
            {
                var attr = Feature.Attributes[ATTRIBUTE_OFFSET_HOR];
                if (value != null)
                {
                    attr.Value = value.Value;
                }
                else
                {
                    attr.Value = null;
                }
            }
        }

        /// <summary>Gets/sets the value for the attribute OFFSET_VER. </summary>
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_OFFSET_VER)]
        public double? OffsetVer
        {
            get
            {
                var result = Feature.Attributes[ATTRIBUTE_OFFSET_VER];
                return result.IsDBNull ? null : (double?)result.ValueDouble;
            }
            set
            {
                var attr = Feature.Attributes[ATTRIBUTE_OFFSET_VER];
                if (value != null)
                {
                    attr.Value = value.Value;
                }
                else
                {
                    attr.Value = null;
                }
            }
        }

        /// <summary>Gets/sets the value for the attribute FID_OUTER_DUCT. </summary>
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_OUTER_DUCT)]
        public long? OuterDuctFID
        {
            get
            {
                var result = Feature.Attributes[ATTRIBUTE_FID_OUTER_DUCT];
                return result.IsDBNull ? null : (long?)result.ValueLong;
            }
            set
            {
                var attr = Feature.Attributes[ATTRIBUTE_FID_OUTER_DUCT];
                if (value != null)
                {
                    attr.Value = value.Value;
                }
                else
                {
                    attr.Value = null;
                }
            }
        }

        /// <summary>Gets/sets the value for the attribute POSITION_NUMBER. </summary>
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_POSITION_NUMBER)]
        public long? PositionNumber
        {
            get
            {
                var result = Feature.Attributes[ATTRIBUTE_POSITION_NUMBER];
                return result.IsDBNull ? null : (long?)result.ValueLong;
            }
            set
            {
                var attr = Feature.Attributes[ATTRIBUTE_POSITION_NUMBER];
                if (value != null)
                {
                    attr.Value = value.Value;
                }
                else
                {
                    attr.Value = null;
                }
            }
        }

        /// <summary>Gets related Duct. Will return null in case of a dangling reference.</summary>
        [CanBeNull]
        public IDuct GetDuct()
        {
            if (DuctFID == null)
            {
                return null;
            }

            var result = FeatureItemFetcher.GetFeatureItem<IDuct>(DuctFID.Value);
            return result;
        }

        /// <summary>
        /// Gets collection of related CrossSectionDuct.
        /// If you change the returned collection of FeatureItems than also the underlying features in the RDBMS will be changed.
        /// So if you remove an item from the collection than also the feature in the document will be deleted.
        /// </summary>
        [NotNull]
        public FeatureItemCollection<CrossSectionDuct> GetCrossSectionDucts()
        {
            // Children are found by their FID_DUCT_DUCT foreign key pointing at this FID. The
            // result is a live collection, so removing items deletes the features.
            var result = Get<CrossSectionDuct, FeatureItemCollection<CrossSectionDuct>>(
                Connection, "EL_CS_DUCT", "FID_DUCT_DUCT", FID);
            return result;
        }

        /// <summary>Gets count of related CrossSectionDuct.</summary>
        public long GetCrossSectionDuctsCount()
        {
            var fc = Connection.FeatureClasses.Get("EL_CS_DUCT");
            // The count runs as a filter on the database side, so no features are loaded. FID is a
            // long, so interpolating it into the filter cannot inject text.
            return fc.GetFeatureCount($"\"FID_DUCT_DUCT\" = {FID}");
        }

        ///<inheritdoc/>
        protected override bool IsValidFeatureClass([CanBeNull] FeatureClass featureClass)
        {
            if (featureClass == null)
            {
                Log.Debug("argument is null");
                return false;
            }

            // The check avoids formatting the debug message when debug logging is off.
            if (Log.IsDebugEnabled)
            {
                Log.DebugFormat("Validate FeatureClass {0}", featureClass.Name);
            }

            // The class name is matched ignoring case, so EL_DUCT_DUCT and el_duct_duct are both
            // accepted.
            return string.Equals(FEATURE_CLASS_NAME, featureClass.Name, StringComparison.InvariantCultureIgnoreCase);
        }

        /// <summary>Returns whether the given Feature is a valid DuctDuct (not null).</summary>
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

            // This returns false for a null feature instead of throwing. It assumes
            // feature.FeatureClass is not null.
            return string.Equals(FEATURE_CLASS_NAME, feature.FeatureClass.Name,
                StringComparison.InvariantCultureIgnoreCase);
        }

        /// <summary>Creates a new empty feature for the DuctDuct feature class.</summary>
        /// <remarks>Use DuctDuct.Get(Feature) to convert the feature in a DuctDuct instance.</remarks>
        /// <returns>The created DuctDuct object.</returns>
        [NotNull]
        public static DuctDuct CreateNew([NotNull] TBConnection connection)
        {
            if (connection == null)
            {
                throw new ArgumentNullException(nameof(connection));
            }

            var featureClass = connection.FeatureClasses.Get(DuctDuct.FEATURE_CLASS_NAME);
            // The new feature starts with every attribute empty. It does not pass IsValid until
            // DuctFID, OuterDuctFID and PositionNumber are set.
            var result = featureClass.CreateFeature();
            return new DuctDuct(result);
        }

        /// <summary>Gets DuctDuct for the given feature id.</summary>
        [CanBeNull]
        public static DuctDuct Get([NotNull] TBConnection connection, long fid)
        {
            if (connection == null)
            {
                throw new ArgumentNullException(nameof(connection));
            }

            var featureClass = connection.FeatureClasses.Get(DuctDuct.FEATURE_CLASS_NAME);
            // A FID with no matching feature gives null rather than an exception.
            var result = featureClass.GetFeature(fid);
            if (result == null)
            {
                return null;
            }

            return new DuctDuct(result);
        }

        /// <summary>
        /// Gets DuctDuct list for the given fid list.
        /// If you change the returned collection of FeatureItems than also the underlying features in the RDBMS will be changed.
        /// So if you remove an item from the collection than also the feature in the document will be deleted.
        /// </summary>
        [NotNull]
        public static FeatureItemCollection<DuctDuct> Get([NotNull] TBConnection connection, [NotNull] long[] fids)
        {
            // The features are returned in a live collection, so removing an item deletes its
            // feature. FIDs that match no feature are not shown to fail here.
            var result = Get<DuctDuct, FeatureItemCollection<DuctDuct>>(connection, DuctDuct.FEATURE_CLASS_NAME, fids);
            return result;
        }
    }
}
