/*
 * Wraps one feature of the EL_DUCT_CONDUCTOR feature class, which links a conductor to a duct.
 * Nullable typed properties read and write that feature's attributes, turning a database null into
 * a C# null and back. Static methods build wrappers from a feature, an FID, a list of FIDs or a
 * new feature, and they match the feature class name without regard to case. The linked conductor
 * and duct are loaded through a fetcher that is created on first use and then kept, while
 * cross-section conductors are queried from EL_CS_CONDUCTOR by this item's FID. IsValid checks the
 * required attributes, and CompareTo orders items by position number.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Modules.Electric.Common.Properties;
using JetBrains.Annotations;
using Attribute = Autodesk.Map.IM.Data.Attribute;

namespace Autodesk.Map.IM.Modules.Electric.Common.API
{
    /// <summary>
    /// Implementing IComparable lets a list of these items be sorted by PositionNumber.
    /// </summary>
    [FeatureItem(FEATURE_CLASS_NAME)]
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    public class DuctConductor : FeatureItem, IComparable<DuctConductor>
    {
        #region Static Fields and Constants

        /// <summary>
        /// Used only by the two validation methods, for debug output when the argument is null and
        /// for tracing which feature or class is being checked.
        /// </summary>
        private static readonly log4net.ILog Log = log4net.LogManager.GetLogger(typeof(DuctConductor));

        public const string FEATURE_CLASS_NAME = "EL_DUCT_CONDUCTOR";

        #endregion

        #region Fields

        /// <summary>
        /// Stays null until the FeatureItemFetcher property is first read. After that, GetConductor
        /// and GetDuct share this one instance.
        /// </summary>
        private IFeatureItemFetcher featureItemFetcher;

        /// <summary>
        /// Attribute column names read by the properties below. IsValid also puts them into its
        /// error messages to name the missing attribute.
        /// </summary>
        public const string ATTRIBUTE_FID_CONDUCTOR = "FID_CONDUCTOR";
        public const string ATTRIBUTE_DATE_CREATION = "DATE_CREATION";
        public const string ATTRIBUTE_FID_DUCT = "FID_DUCT";
        public const string ATTRIBUTE_OFFSET_HOR = "OFFSET_HOR";
        public const string ATTRIBUTE_OFFSET_VER = "OFFSET_VER";
        public const string ATTRIBUTE_POSITION_NUMBER = "POSITION_NUMBER";

        #endregion

        #region Public Methods

        /// <summary>
        /// Both arguments are non-null doubles, so after this call both offset attributes hold
        /// values and are no longer DB null.
        /// </summary>
        public void SetOffset(double offsetX, double offsetY)
        {
            OffsetHor = offsetX;
            OffsetVer = offsetY;
        }

        /// <summary>
        /// An unset offset comes back as 0.0, so callers cannot tell an unset offset from an
        /// explicit zero. Example: OffsetHor = 1.5 and OffsetVer null gives offsetX = 1.5 and
        /// offsetY = 0.0.
        /// </summary>
        public void GetOffset(out double offsetX, out double offsetY)
        {
            if (OffsetHor != null)
            {
                offsetX = (double)OffsetHor;
            }
            else
            {
                offsetX = 0.0;
            }

            if (OffsetVer != null)
            {
                offsetY = (double)OffsetVer;
            }
            else
            {
                offsetY = 0.0;
            }
        }

        /// <summary>
        /// Checks DuctFID, then ConductorFID, then PositionNumber, and returns at the first one
        /// that is null, so errorMsg describes only that one. The offsets are optional. On success
        /// errorMsg is left as String.Empty.
        /// </summary>
        public bool IsValid(out string errorMsg)
        {
            errorMsg = String.Empty;

            if (DuctFID == null)
            {
                errorMsg = string.Format(Resources.exception_InvalidFeature01Attr2CantBeNull, FeatureClass.Caption, FID,
                    ATTRIBUTE_FID_DUCT);
                return false;
            }

            if (ConductorFID == null)
            {
                errorMsg = string.Format(Resources.exception_InvalidFeature01Attr2CantBeNull, FeatureClass.Caption, FID,
                    ATTRIBUTE_FID_CONDUCTOR);
                return false;
            }

            if (PositionNumber == null)
            {
                errorMsg = string.Format(Resources.exception_PositionNumberIsNull01, FeatureClass.Caption, FID);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Items with a null PositionNumber sort after all numbered ones, and two nulls count as
        /// equal. Example: positions 3, null and 1 sort to 1, 3, null.
        /// </summary>
        public int CompareTo(DuctConductor other)
        {
            if (this.PositionNumber == null)
            {
                if (other.PositionNumber == null)
                {
                    return 0;
                }
                return 1;
            }
            
            if (other.PositionNumber == null)
            {
                return -1;
            }

            return ((long)this.PositionNumber).CompareTo((long)other.PositionNumber);
        }

        #endregion

        #region Public Static Methods

        /// <summary>
        /// Returns null instead of throwing when the feature is null or belongs to a different
        /// feature class.
        /// </summary>
        public static DuctConductor Get(Feature feature)
        {
            return IsValidFeature(feature) ? new DuctConductor(feature) : null;
        }

        #endregion

        #region Constructors
 
        public DuctConductor([NotNull] Autodesk.Map.IM.Data.Feature feature)
            : base(feature)
        {
        }

        #endregion

        #region Public Properties

        [NotNull]
        public IFeatureItemFetcher FeatureItemFetcher
        {
            get
            {
                // The ?? assignment fetches the instance once, for this item's Connection, and
                // stores it in featureItemFetcher for later calls.
                return featureItemFetcher ?? (featureItemFetcher =IM.Modules.Common.API.FeatureItemFetcher.GetInstance(Connection, "ElectricFeatureFetcher", true));
            }
        }

        /// <summary>
        /// Each attribute property follows the same pattern. The getter returns null when the
        /// attribute is DB null, and setting null clears the attribute.
        /// </summary>
        [AttributeValidationRule("EL_DUCT_CONDUCTOR", "FID_CONDUCTOR")]
        public long? ConductorFID
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_CONDUCTOR);
                if (attribute.IsDBNull)
                {
                    return null;
                }

                return attribute.ValueLong;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_CONDUCTOR);
                if (value != null)
                {
                    attribute.Value = (long)value;
                }
                else
                {
                    attribute.Value = null;
                }
            }
        }

        [AttributeValidationRule("EL_DUCT_CONDUCTOR", "FID_DUCT")]
        public long? DuctFID
        {
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_DUCT);
                if (attribute.IsDBNull)
                {
                    return null;
                }

                return attribute.ValueLong;
            }
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_DUCT);
                if (value != null)
                {
                    attribute.Value = (long)value;
                }
                else
                {
                    attribute.Value = null;
                }
            }
        }

        /// <summary>
        /// Same pattern as above, but the value is read through ValueDouble and written as a
        /// double.
        /// </summary>
        [AttributeValidationRule("EL_DUCT_CONDUCTOR", "OFFSET_HOR")]
        public double? OffsetHor
        {
            get
            {
                Attribute attribute = this.Feature.Attributes.Get(ATTRIBUTE_OFFSET_HOR);
                if (attribute.IsDBNull)
                {
                    return null;
                }

                return attribute.ValueDouble;
            }
            set
            {
                Attribute attribute = this.Feature.Attributes.Get(ATTRIBUTE_OFFSET_HOR);
                if (value != null)
                {
                    attribute.Value = (double)value;
                }
                else
                {
                    attribute.Value = null;
                }
            }
        }

        [AttributeValidationRule("EL_DUCT_CONDUCTOR", "OFFSET_VER")]
        public double? OffsetVer
        {
            get
            {
                Attribute attribute = this.Feature.Attributes.Get(ATTRIBUTE_OFFSET_VER);
                if (attribute.IsDBNull)
                {
                    return null;
                }
                return attribute.ValueDouble;
            }
            set
            {
                Attribute attribute = this.Feature.Attributes.Get(ATTRIBUTE_OFFSET_VER);
                if (value != null)
                {
                    attribute.Value = (double)value;
                }
                else
                {
                    attribute.Value = null;
                }
            }
        }

        /// <summary>
        /// Both CompareTo and IsValid depend on this value, so a null here makes the item fail
        /// validation and sort last.
        /// </summary>
        [AttributeValidationRule("EL_DUCT_CONDUCTOR", "POSITION_NUMBER")]
        public long? PositionNumber
        {
            get
            {
                Attribute attribute = this.Feature.Attributes.Get(ATTRIBUTE_POSITION_NUMBER);
                if (attribute.IsDBNull)
                {
                    return null;
                }
                return attribute.ValueLong;
            }
            set
            {
                Attribute attribute = this.Feature.Attributes.Get(ATTRIBUTE_POSITION_NUMBER);
                if (value != null)
                {
                    attribute.Value = (long)value;
                }
                else
                {
                    attribute.Value = null;
                }
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// When ConductorFID is unset, this returns null without calling the fetcher. Otherwise the
        /// result is whatever the fetcher returns for that FID.
        /// </summary>
        [CanBeNull]
        public IConductor GetConductor()
        {
            if (this.ConductorFID ==  null)
            {
                return null;
            }

            return FeatureItemFetcher.GetFeatureItem<IConductor>((long)this.ConductorFID);
        }

        [CanBeNull]
        public IDuct GetDuct()
        {
            if (DuctFID == null)
            {
                return null;
            }

            return FeatureItemFetcher.GetFeatureItem<IDuct>((long)this.DuctFID);
        }
        
        /// <summary>
        /// Loads every EL_CS_CONDUCTOR item whose FID_DUCT_CONDUCTOR equals this item's FID.
        /// </summary>
        [NotNull]
        public FeatureItemCollection<CrossSectionConductor> GetCsConductors()
        {
            FeatureItemCollection<CrossSectionConductor> csDcuts = IM.Modules.Common.API.FeatureItem.Get<CrossSectionConductor, FeatureItemCollection<CrossSectionConductor>>(Connection, "EL_CS_CONDUCTOR", "FID_DUCT_CONDUCTOR", FID);
            return csDcuts;
        }

        /// <summary>
        /// Counts the same set that GetCsConductors loads, but without loading the items. For FID
        /// 42 the filter is "FID_DUCT_CONDUCTOR" = 42.
        /// </summary>
        public long GetCsConductorsCount()
        {
            FeatureClass featureClass = Connection.FeatureClasses.Get("EL_CS_CONDUCTOR");
            return featureClass.GetFeatureCount(string.Format("\"{0}\" = {1}",
                "FID_DUCT_CONDUCTOR", this.FID));
        }

        #endregion

        #region Protected Methods
        
        /// <summary>
        /// Accepts only the EL_DUCT_CONDUCTOR class, compared without regard to case. A null class
        /// returns false.
        /// </summary>
        protected override bool IsValidFeatureClass([CanBeNull] FeatureClass featureClass)
        {
            if (featureClass == null)
            {
                Log.Debug("argument is null");
                return false;
            }

            if (Log.IsDebugEnabled)
            {
                Log.DebugFormat("Validate FeatureClass {0}", featureClass.Name);
            }
            return
                string.Equals(FEATURE_CLASS_NAME, featureClass.Name, StringComparison.InvariantCultureIgnoreCase);
        }

        #endregion

        #region Public Static Methods

        /// <summary>
        /// Applies the same class-name test to a single feature. Get(Feature) uses it to decide
        /// whether to wrap the feature.
        /// </summary>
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
            return string.Equals(FEATURE_CLASS_NAME, feature.FeatureClass.Name,
                StringComparison.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// The new feature starts with no attributes set, so IsValid fails until the duct,
        /// conductor and position number are assigned.
        /// </summary>
        [NotNull]
        public static DuctConductor CreateNew([NotNull] TBConnection connection)
        {
            if (connection == null)
            {
                throw new ArgumentNullException("connection");
            }

            FeatureClass featureClass = connection.FeatureClasses.Get(FEATURE_CLASS_NAME);
            Feature feature = featureClass.CreateFeature();
            return new DuctConductor(feature);
        }

        /// <summary>
        /// Reads from the EL_DUCT_CONDUCTOR class directly, so no class check is needed. Returns
        /// null when GetFeature finds nothing for the fid.
        /// </summary>
        [CanBeNull]
        public static DuctConductor Get([NotNull] TBConnection connection, long fid)
        {
            if (connection == null)
            {
                throw new ArgumentNullException("connection");
            }

            FeatureClass featureClass = connection.FeatureClasses.Get(FEATURE_CLASS_NAME);
            Feature feature = featureClass.GetFeature(fid);
            return feature != null ? new DuctConductor(feature) : null;
        }

        /// <summary>
        /// Bulk lookup of the given fids in EL_DUCT_CONDUCTOR, handed to the shared FeatureItem.Get
        /// helper.
        /// </summary>
        [NotNull]
        public static FeatureItemCollection<DuctConductor> Get([NotNull] TBConnection connection, [NotNull] long[] fids)
        {
            return IM.Modules.Common.API.FeatureItem.Get<DuctConductor, FeatureItemCollection<DuctConductor>>(connection, FEATURE_CLASS_NAME, fids);
        }

        #endregion
    }
}
