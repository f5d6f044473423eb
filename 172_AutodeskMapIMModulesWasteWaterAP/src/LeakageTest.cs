using System;
using System.Reflection;
using Autodesk.Map.IM.Data;
using Attribute = Autodesk.Map.IM.Data.Attribute;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Exception;
using JetBrains.Annotations;
using log4net;
using Autodesk.Map.IM.Modules.Common.API;

namespace Autodesk.Map.IM.Modules.WasteWater.API
{
    /// <summary>
    /// Wraps one feature of class WW_LEAKAGE_TEST and maps each attribute to a typed property; the
    /// class name check below only accepts features whose class name equals FEATURE_CLASS_NAME
    /// exactly.
    /// </summary>
    [FeatureItem("WW_LEAKAGE_TEST")]
    public class LeakageTest : FeatureItem
    {
        #region Members

        /// <summary>
        /// One logger for all instances, named after the declaring type, so it can be tuned
        /// separately from other feature items.
        /// </summary>
        private static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        #endregion Members

        #region Public Fields 

        /// <summary>
        /// The name of the feature class 
        /// </summary> 
        public const string FEATURE_CLASS_NAME = "WW_LEAKAGE_TEST";

        /// <summary>
        /// The name of the attribute with the date when the test was done. 
        /// </summary> 
        public const string ATTRIBUTE_DATE_TEST = "DATE_TEST";

        /// <summary>
        /// The name of the attribute with the operator name. 
        /// </summary> 
        public const string ATTRIBUTE_DEVICEOPERATOR = "DEVICEOPERATOR";

        /// <summary>
        /// The name of the attribute with the inpection feature ID. 
        /// </summary> 
        public const string ATTRIBUTE_FID_INSPECTION = "FID_INSPECTION";

        /// <summary>
        /// The name of the attribute with the procedure ID. 
        /// </summary> 
        public const string ATTRIBUTE_ID_TEST_PROCEDURE = "ID_TEST_PROCEDURE";

        /// <summary>
        /// The name of the attribute with the test reason ID(damaged, renovated, etc.). 
        /// </summary> 
        public const string ATTRIBUTE_ID_TEST_REASON = "ID_TEST_REASON";

        /// <summary>
        /// The name of the attribute with the test regulation ID(evry 3 years, after construction, ect.). 
        /// </summary> 
        public const string ATTRIBUTE_ID_TEST_REGULATION = "ID_TEST_REGULATION";

        /// <summary>
        /// The name of the attribute with the test scope ID (test for manhole or only wohle objects, ect.). 
        /// </summary> 
        public const string ATTRIBUTE_ID_TEST_SCOPE = "ID_TEST_SCOPE";

        /// <summary>
        /// The name of the attribute with the contract ID. 
        /// </summary> 
        public const string ATTRIBUTE_IDCONTRACT = "IDCONTRACT";

        /// <summary>
        /// The name of the attribute is the test succesful. 
        /// </summary> 
        public const string ATTRIBUTE_IS_SUCCESFUL = "IS_SUCCESFUL";
        #endregion

        #region Constructor

        /// <summary>
        /// Creates a new instance of <see cref="LeakageTest"/>.
        /// </summary>
        /// <param name="feature"></param>
        public LeakageTest([NotNull] Feature feature) : base(feature)
        {
        }

        #endregion Constructor

        #region Public Properties
        /// <summary>
        /// <value>The id of the contract which pays.</value>
        /// </summary>
        [Obsolete("Use IDContract instead",true)]
        [CLSCompliant(false)]
        public long? IdContract { get {
                // Kept only as a forwarding alias; the Obsolete error flag makes any compiled use
                // of IdContract fail, so all reads and writes go through IDContract.
                return IDContract;
            } set {
                IDContract = value;
            } }


      

        /// <summary>
        /// Reference to the featureclass Inspection for the specific feature.
        /// </summary>
        [ParentRelation("WW_INSPECTION", "FID", "FID_INSPECTION")]
        [CanBeNull]
        public Inspection Inspection
        {
            get
            {
                // With no inspection FID stored the lookup is skipped and null is returned, so
                // callers must handle a test without an inspection.
                if (InspectionFID == null)
                    return null;
                // Fetches the parent inspection through the connection on every read; the result
                // is not cached on this item.
                return Get<Inspection>(Connection, "WW_INSPECTION", InspectionFID.Value);
            }
        }

        #region DATE_TEST

