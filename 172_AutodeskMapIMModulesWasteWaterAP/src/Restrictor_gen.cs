/*
 * Wraps a utility network point of the WW_RESTRICTOR feature class as a typed object, with one
 * property per stored attribute and further properties for the linked records. Every attribute
 * property goes straight through Feature.Attributes using the name constants, so nothing is
 * buffered in this class: a read fetches the current attribute value and a write replaces it at
 * once. String properties turn a database null into an empty string when read, and store an empty
 * string when given null, while numeric, date and boolean properties pass null through as nullable
 * values. Child collections are loaded on first read and kept in private fields. Parent records
 * are looked up again on every read from the foreign-key FID held in the matching attribute.
 */
namespace Autodesk.Map.IM.Modules.WasteWater.API
{
    using System;
    using System.Data.Common;
    using System.Linq;
    using JetBrains.Annotations;
    using Autodesk.Map.IM.Genuine;
    using Autodesk.Map.IM.Collections;
    using Autodesk.Map.IM.Utilities;
    using Autodesk.Map.IM.Data;
    using RelationType = Autodesk.Map.IM.Modules.Common.API.RelationType;
    using Autodesk.Map.IM.Modules.Common.API;
    using PlaneGeometry;
    using Exception;
    using Autodesk.Map.IM.Data.DataValidation;
    using SpaceGeometry;
    using Autodesk.Map.IM.Graphic;
    using Attribute = Autodesk.Map.IM.Data.Attribute;


    /// <summary>
    /// Denotes features from the WW_RESTRICTOR feature class.
    /// </summary>
    [FeatureItem("WW_RESTRICTOR")]
    public partial class Restrictor : NodeFeature
    {
        /// <summary>
        /// The name of the feature class.
        /// </summary>
        public const string FEATURE_CLASS_NAME = "WW_RESTRICTOR";
        /// <summary>
        /// The name for the ADDRESSOFMANUFACTURER attribute.
        /// </summary>
        public const string ATTRIBUTE_ADDRESSOFMANUFACTURER = "ADDRESSOFMANUFACTURER";
        /// <summary>
        /// The name for the DATE_CREATION attribute.
        /// </summary>
        public const string ATTRIBUTE_DATE_CREATION = "DATE_CREATION";
        /// <summary>
        /// The name for the FID_ENV_PARAMETERS attribute.
        /// </summary>
        public const string ATTRIBUTE_FID_ENV_PARAMETERS = "FID_ENV_PARAMETERS";
        /// <summary>
        /// The name for the FID_LOCATION attribute.
        /// </summary>
        public const string ATTRIBUTE_FID_LOCATION = "FID_LOCATION";
        /// <summary>
        /// The name for the ID_DISPOSITION_STATE attribute.
        /// </summary>
        public const string ATTRIBUTE_ID_DISPOSITION_STATE = "ID_DISPOSITION_STATE";
        /// <summary>
        /// The name for the ID_HYDRAULIC_FUNCTION attribute.
        /// </summary>
        public const string ATTRIBUTE_ID_HYDRAULIC_FUNCTION = "ID_HYDRAULIC_FUNCTION";
        /// <summary>
        /// The name for the ID_RESTRICTOR_OUTLET attribute.
        /// </summary>
        public const string ATTRIBUTE_ID_RESTRICTOR_OUTLET = "ID_RESTRICTOR_OUTLET";
        /// <summary>
        /// The name for the IS_HANDOVER attribute.
        /// </summary>
        public const string ATTRIBUTE_IS_HANDOVER = "IS_HANDOVER";
        /// <summary>
        /// The name for the LISA_GUID attribute.
        /// </summary>
        public const string ATTRIBUTE_LISA_GUID = "LISA_GUID";
        /// <summary>
        /// The name for the MANUFACTURER_TYPE attribute.
        /// </summary>
        public const string ATTRIBUTE_MANUFACTURER_TYPE = "MANUFACTURER_TYPE";
        /// <summary>
        /// The name for the NAME_NUMBER attribute.
        /// </summary>
        public const string ATTRIBUTE_NAME_NUMBER = "NAME_NUMBER";
        /// <summary>
        /// The name for the NAME_NUMBER_1 attribute.
        /// </summary>
        public const string ATTRIBUTE_NAME_NUMBER_1 = "NAME_NUMBER_1";
        /// <summary>
        /// The name for the NARRATIVE attribute.
        /// </summary>
        public const string ATTRIBUTE_NARRATIVE = "NARRATIVE";
        /// <summary>
        /// The name for the NOMINAL_OUTPUT attribute.
        /// </summary>
        public const string ATTRIBUTE_NOMINAL_OUTPUT = "NOMINAL_OUTPUT";
        /// <summary>
        /// The name for the SEQUENCEID attribute.
        /// </summary>
        public const string ATTRIBUTE_SEQUENCEID = "SEQUENCEID";
        /// <summary>
        /// The name for the UFIS_CONSTRUCTIONNUMBER attribute.
        /// </summary>
        public const string ATTRIBUTE_UFIS_CONSTRUCTIONNUMBER = "UFIS_CONSTRUCTIONNUMBER";

