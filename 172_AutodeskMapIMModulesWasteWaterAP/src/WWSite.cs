using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Globalization;
using System.Linq;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Modules.Common.API;
using JetBrains.Annotations;
using log4net;

namespace Autodesk.Map.IM.Modules.WasteWater.API
{
	[FeatureItem(FEATURE_CLASS_NAME)]
	public class WWSite : Site
	{
		private static readonly ILog logger = LogManager.GetLogger(typeof(WWSite));

		#region Class Members

		/// <summary>
		/// Feature Class Name
		/// </summary>
		public const string FEATURE_CLASS_NAME = "WW_SITE";

		#endregion

		#region Attribute Members

		/// <summary>
		/// Address of the manufacturer.
		/// </summary>
		public const string ATTRIBUTE_ADDRESSOFMANUFACTURER = "ADDRESSOFMANUFACTURER";

		/// <summary>
		/// Confirms if the system consists of an automatic data transmission device (true) or not (false).
		/// </summary>
		public const string ATTRIBUTE_DATA_TRANSMISSION = "DATA_TRANSMISSION";

		/// <summary>
		/// This is for Site capturing by GIS
		/// </summary>
		public const string ATTRIBUTE_DATE_ACQUIRED = "DATE_ACQUIRED";

		/// <summary>
		/// The start date of operational readiness.
		/// </summary>
		public const string ATTRIBUTE_DATE_CREATION = "DATE_CREATION";

		/// <summary>
		/// This is for Site capturing by GIS
		/// </summary>
		public const string ATTRIBUTE_DATE_STARTUP = "DATE_STARTUP";

		/// <summary>
		/// Concession holder, FID of the WW_CONTACT feature class
		/// </summary>
		public const string ATTRIBUTE_FID_CONCESSIONAIRE = "FID_CONCESSIONAIRE";

		/// <summary>
		/// Environmental parameters, FID of the WW_ENV_PARAMETERS feature class
		/// </summary>
		public const string ATTRIBUTE_FID_ENV_PARAMETERS = "FID_ENV_PARAMETERS";

		/// <summary>
		/// Installer, FID of the WW_CONTACT feature class
		/// </summary>
		public const string ATTRIBUTE_FID_INSTALLER = "FID_INSTALLER";

		/// <summary>
		/// FID of the WW_LOCATION feature class
		/// </summary>
		public const string ATTRIBUTE_FID_LOCATION = "FID_LOCATION";

		/// <summary>
		/// Maintenance, FID of the WW_CONTACT feature class
		/// </summary>
		public const string ATTRIBUTE_FID_MAINTENANCE = "FID_MAINTENANCE";

		/// <summary>
		/// Operator, FID of the WW_CONTACT feature class
		/// </summary>
		public const string ATTRIBUTE_FID_OPERATOR = "FID_OPERATOR";

		/// <summary>
		/// Owner, FID of the WW_CONTACT feature class
		/// </summary>
		public const string ATTRIBUTE_FID_OWNER = "FID_OWNER";

		/// <summary>
		/// Used as foreign key in WW_COALESCENCE_SEP, WW_EMULSION_SPLIT, WW_GREASE_TRAP, WW_HYD_FREE_OUTFALL,
		/// WW_HYD_STORAGE_SITE, WW_MARKER, WW_MAINTENANCE, WW_MISC_PLANT, WW_NEUTRALIZER, WW_OIL_WATER_SEP,
		/// WW_SITE_LINE, WW_SITE_POLYGON, and WW_SITE_REHABILITATION feature classes.
		/// </summary>
		public const string ATTRIBUTE_FID_SITE = "FID_SITE";

		/// <summary>
		/// Treatment plant, FID of the WW_TREATMENT_PLANT feature class
		/// </summary>
		public const string ATTRIBUTE_FID_TREATMENT_PLANT = "FID_TREATMENT_PLANT";

		/// <summary>
		/// Area required for plant installation [m2].
		/// </summary>
		public const string ATTRIBUTE_FOOTPRINT = "FOOTPRINT";

		/// <summary>
		/// Ground elevation
		/// </summary>
		public const string ATTRIBUTE_GROUND_ELEVATION = "GROUND_ELEVATION";

		/// <summary>
		/// Serial number (house number). Unit of measurement: --
		/// </summary>
		public const string ATTRIBUTE_HOUSE = "HOUSE";

		/// <summary>
		/// Serial number supplement - if applicable.
		/// </summary>
		public const string ATTRIBUTE_HOUSE_SUPPLEMENT = "HOUSE_SUPPLEMENT";

		/// <summary>
		/// Criterion for accuracy of geographic coordinates, FID of the ID_ACCURACY table.
		/// </summary>
		public const string ATTRIBUTE_ID_ACCURACY = "ID_ACCURACY";

		/// <summary>
		/// Criterion for structural condition, FID of the ID_CONDITION table.
		/// </summary>
		public const string ATTRIBUTE_ID_CONDITION = "ID_CONDITION";

		/// <summary>
		/// Criterion for disposition status, FID of the ID_DISPOSITION_STATE table.
		/// </summary>
		public const string ATTRIBUTE_ID_DISPOSITION_STATE = "ID_DISPOSITION_STATE";

		/// <summary>
		/// Criterion for foundation, FID of the ID_FOUNDATION table.
		/// </summary>
		public const string ATTRIBUTE_ID_FOUNDATION = "ID_FOUNDATION";

		/// <summary>
		/// Criterion for wastewater function, FID of the ID_FUNCTION table.
		/// </summary>
		public const string ATTRIBUTE_ID_FUNCTION = "ID_FUNCTION";

		/// <summary>
		/// Criterion for hydraulic function, FID of the ID_HYDRAULIC_FUNCTION table.
		/// </summary>
		public const string ATTRIBUTE_ID_HYDRAULIC_FUNCTION = "ID_HYDRAULIC_FUNCTION";

		/// <summary>
		/// Criterion for laying type, FID of the ID_LAYING_TYPE table.
		/// </summary>
		public const string ATTRIBUTE_ID_LAYING_TYPE = "ID_LAYING_TYPE";

		/// <summary>
		/// Criterion for site location, FID of the ID_LOCATION table.
		/// </summary>
		public const string ATTRIBUTE_ID_LOCATION = "ID_LOCATION";

		/// <summary>
		/// Criterion for marker type, FID of the ID_MARKER_TYPE table.
		/// </summary>
		public const string ATTRIBUTE_ID_MARKER_TYPE = "ID_MARKER_TYPE";

		/// <summary>
		/// Criterion for structural material, FID of the ID_MATERIAL table.
		/// </summary>
		public const string ATTRIBUTE_ID_MATERIAL = "ID_MATERIAL";

		/// <summary>
		/// Criterion for ownership, FID of the ID_OWNERSHIP table.
		/// </summary>
		public const string ATTRIBUTE_ID_OWNERSHIP = "ID_OWNERSHIP";

		/// <summary>
		/// Criterion for plant combination, FID of the ID_PLANT_COMBINATION table.
		/// </summary>
		public const string ATTRIBUTE_ID_PLANT_COMBINATION = "ID_PLANT_COMBINATION";

		/// <summary>
		/// Criterion for type, FID of the ID_TYPE table.
		/// </summary>
		public const string ATTRIBUTE_ID_TYPE = "ID_TYPE";

		/// <summary>
		/// Confirms if the object is a bypass device (bypass), FID of the ID_DECISION table.
		/// </summary>
		public const string ATTRIBUTE_IS_BYPASS = "IS_BYPASS";

		/// <summary>
		/// Defines if it is an individual plant (F) or a combined plant (T).
		/// </summary>
		public const string ATTRIBUTE_IS_COMBINATION_PLANT = "IS_COMBINATION_PLANT";

		/// <summary>
		/// Confirms if the object is handed over (true) or not (false).
		/// </summary>
		public const string ATTRIBUTE_IS_HANDOVER = "IS_HANDOVER";

		/// <summary>
		/// Global Unique Identifier of type GUID for data exchange with UIS
		/// </summary>
		public const string ATTRIBUTE_LISA_GUID = "LISA_GUID";

		/// <summary>
		/// Description of the site location.
		/// </summary>
		public const string ATTRIBUTE_LOCATION = "LOCATION";

		/// <summary>
		/// Manufacturer type or serial number.
		/// </summary>
		public const string ATTRIBUTE_MANUFACTURER_TYPE = "MANUFACTURER_TYPE";

		/// <summary>
		/// Name/number of a system (e.g. Rakau 500, Modular Vertical).
		/// </summary>
		public const string ATTRIBUTE_NAME_NUMBER = "NAME_NUMBER";

		/// <summary>
		/// Additional identification of the system.
		/// Unit of measurement: --
		/// </summary>
		public const string ATTRIBUTE_NAME_NUMBER_1 = "NAME_NUMBER_1";

		/// <summary>
		/// Facility description and classification.
		/// </summary>
		public const string ATTRIBUTE_NARRATIVE = "NARRATIVE";

		/// <summary>
		/// FID of the WW_CLASS feature class.
		/// </summary>
		public const string ATTRIBUTE_SEQUENCEID = "SEQUENCEID";

		/// <summary>
		/// Serial number of the facility by manufacturer.
		/// </summary>
		public const string ATTRIBUTE_SERIAL_NUMBER = "SERIAL_NUMBER";

		/// <summary>
		/// Service life of the system [years]
		/// </summary>
		public const string ATTRIBUTE_SERVICE = "SERVICE";

		/// <summary>
		/// Total depth of the entire component. [m]
		/// </summary>
		public const string ATTRIBUTE_SITE_DEPTH = "SITE_DEPTH";

		/// <summary>
		/// Total length of tank, trench, or body of water. [m].
		/// </summary>
		public const string ATTRIBUTE_SITE_LENGTH = "SITE_LENGTH";

		/// <summary>
		/// Diameter of vertical tanks or widths of tanks of pipes. [m]
		/// </summary>
		public const string ATTRIBUTE_SITE_WIDTH = "SITE_WIDTH";

		/// <summary>
		/// Total height above the ground. [m]
		/// </summary>
		public const string ATTRIBUTE_SPACE_ABOVE_GROUND = "SPACE_ABOVE_GROUND";

		/// <summary>
		/// This is for Site capturing by GIS
		/// </summary>
		public const string ATTRIBUTE_SPACE_BELOW_GROUND = "SPACE_BELOW_GROUND";

		/// <summary>
		/// Synchronization field for UFIS
		/// </summary>
		public const string ATTRIBUTE_UFIS_CONSTRUCTIONNUMBER = "UFIS_CONSTRUCTIONNUMBER";

		/// <summary>
		/// Additional flag for the user.
		/// </summary>
		public const string ATTRIBUTE_USER_FLAG = "USER_FLAG";

		#endregion

		#region Child Relations Members

		[ClearFeatureCacheField]
		private List<WWSiteInspection> inspectionList;

		private IList<NodeFeature> _manholeList;
		#endregion

		#region Parent Relations Members

        [ClearFeatureCacheField] private FeatureItemCollection<AccumulationBasin> collectionAccumulationBasins;

        [ClearFeatureCacheField] private FeatureItemCollection<CoalescenceSep> collectionCoalescenceSeps;

        [ClearFeatureCacheField] private FeatureItemCollection<EmulsionSplit> collectionEmulsionSplits;

        [ClearFeatureCacheField] private FeatureItemCollection<GreaseTrap> collectionGreaseTraps;

        [ClearFeatureCacheField] private FeatureItemCollection<GritChamber> collectionGritChambers;

        [ClearFeatureCacheField] private FeatureItemCollection<HydFreeOutfall> collectionHydFreeOutfalls;

        [ClearFeatureCacheField] private FeatureItemCollection<HydStorageSite> collectionHydStorageSites;

        [ClearFeatureCacheField] private FeatureItemCollection<ImportedFeature> collectionImportedFeatures;

        [ClearFeatureCacheField] private FeatureItemCollection<Maintenance> collectionMaintenances;

        [ClearFeatureCacheField] private FeatureItemCollection<Marker> collectionMarkers;

        [ClearFeatureCacheField] private FeatureItemCollection<MiscPlant> collectionMiscPlants;

        [ClearFeatureCacheField] private FeatureItemCollection<Neutralizer> collectionNeutralizers;

