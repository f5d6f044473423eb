/*
 * Wraps one point feature of the WW_SCREEN class and exposes its database columns as typed
 * properties, each of which reads or writes Feature.Attributes under the matching column-name
 * constant on every call. String properties turn a database null into an empty string when read,
 * and store an empty string when given null or empty. Nullable number, date and bool properties
 * pass null through in both directions. One-to-many child collections are built on first access
 * and kept in private fields until those fields are cleared, while the two parent lookups run a
 * fresh query on every read. Two checks, one static and one an instance override, accept a feature
 * or feature class only when its class name exactly equals FEATURE_CLASS_NAME.
 */
using JetBrains.Annotations;
using log4net;
using System;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Utilities;

namespace Autodesk.Map.IM.Modules.WasteWater.API
{
  #region Feature Screen
  /// <summary>
  /// The FeatureItem attribute binds this type to FEATURE_CLASS_NAME, the same constant both
  /// validation methods compare against, so the mapping and the checks stay in step as long as only
  /// the constant is edited.
  /// </summary>
  [FeatureItem(FEATURE_CLASS_NAME)]
  public class Screen : NodeFeature
  {


    #region Public Constants
    /// <summary>
    /// Compared with StringComparison.Ordinal in both validators, so the match is exact and
    /// case-sensitive: a class named "ww_screen" or "WW_SCREEN " is rejected.
    /// </summary>
    public const string FEATURE_CLASS_NAME = "WW_SCREEN";
    /// <summary>
    /// Each attribute constant below is used three times by its property: as the key for
    /// Feature.Attributes.Get, in FeatureAttribute, and in AttributeValidationRule. Renaming a
    /// column therefore means changing only the constant's value.
    /// </summary>
    public const string ATTRIBUTE_ADDRESSOFMANUFACTURER = "ADDRESSOFMANUFACTURER";
    public const string ATTRIBUTE_DATE_CREATION = "DATE_CREATION";
    public const string ATTRIBUTE_DEPTH = "DEPTH";
    public const string ATTRIBUTE_DIMENSION_1 = "DIMENSION_1";
    public const string ATTRIBUTE_DIMENSION_2 = "DIMENSION_2";
    public const string ATTRIBUTE_FID_ENV_PARAMETERS = "FID_ENV_PARAMETERS";
    public const string ATTRIBUTE_FID_LOCATION = "FID_LOCATION";
    public const string ATTRIBUTE_ID_CLEANER_INTERVENTION = "ID_CLEANER_INTERVENTION";
    public const string ATTRIBUTE_ID_DISPOSITION_STATE = "ID_DISPOSITION_STATE";
    public const string ATTRIBUTE_ID_GRATING_TYPE = "ID_GRATING_TYPE";
    public const string ATTRIBUTE_ID_HYDRAULIC_FUNCTION = "ID_HYDRAULIC_FUNCTION";
    public const string ATTRIBUTE_ID_INSTALLATION_TYPE = "ID_INSTALLATION_TYPE";
    public const string ATTRIBUTE_ID_MATERIAL = "ID_MATERIAL";
    public const string ATTRIBUTE_ID_SCREEN_TYPE = "ID_SCREEN_TYPE";
    public const string ATTRIBUTE_IS_HANDOVER = "IS_HANDOVER";
    public const string ATTRIBUTE_LISA_GUID = "LISA_GUID";
    public const string ATTRIBUTE_MANUFACTURER_TYPE = "MANUFACTURER_TYPE";
    public const string ATTRIBUTE_NAME_NUMBER = "NAME_NUMBER";
    public const string ATTRIBUTE_NAME_NUMBER_1 = "NAME_NUMBER_1";
    public const string ATTRIBUTE_NARRATIVE = "NARRATIVE";
    public const string ATTRIBUTE_SEQUENCEID = "SEQUENCEID";
    public const string ATTRIBUTE_UFIS_CONSTRUCTIONNUMBER = "UFIS_CONSTRUCTIONNUMBER";
    #endregion

    #region Constructor

    /// <summary>
    /// All state lives in the feature reached through the base class, so this type adds no fields
    /// of its own except the child-collection caches further down.
    /// </summary>
    public Screen([NotNull] UtilityPoint utilityPoint) : base(utilityPoint) { }
    #endregion
    /// <summary>
    /// Passing true to Obsolete makes any compiled use of this member an error rather than a
    /// warning. It only forwards to SequenceID, so both names read and write the same SEQUENCEID
    /// column.
    /// </summary>
    [Obsolete("Use SequenceID instead", true)]
    [CLSCompliant(false)]
    public long? Sequenceid { get => SequenceID; set => SequenceID = value; }