        /// <summary>
        /// Holds the HydFreeOutfalls collection once it has been read for the first time. While
        /// this field is non-null, the getter returns this same instance and runs no new query.
        /// Like the other four collection fields it carries ClearFeatureCacheField, and nothing in
        /// this class sets it back to null.
        /// </summary>
        [Autodesk.Map.IM.Modules.Common.API.ClearFeatureCacheField]
        private FeatureItemCollection<HydFreeOutfall> collectionHydFreeOutfalls;

        /// <summary>
        /// Cache for HydStorageSites. It is filled on first access by the same memory-mode or query
        /// choice and then reused by every later read.
        /// </summary>
        [Autodesk.Map.IM.Modules.Common.API.ClearFeatureCacheField]
        private FeatureItemCollection<HydStorageSite> collectionHydStorageSites;

        /// <summary>
        /// Cache for ImportedFeatures. After the first read, later reads return this instance and
        /// never reload from the database.
        /// </summary>
        [Autodesk.Map.IM.Modules.Common.API.ClearFeatureCacheField]
        private FeatureItemCollection<ImportedFeature> collectionImportedFeatures;

        /// <summary>
        /// Cache for SiteObservations. Its element type is WWSiteObservation, which is why its name
        /// differs from the type name used by the other fields.
        /// </summary>
        [Autodesk.Map.IM.Modules.Common.API.ClearFeatureCacheField]
        private FeatureItemCollection<WWSiteObservation> collectionSiteObservations;

        /// <summary>
        /// Cache for StorSiteComputations. It keeps the instance from the first read until
        /// something outside this class clears the field.
        /// </summary>
        [Autodesk.Map.IM.Modules.Common.API.ClearFeatureCacheField]
        private FeatureItemCollection<StorSiteComputation> collectionStorSiteComputations;

        /// <summary>
        /// Creates a new instance of the <see cref="Restrictor" /> class.
        /// </summary>
        /// <param name="utilityPoint">The utility network point.</param>
        public Restrictor([NotNull] UtilityPoint utilityPoint)
            : base(utilityPoint)
        {
        }

        /// <summary>
        /// Gets or sets the Sequenceid.
        /// </summary>
        /// <value>The Sequenceid.</value>
        [Obsolete("Use SequenceID instead", true)]
        [CLSCompliant(false)]
        public long? Sequenceid
        {
            // Forwards to SequenceID, so the old name and the current name read the same
            // SEQUENCEID attribute. Because Obsolete is given true as its error flag, any code
            // that still names Sequenceid fails to compile. The property is kept only so that such
            // code gets a clear message.
            get
            {
                return SequenceID;
            }

            set
            {
                // Assigning here is the same as assigning SequenceID. That includes clearing the
                // attribute when value is null.
                SequenceID = value;
            }
        }

        /// <summary>
        /// Gets or sets the AddressOfManufacturer.
        /// </summary>
        /// <value>The AddressOfManufacturer.</value>
        [CanBeNull]
        [FeatureAttribute(ATTRIBUTE_ADDRESSOFMANUFACTURER)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ADDRESSOFMANUFACTURER)]
        public string AddressOfManufacturer
        {
            // Any database null is returned as an empty string, so this property never gives
            // callers null. It also means a missing value and a stored empty string look the same
            // here.
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ADDRESSOFMANUFACTURER);
                // IsDBNull is checked before ValueString is read, so the DBNull case never reaches
                // the string conversion.
                if (attribute.IsDBNull)
                {
                    return string.Empty;
                }