        [ClearFeatureCacheField] private FeatureItemCollection<OilWaterSep> collectionOilWaterSeps;

        [ClearFeatureCacheField] private FeatureItemCollection<SiteLine> collectionSiteLines;

        [ClearFeatureCacheField] private FeatureItemCollection<WWSiteObservation> collectionSiteObservations;

        [ClearFeatureCacheField] private FeatureItemCollection<SitePoint> collectionSitePoints;

        [ClearFeatureCacheField] private FeatureItemCollection<SitePolygon> collectionSitePolygons;

        [ClearFeatureCacheField] private FeatureItemCollection<WWSiteRehabilitation> collectionSiteRehabilitations;

        [ClearFeatureCacheField] private FeatureItemCollection<Starch> collectionStarchs;

        [ClearFeatureCacheField] private FeatureItemCollection<StorSiteComputation> collectionStorSiteComputations;

		#endregion

		/// <summary>
		/// The base class receives the constants that bind this wrapper to WW_SITE.
		/// </summary>
		public WWSite([NotNull] Feature feature)
			: base(feature, GetSiteConstants())
		{ }

		/// <summary>
		/// The feature is loaded by its FID through the connection, with the same constants as the
		/// other constructor.
		/// </summary>
		public WWSite([NotNull] TBConnection connection, long fidAttr)
			: base(connection, fidAttr, GetSiteConstants())
		{ }

		#region Static Members

		/// <summary>
		/// Returns the <see cref="SiteConstants"/> Object that stores all the Constants for the <see cref="WWSite"/> Class.
		/// </summary>
		/// <value>The <see cref="SiteConstants"/> Object of the <see cref="WWSite"/> Class.</value>
		[NotNull]
		public static SiteConstants GetSiteConstants()
		{
			// The WW_SITE class and its point, line, polygon and WW_POINT classes are tied
			// together with FID_SITE as the linking attribute. Both constructors pass these
			// constants to the base class.
			return new SiteConstants(FEATURE_CLASS_NAME, "WW_SITE_POINT", "WW_SITE_LINE", "WW_SITE_POLYGON", "WW_POINT", ATTRIBUTE_FID_SITE);
		}

		#endregion

		[NotNull]
		public IList<NodeFeature> ManholeList
		{
			get
			{
				// The manholes are queried on first access only and the list is then reused.
				// Changes to WW_POINT made afterwards are not picked up by this instance.
				if (_manholeList == null)
				{
					_manholeList = new List<NodeFeature>();
					// "WW_POINT" is the same point class name passed to SiteConstants in
					// GetSiteConstants.
					FeatureClass fcWwPoints = Connection.FeatureClasses.Get("WW_POINT");
					// FID is a number, so it is appended unquoted to the filter. The filter
					// matches points whose FID_SITE is this site.
					FeatureList features = fcWwPoints.GetFeatures(false, ATTRIBUTE_FID_SITE + " = " + Feature.FID);
					foreach (Feature feature in features)
					{
						// Create can return null for a point it does not accept. Such points are
						// skipped, so the list can be shorter than the query result.
						NodeFeature manhole = NodeFeature.Create(feature);
						if (manhole != null)
						{
							_manholeList.Add(manhole);
						}
					}
				}
				// The cached list itself is returned, not a copy, so callers that change it change
				// what later reads return.
				return _manholeList;
			}
		}

				#region Local Child Relations

				/// <summary>
		/// Gets all <see cref="WWSiteInspection"/>s for this <see cref="WWSite"/>.
		/// </summary>
		/// <remarks>Features are being cached within this Object to prevent needles retrieval from the Database.</remarks>
		[NotNull]
		public ReadOnlyCollection<WWSiteInspection> Inspections
		{
			get
			{
				// The inspections are loaded once and kept in inspectionList. The field carries
				// ClearFeatureCacheField, so a later read after that clearing queries again.
				if (inspectionList == null)
				{
					// An inspection belongs to this site when some WW_IMPORTED_FEATURE row links
					// it through FID_INSPECTION and has this site's FID in FID_FEATURE. Only the
					// table and column names are formatted into the text, with the invariant
					// culture. The FID itself is bound as the parameter FidSite.
					string query = string.Format(CultureInfo.InvariantCulture, @"exists (
select 1
from {0} i
where i.{1} = f.fid
and i.{2} = :{3})", "WW_IMPORTED_FEATURE", "FID_INSPECTION", "FID_FEATURE", "FidSite");
					FeatureClass inspectionFeatureClass = Connection.FeatureClasses.Get("WW_INSPECTION");
					// The parameter name must match the ":FidSite" placeholder built above.
					// Renaming one without the other breaks the query.
					FeatureList inspections = inspectionFeatureClass.GetFeatures(query, new DataParameter[] { new DataParameter("FidSite", DbDataType.Int32, FID, ParameterDirection.Input) });
					List<WWSiteInspection> wwSiteInspections = new List<WWSiteInspection>(inspections.Count);
					foreach (Feature inspection in inspections)
					{
						wwSiteInspections.Add(new WWSiteInspection(inspection));
					}
					inspectionList = wwSiteInspections;
				}
				// Callers get a read-only wrapper over the cached list, so they cannot add to or
				// remove from the cache. Items added to the cache later would still show through
				// the wrapper.
				return inspectionList.AsReadOnly();
			}
		}

		#endregion

		#region Local Parent Relations

		/// <summary>
		/// Gets a collection of <see cref="AccumulationBasin"/> ordered by the key field.
		/// </summary>
		/// <value>The child <see cref="AccumulationBasin"/> collection.</value>
		/// <seealso cref="AccumulationBasins"/>
		[NotNull]
		[Obsolete("Use AccumulationBasins instead", true)]
		public FeatureItemCollection<AccumulationBasin> AccBasins
		{
			// The Obsolete attribute is marked as an error, so any call to AccBasins fails to
			// compile. The getter only forwards to AccumulationBasins.
			get { return AccumulationBasins; }
		}

		#endregion

		/// <summary>
		/// Retrieves the latest <see cref="WWSiteInspection"/> for this <see cref="WWSite"/>. The latest <see cref="WWSiteInspection"/> is the one with the latest value for <see cref="WWSiteInspection.DateInspection"/>.
		/// If multiple <see cref="WWSiteInspection"/>s match the previously mentioned condition a random one will be returned.
		/// </summary>
		/// <returns>The latest <see cref="WWSiteInspection"/> is the one with the latest value for <see cref="WWSiteInspection.DateInspection"/>.</returns>
		/// <seealso cref="Inspections"/>
		[CanBeNull]
		public WWSiteInspection GetLatestInspection()
		{
			// Null dates lose to any real date. Among equal dates, the first one enumerated is
			// kept. If every date is null, the last inspection enumerated wins. For example, dates
			// (null, 2, 5, 5, null) pick the first 5. Dates (null, null) pick the second.
			WWSiteInspection result = null;

			foreach (WWSiteInspection inspection in Inspections)
			{
				// The first inspection seeds the result, so an empty Inspections list returns
				// null.
				if (result == null)
				{
					result = inspection;
					continue;
				}
				// Once the current pick has a date, only a strictly later non-null date can
				// replace it.
				if (result.DateInspection != null) // "latest" inspection is not null
				{
					if (inspection.DateInspection == null) // if current inspection is null
						continue; // skip check

					// The "<=" keeps the earlier-enumerated inspection on a tie. Changing it to
					// "<" would make the last of the equal dates win.
					if (inspection.DateInspection <= result.DateInspection) // check if current inspection is newer 
						continue;
				}
				// assign if
				// current inspection != null and latest inspection == null
				// current inspection > latest inspection
				result = inspection;
			}
			return result;
		}

		/// <summary>
		/// Retrieves the active <see cref="WWSiteInspection"/> for this <see cref="WWSite"/>. The active <see cref="WWSiteInspection"/> is defined as the first
		/// <see cref="WWSiteInspection"/> for which <c>IsLatest()</c> returns <c>true</c>.
		/// <para>If no active <see cref="WWSiteInspection"/> is found, the latest <see cref="WWSiteInspection"/> will be returned.</para>
		/// </summary>
		/// <returns>Active <see cref="WWSiteInspection"/>.</returns>
		/// <seealso cref="Inspections"/>
		/// <seealso cref="GetLatestInspection"/>
		[CanBeNull]
		public WWSiteInspection GetActiveInspection()
		{
			// This takes the first inspection, in Inspections order, whose IsLatest() is true.
			// Later ones that also return true are ignored.
			WWSiteInspection result = Inspections.FirstOrDefault(delegate(WWSiteInspection siteInspection)
			{
				return siteInspection.IsLatest();
			});

			// If no inspection is marked latest, the date-based choice is used. The result is null
			// only when there are no inspections at all.
			if (result == null)
				// if no active inspection, take the latest inspection
				result = GetLatestInspection();
			return result;
		}

		/// <summary>
		/// Retrieves a list of all the <see cref="WWSiteObservation"/>s of all inspections for which the <see cref="WWSiteObservation.IsLatest"/> property evaluates to true.
		/// </summary>
		/// <returns>A <see cref="List{T}"/> of <see cref="Observation"/>s</returns>
		[NotNull]
		public List<Observation> GetActiveObservations()
		{
			// The observations come from each inspection's SiteObservations, not from this site's
			// own SiteObservations property. The typed range variable casts every item to
			// WWSiteObservation, so an item of another type throws InvalidCastException. Each call
			// builds a new list.
			return (from inspection in Inspections from WWSiteObservation wwSiteObservation in inspection.SiteObservations where wwSiteObservation.IsLatest select wwSiteObservation).Cast<Observation>().ToList();
		}

		#region Local Attributes

		/// <summary>
		/// Gets or sets the <see cref="ADDRESSOFMANUFACTURER"/> attribute value.
		/// </summary>
		/// <remarks>Address of the manufacturer.</remarks>
		[CanBeNull]
		[FeatureAttribute(ATTRIBUTE_ADDRESSOFMANUFACTURER)]
		[AttributeValidationRule("WW_SITE", ATTRIBUTE_ADDRESSOFMANUFACTURER)]
		public string AddressOfManufacturer
		{
			get
			{
				// A database null reads as an empty string, so this getter does not return null
				// for a null column.
				Autodesk.Map.IM.Data.Attribute attrAddressOfManufacturer = Feature.Attributes.Get(ATTRIBUTE_ADDRESSOFMANUFACTURER);
				if (attrAddressOfManufacturer.IsDBNull)
				{
					return string.Empty;
				}

				return attrAddressOfManufacturer.ValueString;
			}
			set
			{
				Autodesk.Map.IM.Data.Attribute attrAddressOfManufacturer = Feature.Attributes.Get(ATTRIBUTE_ADDRESSOFMANUFACTURER);
				// Null and empty input are both stored as an empty string, never as a database
				// null. A null written here therefore reads back as "".
				if (!string.IsNullOrEmpty(value))
				{
					attrAddressOfManufacturer.Value = value;
				}
				else
				{
					attrAddressOfManufacturer.Value = string.Empty;
				}
			}
		}