    #region Public Properties

		/// <summary>
		/// ADDRESSOFMANUFACTURER
		/// </summary>
		[CanBeNull]
		[FeatureAttribute(ATTRIBUTE_ADDRESSOFMANUFACTURER)]
		[AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ADDRESSOFMANUFACTURER)]
		public string AddressOfManufacturer
		{
			get
			{
        // The attribute is looked up again on every get and set, so the value always reflects the
        // feature's current state, and nothing is cached in this object.
        var attr = Feature.Attributes.Get(ATTRIBUTE_ADDRESSOFMANUFACTURER);
        // A database null is returned as string.Empty, so callers of this getter never receive
        // null; an empty result cannot tell an unset column from one that holds an empty string.
        if (attr.IsDBNull)
        {
          return string.Empty;
        }
        return attr.ValueString;
      }
			set
			{
        var attr = Feature.Attributes.Get(ATTRIBUTE_ADDRESSOFMANUFACTURER);
				// Null and "" are treated the same and both store string.Empty. This setter never
				// writes a database null to the column.
				if (!string.IsNullOrEmpty(value))
				{
					attr.Value = value;
				}
				else
				{
					attr.Value = string.Empty;
				}
			}
		}

		/// <summary>
		/// DATE_CREATION
		/// </summary>
		[FeatureAttribute(ATTRIBUTE_DATE_CREATION)]
		[AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_DATE_CREATION)]
		public DateTime? DateCreation
		{
			get
			{
        var attr = Feature.Attributes.Get(ATTRIBUTE_DATE_CREATION);
				// ValueNullableDateTime yields null for an unset column, so a date that was never
				// filled in reads back as null rather than a default DateTime.
				return attr.ValueNullableDateTime;
      }
			set
			{
        var attr = Feature.Attributes.Get(ATTRIBUTE_DATE_CREATION);
				// A non-null value is unwrapped so the attribute receives a plain DateTime. For
				// example, assigning null stores null, and assigning a date stores that DateTime
				// itself.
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

		/// <summary>
		/// DEPTH
		/// </summary>
		[FeatureAttribute(ATTRIBUTE_DEPTH)]
		[AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_DEPTH)]
		public double? Depth
		{
			get
			{
        var attr = Feature.Attributes.Get(ATTRIBUTE_DEPTH);
				// Read as a nullable double; an unset DEPTH column reads as null, not 0.
				return attr.ValueNullableDouble;
      }
			set
			{
        var attr = Feature.Attributes.Get(ATTRIBUTE_DEPTH);
				if (value != null)
				{
          // value.Value stores the unwrapped double; the null branch below writes null, so
          // assigning null clears the column rather than storing 0.
          attr.Value = value.Value;
        }
				else
				{
					attr.Value = null;
				}
			}
		}

		/// <summary>
		/// DIMENSION_1
		/// </summary>
		[FeatureAttribute(ATTRIBUTE_DIMENSION_1)]
		[AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_DIMENSION_1)]
		public double? Dimension1
		{
			get
			{
        var attr = Feature.Attributes.Get(ATTRIBUTE_DIMENSION_1);
				// Same nullable-double pattern as Depth: null in the column gives null here, and
				// null assigned gives null stored.
				return attr.ValueNullableDouble;
      }
			set
			{
        var attr = Feature.Attributes.Get(ATTRIBUTE_DIMENSION_1);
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

		/// <summary>
		/// DIMENSION_2
		/// </summary>
		[FeatureAttribute(ATTRIBUTE_DIMENSION_2)]
		[AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_DIMENSION_2)]
		public double? Dimension2
		{
			get
			{
        var attr = Feature.Attributes.Get(ATTRIBUTE_DIMENSION_2);
				// Same nullable-double pattern as Dimension1, keyed on DIMENSION_2.
				return attr.ValueNullableDouble;
      }
			set
			{
        var attr = Feature.Attributes.Get(ATTRIBUTE_DIMENSION_2);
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

		/// <summary>
		/// FID_ENV_PARAMETERS
		/// </summary>
		[FeatureAttribute(ATTRIBUTE_FID_ENV_PARAMETERS)]
		[AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_ENV_PARAMETERS)]
		public long? EnvParametersFID
		{
			get
			{
        var attr = Feature.Attributes.Get(ATTRIBUTE_FID_ENV_PARAMETERS);
				// This FID is the foreign key the EnvParameters property reads to find its parent
				// record, so changing it changes what that property returns on its next read.
				return attr.ValueNullableLong;
      }
			set
			{
        var attr = Feature.Attributes.Get(ATTRIBUTE_FID_ENV_PARAMETERS);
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

		/// <summary>
		/// FID_LOCATION
		/// </summary>
		[FeatureAttribute(ATTRIBUTE_FID_LOCATION)]
		[AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_FID_LOCATION)]
		public long? LocationFID
		{
			get
			{
        var attr = Feature.Attributes.Get(ATTRIBUTE_FID_LOCATION);
				// Key read by the Location property; setting it to null makes Location return null
				// without a query.
				return attr.ValueNullableLong;
      }
			set
			{
        var attr = Feature.Attributes.Get(ATTRIBUTE_FID_LOCATION);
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

		/// <summary>
		/// ID_CLEANER_INTERVENTION
		/// </summary>
		[FeatureAttribute(ATTRIBUTE_ID_CLEANER_INTERVENTION)]
		[AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_CLEANER_INTERVENTION)]
		public long? CleanerInterventionID
		{
			get
			{
        var attr = Feature.Attributes.Get(ATTRIBUTE_ID_CLEANER_INTERVENTION);
				// ID_ columns are read as nullable longs; null means the column is unset, and no
				// lookup of the referenced value happens here.
				return attr.ValueNullableLong;
      }
			set
			{
        var attr = Feature.Attributes.Get(ATTRIBUTE_ID_CLEANER_INTERVENTION);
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

		/// <summary>
		/// ID_DISPOSITION_STATE
		/// </summary>
		[FeatureAttribute(ATTRIBUTE_ID_DISPOSITION_STATE)]
		[AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_DISPOSITION_STATE)]
		public long? DispositionStateID
		{
			get
			{
        var attr = Feature.Attributes.Get(ATTRIBUTE_ID_DISPOSITION_STATE);
				return attr.ValueNullableLong;
      }
			set
			{
        var attr = Feature.Attributes.Get(ATTRIBUTE_ID_DISPOSITION_STATE);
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

		/// <summary>
		/// ID_GRATING_TYPE
		/// </summary>
		[FeatureAttribute(ATTRIBUTE_ID_GRATING_TYPE)]
		[AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_GRATING_TYPE)]
		public long? GratingTypeID
		{
			get
			{
        var attr = Feature.Attributes.Get(ATTRIBUTE_ID_GRATING_TYPE);
				return attr.ValueNullableLong;
      }
			set
			{
        var attr = Feature.Attributes.Get(ATTRIBUTE_ID_GRATING_TYPE);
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

		/// <summary>
		/// ID_HYDRAULIC_FUNCTION
		/// </summary>
		[FeatureAttribute(ATTRIBUTE_ID_HYDRAULIC_FUNCTION)]
		[AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_HYDRAULIC_FUNCTION)]
		public long? HydraulicFunctionID
		{
			get
			{
        var attr = Feature.Attributes.Get(ATTRIBUTE_ID_HYDRAULIC_FUNCTION);
				return attr.ValueNullableLong;
      }
			set
			{
        var attr = Feature.Attributes.Get(ATTRIBUTE_ID_HYDRAULIC_FUNCTION);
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

		/// <summary>
		/// ID_INSTALLATION_TYPE
		/// </summary>
		[FeatureAttribute(ATTRIBUTE_ID_INSTALLATION_TYPE)]
		[AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_INSTALLATION_TYPE)]
		public long? InstallationTypeID
		{
			get
			{
        var attr = Feature.Attributes.Get(ATTRIBUTE_ID_INSTALLATION_TYPE);
				return attr.ValueNullableLong;
      }
			set
			{
        var attr = Feature.Attributes.Get(ATTRIBUTE_ID_INSTALLATION_TYPE);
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

		/// <summary>
		/// ID_MATERIAL
		/// </summary>
		[FeatureAttribute(ATTRIBUTE_ID_MATERIAL)]
		[AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_MATERIAL)]
		public long? MaterialID
		{
			get
			{
        var attr = Feature.Attributes.Get(ATTRIBUTE_ID_MATERIAL);
				return attr.ValueNullableLong;
      }
			set
			{
        var attr = Feature.Attributes.Get(ATTRIBUTE_ID_MATERIAL);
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

		/// <summary>
		/// ID_SCREEN_TYPE
		/// </summary>
		[FeatureAttribute(ATTRIBUTE_ID_SCREEN_TYPE)]
		[AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_ID_SCREEN_TYPE)]
		public long? ScreenTypeID
		{
			get
			{
        var attr = Feature.Attributes.Get(ATTRIBUTE_ID_SCREEN_TYPE);
				return attr.ValueNullableLong;
      }
			set
			{
        var attr = Feature.Attributes.Get(ATTRIBUTE_ID_SCREEN_TYPE);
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

		/// <summary>
		/// IS_HANDOVER
		/// </summary>
		[FeatureAttribute(ATTRIBUTE_IS_HANDOVER)]
		[AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_IS_HANDOVER)]
		public bool? IsHandover
		{
			get
			{
        var attr = Feature.Attributes.Get(ATTRIBUTE_IS_HANDOVER);
				// Three states are possible: true, false, or null when IS_HANDOVER is unset.
				// Callers must not treat null as false without deciding to.
				return attr.ValueNullableBool;
      }
			set
			{
        var attr = Feature.Attributes.Get(ATTRIBUTE_IS_HANDOVER);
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

		/// <summary>
		/// LISA_GUID
		/// </summary>
		[CanBeNull]
		[FeatureAttribute(ATTRIBUTE_LISA_GUID)]
		[AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_LISA_GUID)]
		public string LisaGuid
		{
			get
			{
        var attr = Feature.Attributes.Get(ATTRIBUTE_LISA_GUID);
        // Same DBNull-to-empty rule as AddressOfManufacturer, so this getter never returns null.
        if (attr.IsDBNull)
        {
          return string.Empty;
        }
        return attr.ValueString;
      }
			set
			{
        var attr = Feature.Attributes.Get(ATTRIBUTE_LISA_GUID);
				// Null or empty input stores string.Empty; no branch here writes a database null.
				if (!string.IsNullOrEmpty(value))
				{
					attr.Value = value;
				}
				else
				{
					attr.Value = string.Empty;
				}
			}
		}

		/// <summary>
		/// MANUFACTURER_TYPE
		/// </summary>
		[CanBeNull]
		[FeatureAttribute(ATTRIBUTE_MANUFACTURER_TYPE)]
		[AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_MANUFACTURER_TYPE)]
		public string ManufacturerType
		{
			get
			{
        var attr = Feature.Attributes.Get(ATTRIBUTE_MANUFACTURER_TYPE);
        // Database null becomes string.Empty on read.
        if (attr.IsDBNull)
        {
          return string.Empty;
        }
        return attr.ValueString;
      }
			set
			{
        var attr = Feature.Attributes.Get(ATTRIBUTE_MANUFACTURER_TYPE);
				if (!string.IsNullOrEmpty(value))
				{
					attr.Value = value;
				}
				else
				{
					attr.Value = string.Empty;
				}
			}
		}

		/// <summary>
		/// NAME_NUMBER
		/// </summary>
		[CanBeNull]
		[FeatureAttribute(ATTRIBUTE_NAME_NUMBER)]
		[AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_NAME_NUMBER)]
		public string NameNumber
		{
			get
			{
        var attr = Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER);
        // Database null becomes string.Empty on read, as for the other string columns.
        if (attr.IsDBNull)
        {
          return string.Empty;
        }
        return attr.ValueString;
      }
			set
			{
        var attr = Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER);
				if (!string.IsNullOrEmpty(value))
				{
					attr.Value = value;
				}
				else
				{
					attr.Value = string.Empty;
				}
			}
		}

		/// <summary>
		/// NAME_NUMBER_1
		/// </summary>
		[CanBeNull]
		[FeatureAttribute(ATTRIBUTE_NAME_NUMBER_1)]
		[AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_NAME_NUMBER_1)]
		public string NameNumber1
		{
			get
			{
        var attr = Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER_1);
        if (attr.IsDBNull)
        {
          return string.Empty;
        }
        return attr.ValueString;
      }
			set
			{
        var attr = Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER_1);
				if (!string.IsNullOrEmpty(value))
				{
					attr.Value = value;
				}
				else
				{
					attr.Value = string.Empty;
				}
			}
		}

		/// <summary>
		/// NARRATIVE
		/// </summary>
		[CanBeNull]
		[FeatureAttribute(ATTRIBUTE_NARRATIVE)]
		[AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_NARRATIVE)]
		public string Narrative
		{
			get
			{
        var attr = Feature.Attributes.Get(ATTRIBUTE_NARRATIVE);
        // Database null becomes string.Empty on read.
        if (attr.IsDBNull)
        {
          return string.Empty;
        }
        return attr.ValueString;
      }
			set
			{
        var attr = Feature.Attributes.Get(ATTRIBUTE_NARRATIVE);
				if (!string.IsNullOrEmpty(value))
				{
					attr.Value = value;
				}
				else
				{
					attr.Value = string.Empty;
				}
			}
		}

		/// <summary>
		/// SEQUENCEID
		/// </summary>
		[FeatureAttribute(ATTRIBUTE_SEQUENCEID)]
		[AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_SEQUENCEID)]
		public long? SequenceID
		{
			get
			{
        var attr = Feature.Attributes.Get(ATTRIBUTE_SEQUENCEID);
				// SequenceID also backs the obsolete Sequenceid member, so any change to how it
				// reads or writes affects both names.
				return attr.ValueNullableLong;
      }
			set
			{
        var attr = Feature.Attributes.Get(ATTRIBUTE_SEQUENCEID);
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

		/// <summary>
		/// UFIS_CONSTRUCTIONNUMBER
		/// </summary>
		[FeatureAttribute(ATTRIBUTE_UFIS_CONSTRUCTIONNUMBER)]
		[AttributeValidationRule(FEATURE_CLASS_NAME, ATTRIBUTE_UFIS_CONSTRUCTIONNUMBER)]
		public long? UfisConstructionNumber
		{
			get
			{
        var attr = Feature.Attributes.Get(ATTRIBUTE_UFIS_CONSTRUCTIONNUMBER);
				// Read as a nullable long, even though the column name suggests a construction
				// number; an unset column gives null.
				return attr.ValueNullableLong;
      }
			set
			{
        var attr = Feature.Attributes.Get(ATTRIBUTE_UFIS_CONSTRUCTIONNUMBER);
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


		#endregion

		#region Child Relations

		/// <summary>
		/// Cache for HydFreeOutfalls. It stays null until the first read of that property and is
		/// marked ClearFeatureCacheField.
		/// </summary>
		[ClearFeatureCacheField]
		private FeatureItemCollection<HydFreeOutfall> collectionHydFreeOutfalls;

		/// <summary>
		/// Gets all the HydFreeOutfall features whose FID_FEATURE equals the FID of this parent Feature
		/// <para>Will never return null.</para>
		/// </summary>
		/// <returns>A FeatureItemCollection containing all the HydFreeOutfall features related to this parent Feature</returns>
		[NotNull]
		[ChildRelation("WW_HYD_FREE_OUTFALL", "FID", "FID", RelationType.OneToMany)]
		public FeatureItemCollection<HydFreeOutfall> HydFreeOutfalls
		{
			get
			{
        // Lazy load: only a null field triggers building the collection, and every later access
        // returns the same instance until the field is set back to null.
        if (collectionHydFreeOutfalls == null)
        {
          // When IsMemoryMode is true, no query by FID is made; the collection is created from
          // Connection alone.
          if (IsMemoryMode)
          {
						collectionHydFreeOutfalls = new FeatureItemCollection<HydFreeOutfall>(Connection);
          }
          else
          {
						// Otherwise it loads WW_HYD_FREE_OUTFALL rows whose FID_FEATURE equals
						// this feature's FID. For example, a screen with FID 42 gets the rows
						// whose FID_FEATURE is 42. The result is stored in the field, so later
						// changes in the table are not seen until the cache is cleared.
						collectionHydFreeOutfalls = FeatureItem.Get<HydFreeOutfall,FeatureItemCollection<HydFreeOutfall>>(Connection, "WW_HYD_FREE_OUTFALL", "FID_FEATURE", FID);
          }
        }

        return collectionHydFreeOutfalls;
			}
		}

		/// <summary>
		/// Cache for HydStorageSites, filled on first access and marked ClearFeatureCacheField like
		/// the other collection fields.
		/// </summary>
		[ClearFeatureCacheField]
		private FeatureItemCollection<HydStorageSite> collectionHydStorageSites;

		/// <summary>
		/// Gets all the HydStorageSite features whose FID_FEATURE equals the FID of this parent Feature
		/// <para>Will never return null.</para>
		/// </summary>
		/// <returns>A FeatureItemCollection containing all the HydStorageSite features related to this parent Feature</returns>
		[NotNull]
		[ChildRelation("WW_HYD_STORAGE_SITE", "FID", "FID", RelationType.OneToMany)]
		public FeatureItemCollection<HydStorageSite> HydStorageSites
		{
			get
			{
        // Built only when the field is null; repeated reads reuse the stored collection.
        if (collectionHydStorageSites == null)
        {
          if (IsMemoryMode)
          {
						collectionHydStorageSites = new FeatureItemCollection<HydStorageSite>(Connection);
          }
          else
          {
						// Queries WW_HYD_STORAGE_SITE by FID_FEATURE equal to this FID when not in
						// memory mode.
						collectionHydStorageSites = FeatureItem.Get<HydStorageSite,FeatureItemCollection<HydStorageSite>>(Connection, "WW_HYD_STORAGE_SITE", "FID_FEATURE", FID);
          }
        }

        return collectionHydStorageSites;
			}
		}

		/// <summary>
		/// Cache for ImportedFeatures, following the same lazy pattern.
		/// </summary>
		[ClearFeatureCacheField]
		private FeatureItemCollection<ImportedFeature> collectionImportedFeatures;

		/// <summary>
		/// Gets all the ImportedFeature features whose FID_FEATURE equals the FID of this parent Feature
		/// <para>Will never return null.</para>
		/// </summary>
		/// <returns>A FeatureItemCollection containing all the ImportedFeature features related to this parent Feature</returns>
		[NotNull]
		[ChildRelation("WW_IMPORTED_FEATURE", "FID", "FID", RelationType.OneToMany)]
		public FeatureItemCollection<ImportedFeature> ImportedFeatures
		{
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
						// Queries WW_IMPORTED_FEATURE rows whose FID_FEATURE equals this feature's
						// FID.
						collectionImportedFeatures = FeatureItem.Get<ImportedFeature,FeatureItemCollection<ImportedFeature>>(Connection, "WW_IMPORTED_FEATURE", "FID_FEATURE", FID);
          }
        }

        return collectionImportedFeatures;
			}
		}

		#endregion

		#region Parent Relations

		/// <summary>
		/// Gets the <see cref="Autodesk.Map.IM.Modules.WasteWater.API.EnvParameters"/> where the FID matches <see cref="Autodesk.Map.IM.Modules.WasteWater.API.Screen.EnvParametersFID"/>
		/// .
		/// </summary>
		[CanBeNull]
		[ParentRelation("WW_ENV_PARAMETERS", "FID", ATTRIBUTE_FID_ENV_PARAMETERS)]
		public EnvParameters EnvParameters
		{
			get
			{
				// A null foreign key returns null at once without touching Connection. Unlike the
				// child collections, this result is not cached, so each read runs a new lookup.
				if (EnvParametersFID == null)
				{
					return null;
				}
        
          // EnvParametersFID is read twice, once for the null check and once here, and each read
          // does its own attribute lookup. The fetch uses table WW_ENV_PARAMETERS and the stored
          // FID value.
          return FeatureItem.Get<EnvParameters>(Connection, "WW_ENV_PARAMETERS", EnvParametersFID.Value);
			}
		}

		/// <summary>
		/// Gets the <see cref="Autodesk.Map.IM.Modules.WasteWater.API.Location"/> where the FID matches <see cref="Autodesk.Map.IM.Modules.WasteWater.API.Screen.LocationFID"/>
		/// .
		/// </summary>
		[CanBeNull]
		[ParentRelation("WW_LOCATION", "FID", ATTRIBUTE_FID_LOCATION)]
		public Location Location
		{
			get
			{
				// Null LocationFID gives a null Location without a query.
				if (LocationFID == null)
				{
					return null;
				}
        
          // Looks up WW_LOCATION by the stored FID on every read; nothing is cached, so changing
          // LocationFID takes effect on the next access.
          return FeatureItem.Get<Location>(Connection, "WW_LOCATION", LocationFID.Value);
			}
		}

		#endregion

		#region Extended Relations
		/// <summary>
		/// Cache for SiteObservations, filled the same lazy way as the child-relation fields above.
		/// </summary>
		[ClearFeatureCacheField]
		private FeatureItemCollection<WWSiteObservation> collectionSiteObservations;

		/// <summary>
		/// Gets all the WWSiteObservation features whose FID_FEATURE equals the FID of this parent Feature
		/// <para>Will never return null.</para>
		/// </summary>
		/// <returns>A FeatureItemCollection containing all the WWSiteObservation features related to this parent Feature</returns>
		[NotNull]
		[ChildRelation("WW_SITE_OBSERVE", "FID", "FID", RelationType.OneToMany)]
		public FeatureItemCollection<WWSiteObservation> SiteObservations
		{
			get
			{
        // Only a null field causes a load or a memory-mode construction.
        if (collectionSiteObservations == null)
        {
          if (IsMemoryMode)
          {
						collectionSiteObservations = new FeatureItemCollection<WWSiteObservation>(Connection);
          }
          else
          {
						// Loads WW_SITE_OBSERVE rows whose FID_FEATURE equals this FID, typed as
						// WWSiteObservation.
						collectionSiteObservations = FeatureItem.Get<WWSiteObservation,FeatureItemCollection<WWSiteObservation>>(Connection, "WW_SITE_OBSERVE", "FID_FEATURE", FID);
          }
        }

        return collectionSiteObservations;
			}
		}

		/// <summary>
		/// Cache for StorSiteComputations, filled on first access.
		/// </summary>
		[ClearFeatureCacheField]
		private FeatureItemCollection<StorSiteComputation> collectionStorSiteComputations;

		/// <summary>
		/// Gets all the StorSiteComputation features whose FID_FEATURE equals the FID of this parent Feature
		/// <para>Will never return null.</para>
		/// </summary>
		/// <returns>A FeatureItemCollection containing all the StorSiteComputation features related to this parent Feature</returns>
		[NotNull]
		[ChildRelation("WW_STOR_SITE_COMPUTATION", "FID", "FID", RelationType.OneToMany)]
		public FeatureItemCollection<StorSiteComputation> StorSiteComputations
		{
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
						// Loads WW_STOR_SITE_COMPUTATION rows whose FID_FEATURE equals this FID,
						// unless in memory mode.
						collectionStorSiteComputations = FeatureItem.Get<StorSiteComputation,FeatureItemCollection<StorSiteComputation>>(Connection, "WW_STOR_SITE_COMPUTATION", "FID_FEATURE", FID);
          }
        }

        return collectionStorSiteComputations;
			}
		}

		#endregion

		#region Feature validation functions

		/// <summary>
		/// Validates that a featureClass is the correct type for this kind of feature
		/// </summary>
		/// <param name="featureClass">A FeatureClass to validate</param>
		/// <returns>true if featureClass is valid, otherwise false</returns>
		protected override bool IsValidFeatureClass(FeatureClass featureClass)
		{
			// Instance-side check: true only for an exact, case-sensitive match of
			// featureClass.Name with WW_SCREEN.
			return
				string.Equals(FEATURE_CLASS_NAME, featureClass.Name, StringComparison.Ordinal);
		}

    /// <summary>
    /// One logger shared by all instances; used only by the static IsValidFeature below.
    /// </summary>
    private static readonly ILog logger = LogManager.GetLogger(typeof(Screen));
		/// <summary>
		/// Validates that a feature is the correct type for this kind of feature
		/// </summary>
		/// <param name="feature">A Feature to validate</param>
		/// <returns>true if feature is valid, otherwise false</returns>
		public static bool IsValidFeature(Feature feature)
		{
		  // A null feature is logged at debug level and reported as invalid instead of throwing,
		  // so callers can pass an unchecked value.
		  if (feature == null)
      {
        logger.Debug("argument is null");
        return false;
      }

      // Logs the FID and feature class at debug level before comparing, which helps trace a
      // rejected feature.
      logger.DebugFormat("Validate feature {0} fc: {1}", feature.FID, feature.FeatureClass);
			// Being static, this check can run on a plain Feature before any Screen is built
			// around it. It uses the same ordinal comparison as IsValidFeatureClass, so both agree
			// for any class name.
			return
				string.Equals(FEATURE_CLASS_NAME, feature.FeatureClass.Name, StringComparison.Ordinal);
		}
		#endregion
	}
  #endregion
}