                return attribute.ValueString;
            }

            // Null and empty input are treated the same. For example, setting null and then
            // reading gives back "", not null.
            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ADDRESSOFMANUFACTURER);
                // Only non-empty text is written as given. Whitespace such as " " counts as
                // non-empty, so it is stored unchanged and not trimmed.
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
        /// Gets or sets the DateCreation.
        /// </summary>
        /// <value>The DateCreation.</value>
        [FeatureAttribute(ATTRIBUTE_DATE_CREATION)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_DATE_CREATION)]
        public DateTime? DateCreation
        {
            // Unlike the string properties, a database null comes back as null through
            // ValueNullableDateTime, not as a default date. Callers must check HasValue before
            // they use the date.
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_DATE_CREATION);
                return attribute.ValueNullableDateTime;
            }

            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_DATE_CREATION);
                // The nullable is unwrapped only when it has a value. A null DateTime? clears the
                // attribute by assigning null, not a placeholder date such as DateTime.MinValue.
                if (value.HasValue)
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
        /// Gets or sets the EnvParametersFID.
        /// </summary>
        /// <value>The EnvParametersFID.</value>
        [FeatureAttribute(ATTRIBUTE_FID_ENV_PARAMETERS)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_ENV_PARAMETERS)]
        public long? EnvParametersFID
        {
            // This is the foreign key read by the EnvParameters property. When it is null,
            // EnvParameters returns null without any lookup.
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_ENV_PARAMETERS);
                return attribute.ValueNullableLong;
            }

            set
            {
                // Changing this FID changes what EnvParameters returns on its next read, because
                // that property keeps no copy of the record.
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_ENV_PARAMETERS);
                if (value.HasValue)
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
        /// Gets or sets the LocationFID.
        /// </summary>
        /// <value>The LocationFID.</value>
        [FeatureAttribute(ATTRIBUTE_FID_LOCATION)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_LOCATION)]
        public long? LocationFID
        {
            // Foreign key behind the Location property. A null here makes Location return null.
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_LOCATION);
                return attribute.ValueNullableLong;
            }

            set
            {
                // Setting null removes the link to the location record. Setting another FID makes
                // Location return that record on its next read.
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_FID_LOCATION);
                if (value.HasValue)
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
        /// Gets or sets the DispositionStateID.
        /// </summary>
        /// <value>The DispositionStateID.</value>
        [FeatureAttribute(ATTRIBUTE_ID_DISPOSITION_STATE)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_DISPOSITION_STATE)]
        public long? DispositionStateID
        {
            // Returned as a raw long id with no lookup of what the id stands for. A database null
            // comes back as null, not as 0.
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ID_DISPOSITION_STATE);
                return attribute.ValueNullableLong;
            }

            set
            {
                // The value is stored as given. Nothing in this accessor checks it against a list
                // of allowed ids.
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ID_DISPOSITION_STATE);
                if (value.HasValue)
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
        /// Gets or sets the HydraulicFunctionID.
        /// </summary>
        /// <value>The HydraulicFunctionID.</value>
        [FeatureAttribute(ATTRIBUTE_ID_HYDRAULIC_FUNCTION)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_HYDRAULIC_FUNCTION)]
        public long? HydraulicFunctionID
        {
            // Read the same way as the other id attributes: a plain long, or null when the column
            // holds no value.
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ID_HYDRAULIC_FUNCTION);
                return attribute.ValueNullableLong;
            }

            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ID_HYDRAULIC_FUNCTION);
                if (value.HasValue)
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
        /// Gets or sets the RestrictorOutletID.
        /// </summary>
        /// <value>The RestrictorOutletID.</value>
        [FeatureAttribute(ATTRIBUTE_ID_RESTRICTOR_OUTLET)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_RESTRICTOR_OUTLET)]
        public long? RestrictorOutletID
        {
            // Gives the stored outlet id, or null when the attribute is empty.
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ID_RESTRICTOR_OUTLET);
                return attribute.ValueNullableLong;
            }

            set
            {
                // Any long is accepted. Null clears the attribute instead of writing 0.
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_ID_RESTRICTOR_OUTLET);
                if (value.HasValue)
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
        /// Gets or sets the IsHandover.
        /// </summary>
        /// <value>The IsHandover.</value>
        [FeatureAttribute(ATTRIBUTE_IS_HANDOVER)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_IS_HANDOVER)]
        public bool? IsHandover
        {
            // Has three states: true, false, or null when the column holds a database null. Code
            // that treats null as false has to do so itself.
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_IS_HANDOVER);
                return attribute.ValueNullableBool;
            }

            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_IS_HANDOVER);
                // Only HasValue decides between storing the bool and clearing the attribute, so
                // false is written as false and not as null.
                if (value.HasValue)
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
        /// Gets or sets the LisaGuid.
        /// </summary>
        /// <value>The LisaGuid.</value>
        [CanBeNull]
        [FeatureAttribute(ATTRIBUTE_LISA_GUID)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_LISA_GUID)]
        public string LisaGuid
        {
            // Read as plain text with no parsing, so whatever string is stored is returned. This
            // accessor does not check that it is in Guid format.
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_LISA_GUID);
                if (attribute.IsDBNull)
                {
                    return string.Empty;
                }

                return attribute.ValueString;
            }

            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_LISA_GUID);
                // An empty or null value is stored as an empty string, the same as for the other
                // text attributes.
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
        /// Gets or sets the ManufacturerType.
        /// </summary>
        /// <value>The ManufacturerType.</value>
        [CanBeNull]
        [FeatureAttribute(ATTRIBUTE_MANUFACTURER_TYPE)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_MANUFACTURER_TYPE)]
        public string ManufacturerType
        {
            // Gives an empty string for a database null, like the other text properties.
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_MANUFACTURER_TYPE);
                if (attribute.IsDBNull)
                {
                    return string.Empty;
                }

                return attribute.ValueString;
            }

            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_MANUFACTURER_TYPE);
                // Null and "" both end up as an empty string in the attribute. Any other text is
                // stored unchanged.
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
        /// Gets or sets the NameNumber.
        /// </summary>
        /// <value>The NameNumber.</value>
        [CanBeNull]
        [FeatureAttribute(ATTRIBUTE_NAME_NUMBER)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_NAME_NUMBER)]
        public string NameNumber
        {
            // Callers get "" rather than null when no number text is stored.
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER);
                if (attribute.IsDBNull)
                {
                    return string.Empty;
                }

                return attribute.ValueString;
            }

            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER);
                // A value such as "A-12" is stored as given. A null value is turned into "" before
                // it is stored.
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
        /// Gets or sets the NameNumber1.
        /// </summary>
        /// <value>The NameNumber1.</value>
        [CanBeNull]
        [FeatureAttribute(ATTRIBUTE_NAME_NUMBER_1)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_NAME_NUMBER_1)]
        public string NameNumber1
        {
            // Reads NAME_NUMBER_1, which is separate from NAME_NUMBER. Writing one of them leaves
            // the other unchanged.
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER_1);
                if (attribute.IsDBNull)
                {
                    return string.Empty;
                }

                return attribute.ValueString;
            }

            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER_1);
                // Uses the same null-to-empty rule as NameNumber.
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
        /// Gets or sets the Narrative.
        /// </summary>
        /// <value>The Narrative.</value>
        [CanBeNull]
        [FeatureAttribute(ATTRIBUTE_NARRATIVE)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_NARRATIVE)]
        public string Narrative
        {
            // Free text is returned unchanged. A database null becomes "".
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_NARRATIVE);
                if (attribute.IsDBNull)
                {
                    return string.Empty;
                }

                return attribute.ValueString;
            }

            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_NARRATIVE);
                // No length limit is checked here. The text is assigned as it is, or as "" when it
                // is null or empty.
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
        /// Gets or sets the NominalOutput.
        /// </summary>
        /// <value>The NominalOutput.</value>
        [FeatureAttribute(ATTRIBUTE_NOMINAL_OUTPUT)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_NOMINAL_OUTPUT)]
        public double? NominalOutput
        {
            // Returned as double? so that a missing output can be told apart from an output of
            // 0.0.
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_NOMINAL_OUTPUT);
                return attribute.ValueNullableDouble;
            }

            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_NOMINAL_OUTPUT);
                // A value of 0.0 is stored as 0.0. Only a null nullable clears the attribute.
                if (value.HasValue)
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
        /// Gets or sets the SequenceID.
        /// </summary>
        /// <value>The SequenceID.</value>
        [FeatureAttribute(ATTRIBUTE_SEQUENCEID)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_SEQUENCEID)]
        public long? SequenceID
        {
            // This is the accessor that the obsolete Sequenceid property forwards to. Both names
            // read and write the same attribute.
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_SEQUENCEID);
                return attribute.ValueNullableLong;
            }

            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_SEQUENCEID);
                if (value.HasValue)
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
        /// Gets or sets the UfisConstructionNumber.
        /// </summary>
        /// <value>The UfisConstructionNumber.</value>
        [FeatureAttribute(ATTRIBUTE_UFIS_CONSTRUCTIONNUMBER)]
        [AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_UFIS_CONSTRUCTIONNUMBER)]
        public long? UfisConstructionNumber
        {
            // Stored as a number, so any leading zeros in the construction number are not kept.
            // For example, 007 is read back as 7.
            get
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_UFIS_CONSTRUCTIONNUMBER);
                return attribute.ValueNullableLong;
            }

            set
            {
                Attribute attribute = Feature.Attributes.Get(ATTRIBUTE_UFIS_CONSTRUCTIONNUMBER);
                if (value.HasValue)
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
        /// Gets a FeatureItemCollection of <see cref="HydFreeOutfall" /> objects that have a relation with the current instance.
        /// </summary>
        [NotNull]
        [ChildRelation("WW_HYD_FREE_OUTFALL", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<HydFreeOutfall> HydFreeOutfalls
        {
            // Loads on first read only. That first read decides between an empty in-memory
            // collection and a database query. Later reads return the cached result even if
            // IsMemoryMode changes in the meantime.
            get
            {
                if (collectionHydFreeOutfalls == null)
                {
                    // In memory mode no query is run. The new collection starts empty and is only
                    // given Connection.
                    if (IsMemoryMode)
                    {
                        collectionHydFreeOutfalls = new FeatureItemCollection<HydFreeOutfall>(Connection);
                    }
                    else
                    {
                        // Loads the WW_HYD_FREE_OUTFALL rows whose FID_FEATURE column equals this
                        // feature's FID. For example, with FID 42 the collection holds the
                        // outfalls whose FID_FEATURE is 42.
                        collectionHydFreeOutfalls = FeatureItem.Get<HydFreeOutfall, FeatureItemCollection<HydFreeOutfall>>(Connection, "WW_HYD_FREE_OUTFALL", "FID_FEATURE", FID);
                    }
                }

                // Both branches assign the field before this line is reached, so the value cached
                // by the first read is returned.
                return collectionHydFreeOutfalls;
            }
        }

        /// <summary>
        /// Gets a FeatureItemCollection of <see cref="HydStorageSite" /> objects that have a relation with the current instance.
        /// </summary>
        [NotNull]
        [ChildRelation("WW_HYD_STORAGE_SITE", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<HydStorageSite> HydStorageSites
        {
            // Follows the same lazy pattern as HydFreeOutfalls, over the WW_HYD_STORAGE_SITE
            // table.
            get
            {
                if (collectionHydStorageSites == null)
                {
                    if (IsMemoryMode)
                    {
                        collectionHydStorageSites = new FeatureItemCollection<HydStorageSite>(Connection);
                    }
                    else
                    {
                        // Selects storage sites by FID_FEATURE = FID. The result is then cached,
                        // so storage sites added to the database later are not seen through this
                        // instance.
                        collectionHydStorageSites = FeatureItem.Get<HydStorageSite, FeatureItemCollection<HydStorageSite>>(Connection, "WW_HYD_STORAGE_SITE", "FID_FEATURE", FID);
                    }
                }

                return collectionHydStorageSites;
            }
        }

        /// <summary>
        /// Gets a FeatureItemCollection of <see cref="ImportedFeature" /> objects that have a relation with the current instance.
        /// </summary>
        [NotNull]
        [ChildRelation("WW_IMPORTED_FEATURE", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<ImportedFeature> ImportedFeatures
        {
            // Imported features are loaded once per instance, or start empty in memory mode.
            get
            {
                if (collectionImportedFeatures == null)
                {
                    if (IsMemoryMode)
                    {
                        collectionImportedFeatures = new FeatureItemCollection<ImportedFeature>(Connection);
                    }
                    else
                    {
                        // Queries WW_IMPORTED_FEATURE by FID_FEATURE, with this feature's FID as
                        // the key value.
                        collectionImportedFeatures = FeatureItem.Get<ImportedFeature, FeatureItemCollection<ImportedFeature>>(Connection, "WW_IMPORTED_FEATURE", "FID_FEATURE", FID);
                    }
                }

                return collectionImportedFeatures;
            }
        }

        /// <summary>
        /// Gets the <see cref="EnvParameters" /> object that has a relation with the current instance.
        /// </summary>
        [CanBeNull]
        [ParentRelation("WW_ENV_PARAMETERS", "FID", "FID_ENV_PARAMETERS")]
        public EnvParameters EnvParameters
        {
            // Not cached: nothing in this class keeps the result. Each read that finds a FID
            // repeats the lookup through FeatureItem.Get.
            get
            {
                // Without a stored FID_ENV_PARAMETERS there is nothing to look up, so the property
                // returns null instead of querying.
                if (!EnvParametersFID.HasValue)
                {
                    return null;
                }

                // Looks up WW_ENV_PARAMETERS by the stored FID. For example, EnvParametersFID = 7
                // fetches the record with FID 7.
                return FeatureItem.Get<EnvParameters>(Connection, "WW_ENV_PARAMETERS", EnvParametersFID.Value);
            }
        }

        /// <summary>
        /// Gets the <see cref="Location" /> object that has a relation with the current instance.
        /// </summary>
        [CanBeNull]
        [ParentRelation("WW_LOCATION", "FID", "FID_LOCATION")]
        public Location Location
        {
            // Works the same way as EnvParameters: it gives null when no FID_LOCATION is stored
            // and otherwise looks the record up again on each read.
            get
            {
                if (!LocationFID.HasValue)
                {
                    return null;
                }

                // Uses LocationFID.Value, which is safe to read here only because the HasValue
                // check above has already returned for null.
                return FeatureItem.Get<Location>(Connection, "WW_LOCATION", LocationFID.Value);
            }
        }

        /// <summary>
        /// Gets a FeatureItemCollection of <see cref="WWSiteObservation" /> objects that have a relation with the current instance.
        /// </summary>
        [NotNull]
        [ChildRelation("WW_SITE_OBSERVE", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<WWSiteObservation> SiteObservations
        {
            // Loads site observations lazily into a WWSiteObservation collection and reuses it on
            // later reads.
            get
            {
                if (collectionSiteObservations == null)
                {
                    if (IsMemoryMode)
                    {
                        collectionSiteObservations = new FeatureItemCollection<WWSiteObservation>(Connection);
                    }
                    else
                    {
                        // The table name is WW_SITE_OBSERVE, which is shorter than the property
                        // name. Rows are matched on FID_FEATURE = FID like the other child
                        // collections.
                        collectionSiteObservations = FeatureItem.Get<WWSiteObservation, FeatureItemCollection<WWSiteObservation>>(Connection, "WW_SITE_OBSERVE", "FID_FEATURE", FID);
                    }
                }

                return collectionSiteObservations;
            }
        }

        /// <summary>
        /// Gets a FeatureItemCollection of <see cref="StorSiteComputation" /> objects that have a relation with the current instance.
        /// </summary>
        [NotNull]
        [ChildRelation("WW_STOR_SITE_COMPUTATION", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<StorSiteComputation> StorSiteComputations
        {
            // Follows the same lazy, cached loading pattern as the other child collections.
            get
            {
                if (collectionStorSiteComputations == null)
                {
                    if (IsMemoryMode)
                    {
                        collectionStorSiteComputations = new FeatureItemCollection<StorSiteComputation>(Connection);
                    }
                    else
                    {
                        // Queries WW_STOR_SITE_COMPUTATION for rows whose FID_FEATURE equals this
                        // FID. When IsMemoryMode is true, this line is skipped and the collection
                        // starts empty.
                        collectionStorSiteComputations = FeatureItem.Get<StorSiteComputation, FeatureItemCollection<StorSiteComputation>>(Connection, "WW_STOR_SITE_COMPUTATION", "FID_FEATURE", FID);
                    }
                }

                return collectionStorSiteComputations;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the specified feature class is valid for the feature.
        /// </summary>
        /// <param name="featureClass">The feature class.</param>
        /// <returns><c>true</c> if the specified feature is valid, <c>false</c> otherwise.</returns>
        /// <exception cref="System.ArgumentNullException">If <paramref name="featureClass"/> is <c>null</c>.</exception>
        protected override bool IsValidFeatureClass(FeatureClass featureClass)
        {
            // The ordinal comparison is exact and case-sensitive. A class named WW_RESTRICTOR
            // passes, while ww_restrictor or "WW_RESTRICTOR " with a trailing space does not.
            return string.Equals(FEATURE_CLASS_NAME, featureClass.Name, StringComparison.Ordinal);
        }
    }
}