		/// <summary>
		/// Gets or sets the <see cref="DATA_TRANSMISSION"/> attribute value.
		/// </summary>
		/// <remarks>Confirms if the system consists of an automatic data transmission device (true) or not (false).</remarks>
		[FeatureAttribute(ATTRIBUTE_DATA_TRANSMISSION)]
		[AttributeValidationRule("WW_SITE", ATTRIBUTE_DATA_TRANSMISSION)]
		public bool? DataTransmission
		{
			get
			{
				Autodesk.Map.IM.Data.Attribute attrDataTransmission = Feature.Attributes.Get(ATTRIBUTE_DATA_TRANSMISSION);
				return attrDataTransmission.ValueNullableBool;
			}
			set
			{
				Autodesk.Map.IM.Data.Attribute attrDataTransmission = Feature.Attributes.Get(ATTRIBUTE_DATA_TRANSMISSION);
				// A null value clears the column to null. Otherwise the unwrapped bool is stored.
				if (value != null)
				{
					attrDataTransmission.Value = (bool)value;
				}
				else
				{
					attrDataTransmission.Value = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets the <see cref="DATE_ACQUIRED"/> attribute value.
		/// </summary>
		/// <remarks>This is for Site capturing by GIS</remarks>
		[FeatureAttribute(ATTRIBUTE_DATE_ACQUIRED)]
		[AttributeValidationRule("WW_SITE", ATTRIBUTE_DATE_ACQUIRED)]
		public DateTime? DateAcquired
		{
			get
			{
				Autodesk.Map.IM.Data.Attribute attrDateAcquired = Feature.Attributes.Get(ATTRIBUTE_DATE_ACQUIRED);
				return attrDateAcquired.ValueNullableDateTime;
			}
			set
			{
				Autodesk.Map.IM.Data.Attribute attrDateAcquired = Feature.Attributes.Get(ATTRIBUTE_DATE_ACQUIRED);
				// A null value writes null. Any other value stores the plain DateTime.
				if (value != null)
				{
					attrDateAcquired.Value = (DateTime)value;
				}
				else
				{
					attrDateAcquired.Value = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets the <see cref="DATE_CREATION"/> attribute value.
		/// </summary>
		/// <remarks>The start date of operational readiness.</remarks>
		[FeatureAttribute(ATTRIBUTE_DATE_CREATION)]
		[AttributeValidationRule("WW_SITE", ATTRIBUTE_DATE_CREATION)]
		public DateTime? DateCreation
		{
			get
			{
				Autodesk.Map.IM.Data.Attribute attrDateCreation = Feature.Attributes.Get(ATTRIBUTE_DATE_CREATION);
				return attrDateCreation.ValueNullableDateTime;
			}
			set
			{
				Autodesk.Map.IM.Data.Attribute attrDateCreation = Feature.Attributes.Get(ATTRIBUTE_DATE_CREATION);
				if (value != null)
				{
					attrDateCreation.Value = (DateTime)value;
				}
				else
				{
					attrDateCreation.Value = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets the <see cref="DATE_STARTUP"/> attribute value.
		/// </summary>
		/// <remarks>This is for Site capturing by GIS</remarks>
		[FeatureAttribute(ATTRIBUTE_DATE_STARTUP)]
		[AttributeValidationRule("WW_SITE", ATTRIBUTE_DATE_STARTUP)]
		public DateTime? DateStartup
		{
			get
			{
				Autodesk.Map.IM.Data.Attribute attrDateStartup = Feature.Attributes.Get(ATTRIBUTE_DATE_STARTUP);
				return attrDateStartup.ValueNullableDateTime;
			}
			set
			{
				Autodesk.Map.IM.Data.Attribute attrDateStartup = Feature.Attributes.Get(ATTRIBUTE_DATE_STARTUP);
				if (value != null)
				{
					attrDateStartup.Value = (DateTime)value;
				}
				else
				{
					attrDateStartup.Value = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets the <see cref="FID_CONCESSIONAIRE"/> attribute value.
		/// </summary>
		/// <remarks>Concession holder, FID of the WW_CONTACT feature class</remarks>
		[FeatureAttribute(ATTRIBUTE_FID_CONCESSIONAIRE)]
		[AttributeValidationRule("WW_SITE", ATTRIBUTE_FID_CONCESSIONAIRE)]
		public long? ConcessionaireFID
		{
			get
			{
				Autodesk.Map.IM.Data.Attribute attrFidConcessionaire = Feature.Attributes.Get(ATTRIBUTE_FID_CONCESSIONAIRE);
				return attrFidConcessionaire.ValueNullableLong;
			}
			set
			{
				Autodesk.Map.IM.Data.Attribute attrFidConcessionaire = Feature.Attributes.Get(ATTRIBUTE_FID_CONCESSIONAIRE);
				// A null value removes the link to the contact. A number is stored as it is,
				// without checking that the contact exists.
				if (value != null)
				{
					attrFidConcessionaire.Value = (long)value;
				}
				else
				{
					attrFidConcessionaire.Value = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets the <see cref="FID_ENV_PARAMETERS"/> attribute value.
		/// </summary>
		/// <remarks>Environmental parameters, FID of the WW_ENV_PARAMETERS feature class</remarks>
		[FeatureAttribute(ATTRIBUTE_FID_ENV_PARAMETERS)]
		[AttributeValidationRule("WW_SITE", ATTRIBUTE_FID_ENV_PARAMETERS)]
		public long? EnvParametersFID
		{
			get
			{
				Autodesk.Map.IM.Data.Attribute attrFidEnvParameters = Feature.Attributes.Get(ATTRIBUTE_FID_ENV_PARAMETERS);
				return attrFidEnvParameters.ValueNullableLong;
			}
			set
			{
				Autodesk.Map.IM.Data.Attribute attrFidEnvParameters = Feature.Attributes.Get(ATTRIBUTE_FID_ENV_PARAMETERS);
				if (value != null)
				{
					attrFidEnvParameters.Value = (long)value;
				}
				else
				{
					attrFidEnvParameters.Value = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets the <see cref="FID_INSTALLER"/> attribute value.
		/// </summary>
		/// <remarks>Installer, FID of the WW_CONTACT feature class</remarks>
		[FeatureAttribute(ATTRIBUTE_FID_INSTALLER)]
		[AttributeValidationRule("WW_SITE", ATTRIBUTE_FID_INSTALLER)]
		public long? InstallerFID
		{
			get
			{
				Autodesk.Map.IM.Data.Attribute attrFidInstaller = Feature.Attributes.Get(ATTRIBUTE_FID_INSTALLER);
				return attrFidInstaller.ValueNullableLong;
			}
			set
			{
				Autodesk.Map.IM.Data.Attribute attrFidInstaller = Feature.Attributes.Get(ATTRIBUTE_FID_INSTALLER);
				if (value != null)
				{
					attrFidInstaller.Value = (long)value;
				}
				else
				{
					attrFidInstaller.Value = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets the <see cref="FID_LOCATION"/> attribute value.
		/// </summary>
		/// <remarks>FID of the WW_LOCATION feature class</remarks>
		[FeatureAttribute(ATTRIBUTE_FID_LOCATION)]
		[AttributeValidationRule("WW_SITE", ATTRIBUTE_FID_LOCATION)]
		public long? LocationFID
		{
			get
			{
				Autodesk.Map.IM.Data.Attribute attrFidLocation = Feature.Attributes.Get(ATTRIBUTE_FID_LOCATION);
				return attrFidLocation.ValueNullableLong;
			}
			set
			{
				Autodesk.Map.IM.Data.Attribute attrFidLocation = Feature.Attributes.Get(ATTRIBUTE_FID_LOCATION);
				if (value != null)
				{
					attrFidLocation.Value = (long)value;
				}
				else
				{
					attrFidLocation.Value = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets the <see cref="FID_MAINTENANCE"/> attribute value.
		/// </summary>
		/// <remarks>Maintenance, FID of the WW_CONTACT feature class</remarks>
		[FeatureAttribute(ATTRIBUTE_FID_MAINTENANCE)]
		[AttributeValidationRule("WW_SITE", ATTRIBUTE_FID_MAINTENANCE)]
		public long? MaintenanceFID
		{
			get
			{
				Autodesk.Map.IM.Data.Attribute attrFidMaintenance = Feature.Attributes.Get(ATTRIBUTE_FID_MAINTENANCE);
				return attrFidMaintenance.ValueNullableLong;
			}
			set
			{
				Autodesk.Map.IM.Data.Attribute attrFidMaintenance = Feature.Attributes.Get(ATTRIBUTE_FID_MAINTENANCE);
				if (value != null)
				{
					attrFidMaintenance.Value = (long)value;
				}
				else
				{
					attrFidMaintenance.Value = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets the <see cref="FID_OPERATOR"/> attribute value.
		/// </summary>
		/// <remarks>Operator, FID of the WW_CONTACT feature class</remarks>
		[FeatureAttribute(ATTRIBUTE_FID_OPERATOR)]
		[AttributeValidationRule("WW_SITE", ATTRIBUTE_FID_OPERATOR)]
		public long? OperatorFID
		{
			get
			{
				Autodesk.Map.IM.Data.Attribute attrFidOperator = Feature.Attributes.Get(ATTRIBUTE_FID_OPERATOR);
				return attrFidOperator.ValueNullableLong;
			}
			set
			{
				Autodesk.Map.IM.Data.Attribute attrFidOperator = Feature.Attributes.Get(ATTRIBUTE_FID_OPERATOR);
				if (value != null)
				{
					attrFidOperator.Value = (long)value;
				}
				else
				{
					attrFidOperator.Value = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets the <see cref="FID_OWNER"/> attribute value.
		/// </summary>
		/// <remarks>Owner, FID of the WW_CONTACT feature class</remarks>
		[FeatureAttribute(ATTRIBUTE_FID_OWNER)]
		[AttributeValidationRule("WW_SITE", ATTRIBUTE_FID_OWNER)]
		public long? OwnerFID
		{
			get
			{
				Autodesk.Map.IM.Data.Attribute attrFidOwner = Feature.Attributes.Get(ATTRIBUTE_FID_OWNER);
				return attrFidOwner.ValueNullableLong;
			}
			set
			{
				Autodesk.Map.IM.Data.Attribute attrFidOwner = Feature.Attributes.Get(ATTRIBUTE_FID_OWNER);
				if (value != null)
				{
					attrFidOwner.Value = (long)value;
				}
				else
				{
					attrFidOwner.Value = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets the <see cref="FID_SITE"/> attribute value.
		/// </summary>
		/// <remarks>
		/// Used as foreign key in WW_COALESCENCE_SEP, WW_EMULSION_SPLIT, WW_GREASE_TRAP, WW_HYD_FREE_OUTFALL,
		/// WW_HYD_STORAGE_SITE, WW_MARKER, WW_MAINTENANCE, WW_MISC_PLANT, WW_NEUTRALIZER, WW_OIL_WATER_SEP,
		/// WW_SITE_LINE, WW_SITE_POLYGON, and WW_SITE_REHABILITATION feature classes.
		/// </remarks>
		[FeatureAttribute(ATTRIBUTE_FID_SITE)]
		[AttributeValidationRule("WW_SITE", ATTRIBUTE_FID_SITE)]
		public long? SiteFID
		{
			get
			{
				Autodesk.Map.IM.Data.Attribute attrFidSite = Feature.Attributes.Get(ATTRIBUTE_FID_SITE);
				return attrFidSite.ValueNullableLong;
			}
			set
			{
				Autodesk.Map.IM.Data.Attribute attrFidSite = Feature.Attributes.Get(ATTRIBUTE_FID_SITE);
				// This stores the parent site's FID, which is read back by the Site property
				// below.
				if (value != null)
				{
					attrFidSite.Value = (long)value;
				}
				else
				{
					attrFidSite.Value = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets the <see cref="FID_TREATMENT_PLANT"/> attribute value.
		/// </summary>
		/// <remarks>Treatment plant, FID of the WW_TREATMENT_PLANT feature class</remarks>
		[FeatureAttribute(ATTRIBUTE_FID_TREATMENT_PLANT)]
		[AttributeValidationRule("WW_SITE", ATTRIBUTE_FID_TREATMENT_PLANT)]
		public long? TreatmentPlantFID
		{
			get
			{
				Autodesk.Map.IM.Data.Attribute attrFidTreatmentPlant = Feature.Attributes.Get(ATTRIBUTE_FID_TREATMENT_PLANT);
				return attrFidTreatmentPlant.ValueNullableLong;
			}
			set
			{
				Autodesk.Map.IM.Data.Attribute attrFidTreatmentPlant = Feature.Attributes.Get(ATTRIBUTE_FID_TREATMENT_PLANT);
				if (value != null)
				{
					attrFidTreatmentPlant.Value = (long)value;
				}
				else
				{
					attrFidTreatmentPlant.Value = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets the <see cref="FOOTPRINT"/> attribute value.
		/// </summary>
		/// <remarks>Area required for plant installation [m2].</remarks>
		[FeatureAttribute(ATTRIBUTE_FOOTPRINT)]
		[AttributeValidationRule("WW_SITE", ATTRIBUTE_FOOTPRINT)]
		public double? FootPrint
		{
			get
			{
				Autodesk.Map.IM.Data.Attribute attrFootPrint = Feature.Attributes.Get(ATTRIBUTE_FOOTPRINT);
				return attrFootPrint.ValueNullableDouble;
			}
			set
			{
				Autodesk.Map.IM.Data.Attribute attrFootPrint = Feature.Attributes.Get(ATTRIBUTE_FOOTPRINT);
				if (value != null)
				{
					attrFootPrint.Value = (double)value;
				}
				else
				{
					attrFootPrint.Value = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets the <see cref="GROUND_ELEVATION"/> attribute value.
		/// </summary>
		/// <remarks>Ground elevation</remarks>
		[FeatureAttribute(ATTRIBUTE_GROUND_ELEVATION)]
		[AttributeValidationRule("WW_SITE", ATTRIBUTE_GROUND_ELEVATION)]
		public double? GroundElevation
		{
			get
			{
				Autodesk.Map.IM.Data.Attribute attrGroundElevation = Feature.Attributes.Get(ATTRIBUTE_GROUND_ELEVATION);
				return attrGroundElevation.ValueNullableDouble;
			}
			set
			{
				Autodesk.Map.IM.Data.Attribute attrGroundElevation = Feature.Attributes.Get(ATTRIBUTE_GROUND_ELEVATION);
				if (value != null)
				{
					attrGroundElevation.Value = (double)value;
				}
				else
				{
					attrGroundElevation.Value = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets the <see cref="HOUSE"/> attribute value.
		/// </summary>
		/// <remarks>Serial number (house number). Unit of measurement: --</remarks>
		[CanBeNull]
		[FeatureAttribute(ATTRIBUTE_HOUSE)]
		[AttributeValidationRule("WW_SITE", ATTRIBUTE_HOUSE)]
		public string House
		{
			get
			{
				Autodesk.Map.IM.Data.Attribute attrHouse = Feature.Attributes.Get(ATTRIBUTE_HOUSE);
				if (attrHouse.IsDBNull)
				{
					return string.Empty;
				}

				return attrHouse.ValueString;
			}
			set
			{
				Autodesk.Map.IM.Data.Attribute attrHouse = Feature.Attributes.Get(ATTRIBUTE_HOUSE);
				if (!string.IsNullOrEmpty(value))
				{
					attrHouse.Value = value;
				}
				else
				{
					attrHouse.Value = string.Empty;
				}
			}
		}

		/// <summary>
		/// Gets or sets the <see cref="HOUSE_SUPPLEMENT"/> attribute value.
		/// </summary>
		/// <remarks>Serial number supplement - if applicable.</remarks>
		[CanBeNull]
		[FeatureAttribute(ATTRIBUTE_HOUSE_SUPPLEMENT)]
		[AttributeValidationRule("WW_SITE", ATTRIBUTE_HOUSE_SUPPLEMENT)]
		public string HouseSupplement
		{
			get
			{
				Autodesk.Map.IM.Data.Attribute attrHouseSupplement = Feature.Attributes.Get(ATTRIBUTE_HOUSE_SUPPLEMENT);
				if (attrHouseSupplement.IsDBNull)
				{
					return string.Empty;
				}

				return attrHouseSupplement.ValueString;
			}
			set
			{
				Autodesk.Map.IM.Data.Attribute attrHouseSupplement = Feature.Attributes.Get(ATTRIBUTE_HOUSE_SUPPLEMENT);
				if (!string.IsNullOrEmpty(value))
				{
					attrHouseSupplement.Value = value;
				}
				else
				{
					attrHouseSupplement.Value = string.Empty;
				}
			}
		}

		/// <summary>
		/// Gets or sets the <see cref="ID_ACCURACY"/> attribute value.
		/// </summary>
		/// <remarks>Criterion for accuracy of geographic coordinates, FID of the ID_ACCURACY table.</remarks>
		[FeatureAttribute(ATTRIBUTE_ID_ACCURACY)]
		[AttributeValidationRule("WW_SITE", ATTRIBUTE_ID_ACCURACY)]
		public long? AccuracyID
		{
			get
			{
				Autodesk.Map.IM.Data.Attribute attrAccuracyID = Feature.Attributes.Get(ATTRIBUTE_ID_ACCURACY);
				return attrAccuracyID.ValueNullableLong;
			}
			set
			{
				Autodesk.Map.IM.Data.Attribute attrAccuracyID = Feature.Attributes.Get(ATTRIBUTE_ID_ACCURACY);
				if (value != null)
				{
					attrAccuracyID.Value = (long)value;
				}
				else
				{
					attrAccuracyID.Value = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets the <see cref="ID_CONDITION"/> attribute value.
		/// </summary>
		/// <remarks>Criterion for structural condition, FID of the ID_CONDITION table.</remarks>
		[FeatureAttribute(ATTRIBUTE_ID_CONDITION)]
		[AttributeValidationRule("WW_SITE", ATTRIBUTE_ID_CONDITION)]
		public long? ConditionID
		{
			get
			{
				Autodesk.Map.IM.Data.Attribute attrConditionID = Feature.Attributes.Get(ATTRIBUTE_ID_CONDITION);
				return attrConditionID.ValueNullableLong;
			}
			set
			{
				Autodesk.Map.IM.Data.Attribute attrConditionID = Feature.Attributes.Get(ATTRIBUTE_ID_CONDITION);
				if (value != null)
				{
					attrConditionID.Value = (long)value;
				}
				else
				{
					attrConditionID.Value = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets the <see cref="ID_DISPOSITION_STATE"/> attribute value.
		/// </summary>
		/// <remarks>Criterion for disposition status, FID of the ID_DISPOSITION_STATE table.</remarks>
		[FeatureAttribute(ATTRIBUTE_ID_DISPOSITION_STATE)]
		[AttributeValidationRule("WW_SITE", ATTRIBUTE_ID_DISPOSITION_STATE)]
		public long? DispositionStateID
		{
			get
			{
				Autodesk.Map.IM.Data.Attribute attrDispositionStateID = Feature.Attributes.Get(ATTRIBUTE_ID_DISPOSITION_STATE);
				return attrDispositionStateID.ValueNullableLong;
			}
			set
			{
				Autodesk.Map.IM.Data.Attribute attrDispositionStateID = Feature.Attributes.Get(ATTRIBUTE_ID_DISPOSITION_STATE);
				if (value != null)
				{
					attrDispositionStateID.Value = (long)value;
				}
				else
				{
					attrDispositionStateID.Value = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets the <see cref="ID_FOUNDATION"/> attribute value.
		/// </summary>
		/// <remarks>Criterion for foundation, FID of the ID_FOUNDATION table.</remarks>
		[FeatureAttribute(ATTRIBUTE_ID_FOUNDATION)]
		[AttributeValidationRule("WW_SITE", ATTRIBUTE_ID_FOUNDATION)]
		public long? FoundationID
		{
			get
			{
				Autodesk.Map.IM.Data.Attribute attrFoundationID = Feature.Attributes.Get(ATTRIBUTE_ID_FOUNDATION);
				return attrFoundationID.ValueNullableLong;
			}
			set
			{
				Autodesk.Map.IM.Data.Attribute attrFoundationID = Feature.Attributes.Get(ATTRIBUTE_ID_FOUNDATION);
				if (value != null)
				{
					attrFoundationID.Value = (long)value;
				}
				else
				{
					attrFoundationID.Value = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets the <see cref="ID_FUNCTION"/> attribute value.
		/// </summary>
		/// <remarks>Criterion for wastewater function, FID of the ID_FUNCTION table.</remarks>
		[FeatureAttribute(ATTRIBUTE_ID_FUNCTION)]
		[AttributeValidationRule("WW_SITE", ATTRIBUTE_ID_FUNCTION)]
		public long? FunctionID
		{
			get
			{
				Autodesk.Map.IM.Data.Attribute attrFunctionID = Feature.Attributes.Get(ATTRIBUTE_ID_FUNCTION);
				return attrFunctionID.ValueNullableLong;
			}
			set
			{
				Autodesk.Map.IM.Data.Attribute attrFunctionID = Feature.Attributes.Get(ATTRIBUTE_ID_FUNCTION);
				if (value != null)
				{
					attrFunctionID.Value = (long)value;
				}
				else
				{
					attrFunctionID.Value = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets the <see cref="ID_HYDRAULIC_FUNCTION"/> attribute value.
		/// </summary>
		/// <remarks>Criterion for hydraulic function, FID of the ID_HYDRAULIC_FUNCTION table.</remarks>
		[FeatureAttribute(ATTRIBUTE_ID_HYDRAULIC_FUNCTION)]
		[AttributeValidationRule("WW_SITE", ATTRIBUTE_ID_HYDRAULIC_FUNCTION)]
		public long? HydraulicFunctionID
		{
			get
			{
				Autodesk.Map.IM.Data.Attribute attrHydraulicFunctionID = Feature.Attributes.Get(ATTRIBUTE_ID_HYDRAULIC_FUNCTION);
				return attrHydraulicFunctionID.ValueNullableLong;
			}
			set
			{
				Autodesk.Map.IM.Data.Attribute attrHydraulicFunctionID = Feature.Attributes.Get(ATTRIBUTE_ID_HYDRAULIC_FUNCTION);
				if (value != null)
				{
					attrHydraulicFunctionID.Value = (long)value;
				}
				else
				{
					attrHydraulicFunctionID.Value = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets the <see cref="ID_LAYING_TYPE"/> attribute value.
		/// </summary>
		/// <remarks>Criterion for laying type, FID of the ID_LAYING_TYPE table.</remarks>
		[FeatureAttribute(ATTRIBUTE_ID_LAYING_TYPE)]
		[AttributeValidationRule("WW_SITE", ATTRIBUTE_ID_LAYING_TYPE)]
		public long? LayingTypeID
		{
			get
			{
				Autodesk.Map.IM.Data.Attribute attrLayingTypeID = Feature.Attributes.Get(ATTRIBUTE_ID_LAYING_TYPE);
				return attrLayingTypeID.ValueNullableLong;
			}
			set
			{
				Autodesk.Map.IM.Data.Attribute attrLayingTypeID = Feature.Attributes.Get(ATTRIBUTE_ID_LAYING_TYPE);
				if (value != null)
				{
					attrLayingTypeID.Value = (long)value;
				}
				else
				{
					attrLayingTypeID.Value = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets the <see cref="ID_LOCATION"/> attribute value.
		/// </summary>
		/// <remarks>Criterion for site location, FID of the ID_LOCATION table.</remarks>
		[FeatureAttribute(ATTRIBUTE_ID_LOCATION)]
		[AttributeValidationRule("WW_SITE", ATTRIBUTE_ID_LOCATION)]
		public long? LocationID
		{
			get
			{
				Autodesk.Map.IM.Data.Attribute attrLocationID = Feature.Attributes.Get(ATTRIBUTE_ID_LOCATION);
				return attrLocationID.ValueNullableLong;
			}
			set
			{
				Autodesk.Map.IM.Data.Attribute attrLocationID = Feature.Attributes.Get(ATTRIBUTE_ID_LOCATION);
				if (value != null)
				{
					attrLocationID.Value = (long)value;
				}
				else
				{
					attrLocationID.Value = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets the <see cref="ID_MARKER_TYPE"/> attribute value.
		/// </summary>
		/// <remarks>Criterion for marker type, FID of the ID_MARKER_TYPE table.</remarks>
		[FeatureAttribute(ATTRIBUTE_ID_MARKER_TYPE)]
		[AttributeValidationRule("WW_SITE", ATTRIBUTE_ID_MARKER_TYPE)]
		public long? MarkerTypeID
		{
			get
			{
				Autodesk.Map.IM.Data.Attribute attrMarkerTypeID = Feature.Attributes.Get(ATTRIBUTE_ID_MARKER_TYPE);
				return attrMarkerTypeID.ValueNullableLong;
			}
			set
			{
				Autodesk.Map.IM.Data.Attribute attrMarkerTypeID = Feature.Attributes.Get(ATTRIBUTE_ID_MARKER_TYPE);
				if (value != null)
				{
					attrMarkerTypeID.Value = (long)value;
				}
				else
				{
					attrMarkerTypeID.Value = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets the <see cref="ID_MATERIAL"/> attribute value.
		/// </summary>
		/// <remarks>Criterion for structural material, FID of the ID_MATERIAL table.</remarks>
		[FeatureAttribute(ATTRIBUTE_ID_MATERIAL)]
		[AttributeValidationRule("WW_SITE", ATTRIBUTE_ID_MATERIAL)]
		public long? MaterialID
		{
			get
			{
				Autodesk.Map.IM.Data.Attribute attrMaterialID = Feature.Attributes.Get(ATTRIBUTE_ID_MATERIAL);
				return attrMaterialID.ValueNullableLong;
			}
			set
			{
				Autodesk.Map.IM.Data.Attribute attrMaterialID = Feature.Attributes.Get(ATTRIBUTE_ID_MATERIAL);
				if (value != null)
				{
					attrMaterialID.Value = (long)value;
				}
				else
				{
					attrMaterialID.Value = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets the <see cref="ID_OWNERSHIP"/> attribute value.
		/// </summary>
		/// <remarks>Criterion for ownership, FID of the ID_OWNERSHIP table.</remarks>
		[FeatureAttribute(ATTRIBUTE_ID_OWNERSHIP)]
		[AttributeValidationRule("WW_SITE", ATTRIBUTE_ID_OWNERSHIP)]
		public long? OwnershipID
		{
			get
			{
				Autodesk.Map.IM.Data.Attribute attrOwnershipID = Feature.Attributes.Get(ATTRIBUTE_ID_OWNERSHIP);
				return attrOwnershipID.ValueNullableLong;
			}
			set
			{
				Autodesk.Map.IM.Data.Attribute attrOwnershipID = Feature.Attributes.Get(ATTRIBUTE_ID_OWNERSHIP);
				if (value != null)
				{
					attrOwnershipID.Value = (long)value;
				}
				else
				{
					attrOwnershipID.Value = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets the <see cref="ID_PLANT_COMBINATION"/> attribute value.
		/// </summary>
		/// <remarks>Criterion for plant combination, FID of the ID_PLANT_COMBINATION table.</remarks>
		[FeatureAttribute(ATTRIBUTE_ID_PLANT_COMBINATION)]
		[AttributeValidationRule("WW_SITE", ATTRIBUTE_ID_PLANT_COMBINATION)]
		public long? PlantCombinationID
		{
			get
			{
				Autodesk.Map.IM.Data.Attribute attrPlantCombinationID = Feature.Attributes.Get(ATTRIBUTE_ID_PLANT_COMBINATION);
				return attrPlantCombinationID.ValueNullableLong;
			}
			set
			{
				Autodesk.Map.IM.Data.Attribute attrPlantCombinationID = Feature.Attributes.Get(ATTRIBUTE_ID_PLANT_COMBINATION);
				if (value != null)
				{
					attrPlantCombinationID.Value = (long)value;
				}
				else
				{
					attrPlantCombinationID.Value = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets the <see cref="ID_TYPE"/> attribute value.
		/// </summary>
		/// <remarks>Criterion for type, FID of the ID_TYPE table.</remarks>
		[FeatureAttribute(ATTRIBUTE_ID_TYPE)]
		[AttributeValidationRule("WW_SITE", ATTRIBUTE_ID_TYPE)]
		public long? TypeID
		{
			get
			{
				Autodesk.Map.IM.Data.Attribute attrTypeID = Feature.Attributes.Get(ATTRIBUTE_ID_TYPE);
				return attrTypeID.ValueNullableLong;
			}
			set
			{
				Autodesk.Map.IM.Data.Attribute attrTypeID = Feature.Attributes.Get(ATTRIBUTE_ID_TYPE);
				if (value != null)
				{
					attrTypeID.Value = (long)value;
				}
				else
				{
					attrTypeID.Value = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets the <see cref="IS_BYPASS"/> attribute value.
		/// </summary>
		/// <remarks>Confirms if the object is a bypass device (bypass), FID of the ID_DECISION table.</remarks>
		[FeatureAttribute(ATTRIBUTE_IS_BYPASS)]
		[AttributeValidationRule("WW_SITE", ATTRIBUTE_IS_BYPASS)]
		public bool? IsBypass
		{
			get
			{
				Autodesk.Map.IM.Data.Attribute attrIsBypass = Feature.Attributes.Get(ATTRIBUTE_IS_BYPASS);
				return attrIsBypass.ValueNullableBool;
			}
			set
			{
				Autodesk.Map.IM.Data.Attribute attrIsBypass = Feature.Attributes.Get(ATTRIBUTE_IS_BYPASS);
				if (value != null)
				{
					attrIsBypass.Value = (bool)value;
				}
				else
				{
					attrIsBypass.Value = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets the <see cref="IS_COMBINATION_PLANT"/> attribute value.
		/// </summary>
		/// <remarks>Defines if it is an individual plant (F) or a combined plant (T).</remarks>
		[FeatureAttribute(ATTRIBUTE_IS_COMBINATION_PLANT)]
		[AttributeValidationRule("WW_SITE", ATTRIBUTE_IS_COMBINATION_PLANT)]
		public bool? IsCombinationPlant
		{
			get
			{
				Autodesk.Map.IM.Data.Attribute attrIsCombinationPlant = Feature.Attributes.Get(ATTRIBUTE_IS_COMBINATION_PLANT);
				return attrIsCombinationPlant.ValueNullableBool;
			}
			set
			{
				Autodesk.Map.IM.Data.Attribute attrIsCombinationPlant = Feature.Attributes.Get(ATTRIBUTE_IS_COMBINATION_PLANT);
				if (value != null)
				{
					attrIsCombinationPlant.Value = (bool)value;
				}
				else
				{
					attrIsCombinationPlant.Value = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets the <see cref="IS_HANDOVER"/> attribute value.
		/// </summary>
		/// <remarks>Confirms if the object is handed over (true) or not (false).</remarks>
		[FeatureAttribute(ATTRIBUTE_IS_HANDOVER)]
		[AttributeValidationRule("WW_SITE", ATTRIBUTE_IS_HANDOVER)]
		public bool? IsHandover
		{
			get
			{
				Autodesk.Map.IM.Data.Attribute attrIsHandover = Feature.Attributes.Get(ATTRIBUTE_IS_HANDOVER);
				return attrIsHandover.ValueNullableBool;
			}
			set
			{
				Autodesk.Map.IM.Data.Attribute attrIsHandover = Feature.Attributes.Get(ATTRIBUTE_IS_HANDOVER);
				if (value != null)
				{
					attrIsHandover.Value = (bool)value;
				}
				else
				{
					attrIsHandover.Value = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets the <see cref="LISA_GUID"/> attribute value.
		/// </summary>
		/// <remarks>Global Unique Identifier of type GUID for data exchange with UIS</remarks>
		[CanBeNull]
		[FeatureAttribute(ATTRIBUTE_LISA_GUID)]
		[AttributeValidationRule("WW_SITE", ATTRIBUTE_LISA_GUID)]
		public string LisaGuid
		{
			get
			{
				Autodesk.Map.IM.Data.Attribute attrLisaGuid = Feature.Attributes.Get(ATTRIBUTE_LISA_GUID);
				if (attrLisaGuid.IsDBNull)
				{
					return string.Empty;
				}

				return attrLisaGuid.ValueString;
			}
			set
			{
				Autodesk.Map.IM.Data.Attribute attrLisaGuid = Feature.Attributes.Get(ATTRIBUTE_LISA_GUID);
				if (!string.IsNullOrEmpty(value))
				{
					attrLisaGuid.Value = value;
				}
				else
				{
					attrLisaGuid.Value = string.Empty;
				}
			}
		}

		/// <summary>
		/// Gets or sets the <see cref="LOCATION"/> attribute value.
		/// </summary>
		/// <remarks>Description of the site location.</remarks>
		[CanBeNull]
		[FeatureAttribute(ATTRIBUTE_LOCATION)]
		[AttributeValidationRule("WW_SITE", ATTRIBUTE_LOCATION)]
		public string LocationString
		{
			get
			{
				Autodesk.Map.IM.Data.Attribute attrLocation = Feature.Attributes.Get(ATTRIBUTE_LOCATION);
				if (attrLocation.IsDBNull)
				{
					return string.Empty;
				}

				return attrLocation.ValueString;
			}
			set
			{
				Autodesk.Map.IM.Data.Attribute attrLocation = Feature.Attributes.Get(ATTRIBUTE_LOCATION);
				if (!string.IsNullOrEmpty(value))
				{
					attrLocation.Value = value;
				}
				else
				{
					attrLocation.Value = string.Empty;
				}
			}
		}

		/// <summary>
		/// Gets or sets the <see cref="MANUFACTURER_TYPE"/> attribute value.
		/// </summary>
		/// <remarks>Manufacturer type or serial number.</remarks>
		[CanBeNull]
		[FeatureAttribute(ATTRIBUTE_MANUFACTURER_TYPE)]
		[AttributeValidationRule("WW_SITE", ATTRIBUTE_MANUFACTURER_TYPE)]
		public string ManufacturerType
		{
			get
			{
				Autodesk.Map.IM.Data.Attribute attrManufacturerType = Feature.Attributes.Get(ATTRIBUTE_MANUFACTURER_TYPE);
				if (attrManufacturerType.IsDBNull)
				{
					return string.Empty;
				}

				return attrManufacturerType.ValueString;
			}
			set
			{
				Autodesk.Map.IM.Data.Attribute attrManufacturerType = Feature.Attributes.Get(ATTRIBUTE_MANUFACTURER_TYPE);
				if (!string.IsNullOrEmpty(value))
				{
					attrManufacturerType.Value = value;
				}
				else
				{
					attrManufacturerType.Value = string.Empty;
				}
			}
		}

		/// <summary>
		/// Gets or sets the <see cref="NAME_NUMBER"/> attribute value.
		/// </summary>
		/// <remarks>Name/number of a system (e.g. Rakau 500, Modular Vertical).</remarks>
		[CanBeNull]
		[FeatureAttribute(ATTRIBUTE_NAME_NUMBER)]
		[AttributeValidationRule("WW_SITE", ATTRIBUTE_NAME_NUMBER)]
		public string NameNumber
		{
			get
			{
				Autodesk.Map.IM.Data.Attribute attrNameNumber = Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER);
				if (attrNameNumber.IsDBNull)
				{
					return string.Empty;
				}

				return attrNameNumber.ValueString;
			}
			set
			{
				Autodesk.Map.IM.Data.Attribute attrNameNumber = Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER);
				if (!string.IsNullOrEmpty(value))
				{
					attrNameNumber.Value = value;
				}
				else
				{
					attrNameNumber.Value = string.Empty;
				}
			}
		}

		/// <summary>
		/// Gets or sets the <see cref="NAME_NUMBER_1"/> attribute value.
		/// </summary>
		/// <remarks>
		/// Additional identification of the system.
		/// Unit of measurement: --
		/// </remarks>
		[CanBeNull]
		[FeatureAttribute(ATTRIBUTE_NAME_NUMBER_1)]
		[AttributeValidationRule("WW_SITE", ATTRIBUTE_NAME_NUMBER_1)]
		public string NameNumber1
		{
			get
			{
				Autodesk.Map.IM.Data.Attribute attrNameNumber1 = Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER_1);
				if (attrNameNumber1.IsDBNull)
				{
					return string.Empty;
				}

				return attrNameNumber1.ValueString;
			}
			set
			{
				Autodesk.Map.IM.Data.Attribute attrNameNumber1 = Feature.Attributes.Get(ATTRIBUTE_NAME_NUMBER_1);
				if (!string.IsNullOrEmpty(value))
				{
					attrNameNumber1.Value = value;
				}
				else
				{
					attrNameNumber1.Value = string.Empty;
				}
			}
		}

		/// <summary>
		/// Gets or sets the <see cref="NARRATIVE"/> attribute value.
		/// </summary>
		/// <remarks>Facility description and classification.</remarks>
		[CanBeNull]
		[FeatureAttribute(ATTRIBUTE_NARRATIVE)]
		[AttributeValidationRule("WW_SITE", ATTRIBUTE_NARRATIVE)]
		public string Narrative
		{
			get
			{
				Autodesk.Map.IM.Data.Attribute attrNarrative = Feature.Attributes.Get(ATTRIBUTE_NARRATIVE);
				if (attrNarrative.IsDBNull)
				{
					return string.Empty;
				}

				return attrNarrative.ValueString;
			}
			set
			{
				Autodesk.Map.IM.Data.Attribute attrNarrative = Feature.Attributes.Get(ATTRIBUTE_NARRATIVE);
				if (!string.IsNullOrEmpty(value))
				{
					attrNarrative.Value = value;
				}
				else
				{
					attrNarrative.Value = string.Empty;
				}
			}
		}

		/// <summary>
		/// Gets or sets the <see cref="SEQUENCEID"/> attribute value.
		/// </summary>
		/// <remarks>FID of the WW_CLASS feature class.</remarks>
		[FeatureAttribute(ATTRIBUTE_SEQUENCEID)]
		[AttributeValidationRule("WW_SITE", ATTRIBUTE_SEQUENCEID)]
		public long? SequenceID
		{
			get
			{
				Autodesk.Map.IM.Data.Attribute attrSequenceID = Feature.Attributes.Get(ATTRIBUTE_SEQUENCEID);
				return attrSequenceID.ValueNullableLong;
			}
			set
			{
				Autodesk.Map.IM.Data.Attribute attrSequenceID = Feature.Attributes.Get(ATTRIBUTE_SEQUENCEID);
				if (value != null)
				{
					attrSequenceID.Value = (long)value;
				}
				else
				{
					attrSequenceID.Value = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets the <see cref="SERIAL_NUMBER"/> attribute value.
		/// </summary>
		/// <remarks>Serial number of the facility by manufacturer.</remarks>
		[CanBeNull]
		[FeatureAttribute(ATTRIBUTE_SERIAL_NUMBER)]
		[AttributeValidationRule("WW_SITE", ATTRIBUTE_SERIAL_NUMBER)]
		public string SerialNumber
		{
			get
			{
				Autodesk.Map.IM.Data.Attribute attrSerialNumber = Feature.Attributes.Get(ATTRIBUTE_SERIAL_NUMBER);
				if (attrSerialNumber.IsDBNull)
				{
					return string.Empty;
				}

				return attrSerialNumber.ValueString;
			}
			set
			{
				Autodesk.Map.IM.Data.Attribute attrSerialNumber = Feature.Attributes.Get(ATTRIBUTE_SERIAL_NUMBER);
				if (!string.IsNullOrEmpty(value))
				{
					attrSerialNumber.Value = value;
				}
				else
				{
					attrSerialNumber.Value = string.Empty;
				}
			}
		}

		/// <summary>
		/// Gets or sets the <see cref="SERVICE"/> attribute value.
		/// </summary>
		/// <remarks>Service life of the system [years]</remarks>
		[CanBeNull]
		[FeatureAttribute(ATTRIBUTE_SERVICE)]
		[AttributeValidationRule("WW_SITE", ATTRIBUTE_SERVICE)]
		public string Service
		{
			get
			{
				// SERVICE is held as a string, so any text is accepted here. A null column reads
				// as "".
				Autodesk.Map.IM.Data.Attribute attrService = Feature.Attributes.Get(ATTRIBUTE_SERVICE);
				if (attrService.IsDBNull)
				{
					return string.Empty;
				}

				return attrService.ValueString;
			}
			set
			{
				Autodesk.Map.IM.Data.Attribute attrService = Feature.Attributes.Get(ATTRIBUTE_SERVICE);
				if (!string.IsNullOrEmpty(value))
				{
					attrService.Value = value;
				}
				else
				{
					attrService.Value = string.Empty;
				}
			}
		}

		/// <summary>
		/// Gets or sets the <see cref="SITE_DEPTH"/> attribute value.
		/// </summary>
		/// <remarks>Total depth of the entire component. [m]</remarks>
		[FeatureAttribute(ATTRIBUTE_SITE_DEPTH)]
		[AttributeValidationRule("WW_SITE", ATTRIBUTE_SITE_DEPTH)]
		public double? SiteDepth
		{
			get
			{
				Autodesk.Map.IM.Data.Attribute attrSiteDepth = Feature.Attributes.Get(ATTRIBUTE_SITE_DEPTH);
				return attrSiteDepth.ValueNullableDouble;
			}
			set
			{
				Autodesk.Map.IM.Data.Attribute attrSiteDepth = Feature.Attributes.Get(ATTRIBUTE_SITE_DEPTH);
				if (value != null)
				{
					attrSiteDepth.Value = (double)value;
				}
				else
				{
					attrSiteDepth.Value = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets the <see cref="SITE_LENGTH"/> attribute value.
		/// </summary>
		/// <remarks>Total length of tank, trench, or body of water. [m].</remarks>
		[FeatureAttribute(ATTRIBUTE_SITE_LENGTH)]
		[AttributeValidationRule("WW_SITE", ATTRIBUTE_SITE_LENGTH)]
		public double? SiteLength
		{
			get
			{
				Autodesk.Map.IM.Data.Attribute attrSiteLength = Feature.Attributes.Get(ATTRIBUTE_SITE_LENGTH);
				return attrSiteLength.ValueNullableDouble;
			}
			set
			{
				Autodesk.Map.IM.Data.Attribute attrSiteLength = Feature.Attributes.Get(ATTRIBUTE_SITE_LENGTH);
				if (value != null)
				{
					attrSiteLength.Value = (double)value;
				}
				else
				{
					attrSiteLength.Value = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets the <see cref="SITE_WIDTH"/> attribute value.
		/// </summary>
		/// <remarks>Diameter of vertical tanks or widths of tanks of pipes. [m]</remarks>
		[FeatureAttribute(ATTRIBUTE_SITE_WIDTH)]
		[AttributeValidationRule("WW_SITE", ATTRIBUTE_SITE_WIDTH)]
		public double? SiteWidth
		{
			get
			{
				Autodesk.Map.IM.Data.Attribute attrSiteWidth = Feature.Attributes.Get(ATTRIBUTE_SITE_WIDTH);
				return attrSiteWidth.ValueNullableDouble;
			}
			set
			{
				Autodesk.Map.IM.Data.Attribute attrSiteWidth = Feature.Attributes.Get(ATTRIBUTE_SITE_WIDTH);
				if (value != null)
				{
					attrSiteWidth.Value = (double)value;
				}
				else
				{
					attrSiteWidth.Value = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets the <see cref="SPACE_ABOVE_GROUND"/> attribute value.
		/// </summary>
		/// <remarks>Total height above the ground. [m]</remarks>
		[FeatureAttribute(ATTRIBUTE_SPACE_ABOVE_GROUND)]
		[AttributeValidationRule("WW_SITE", ATTRIBUTE_SPACE_ABOVE_GROUND)]
		public double? SpaceAboveGround
		{
			get
			{
				Autodesk.Map.IM.Data.Attribute attrSpaceAboveGround = Feature.Attributes.Get(ATTRIBUTE_SPACE_ABOVE_GROUND);
				return attrSpaceAboveGround.ValueNullableDouble;
			}
			set
			{
				Autodesk.Map.IM.Data.Attribute attrSpaceAboveGround = Feature.Attributes.Get(ATTRIBUTE_SPACE_ABOVE_GROUND);
				if (value != null)
				{
					attrSpaceAboveGround.Value = (double)value;
				}
				else
				{
					attrSpaceAboveGround.Value = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets the <see cref="SPACE_BELOW_GROUND"/> attribute value.
		/// </summary>
		/// <remarks>This is for Site capturing by GIS</remarks>
		[FeatureAttribute(ATTRIBUTE_SPACE_BELOW_GROUND)]
		[AttributeValidationRule("WW_SITE", ATTRIBUTE_SPACE_BELOW_GROUND)]
		public double? SpaceBelowGround
		{
			get
			{
				Autodesk.Map.IM.Data.Attribute attrSpaceBelowGround = Feature.Attributes.Get(ATTRIBUTE_SPACE_BELOW_GROUND);
				return attrSpaceBelowGround.ValueNullableDouble;
			}
			set
			{
				Autodesk.Map.IM.Data.Attribute attrSpaceBelowGround = Feature.Attributes.Get(ATTRIBUTE_SPACE_BELOW_GROUND);
				if (value != null)
				{
					attrSpaceBelowGround.Value = (double)value;
				}
				else
				{
					attrSpaceBelowGround.Value = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets the <see cref="UFIS_CONSTRUCTIONNUMBER"/> attribute value.
		/// </summary>
		/// <remarks>Synchronization field for UFIS</remarks>
		[FeatureAttribute(ATTRIBUTE_UFIS_CONSTRUCTIONNUMBER)]
		[AttributeValidationRule("WW_SITE", ATTRIBUTE_UFIS_CONSTRUCTIONNUMBER)]
		public long? UfisConstructionNumber
		{
			get
			{
				Autodesk.Map.IM.Data.Attribute attrUfisConstructionNumber = Feature.Attributes.Get(ATTRIBUTE_UFIS_CONSTRUCTIONNUMBER);
				return attrUfisConstructionNumber.ValueNullableLong;
			}
			set
			{
				Autodesk.Map.IM.Data.Attribute attrUfisConstructionNumber = Feature.Attributes.Get(ATTRIBUTE_UFIS_CONSTRUCTIONNUMBER);
				if (value != null)
				{
					attrUfisConstructionNumber.Value = (long)value;
				}
				else
				{
					attrUfisConstructionNumber.Value = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets the <see cref="USER_FLAG"/> attribute value.
		/// </summary>
		/// <remarks>Additional flag for the user.</remarks>
		[CanBeNull]
		[FeatureAttribute(ATTRIBUTE_USER_FLAG)]
		[AttributeValidationRule("WW_SITE", ATTRIBUTE_USER_FLAG)]
		public string UserFlag
		{
			get
			{
				Autodesk.Map.IM.Data.Attribute attrUserFlag = Feature.Attributes.Get(ATTRIBUTE_USER_FLAG);
				if (attrUserFlag.IsDBNull)
				{
					return string.Empty;
				}

				return attrUserFlag.ValueString;
			}
			set
			{
				Autodesk.Map.IM.Data.Attribute attrUserFlag = Feature.Attributes.Get(ATTRIBUTE_USER_FLAG);
				if (!string.IsNullOrEmpty(value))
				{
					attrUserFlag.Value = value;
				}
				else
				{
					attrUserFlag.Value = string.Empty;
				}
			}
		}

		#endregion

		#region GlobalChildRelations

		/// <summary>
		/// Gets a collection of <see cref="AccumulationBasin"/> ordered by the key field.
		/// </summary>
		/// <value>The child <see cref="AccumulationBasin"/> collection.</value>
		[ChildRelation("WW_ACC_BASIN", "FID", "FID", RelationType.OneToMany)]
		[NotNull]
		public FeatureItemCollection<AccumulationBasin> AccumulationBasins
		{
			get
			{
			    // Each child collection is built on first access and kept until a
			    // ClearFeatureCacheField clearing. In memory mode, an empty collection bound to
			    // the connection is created without any query.
			    if (collectionAccumulationBasins == null)
			    {
			        if (IsMemoryMode)
			        {
			            collectionAccumulationBasins = new FeatureItemCollection<AccumulationBasin>(Connection);
			        }
			        else
			        {
			            // Basins are found by FID_SITE equal to this site's FID.
			            collectionAccumulationBasins = UtilityFeatureItem.Get<AccumulationBasin, FeatureItemCollection<AccumulationBasin>>(Connection, "WW_ACC_BASIN", ATTRIBUTE_FID_SITE, FID);
			        }
			    }
			    return collectionAccumulationBasins;
			}
		}
		/// <summary>
		/// Gets a collection of <see cref="CoalescenceSep"/> ordered by the key field.
		/// </summary>
		/// <value>The child <see cref="CoalescenceSep"/> collection.</value>
		[ChildRelation("WW_COALESCENCE_SEP", "FID", "FID", RelationType.OneToMany)]
		[NotNull]
		public FeatureItemCollection<CoalescenceSep> CoalescenceSeps
		{
			get
			{
			    if (collectionCoalescenceSeps == null)
			    {
			        if (IsMemoryMode)
			        {
			            collectionCoalescenceSeps = new FeatureItemCollection<CoalescenceSep>(Connection);
			        }
			        else
			        {
			            collectionCoalescenceSeps = UtilityFeatureItem.Get<CoalescenceSep, FeatureItemCollection<CoalescenceSep>>(Connection, "WW_COALESCENCE_SEP", ATTRIBUTE_FID_SITE, FID);
			        }
			    }
			    return collectionCoalescenceSeps;
			}
		}
		/// <summary>
		/// Gets a collection of <see cref="EmulsionSplit"/> ordered by the key field.
		/// </summary>
		/// <value>The child <see cref="EmulsionSplit"/> collection.</value>
		[ChildRelation("WW_EMULSION_SPLIT", "FID", "FID", RelationType.OneToMany)]
		[NotNull]
		public FeatureItemCollection<EmulsionSplit> EmulsionSplits
		{
			get
			{
			    if (collectionEmulsionSplits == null)
			    {
			        if (IsMemoryMode)
			        {
			            collectionEmulsionSplits = new FeatureItemCollection<EmulsionSplit>(Connection);
			        }
			        else
			        {
			            collectionEmulsionSplits = UtilityFeatureItem.Get<EmulsionSplit, FeatureItemCollection<EmulsionSplit>>(Connection, "WW_EMULSION_SPLIT", ATTRIBUTE_FID_SITE, FID);
			        }
			    }
			    return collectionEmulsionSplits;
			}
		}
		/// <summary>
		/// Gets a collection of <see cref="GreaseTrap"/> ordered by the key field.
		/// </summary>
		/// <value>The child <see cref="GreaseTrap"/> collection.</value>
		[ChildRelation("WW_GREASE_TRAP", "FID", "FID", RelationType.OneToMany)]
		[NotNull]
		public FeatureItemCollection<GreaseTrap> GreaseTraps
		{
			get
			{
			    if (collectionGreaseTraps == null)
			    {
			        if (IsMemoryMode)
			        {
			            collectionGreaseTraps = new FeatureItemCollection<GreaseTrap>(Connection);
			        }
			        else
			        {
			            collectionGreaseTraps = UtilityFeatureItem.Get<GreaseTrap, FeatureItemCollection<GreaseTrap>>(Connection, "WW_GREASE_TRAP", ATTRIBUTE_FID_SITE, FID);
			        }
			    }
			    return collectionGreaseTraps;
			}
		}
		/// <summary>
		/// Gets a collection of <see cref="GritChamber"/> ordered by the key field.
		/// </summary>
		/// <value>The child <see cref="GritChamber"/> collection.</value>
		[ChildRelation("WW_GRIT_CHAMBER", "FID", "FID", RelationType.OneToMany)]
		[NotNull]
		public FeatureItemCollection<GritChamber> GritChambers
		{
			get
			{
			    if (collectionGritChambers == null)
			    {
			        if (IsMemoryMode)
			        {
			            collectionGritChambers = new FeatureItemCollection<GritChamber>(Connection);
			        }
			        else
			        {
			            collectionGritChambers = UtilityFeatureItem.Get<GritChamber, FeatureItemCollection<GritChamber>>(Connection, "WW_GRIT_CHAMBER", ATTRIBUTE_FID_SITE, FID);
			        }
			    }
			    return collectionGritChambers;
			}
		}
		/// <summary>
		/// Gets a collection of <see cref="HydFreeOutfall"/> ordered by the key field.
		/// </summary>
		/// <value>The child <see cref="HydFreeOutfall"/> collection.</value>
		[ChildRelation("WW_HYD_FREE_OUTFALL", "FID", "FID", RelationType.OneToMany)]
		[NotNull]
		public FeatureItemCollection<HydFreeOutfall> HydFreeOutfalls
		{
			get
			{
			    if (collectionHydFreeOutfalls == null)
			    {
			        if (IsMemoryMode)
			        {
			            collectionHydFreeOutfalls = new FeatureItemCollection<HydFreeOutfall>(Connection);
			        }
			        else
			        {
			            // Unlike the FID_SITE children, outfalls are looked up through their
			            // FID_FEATURE column, and through FeatureItem instead of
			            // UtilityFeatureItem.
			            collectionHydFreeOutfalls = FeatureItem.Get<HydFreeOutfall, FeatureItemCollection<HydFreeOutfall>>(Connection, "WW_HYD_FREE_OUTFALL", "FID_FEATURE", FID);
			        }
			    }
			    return collectionHydFreeOutfalls;
			}
		}
		/// <summary>
		/// Gets a collection of <see cref="HydStorageSite"/> ordered by the key field.
		/// </summary>
		/// <value>The child <see cref="HydStorageSite"/> collection.</value>
		[ChildRelation("WW_HYD_STORAGE_SITE", "FID", "FID", RelationType.OneToMany)]
		[NotNull]
		public FeatureItemCollection<HydStorageSite> HydStorageSites
		{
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
			            collectionHydStorageSites = FeatureItem.Get<HydStorageSite, FeatureItemCollection<HydStorageSite>>(Connection, "WW_HYD_STORAGE_SITE", "FID_FEATURE", FID);
			        }
			    }
			    return collectionHydStorageSites;
			}
		}
		/// <summary>
		/// Gets a collection of <see cref="ImportedFeature"/> ordered by the key field.
		/// </summary>
		/// <value>The child <see cref="ImportedFeature"/> collection.</value>
		[ChildRelation("WW_IMPORTED_FEATURE", "FID", "FID", RelationType.OneToMany)]
		[NotNull]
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
			            // Imported features are matched on FID_FEATURE. These are the same rows
			            // the Inspections query uses to link inspections to this site.
			            collectionImportedFeatures = FeatureItem.Get<ImportedFeature, FeatureItemCollection<ImportedFeature>>(Connection, "WW_IMPORTED_FEATURE", "FID_FEATURE", FID);
			        }
			    }
			    return collectionImportedFeatures;
			}
		}
		/// <summary>
		/// Gets a collection of <see cref="Maintenance"/> ordered by the key field.
		/// </summary>
		/// <value>The child <see cref="Maintenance"/> collection.</value>
		[ChildRelation("WW_MAINTENANCE", "FID", "FID", RelationType.OneToMany)]
		[NotNull]
		public FeatureItemCollection<Maintenance> Maintenances
		{
			get
			{
			    if (collectionMaintenances == null)
			    {
			        if (IsMemoryMode)
			        {
			            collectionMaintenances = new FeatureItemCollection<Maintenance>(Connection);
			        }
			        else
			        {
			            // Maintenances are matched on FID_FEATURE, not FID_SITE.
			            collectionMaintenances = FeatureItem.Get<Maintenance, FeatureItemCollection<Maintenance>>(Connection, "WW_MAINTENANCE", "FID_FEATURE", FID);
			        }
			    }
			    return collectionMaintenances;
			}
		}
		/// <summary>
		/// Gets a collection of <see cref="Marker"/> ordered by the key field.
		/// </summary>
		/// <value>The child <see cref="Marker"/> collection.</value>
		[ChildRelation("WW_MARKER", "FID", "FID", RelationType.OneToMany)]
		[NotNull]
		public FeatureItemCollection<Marker> Markers
		{
			get
			{
			    if (collectionMarkers == null)
			    {
			        if (IsMemoryMode)
			        {
			            collectionMarkers = new FeatureItemCollection<Marker>(Connection);
			        }
			        else
			        {
			            // Markers are matched on FID_FEATURE, not FID_SITE.
			            collectionMarkers = FeatureItem.Get<Marker, FeatureItemCollection<Marker>>(Connection, "WW_MARKER", "FID_FEATURE", FID);
			        }
			    }
			    return collectionMarkers;
			}
		}
		/// <summary>
		/// Gets a collection of <see cref="MiscPlant"/> ordered by the key field.
		/// </summary>
		/// <value>The child <see cref="MiscPlant"/> collection.</value>
		[ChildRelation("WW_MISC_PLANT", "FID", "FID", RelationType.OneToMany)]
		[NotNull]
		public FeatureItemCollection<MiscPlant> MiscPlants
		{
			get
			{
			    if (collectionMiscPlants == null)
			    {
			        if (IsMemoryMode)
			        {
			            collectionMiscPlants = new FeatureItemCollection<MiscPlant>(Connection);
			        }
			        else
			        {
			            collectionMiscPlants = UtilityFeatureItem.Get<MiscPlant, FeatureItemCollection<MiscPlant>>(Connection, "WW_MISC_PLANT", ATTRIBUTE_FID_SITE, FID);
			        }
			    }
			    return collectionMiscPlants;
			}
		}
		/// <summary>
		/// Gets a collection of <see cref="Neutralizer"/> ordered by the key field.
		/// </summary>
		/// <value>The child <see cref="Neutralizer"/> collection.</value>
		[ChildRelation("WW_NEUTRALIZER", "FID", "FID", RelationType.OneToMany)]
		[NotNull]
		public FeatureItemCollection<Neutralizer> Neutralizers
		{
			get
			{
			    if (collectionNeutralizers == null)
			    {
			        if (IsMemoryMode)
			        {
			            collectionNeutralizers = new FeatureItemCollection<Neutralizer>(Connection);
			        }
			        else
			        {
			            collectionNeutralizers = UtilityFeatureItem.Get<Neutralizer, FeatureItemCollection<Neutralizer>>(Connection, "WW_NEUTRALIZER", ATTRIBUTE_FID_SITE, FID);
			        }
			    }
			    return collectionNeutralizers;
			}
		}
		/// <summary>
		/// Gets a collection of <see cref="OilWaterSep"/> ordered by the key field.
		/// </summary>
		/// <value>The child <see cref="OilWaterSep"/> collection.</value>
		[ChildRelation("WW_OIL_WATER_SEP", "FID", "FID", RelationType.OneToMany)]
		[NotNull]
		public FeatureItemCollection<OilWaterSep> OilWaterSeps
		{
			get
			{
			    if (collectionOilWaterSeps == null)
			    {
			        if (IsMemoryMode)
			        {
			            collectionOilWaterSeps = new FeatureItemCollection<OilWaterSep>(Connection);
			        }
			        else
			        {
			            collectionOilWaterSeps = UtilityFeatureItem.Get<OilWaterSep, FeatureItemCollection<OilWaterSep>>(Connection, "WW_OIL_WATER_SEP", ATTRIBUTE_FID_SITE, FID);
			        }
			    }
			    return collectionOilWaterSeps;
			}
		}

		#endregion

		#region GlobalParentRelations

		/// <summary>
		/// Gets the parent <see cref="Contact"/> to this instance over the <see cref="ConcessionaireFID"/> field.
		/// If <see cref="ConcessionaireFID"/> is <c>null</c> or no <see cref="Contact"/> can be found for the parent on,
		/// <c>null</c> will be returned.
		/// </summary>
		/// <value>Parent <see cref="Contact"/> or null.</value>
		[ParentRelation("WW_CONTACT", "FID", "FID_CONCESSIONAIRE")]
		[CanBeNull]
		public Contact ConcessionaireContact
		{
			get
			{
				// A null FID returns null without a query. The parent is not cached, so every read
				// fetches it again.
				if (ConcessionaireFID == null)
				{
					return null;
				}

				// The cast is checked only after the null test, so it does not throw here.
				return FeatureItem.Get<Contact>(Connection, "WW_CONTACT", (long)ConcessionaireFID);
			}
		}

		/// <summary>
		/// Gets the parent <see cref="EnvParameters"/> to this instance over the <see cref="EnvParametersFID"/> field.
		/// If <see cref="EnvParametersFID"/> is <c>null</c> or no <see cref="EnvParameters"/> can be found for the parent on,
		/// <c>null</c> will be returned.
		/// </summary>
		/// <value>Parent <see cref="EnvParameters"/> or null.</value>
		[ParentRelation("WW_ENV_PARAMETERS", "FID", "FID_ENV_PARAMETERS")]
		[CanBeNull]
		public EnvParameters EnvParameters
		{
			get
			{
				// A null FID returns null without a query. Each read fetches the parameters again.
				if (EnvParametersFID == null)
				{
					return null;
				}

				return FeatureItem.Get<EnvParameters>(Connection, "WW_ENV_PARAMETERS", (long)EnvParametersFID);
			}
		}

		/// <summary>
		/// Gets the parent <see cref="Contact"/> to this instance over the <see cref="InstallerFID"/> field.
		/// If <see cref="InstallerFID"/> is <c>null</c> or no <see cref="Contact"/> can be found for the parent on,
		/// <c>null</c> will be returned.
		/// </summary>
		/// <value>Parent <see cref="Contact"/> or null.</value>
		[ParentRelation("WW_CONTACT", "FID", "FID_INSTALLER")]
		[CanBeNull]
		public Contact InstallerContact
		{
			get
			{
				if (InstallerFID == null)
				{
					return null;
				}

				return FeatureItem.Get<Contact>(Connection, "WW_CONTACT", (long)InstallerFID);
			}
		}

		/// <summary>
		/// Gets the parent <see cref="Location"/> to this instance over the <see cref="LocationFID"/> field.
		/// If <see cref="LocationFID"/> is <c>null</c> or no <see cref="Location"/> can be found for the parent on,
		/// <c>null</c> will be returned.
		/// </summary>
		/// <value>Parent <see cref="Location"/> or null.</value>
		[ParentRelation("WW_LOCATION", "FID", "FID_LOCATION")]
		[CanBeNull]
		public Location Location
		{
			get
			{
				// A null FID returns null. Each read fetches the location again, so a change to
				// LocationFID shows up on the next read.
				if (LocationFID == null)
				{
					return null;
				}

				return FeatureItem.Get<Location>(Connection, "WW_LOCATION", (long)LocationFID);
			}
		}

		/// <summary>
		/// Gets the parent <see cref="Contact"/> to this instance over the <see cref="MaintenanceFID"/> field.
		/// If <see cref="MaintenanceFID"/> is <c>null</c> or no <see cref="Contact"/> can be found for the parent on,
		/// <c>null</c> will be returned.
		/// </summary>
		/// <value>Parent <see cref="Contact"/> or null.</value>
		[ParentRelation("WW_CONTACT", "FID", "FID_MAINTENANCE")]
		[CanBeNull]
		public Contact MaintenanceContact
		{
			get
			{
				if (MaintenanceFID == null)
				{
					return null;
				}

				return FeatureItem.Get<Contact>(Connection, "WW_CONTACT", (long)MaintenanceFID);
			}
		}

		/// <summary>
		/// Gets the parent <see cref="Contact"/> to this instance over the <see cref="OperatorFID"/> field.
		/// If <see cref="OperatorFID"/> is <c>null</c> or no <see cref="Contact"/> can be found for the parent on,
		/// <c>null</c> will be returned.
		/// </summary>
		/// <value>Parent <see cref="Contact"/> or null.</value>
		[ParentRelation("WW_CONTACT", "FID", "FID_OPERATOR")]
		[CanBeNull]
		public Contact OperatorContact
		{
			get
			{
				if (OperatorFID == null)
				{
					return null;
				}

				return FeatureItem.Get<Contact>(Connection, "WW_CONTACT", (long)OperatorFID);
			}
		}

		/// <summary>
		/// Gets the parent <see cref="Contact"/> to this instance over the <see cref="OwnerFID"/> field.
		/// If <see cref="OwnerFID"/> is <c>null</c> or no <see cref="Contact"/> can be found for the parent on,
		/// <c>null</c> will be returned.
		/// </summary>
		/// <value>Parent <see cref="Contact"/> or null.</value>
		[ParentRelation("WW_CONTACT", "FID", "FID_OWNER")]
		[CanBeNull]
		public Contact OwnerContact
		{
			get
			{
				if (OwnerFID == null)
				{
					return null;
				}

				return FeatureItem.Get<Contact>(Connection, "WW_CONTACT", (long)OwnerFID);
			}
		}

		/// <summary>
		/// Gets the parent <see cref="Site"/> to this instance over the <see cref="SiteFID"/> field.
		/// If <see cref="SiteFID"/> is <c>null</c> or no <see cref="Site"/> can be found for the parent on,
		/// <c>null</c> will be returned.
		/// </summary>
		/// <value>Parent <see cref="Site"/> or null.</value>
		[ParentRelation("WW_SITE", "FID", "FID_SITE")]
		[CanBeNull]
		public WWSite Site
		{
			get
			{
				// The parent is another WW_SITE, read through the same FEATURE_CLASS_NAME. A null
				// SiteFID returns null.
				if (SiteFID == null)
				{
					return null;
				}

				// A site whose SiteFID points to itself returns a new wrapper for the same
				// feature. Nothing here walks further up the chain.
				return FeatureItem.Get<WWSite>(Connection, FEATURE_CLASS_NAME, (long)SiteFID);
			}
		}

		/// <summary>
		/// Gets the parent <see cref="TreatmentPlant"/> to this instance over the <see cref="TreatmentPlantFID"/> field.
		/// If <see cref="TreatmentPlantFID"/> is <c>null</c> or no <see cref="TreatmentPlant"/> can be found for the parent on,
		/// <c>null</c> will be returned.
		/// </summary>
		/// <value>Parent <see cref="TreatmentPlant"/> or null.</value>
		[ParentRelation("WW_TREATMENT_PLANT", "FID", "FID_TREATMENT_PLANT")]
		[CanBeNull]
		public TreatmentPlant TreatmentPlant
		{
			get
			{
				if (TreatmentPlantFID == null)
				{
					return null;
				}

				// The plant is fetched through UtilityFeatureItem, unlike the contacts, which use
				// FeatureItem.
				return UtilityFeatureItem.Get<TreatmentPlant>(Connection, "WW_TREATMENT_PLANT", (long)TreatmentPlantFID);
			}
		}

		#endregion GlobalParentRelations

		/// <summary>
		/// Gets a collection of <see cref="SiteLine"/> ordered by the key field.
		/// </summary>
		/// <value>The child <see cref="SiteLine"/> collection.</value>
		[ChildRelation("WW_SITE_LINE", "FID", "FID", RelationType.OneToMany)]
		[NotNull]
		public FeatureItemCollection<SiteLine> SiteLines
		{
			get
			{
			    if (collectionSiteLines == null)
			    {
			        if (IsMemoryMode)
			        {
			            collectionSiteLines = new FeatureItemCollection<SiteLine>(Connection);
			        }
			        else
			        {
			            // Site lines are matched on FID_SITE, the key named in GetSiteConstants.
			            collectionSiteLines = FeatureItem.Get<SiteLine, FeatureItemCollection<SiteLine>>(Connection, "WW_SITE_LINE", ATTRIBUTE_FID_SITE, FID);
			        }
			    }
			    return collectionSiteLines;
			}
		}
		/// <summary>
		/// Gets a collection of <see cref="WWSiteObservation"/> ordered by the key field.
		/// </summary>
		/// <value>The child <see cref="WWSiteObservation"/> collection.</value>
		[ChildRelation("WW_SITE_OBSERVE", "FID", "FID", RelationType.OneToMany)]
		[NotNull]
		public FeatureItemCollection<WWSiteObservation> SiteObservations
		{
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
			            // Site observations are matched on FID_FEATURE. These are the site's own
			            // observations, separate from those gathered per inspection in
			            // GetActiveObservations.
			            collectionSiteObservations = FeatureItem.Get<WWSiteObservation, FeatureItemCollection<WWSiteObservation>>(Connection, "WW_SITE_OBSERVE", "FID_FEATURE", FID);
			        }
			    }
			    return collectionSiteObservations;
			}
		}
		/// <summary>
		/// Gets a collection of <see cref="SitePoint"/> ordered by the key field.
		/// </summary>
		/// <value>The child <see cref="SitePoint"/> collection.</value>
		[ChildRelation("WW_SITE_POINT", "FID", "FID", RelationType.OneToMany)]
		[NotNull]
		public FeatureItemCollection<SitePoint> SitePoints
		{
			get
			{
			    if (collectionSitePoints == null)
			    {
			        if (IsMemoryMode)
			        {
			            collectionSitePoints = new FeatureItemCollection<SitePoint>(Connection);
			        }
			        else
			        {
			            // Site points are matched on FID_SITE.
			            collectionSitePoints = FeatureItem.Get<SitePoint, FeatureItemCollection<SitePoint>>(Connection, "WW_SITE_POINT", ATTRIBUTE_FID_SITE, FID);
			        }
			    }
			    return collectionSitePoints;
			}
		}
		/// <summary>
		/// Gets a collection of <see cref="SitePolygon"/> ordered by the key field.
		/// </summary>
		/// <value>The child <see cref="SitePolygon"/> collection.</value>
		[ChildRelation("WW_SITE_POLYGON", "FID", "FID", RelationType.OneToMany)]
		[NotNull]
		public FeatureItemCollection<SitePolygon> SitePolygons
		{
			get
			{
			    if (collectionSitePolygons == null)
			    {
			        if (IsMemoryMode)
			        {
			            collectionSitePolygons = new FeatureItemCollection<SitePolygon>(Connection);
			        }
			        else
			        {
			            // Site polygons are matched on FID_SITE.
			            collectionSitePolygons = FeatureItem.Get<SitePolygon, FeatureItemCollection<SitePolygon>>(Connection, "WW_SITE_POLYGON", ATTRIBUTE_FID_SITE, FID);
			        }
			    }
			    return collectionSitePolygons;
			}
		}

		/// <summary>
		/// Gets a collection of <see cref="WWSiteRehabilitation"/> ordered by the key field.
		/// </summary>
		/// <value>The child <see cref="WWSiteRehabilitation"/> collection.</value>
		[ChildRelation("WW_SITE_REHABILITATION", "FID", "FID", RelationType.OneToMany)]
		[NotNull]
		public FeatureItemCollection<WWSiteRehabilitation> SiteRehabilitations
		{
			get
			{
			    if (collectionSiteRehabilitations == null)
			    {
			        if (IsMemoryMode)
			        {
			            collectionSiteRehabilitations = new FeatureItemCollection<WWSiteRehabilitation>(Connection);
			        }
			        else
			        {
			            // Rehabilitations are matched on FID_SITE.
			            collectionSiteRehabilitations = FeatureItem.Get<WWSiteRehabilitation, FeatureItemCollection<WWSiteRehabilitation>>(Connection, "WW_SITE_REHABILITATION", ATTRIBUTE_FID_SITE, FID);
			        }
			    }
			    return collectionSiteRehabilitations;
			}
		}
		
		/// <summary>
		/// Gets a collection of <see cref="Starch"/> ordered by the key field.
		/// </summary>
		/// <value>The child <see cref="Starch"/> collection.</value>
		[ChildRelation("WW_STARCH", "FID", "FID", RelationType.OneToMany)]
		[NotNull]
		public FeatureItemCollection<Starch> Starchs
		{
			get
			{
			    if (collectionStarchs == null)
			    {
			        if (IsMemoryMode)
			        {
			            collectionStarchs = new FeatureItemCollection<Starch>(Connection);
			        }
			        else
			        {
			            // Starch rows are matched on FID_SITE through UtilityFeatureItem.
			            collectionStarchs = UtilityFeatureItem.Get<Starch, FeatureItemCollection<Starch>>(Connection, "WW_STARCH", ATTRIBUTE_FID_SITE, FID);
			        }
			    }
			    return collectionStarchs;
			}
		}
		/// <summary>
		/// Gets a collection of <see cref="StorSiteComputation"/> ordered by the key field.
		/// </summary>
		/// <value>The child <see cref="StorSiteComputation"/> collection.</value>
		[ChildRelation("WW_STOR_SITE_COMPUTATION", "FID", "FID", RelationType.OneToMany)]
		[NotNull]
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
			            // Storage computations are matched on FID_FEATURE, not FID_SITE.
			            collectionStorSiteComputations = FeatureItem.Get<StorSiteComputation, FeatureItemCollection<StorSiteComputation>>(Connection, "WW_STOR_SITE_COMPUTATION", "FID_FEATURE", FID);
			        }
			    }
			    return collectionStorSiteComputations;
			}
		}

		protected override bool IsValidFeatureClass(Autodesk.Map.IM.Data.FeatureClass featureClass)
		{
			// The comparison is ordinal and case-sensitive, so a class named "ww_site" is
			// rejected.
			return string.Equals(FEATURE_CLASS_NAME, featureClass.Name, StringComparison.Ordinal);
		}

		public static bool IsValidFeature(Feature feature)
		{
			// A null feature yields false with a debug log entry instead of an exception.
			if (feature == null)
			{
				logger.Debug("argument is null");
				return false;
			}

			logger.DebugFormat("Validate feature {0} fc: {1}", feature.FID, feature.FeatureClass);
			// This uses the same ordinal, case-sensitive name test as IsValidFeatureClass.
			return string.Equals(FEATURE_CLASS_NAME, feature.FeatureClass.Name, StringComparison.Ordinal);
		}
	}
}