        /// <summary>
        /// <value>DATE_TEST</value>
        /// </summary>
        [FeatureAttribute("DATE_TEST")] [AttributeValidationRule("WW_LEAKAGE_TEST", "DATE_TEST")]
        public DateTime? DateTest
        {
            get
            {
                // The attribute must exist on the feature class; this getter has no fallback if it
                // does not.
                Attribute attributeDateTest = Feature.Attributes.Get(ATTRIBUTE_DATE_TEST);
                // A database null comes back as null rather than a default date.
                return attributeDateTest.ValueNullableDateTime;
            }
            set
            {
                Attribute attributeDateTest = Feature.Attributes.Get(ATTRIBUTE_DATE_TEST);
                // Null is written explicitly so the stored date is cleared instead of being left
                // unchanged.
                if (value != null)
                    attributeDateTest.Value = value.Value;
                else
                    attributeDateTest.Value = null;
            }
        }

        #endregion

        #region DEVICEOPERATOR

        /// <summary>
        /// <value>DEVICEOPERATOR</value>
        /// </summary>
        [FeatureAttribute("DEVICEOPERATOR")] [AttributeValidationRule("WW_LEAKAGE_TEST", "DEVICEOPERATOR")]
        [CanBeNull]
		public string DeviceOperator
        {
            get
            {
                Attribute attributeDeviceOperator = Feature.Attributes.Get(ATTRIBUTE_DEVICEOPERATOR);
                // A database null is returned as an empty string, so callers never get null here
                // despite the CanBeNull mark.
                return attributeDeviceOperator.IsDBNull ? String.Empty : attributeDeviceOperator.ValueString;
            }
            set
            {
                Attribute attributeDeviceOperator = Feature.Attributes.Get(ATTRIBUTE_DEVICEOPERATOR);
                // Null and empty input are both stored as an empty string, never as a database
                // null; reading back then gives an empty string either way.
                if (!string.IsNullOrEmpty(value))
                    attributeDeviceOperator.Value = value;
                else
                    attributeDeviceOperator.Value = String.Empty;
            }
        }

        #endregion

        #region FID_INSPECTION

        /// <summary>
        /// <value>FID_INSPECTION</value>
        /// </summary>
        [FeatureAttribute("FID_INSPECTION")] [AttributeValidationRule("WW_LEAKAGE_TEST", "FID_INSPECTION")]
        public long? InspectionFID
        {
            get
            {
                Attribute attributeInspectionFID = Feature.Attributes.Get(ATTRIBUTE_FID_INSPECTION);
                // The FID is nullable; a null here makes Inspection return null.
                return attributeInspectionFID.ValueNullableLong;
            }
            set
            {
                Attribute attributeInspectionFID = Feature.Attributes.Get(ATTRIBUTE_FID_INSPECTION);
                // Setting null clears the link to the inspection.
                if (value != null)
                    attributeInspectionFID.Value = value.Value;
                else
                    attributeInspectionFID.Value = null;
            }
        }

        #endregion

        #region ID_TEST_PROCEDURE

        /// <summary>
        /// <value>ID_TEST_PROCEDURE</value>
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_ID_TEST_PROCEDURE)]
        [AttributeValidationRule( FEATURE_CLASS_NAME, ATTRIBUTE_ID_TEST_PROCEDURE)]
        public long? TestProcedureID
        {
            get
            {
                Attribute attributeTestProcedureID = Feature.Attributes.Get(ATTRIBUTE_ID_TEST_PROCEDURE);
                // Only the lookup ID is stored; resolving it to a procedure happens elsewhere.
                return attributeTestProcedureID.ValueNullableLong;
            }
            set
            {
                Attribute attributeTestProcedureID = Feature.Attributes.Get(ATTRIBUTE_ID_TEST_PROCEDURE);
                // The same null rule holds for all the nullable ID setters: null clears the
                // attribute, any other value is stored as is, with no range check.
                if (value != null)
                    attributeTestProcedureID.Value = value.Value;
                else
                    attributeTestProcedureID.Value = null;
            }
        }

        #endregion

        #region ID_TEST_REASON

        /// <summary>
        /// <value>ID_TEST_REASON</value>
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_ID_TEST_REASON)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_TEST_REASON)]
        public long? TestReasonID
        {
            get
            {
                Attribute attributeTestReasonID = Feature.Attributes.Get(ATTRIBUTE_ID_TEST_REASON);
                return attributeTestReasonID.ValueNullableLong;
            }
            set
            {
                Attribute attributeTestReasonID = Feature.Attributes.Get(ATTRIBUTE_ID_TEST_REASON);
                if (value != null)
                    attributeTestReasonID.Value = value.Value;
                else
                    attributeTestReasonID.Value = null;
            }
        }

        #endregion

        #region ID_TEST_REGULATION

        /// <summary>
        /// <value>ID_TEST_REGULATION</value>
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_ID_TEST_REGULATION)]
        [AttributeValidationRule( FEATURE_CLASS_NAME, ATTRIBUTE_ID_TEST_REGULATION)]
        public long? TestRegulationID
        {
            get
            {
                Attribute attributeTestRegulationID = Feature.Attributes.Get(ATTRIBUTE_ID_TEST_REGULATION);
                return attributeTestRegulationID.ValueNullableLong;
            }
            set
            {
                Attribute attributeTestRegulationID = Feature.Attributes.Get(ATTRIBUTE_ID_TEST_REGULATION);
                if (value != null)
                    attributeTestRegulationID.Value = value.Value;
                else
                    attributeTestRegulationID.Value = null;
            }
        }

        #endregion

        #region ID_TEST_SCOPE

        /// <summary>
        /// <value>ID_TEST_SCOPE</value>
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_ID_TEST_SCOPE)]
        [AttributeValidationRule( FEATURE_CLASS_NAME,  ATTRIBUTE_ID_TEST_SCOPE)]
        public long? TestScopeID
        {
            get
            {
                Attribute attributeTestScopeID = Feature.Attributes.Get(ATTRIBUTE_ID_TEST_SCOPE);
                return attributeTestScopeID.ValueNullableLong;
            }
            set
            {
                Attribute attributeTestScopeID = Feature.Attributes.Get(ATTRIBUTE_ID_TEST_SCOPE);
                if (value != null)
                    attributeTestScopeID.Value = value.Value;
                else
                    attributeTestScopeID.Value = null;
            }
        }

        #endregion
        #region IDCONTRACT

        /// <summary>
        /// <value>IDCONTRACT</value> Id of the associated contractor.
        /// </summary>
        [FeatureAttribute("IDCONTRACT")]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_IDCONTRACT)]
        public long? IDContract
        {
            get
            {
                Attribute attributeIdContractorVisible = Feature.Attributes.Get(ATTRIBUTE_IDCONTRACT);
                // Shares the null rules of the other ID attributes; the obsolete IdContract
                // property reads and writes this same value.
                return attributeIdContractorVisible.ValueNullableLong;
            }
            set
            {
                Attribute attributeIdContractorVisible = Feature.Attributes.Get(ATTRIBUTE_IDCONTRACT);
                if (value != null)
                    attributeIdContractorVisible.Value = value.Value;
                else
                    attributeIdContractorVisible.Value = null;
            }
        }

        #endregion

        #region IS_SUCCESFUL

        /// <summary>
        /// <value>-IS_SUCCESFUL</value> Was the test succesful.
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_IS_SUCCESFUL)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_IS_SUCCESFUL)]
        public bool? IsSuccesful
        {
            get
            {
                Attribute attributeIsSuccessfull = Feature.Attributes.Get(ATTRIBUTE_IS_SUCCESFUL);
                // Three states: true, false, or null when no outcome has been recorded.
                return attributeIsSuccessfull.ValueNullableBool;
            }
            set
            {
                Attribute attributeIsSuccessfull = Feature.Attributes.Get(ATTRIBUTE_IS_SUCCESFUL);
                // Null is kept distinct from false, so an unset outcome is not read back as a
                // failed test.
                if (value != null)
                    attributeIsSuccessfull.Value = value.Value;
                else
                    attributeIsSuccessfull.Value = null;
            }
        }

        #endregion


        #endregion Public Properties

        /// <summary>
        /// Determines whether the given are valid for this featureclass?
        /// </summary>
        /// <param name="featureClass">FeatureClass that will be checked for validation</param>
        /// <returns>True if featureClass is valid</returns>
        protected override bool IsValidFeatureClass(FeatureClass featureClass)
        {
            // The comparison is ordinal and case-sensitive, so a class whose name differs only in
            // case is rejected.
            return string.Equals(FEATURE_CLASS_NAME, featureClass.Name, StringComparison.Ordinal);
        }

        /// <summary>
        /// Validates if the feature is valid for this feature item class
        /// </summary>
        /// <param name="feature">Feature that needs to be validated.</param>
        /// <returns>Valid or not</returns>
        public static bool IsValidFeature(Feature feature)
        {
            // A null feature is reported as invalid rather than raising an exception.
            if (feature == null)
            {
                logger.Debug("argument is null");
                return false;
            }

            // Logging happens before the check, so rejected features are logged too.
            logger.DebugFormat("Validate feature {0} fc: {1}", feature.FID, feature.FeatureClass);
            // Uses the same exact ordinal name rule as IsValidFeatureClass.
            return string.Equals(FEATURE_CLASS_NAME, feature.FeatureClass.Name, StringComparison.Ordinal);
        }
    }
}
