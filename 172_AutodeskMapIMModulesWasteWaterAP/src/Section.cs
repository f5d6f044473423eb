using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DataValidation;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Utilities;
using JetBrains.Annotations;
using log4net;

namespace Autodesk.Map.IM.Modules.WasteWater.API
{
    using Attribute = Autodesk.Map.IM.Data.Attribute;

    /// <summary>
    /// Provides access to <em>WW_SECTION</em> entities, which represent pieces of pipe along
    /// which contents of waste water networks flow.
    /// It is represented as <see cref="UtilityLine"/>.
    /// </summary>
    [FeatureItem("WW_SECTION")]
    public class Section : SoftSplitUtilityLineFeatureItem
    {
        /// <summary>
        /// Name of entity as it's stored in FDO datastore
        /// </summary>
        public const string FEATURE_CLASS_NAME = "WW_SECTION";

        /// <summary>
        /// Name of attribute AVG_DEPTH
        /// </summary>
        public const string ATTRIBUTE_AVG_DEPTH = "AVG_DEPTH";

        /// <summary>
        /// Name of attribute CADASTRAL_INFO
        /// </summary>
        public const string ATTRIBUTE_CADASTRAL_INFO = "CADASTRAL_INFO";

        /// <summary>
        /// Name of attribute CONNECTION_COMMENTS
        /// </summary>
        public const string ATTRIBUTE_CONNECTION_COMMENTS = "CONNECTION_COMMENTS";

        /// <summary>
        /// Name of attribute CONNECTION_DESIGNATION
        /// </summary>
        public const string ATTRIBUTE_CONNECTION_DESIGNATION = "CONNECTION_DESIGNATION";

        /// <summary>
        /// Name of attribute CONNECTION_DISTANCE
        /// </summary>
        public const string ATTRIBUTE_CONNECTION_DISTANCE = "CONNECTION_DISTANCE";

        /// <summary>
        /// Name of attribute CONNECTION_FIXING
        /// </summary>
        public const string ATTRIBUTE_CONNECTION_FIXING = "CONNECTION_FIXING";

        /// <summary>
        /// Name of attribute CONTAIN_LINING
        /// </summary>
        public const string ATTRIBUTE_CONTAIN_LINING = "CONTAIN_LINING";

        /// <summary>
        /// Name of attribute DATE_ACQUIRED
        /// </summary>
        public const string ATTRIBUTE_DATE_ACQUIRED = "DATE_ACQUIRED";

        /// <summary>
        /// Name of attribute DATE_CREATION
        /// </summary>
        public const string ATTRIBUTE_DATE_CREATION = "DATE_CREATION";

        /// <summary>
        /// Name of attribute DATE_STARTUP
        /// </summary>
        public const string ATTRIBUTE_DATE_STARTUP = "DATE_STARTUP";

        /// <summary>
        /// Name of attribute DIAMETER_INSIDE
        /// </summary>
        public const string ATTRIBUTE_DIAMETER_INSIDE = "DIAMETER_INSIDE";

        /// <summary>
        /// Name of attribute DIAMETER_OUTSIDE
        /// </summary>
        public const string ATTRIBUTE_DIAMETER_OUTSIDE = "DIAMETER_OUTSIDE";

        /// <summary>
        /// Name of attribute DIMENSION_1
        /// </summary>
        public const string ATTRIBUTE_DIMENSION_1 = "DIMENSION_1";

        /// <summary>
        /// Name of attribute DIMENSION_2
        /// </summary>
        public const string ATTRIBUTE_DIMENSION_2 = "DIMENSION_2";

        /// <summary>
        /// Name of attribute DISTANCE
        /// </summary>
        public const string ATTRIBUTE_DISTANCE = "DISTANCE";

        /// <summary>
        /// Name of attribute END_Z
        /// </summary>
        public const string ATTRIBUTE_END_Z = "END_Z";

        /// <summary>
        /// Name of attribute EXIST_SPECIAL_PROFILE
        /// </summary>
        public const string ATTRIBUTE_EXIST_SPECIAL_PROFILE = "EXIST_SPECIAL_PROFILE";

        /// <summary>
        /// Name of attribute FALL_HEIGHT
        /// </summary>
        public const string ATTRIBUTE_FALL_HEIGHT = "FALL_HEIGHT";

        /// <summary>
        /// Name of attribute FID_CONCESSIONAIRE
        /// </summary>
        public const string ATTRIBUTE_FID_CONCESSIONAIRE = "FID_CONCESSIONAIRE";

        /// <summary>
        /// Name of attribute FID_DRAIN_AREA
        /// </summary>
        public const string ATTRIBUTE_FID_DRAIN_AREA = "FID_DRAIN_AREA";

        /// <summary>
        /// Name of attribute FID_ENV_PARAMETERS
        /// </summary>
        public const string ATTRIBUTE_FID_ENV_PARAMETERS = "FID_ENV_PARAMETERS";

        /// <summary>
        /// Name of attribute FID_INSTALLER
        /// </summary>
        public const string ATTRIBUTE_FID_INSTALLER = "FID_INSTALLER";

        /// <summary>
        /// Name of attribute FID_LOCATION
        /// </summary>
        public const string ATTRIBUTE_FID_LOCATION = "FID_LOCATION";

        /// <summary>
        /// Name of attribute FID_MAINTENANCE
        /// </summary>
        public const string ATTRIBUTE_FID_MAINTENANCE = "FID_MAINTENANCE";

        /// <summary>
        /// Name of attribute FID_MANUFACTURER
        /// </summary>
        public const string ATTRIBUTE_FID_MANUFACTURER = "FID_MANUFACTURER";

        /// <summary>
        /// Name of attribute FID_OPERATOR
        /// </summary>
        public const string ATTRIBUTE_FID_OPERATOR = "FID_OPERATOR";

        /// <summary>
        /// Name of attribute FID_OWNER
        /// </summary>
        public const string ATTRIBUTE_FID_OWNER = "FID_OWNER";

        /// <summary>
        /// Name of attribute FID_TREATMENT_PLANT
        /// </summary>
        public const string ATTRIBUTE_FID_TREATMENT_PLANT = "FID_TREATMENT_PLANT";

        /// <summary>
        /// Name of attribute FID_WASHING_AREA
        /// </summary>
        public const string ATTRIBUTE_FID_WASHING_AREA = "FID_WASHING_AREA";

        /// <summary>
        /// Name of attribute FILE_NAME
        /// </summary>
        public const string ATTRIBUTE_FILE_NAME = "FILE_NAME";

        /// <summary>
        /// Name of attribute FIXING
        /// </summary>
        public const string ATTRIBUTE_FIXING = "FIXING";

        /// <summary>
        /// Name of attribute GROUP_SECTION
        /// </summary>
        public const string ATTRIBUTE_GROUP_SECTION = "GROUP_SECTION";

        /// <summary>
        /// Name of attribute HYDRAULIC_FRICTION
        /// </summary>
        public const string ATTRIBUTE_HYDRAULIC_FRICTION = "HYDRAULIC_FRICTION";

        /// <summary>
        /// Name of attribute ID_ACCURACY
        /// </summary>
        public const string ATTRIBUTE_ID_ACCURACY = "ID_ACCURACY";

        /// <summary>
        /// Name of attribute ID_BACKWATER_FREQUENCY
        /// </summary>
        public const string ATTRIBUTE_ID_BACKWATER_FREQUENCY = "ID_BACKWATER_FREQUENCY";

        /// <summary>
        /// Name of attribute ID_CATHODIC_PROTECTION
        /// </summary>
        public const string ATTRIBUTE_ID_CATHODIC_PROTECTION = "ID_CATHODIC_PROTECTION";

        /// <summary>
        /// Name of attribute ID_COATING_INSIDE
        /// </summary>
        public const string ATTRIBUTE_ID_COATING_INSIDE = "ID_COATING_INSIDE";

        /// <summary>
        /// Name of attribute ID_COATING_OUTSIDE
        /// </summary>
        public const string ATTRIBUTE_ID_COATING_OUTSIDE = "ID_COATING_OUTSIDE";

        /// <summary>
        /// Name of attribute ID_COATING_TYPE
        /// </summary>
        public const string ATTRIBUTE_ID_COATING_TYPE = "ID_COATING_TYPE";

        /// <summary>
        /// Name of attribute ID_CONDITION
        /// </summary>
        public const string ATTRIBUTE_ID_CONDITION = "ID_CONDITION";

        /// <summary>
        /// Name of attribute ID_CONNECTION_EDGE_TYPE
        /// </summary>
        public const string ATTRIBUTE_ID_CONNECTION_EDGE_TYPE = "ID_CONNECTION_EDGE_TYPE";

        /// <summary>
        /// Name of attribute ID_CONNECTION_TYPE
        /// </summary>
        public const string ATTRIBUTE_ID_CONNECTION_TYPE = "ID_CONNECTION_TYPE";

        /// <summary>
        /// Name of attribute ID_CONSTR_PROFILE
        /// </summary>
        public const string ATTRIBUTE_ID_CONSTR_PROFILE = "ID_CONSTR_PROFILE";

        /// <summary>
        /// Name of attribute ID_DATA_ORIGIN
        /// </summary>
        public const string ATTRIBUTE_ID_DATA_ORIGIN = "ID_DATA_ORIGIN";

        /// <summary>
        /// Name of attribute ID_DISPOSITION_STATE
        /// </summary>
        public const string ATTRIBUTE_ID_DISPOSITION_STATE = "ID_DISPOSITION_STATE";

        /// <summary>
        /// Name of attribute ID_DRAIN_PATTERN
        /// </summary>
        public const string ATTRIBUTE_ID_DRAIN_PATTERN = "ID_DRAIN_PATTERN";

        /// <summary>
        /// Name of attribute ID_FLOODPLAIN
        /// </summary>
        public const string ATTRIBUTE_ID_FLOODPLAIN = "ID_FLOODPLAIN";

        /// <summary>
        /// Name of attribute ID_FOUNDATION
        /// </summary>
        public const string ATTRIBUTE_ID_FOUNDATION = "ID_FOUNDATION";

        /// <summary>
        /// Name of attribute ID_FUNCTION
        /// </summary>
        public const string ATTRIBUTE_ID_FUNCTION = "ID_FUNCTION";

        /// <summary>
        /// Name of attribute ID_GROUNDWATER
        /// </summary>
        public const string ATTRIBUTE_ID_GROUNDWATER = "ID_GROUNDWATER";

        /// <summary>
        /// Name of attribute ID_HEIGHT_ACCURACY
        /// </summary>
        public const string ATTRIBUTE_ID_HEIGHT_ACCURACY = "ID_HEIGHT_ACCURACY";

        /// <summary>
        /// Name of attribute ID_HYDRAULIC_FUNCTION
        /// </summary>
        public const string ATTRIBUTE_ID_HYDRAULIC_FUNCTION = "ID_HYDRAULIC_FUNCTION";

        /// <summary>
        /// Name of attribute ID_LAYING_TYPE
        /// </summary>
        public const string ATTRIBUTE_ID_LAYING_TYPE = "ID_LAYING_TYPE";

        /// <summary>
        /// Name of attribute ID_LINING
        /// </summary>
        public const string ATTRIBUTE_ID_LINING = "ID_LINING";

        /// <summary>
        /// Name of attribute ID_LINING_MATERIAL
        /// </summary>
        public const string ATTRIBUTE_ID_LINING_MATERIAL = "ID_LINING_MATERIAL";

        /// <summary>
        /// Name of attribute ID_MARKER_TYPE
        /// </summary>
        public const string ATTRIBUTE_ID_MARKER_TYPE = "ID_MARKER_TYPE";

        /// <summary>
        /// Name of attribute ID_MATERIAL
        /// </summary>
        public const string ATTRIBUTE_ID_MATERIAL = "ID_MATERIAL";

        /// <summary>
        /// Name of attribute ID_MATERIAL_ORIGIN
        /// </summary>
        public const string ATTRIBUTE_ID_MATERIAL_ORIGIN = "ID_MATERIAL_ORIGIN";

        /// <summary>
        /// Name of attribute ID_OTHER_CONSTRUCTION
        /// </summary>
        public const string ATTRIBUTE_ID_OTHER_CONSTRUCTION = "ID_OTHER_CONSTRUCTION";

        /// <summary>
        /// Name of attribute ID_OWNERSHIP
        /// </summary>
        public const string ATTRIBUTE_ID_OWNERSHIP = "ID_OWNERSHIP";

        /// <summary>
        /// Name of attribute ID_PRESSURE_PROCEDURE
        /// </summary>
        public const string ATTRIBUTE_ID_PRESSURE_PROCEDURE = "ID_PRESSURE_PROCEDURE";

        /// <summary>
        /// Name of attribute ID_PROFILE
        /// </summary>
        public const string ATTRIBUTE_ID_PROFILE = "ID_PROFILE";

        /// <summary>
        /// Name of attribute ID_PROFILE_ORIGIN
        /// </summary>
        public const string ATTRIBUTE_ID_PROFILE_ORIGIN = "ID_PROFILE_ORIGIN";

        /// <summary>
        /// Name of attribute ID_RENOVATION
        /// </summary>
        public const string ATTRIBUTE_ID_RENOVATION = "ID_RENOVATION";

        /// <summary>
        /// Name of attribute ID_SOIL_GROUP
        /// </summary>
        public const string ATTRIBUTE_ID_SOIL_GROUP = "ID_SOIL_GROUP";

        /// <summary>
        /// Name of attribute ID_SOIL_TYPE
        /// </summary>
        public const string ATTRIBUTE_ID_SOIL_TYPE = "ID_SOIL_TYPE";

        /// <summary>
        /// Name of attribute ID_TRAFFIC_SITUATION
        /// </summary>
        public const string ATTRIBUTE_ID_TRAFFIC_SITUATION = "ID_TRAFFIC_SITUATION";

        /// <summary>
        /// Name of attribute ID_UTILISATION
        /// </summary>
        public const string ATTRIBUTE_ID_UTILISATION = "ID_UTILISATION";

        /// <summary>
        /// Name of attribute ID_WATER_PROTECTION
        /// </summary>
        public const string ATTRIBUTE_ID_WATER_PROTECTION = "ID_WATER_PROTECTION";

        /// <summary>
        /// Name of attribute INPUT_DEPTH
        /// </summary>
        public const string ATTRIBUTE_INPUT_DEPTH = "INPUT_DEPTH";

        /// <summary>
        /// Name of attribute INPUT_STEP
        /// </summary>
        public const string ATTRIBUTE_INPUT_STEP = "INPUT_STEP";

        /// <summary>
        /// Name of attribute INPUT_Z
        /// </summary>
        public const string ATTRIBUTE_INPUT_Z = "INPUT_Z";

        /// <summary>
        /// Name of attribute LISA_GUID
        /// </summary>
        public const string ATTRIBUTE_LISA_GUID = "LISA_GUID";

        /// <summary>
        /// Name of attribute LOCATION
        /// </summary>
        public const string ATTRIBUTE_LOCATION = "LOCATION";

        /// <summary>
        /// Name of attribute MAX_FLOW
        /// </summary>
        public const string ATTRIBUTE_MAX_FLOW = "MAX_FLOW";

        /// <summary>
        /// Name of attribute MAX_PRESSURE
        /// </summary>
        public const string ATTRIBUTE_MAX_PRESSURE = "MAX_PRESSURE";

        /// <summary>
        /// Name of attribute NAME_NUMBER
        /// </summary>
        public const string ATTRIBUTE_NAME_NUMBER = "NAME_NUMBER";

        /// <summary>
        /// Name of attribute NAME_NUMBER_1
        /// </summary>
        public const string ATTRIBUTE_NAME_NUMBER_1 = "NAME_NUMBER_1";

        /// <summary>
        /// Name of attribute NARRATIVE
        /// </summary>
        public const string ATTRIBUTE_NARRATIVE = "NARRATIVE";

        /// <summary>
        /// Name of attribute NORMAL_PRESSURE
        /// </summary>
        public const string ATTRIBUTE_NORMAL_PRESSURE = "NORMAL_PRESSURE";

        /// <summary>
        /// Name of attribute OUTPUT_DEPTH
        /// </summary>
        public const string ATTRIBUTE_OUTPUT_DEPTH = "OUTPUT_DEPTH";

        /// <summary>
        /// Name of attribute OUTPUT_Z
        /// </summary>
        public const string ATTRIBUTE_OUTPUT_Z = "OUTPUT_Z";

        /// <summary>
        /// Name of attribute PIPE_LENGTH
        /// </summary>
        public const string ATTRIBUTE_PIPE_LENGTH = "PIPE_LENGTH";

        /// <summary>
        /// Name of attribute PIPE_SLOPE
        /// </summary>
        public const string ATTRIBUTE_PIPE_SLOPE = "PIPE_SLOPE";

        /// <summary>
        /// Name of attribute RATEDPRESSURE
        /// </summary>
        public const string ATTRIBUTE_RATEDPRESSURE = "RATEDPRESSURE";

        /// <summary>
        /// Name of attribute REGULARINDIVIDUALPIPELENGTH
        /// </summary>
        public const string ATTRIBUTE_REGULARINDIVIDUALPIPELENGTH = "REGULARINDIVIDUALPIPELENGTH";

        /// <summary>
        /// Name of attribute SEQUENCEID
        /// </summary>
        public const string ATTRIBUTE_SEQUENCEID = "SEQUENCEID";

        /// <summary>
        /// Name of attribute SERIAL_NUMBER
        /// </summary>
        public const string ATTRIBUTE_SERIAL_NUMBER = "SERIAL_NUMBER";

        /// <summary>
        /// Name of attribute START_Z
        /// </summary>
        public const string ATTRIBUTE_START_Z = "START_Z";

        /// <summary>
        /// Name of attribute THICKNESS
        /// </summary>
        public const string ATTRIBUTE_THICKNESS = "THICKNESS";

        /// <summary>
        /// Name of attribute TOTAL_LENGTH
        /// </summary>
        public const string ATTRIBUTE_TOTAL_LENGTH = "TOTAL_LENGTH";

        /// <summary>
        /// Name of attribute TOTAL_SLOPE
        /// </summary>
        public const string ATTRIBUTE_TOTAL_SLOPE = "TOTAL_SLOPE";

        /// <summary>
        /// Name of attribute TRANSIT_RIGHT_DOCUMENT
        /// </summary>
        public const string ATTRIBUTE_TRANSIT_RIGHT_DOCUMENT = "TRANSIT_RIGHT_DOCUMENT";

        /// <summary>
        /// Name of attribute USER_FLAG
        /// </summary>
        public const string ATTRIBUTE_USER_FLAG = "USER_FLAG";

        /// <summary>
        /// Name of attribute VALUE
        /// </summary>
        public const string ATTRIBUTE_VALUE = "VALUE";

        /// <summary>
        /// The underlying attribute feature.
        /// </summary>
        [NotNull]
        public Feature AttrFeature
        {
            get { return Feature; }
        }

        /// <summary>
        /// Reference to start manhole.
        /// If you changed the geometry outside an editing session, you must call <see cref="FeatureCache.ClearFeatureCache"/>
        /// to update the parent relation.
        /// </summary>
        [CanBeNull]
        public NodeFeature StartManhole
        {
            get
            {
                // The lookup runs only while the field is null. If a section has no start point,
                // every read queries the line chain again.
                if (_startManhole == null)
                {
                    RetrieveStartEndNodeFeatures();
                }
                return _startManhole;
            }
        }

        /// <summary>
        /// Reference to end manhole.
        /// If you changed the geometry outside an editing session, you must call <see cref="FeatureCache.ClearFeatureCache"/>
        /// to update the parent relation.
        /// </summary>
        [CanBeNull]
        public NodeFeature EndManhole
        {
            get
            {
                // This has the same lazy rule as StartManhole. Calling the shared retrieval here
                // can also fill in the start manhole as a side effect.
                if (_endManhole == null)
                {
                    RetrieveStartEndNodeFeatures();
                }
                return _endManhole;
            }
        }

        /// <summary>
        /// Intermediate point at start of section.
        /// If you changed the geometry outside an editing session, you must call <see cref="FeatureCache.ClearFeatureCache"/>
        /// to update the parent relation.
        /// </summary>
        [CanBeNull]
        public UtilityPoint StartIntermediatePoint
        {
            get
            {
                GetIntermediatePoints();
                return _startIntermediatePoint;
            }
        }

        /// <summary>
        /// Intermediate point at end of section.
        /// If you changed the geometry outside an editing session, you must call <see cref="FeatureCache.ClearFeatureCache"/>
        /// to update the parent relation.
        /// </summary>
        [CanBeNull]
        public UtilityPoint EndIntermediatePoint
        {
            get
            {
                GetIntermediatePoints();
                return _endIntermediatePoint;
            }
        }

        /// <summary>
        /// Underlying utility lines.
        /// If you changed the geometry outside an editing session, you must call <see cref="FeatureCache.ClearFeatureCache"/>
        /// to update the parent relation.
        /// </summary>
        [NotNull]
        public ReadOnlyCollection<UtilityLine> UtilityLines
        {
            get { return SoftSplitUtilityLine.UtilityLines; }
        }

        /// <summary>
        /// If you changed the geometry outside an editing session, you must call <see cref="FeatureCache.ClearFeatureCache"/>
        /// to update the parent relation.
        /// </summary>
        [NotNull]
        public ReadOnlyCollection<SectionInspection> Inspections
        {
            get
            {
                // The list is loaded once and cached in a field marked for cache clearing.
                // Inspections added later are not seen until the cache is cleared.
                if (inspectionList == null)
                {
                    // An inspection qualifies if any WW_IMPORTED_FEATURE row links it
                    // (FID_INSPECTION) to this section (FID_FEATURE). Using EXISTS returns each
                    // inspection once, even when several rows link it.
                    const string whereImportedFeature =
                        "exists (\r\n" +
                        "select 1\r\n" +
                        "from {0} i\r\n" +
                        "where i.{1} = f.fid\r\n" +
                        "and i.{2} = :{3})";
                    var fcNameImportedFeature = "WW_IMPORTED_FEATURE";
                    var fieldNameInspectionFID = "FID_INSPECTION";
                    var fieldNameFID = "FID_FEATURE";
                    var parameterName = "FidSection";
                    // Only table and column names are formatted into the text. The section FID is
                    // bound as a parameter.
                    string whereClause = string.Format(CultureInfo.InvariantCulture, whereImportedFeature, fcNameImportedFeature, fieldNameInspectionFID, fieldNameFID, parameterName);
                    var fcInspections = Connection.FeatureClasses.Get("WW_INSPECTION");
                    FeatureList inspections = fcInspections.GetFeatures(whereClause, new[] { new DataParameter(parameterName, DbDataType.Int64, FID, ParameterDirection.Input) });
                    var resultList = new List<SectionInspection>(inspections.Count);
                    foreach (Feature inspection in inspections)
                    {
                        resultList.Add(new SectionInspection(inspection));
                    }
                    inspectionList = resultList;
                }
                // A read-only view over the cached list is returned, so callers cannot change the
                // cache.
                return inspectionList.AsReadOnly();
            }
        }

        /// <summary>
        /// If you changed the geometry outside an editing session, you must call <see cref="FeatureCache.ClearFeatureCache"/>
        /// to update the parent relation.
        /// </summary>
        [CanBeNull]
        public SectionInspection GetLatestInspection()
        {
            // Null is returned when there are no inspections.
            SectionInspection latest = null;
            foreach (SectionInspection sectionInspection in Inspections)
            {
                if (latest == null)
                {
                    latest = sectionInspection;
                    continue;
                }
                // Once the current pick has a date, undated inspections never replace it. Only a
                // strictly later date wins, so on equal dates the earlier item in the list is
                // kept.
                if (latest.DateInspection != null)
                {
                    if (sectionInspection.DateInspection == null)
                    {
                        continue;
                    }
                    if (sectionInspection.DateInspection <= latest.DateInspection)
                    {
                        continue;
                    }
                }
                // This is also reached when the current pick has no date. Any next inspection then
                // replaces it, dated or not. For the order [undated, 2020, undated], the result is
                // 2020. For [2020, undated], the result is 2020.
                latest = sectionInspection;
            }
            return latest;
        }

        /// <summary>
        /// If you changed the geometry outside an editing session, you must call <see cref="FeatureCache.ClearFeatureCache"/>
        /// to update the parent relation.
        /// </summary>
        [CanBeNull]
        public SectionInspection GetActiveInspection()
        {
            // An inspection flagged by IsLatest is preferred over date order. Only if none is
            // flagged does the method fall back to the newest by date, which is null when the list
            // is empty.
            var active = Inspections.FirstOrDefault(sectionInspection => sectionInspection.IsLatest());
            if (active == null)
            {
                active = GetLatestInspection();
            }
            return active;
        }

        /// <summary>
        /// If you changed the geometry outside an editing session, you must call <see cref="FeatureCache.ClearFeatureCache"/>
        /// to update the parent relation.
        /// </summary>
        [NotNull]
        public List<Observation> GetActiveObservations()
        {
            // The inspection in the anonymous pair is never used afterwards. Observations are kept
            // only when IsLatest is set. The cast throws if any item in SectionObservations is not
            // a SectionObservation.
            return Inspections.SelectMany(sectionInspection => sectionInspection.SectionObservations.Cast<SectionObservation>(), (sectionInspection, sectionObservation) => new { sectionInspection, sectionObservation }).Where(e => e.sectionObservation.IsLatest).Select(e => e.sectionObservation).Cast<Observation>().ToList();
        }

        /// <summary>
        /// If you changed the geometry outside an editing session, you must call <see cref="FeatureCache.ClearFeatureCache"/>
        /// to update the parent relation.
        /// </summary>
        public void AssignInspection([NotNull] Feature inspectionFeature, [NotNull] Feature newFeature)
        {
            // Both arguments are checked before anything else, so a null argument always throws,
            // even when the method would otherwise return early.
            if (newFeature == null)
            {
                throw new ArgumentNullException("newFeature");
            }
            if (inspectionFeature == null)
            {
                throw new ArgumentNullException("inspectionFeature");
            }
            // Assigning an inspection to the section it already sits on is a no-op.
            if (FID == newFeature.FID)
            {
                return;
            }
            bool moveActiveObservations = false;
            // A feature that does not wrap a SectionInspection is ignored silently, without an
            // exception.
            var inspection = FeatureItem.GetFeatureItemFromFeature(inspectionFeature) as SectionInspection;
            if (inspection == null)
            {
                return;
            }
            // Active observations are moved only when the inspection is the latest one and the
            // target section already has active observations of its own.
            if (inspection.IsLatest())
            {
                var newSection = FeatureItem.GetFeatureItemFromFeature(newFeature) as Section;
                if (newSection == null)
                {
                    // If the target feature is not a section, nothing is reassigned, but only on
                    // this latest-inspection path. A non-latest inspection is still moved to any
                    // feature.
                    return;
                }
                if (newSection.GetActiveObservations().Count > 0)
                {
                    moveActiveObservations = true;
                }
            }
            // The group inspection is moved with the same flag, so the pair ends up on the same
            // feature.
            inspection.AssignToFeature(newFeature, moveActiveObservations);
            SectionInspection groupInspection = inspection.GroupInspection;
            if (groupInspection == null)
            {
                return;
            }
            groupInspection.AssignToFeature(newFeature, moveActiveObservations);
        }

        /// <summary>
        /// If you changed the geometry outside an editing session, you must call <see cref="FeatureCache.ClearFeatureCache"/>
        /// to update the parent relation.
        /// </summary>
        [NotNull]
        public List<Observation> GetObservations([NotNull] SectionInspection sectionInspection)
        {
            // Observations are taken from the given inspection and from its group inspection. Only
            // those whose SectionFID equals this section's FID are kept.
            if (sectionInspection == null)
            {
                throw new ArgumentNullException("sectionInspection");
            }
            var result = new List<Observation>();
            foreach (IFeatureItem featureItem in sectionInspection.SectionObservations)
            {
                // This is a hard cast, so an item of another type throws InvalidCastException
                // instead of being skipped.
                var sectionObservation = (SectionObservation) featureItem;
                if (sectionObservation.SectionFID == FID)
                {
                    result.Add(sectionObservation);
                }
            }
            // Group observations are appended after the inspection's own observations. Nothing is
            // deduplicated if the same observation appears in both.
            SectionInspection groupInspection = sectionInspection.GroupInspection;
            if (groupInspection != null)
            {
                foreach (IFeatureItem featureItem in groupInspection.SectionObservations)
                {
                    var sectionObservation = (SectionObservation) featureItem;
                    if (sectionObservation.SectionFID == FID)
                    {
                        result.Add(sectionObservation);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Obsolete with error set, so any use fails to compile. The getter copies the live
        /// collection into a new list.
        /// </summary>
        [Obsolete("Use Casings instead", true)]
        [NotNull]
        public IList<Casing> CasingList
        {
            get { return Casings.Cast<Casing>().ToList(); }
        }

        [Obsolete("Use Anodes instead", true)]
        [NotNull]
        public IList<Anode> AnodeList
        {
            get { return Anodes.Cast<Anode>().ToList(); }
        }

        /// <summary>
        /// The setter discards its value, so assignment has no effect. The getter returns only the
        /// first of possibly several imported features.
        /// </summary>
        [Obsolete("Use ImportedFeatures instead. A section could have more than ImportedFeature at the same time.", true)]
        [CanBeNull]
        public ImportedFeature ImportedFeature
        {
            get { return ImportedFeatures.Cast<ImportedFeature>().FirstOrDefault(); }
            set
            {
            }
        }

        /// <summary>
        /// Average depth
        /// is an SI type value represented as a <see cref="double"/>
        /// corresponding for attribute AVG_DEPTH
        /// </summary>
        [FeatureAttribute("AVG_DEPTH")]
        [AttributeValidationRule("WW_SECTION", "AVG_DEPTH")]
        public double? AvgDepth
        {
            get
            {
                // A null read as null and a null write as null apply to every nullable numeric,
                // bool and date property in this class.
                Attribute attrAvgDepth = AttrFeature.Attributes.Get(ATTRIBUTE_AVG_DEPTH);
                return attrAvgDepth.ValueNullableDouble;
            }
            set
            {
                Attribute attrAvgDepth = AttrFeature.Attributes.Get(ATTRIBUTE_AVG_DEPTH);
                // Null clears the stored value, and any other value is unboxed and stored.
                if (value != null)
                {
                    attrAvgDepth.Value = (double) value;
                }
                else
                {
                    attrAvgDepth.Value = null;
                }
            }
        }

        /// <summary>
        /// Cadastral information associated with this feature
        /// corresponding for attribute CADASTRAL_INFO
        /// </summary>
        [FeatureAttribute("CADASTRAL_INFO")]
        [AttributeValidationRule("WW_SECTION", "CADASTRAL_INFO")]
        [CanBeNull]
        public string CadastralInfo
        {
            get
            {
                Attribute attrCadastralInfo = AttrFeature.Attributes.Get(ATTRIBUTE_CADASTRAL_INFO);
                // A DB null is read back as an empty string, never as null, despite the CanBeNull
                // mark. The same holds for every string property here.
                if (attrCadastralInfo.IsDBNull)
                {
                    return String.Empty;
                }
                return (String) attrCadastralInfo.ValueString;
            }
            set
            {
                Attribute attrCadastralInfo = AttrFeature.Attributes.Get(ATTRIBUTE_CADASTRAL_INFO);
                // Null and empty are both stored as an empty string, so these properties never
                // write a DB null. Reading back after setting null gives an empty string.
                if (!String.IsNullOrEmpty(value))
                {
                    attrCadastralInfo.Value = value;
                }
                else
                {
                    attrCadastralInfo.Value = String.Empty;
                }
            }
        }

        /// <summary>
        /// Connection comments
        /// corresponding for attribute CONNECTION_COMMENTS
        /// </summary>
        [FeatureAttribute("CONNECTION_COMMENTS")]
        [AttributeValidationRule("WW_SECTION", "CONNECTION_COMMENTS")]
        [CanBeNull]
        public string ConnectionComments
        {
            get
            {
                Attribute attrConnectionComments = AttrFeature.Attributes.Get(ATTRIBUTE_CONNECTION_COMMENTS);
                if (attrConnectionComments.IsDBNull)
                {
                    return String.Empty;
                }
                return (String) attrConnectionComments.ValueString;
            }
            set
            {
                Attribute attrConnectionComments = AttrFeature.Attributes.Get(ATTRIBUTE_CONNECTION_COMMENTS);
                if (!String.IsNullOrEmpty(value))
                {
                    attrConnectionComments.Value = value;
                }
                else
                {
                    attrConnectionComments.Value = String.Empty;
                }
            }
        }

        /// <summary>
        /// Connection designation
        /// corresponding for attribute CONNECTION_DESIGNATION
        /// </summary>
        [FeatureAttribute("CONNECTION_DESIGNATION")]
        [AttributeValidationRule("WW_SECTION", "CONNECTION_DESIGNATION")]
        [CanBeNull]
        public string ConnectionDesignation
        {
            get
            {
                Attribute attrConnectionDesignation = AttrFeature.Attributes.Get(ATTRIBUTE_CONNECTION_DESIGNATION);
                if (attrConnectionDesignation.IsDBNull)
                {
                    return String.Empty;
                }
                return (String) attrConnectionDesignation.ValueString;
            }
            set
            {
                Attribute attrConnectionDesignation = AttrFeature.Attributes.Get(ATTRIBUTE_CONNECTION_DESIGNATION);
                if (!String.IsNullOrEmpty(value))
                {
                    attrConnectionDesignation.Value = value;
                }
                else
                {
                    attrConnectionDesignation.Value = String.Empty;
                }
            }
        }

        /// <summary>
        /// Connection distance
        /// is an SI type value represented as a <see cref="double"/>
        /// corresponding for attribute CONNECTION_DISTANCE
        /// </summary>
        [FeatureAttribute("CONNECTION_DISTANCE")]
        [AttributeValidationRule("WW_SECTION", "CONNECTION_DISTANCE")]
        public double? ConnectionDistance
        {
            get
            {
                Attribute attrConnectionDistance = AttrFeature.Attributes.Get(ATTRIBUTE_CONNECTION_DISTANCE);
                return attrConnectionDistance.ValueNullableDouble;
            }
            set
            {
                Attribute attrConnectionDistance = AttrFeature.Attributes.Get(ATTRIBUTE_CONNECTION_DISTANCE);
                if (value != null)
                {
                    attrConnectionDistance.Value = (double) value;
                }
                else
                {
                    attrConnectionDistance.Value = null;
                }
            }
        }

        /// <summary>
        /// Joint of adaptor
        /// corresponding for attribute CONNECTION_FIXING
        /// </summary>
        [FeatureAttribute("CONNECTION_FIXING")]
        [AttributeValidationRule("WW_SECTION", "CONNECTION_FIXING")]
        [CanBeNull]
        public string ConnectionFixing
        {
            get
            {
                Attribute attrConnectionFixing = AttrFeature.Attributes.Get(ATTRIBUTE_CONNECTION_FIXING);
                if (attrConnectionFixing.IsDBNull)
                {
                    return String.Empty;
                }
                return (String) attrConnectionFixing.ValueString;
            }
            set
            {
                Attribute attrConnectionFixing = AttrFeature.Attributes.Get(ATTRIBUTE_CONNECTION_FIXING);
                if (!String.IsNullOrEmpty(value))
                {
                    attrConnectionFixing.Value = value;
                }
                else
                {
                    attrConnectionFixing.Value = String.Empty;
                }
            }
        }

        /// <summary>
        /// Whether there is internal lining
        /// corresponding for attribute CONTAIN_LINING
        /// </summary>
        [FeatureAttribute("CONTAIN_LINING")]
        [AttributeValidationRule("WW_SECTION", "CONTAIN_LINING")]
        public bool? ContainLining
        {
            get
            {
                Attribute attrContainLining = AttrFeature.Attributes.Get(ATTRIBUTE_CONTAIN_LINING);
                return attrContainLining.ValueNullableBool;
            }
            set
            {
                Attribute attrContainLining = AttrFeature.Attributes.Get(ATTRIBUTE_CONTAIN_LINING);
                if (value != null)
                {
                    attrContainLining.Value = (bool) value;
                }
                else
                {
                    attrContainLining.Value = null;
                }
            }
        }

        /// <summary>
        /// Date acquired
        /// corresponding for attribute DATE_ACQUIRED
        /// </summary>
        [FeatureAttribute("DATE_ACQUIRED")]
        [AttributeValidationRule("WW_SECTION", "DATE_ACQUIRED")]
        public DateTime? DateAcquired
        {
            get
            {
                Attribute attrDateAcquired = AttrFeature.Attributes.Get(ATTRIBUTE_DATE_ACQUIRED);
                return attrDateAcquired.ValueNullableDateTime;
            }
            set
            {
                Attribute attrDateAcquired = AttrFeature.Attributes.Get(ATTRIBUTE_DATE_ACQUIRED);
                if (value != null)
                {
                    attrDateAcquired.Value = (DateTime) value;
                }
                else
                {
                    attrDateAcquired.Value = null;
                }
            }
        }

        /// <summary>
        /// Date creation
        /// corresponding for attribute DATE_CREATION
        /// </summary>
        [FeatureAttribute("DATE_CREATION")]
        [AttributeValidationRule("WW_SECTION", "DATE_CREATION")]
        public DateTime? DateCreation
        {
            get
            {
                Attribute attrDateCreation = AttrFeature.Attributes.Get(ATTRIBUTE_DATE_CREATION);
                return attrDateCreation.ValueNullableDateTime;
            }
            set
            {
                Attribute attrDateCreation = AttrFeature.Attributes.Get(ATTRIBUTE_DATE_CREATION);
                if (value != null)
                {
                    attrDateCreation.Value = (DateTime) value;
                }
                else
                {
                    attrDateCreation.Value = null;
                }
            }
        }

        /// <summary>
        /// Date startup
        /// corresponding for attribute DATE_STARTUP
        /// </summary>
        [FeatureAttribute("DATE_STARTUP")]
        [AttributeValidationRule("WW_SECTION", "DATE_STARTUP")]
        public DateTime? DateStartup
        {
            get
            {
                Attribute attrDateStartup = AttrFeature.Attributes.Get(ATTRIBUTE_DATE_STARTUP);
                return attrDateStartup.ValueNullableDateTime;
            }
            set
            {
                Attribute attrDateStartup = AttrFeature.Attributes.Get(ATTRIBUTE_DATE_STARTUP);
                if (value != null)
                {
                    attrDateStartup.Value = (DateTime) value;
                }
                else
                {
                    attrDateStartup.Value = null;
                }
            }
        }

        /// <summary>
        /// Diameter inside
        /// is an SI type value represented as a <see cref="double"/>
        /// corresponding for attribute DIAMETER_INSIDE
        /// </summary>
        [FeatureAttribute("DIAMETER_INSIDE")]
        [AttributeValidationRule("WW_SECTION", "DIAMETER_INSIDE")]
        public double? DiameterInside
        {
            get
            {
                Attribute attrDiameterInside = AttrFeature.Attributes.Get(ATTRIBUTE_DIAMETER_INSIDE);
                return attrDiameterInside.ValueNullableDouble;
            }
            set
            {
                Attribute attrDiameterInside = AttrFeature.Attributes.Get(ATTRIBUTE_DIAMETER_INSIDE);
                if (value != null)
                {
                    attrDiameterInside.Value = (double) value;
                }
                else
                {
                    attrDiameterInside.Value = null;
                }
            }
        }

        /// <summary>
        /// Diameter outside
        /// is an SI type value represented as a <see cref="double"/>
        /// corresponding for attribute DIAMETER_OUTSIDE
        /// </summary>
        [FeatureAttribute("DIAMETER_OUTSIDE")]
        [AttributeValidationRule("WW_SECTION", "DIAMETER_OUTSIDE")]
        public double? DiameterOutside
        {
            get
            {
                Attribute attrDiameterOutside = AttrFeature.Attributes.Get(ATTRIBUTE_DIAMETER_OUTSIDE);
                return attrDiameterOutside.ValueNullableDouble;
            }
            set
            {
                Attribute attrDiameterOutside = AttrFeature.Attributes.Get(ATTRIBUTE_DIAMETER_OUTSIDE);
                if (value != null)
                {
                    attrDiameterOutside.Value = (double) value;
                }
                else
                {
                    attrDiameterOutside.Value = null;
                }
            }
        }

        /// <summary>
        /// Dimension 1
        /// is an SI type value represented as a <see cref="double"/>
        /// corresponding for attribute DIMENSION_1
        /// </summary>
        [FeatureAttribute("DIMENSION_1")]
        [AttributeValidationRule("WW_SECTION", "DIMENSION_1")]
        public double? Dimension1
        {
            get
            {
                Attribute attrDimension1 = AttrFeature.Attributes.Get(ATTRIBUTE_DIMENSION_1);
                return attrDimension1.ValueNullableDouble;
            }
            set
            {
                Attribute attrDimension1 = AttrFeature.Attributes.Get(ATTRIBUTE_DIMENSION_1);
                if (value != null)
                {
                    attrDimension1.Value = (double) value;
                }
                else
                {
                    attrDimension1.Value = null;
                }
            }
        }

        /// <summary>
        /// Dimension 2
        /// is an SI type value represented as a <see cref="double"/>
        /// corresponding for attribute DIMENSION_2
        /// </summary>
        [FeatureAttribute("DIMENSION_2")]
        [AttributeValidationRule("WW_SECTION", "DIMENSION_2")]
        public double? Dimension2
        {
            get
            {
                Attribute attrDimension2 = AttrFeature.Attributes.Get(ATTRIBUTE_DIMENSION_2);
                return attrDimension2.ValueNullableDouble;
            }
            set
            {
                Attribute attrDimension2 = AttrFeature.Attributes.Get(ATTRIBUTE_DIMENSION_2);
                if (value != null)
                {
                    attrDimension2.Value = (double) value;
                }
                else
                {
                    attrDimension2.Value = null;
                }
            }
        }

        /// <summary>
        /// Distance
        /// is an SI type value represented as a <see cref="double"/>
        /// corresponding for attribute DISTANCE
        /// </summary>
        [FeatureAttribute("DISTANCE")]
        [AttributeValidationRule("WW_SECTION", "DISTANCE")]
        public double? Distance
        {
            get
            {
                Attribute attrDistance = AttrFeature.Attributes.Get(ATTRIBUTE_DISTANCE);
                return attrDistance.ValueNullableDouble;
            }
            set
            {
                Attribute attrDistance = AttrFeature.Attributes.Get(ATTRIBUTE_DISTANCE);
                if (value != null)
                {
                    attrDistance.Value = (double) value;
                }
                else
                {
                    attrDistance.Value = null;
                }
            }
        }

        /// <summary>
        /// Altitude at the end
        /// is an SI type value represented as a <see cref="double"/>
        /// corresponding for attribute END_Z
        /// </summary>
        [FeatureAttribute("END_Z")]
        [AttributeValidationRule("WW_SECTION", "END_Z")]
        public double? EndZ
        {
            get
            {
                Attribute attrEndZ = AttrFeature.Attributes.Get(ATTRIBUTE_END_Z);
                return attrEndZ.ValueNullableDouble;
            }
            set
            {
                Attribute attrEndZ = AttrFeature.Attributes.Get(ATTRIBUTE_END_Z);
                if (value != null)
                {
                    attrEndZ.Value = (double) value;
                }
                else
                {
                    attrEndZ.Value = null;
                }
            }
        }

        /// <summary>
        /// Special profile exists
        /// corresponding for attribute EXIST_SPECIAL_PROFILE
        /// </summary>
        [FeatureAttribute("EXIST_SPECIAL_PROFILE")]
        [AttributeValidationRule("WW_SECTION", "EXIST_SPECIAL_PROFILE")]
        public bool? ExistSpecialProfile
        {
            get
            {
                Attribute attrExistSpecialProfile = AttrFeature.Attributes.Get(ATTRIBUTE_EXIST_SPECIAL_PROFILE);
                return attrExistSpecialProfile.ValueNullableBool;
            }
            set
            {
                Attribute attrExistSpecialProfile = AttrFeature.Attributes.Get(ATTRIBUTE_EXIST_SPECIAL_PROFILE);
                if (value != null)
                {
                    attrExistSpecialProfile.Value = (bool) value;
                }
                else
                {
                    attrExistSpecialProfile.Value = null;
                }
            }
        }

        /// <summary>
        /// Fall height
        /// is an SI type value represented as a <see cref="double"/>
        /// corresponding for attribute FALL_HEIGHT
        /// </summary>
        [FeatureAttribute("FALL_HEIGHT")]
        [AttributeValidationRule("WW_SECTION", "FALL_HEIGHT")]
        public double? FallHeight
        {
            get
            {
                Attribute attrFallHeight = AttrFeature.Attributes.Get(ATTRIBUTE_FALL_HEIGHT);
                return attrFallHeight.ValueNullableDouble;
            }
            set
            {
                Attribute attrFallHeight = AttrFeature.Attributes.Get(ATTRIBUTE_FALL_HEIGHT);
                if (value != null)
                {
                    attrFallHeight.Value = (double) value;
                }
                else
                {
                    attrFallHeight.Value = null;
                }
            }
        }

        /// <summary>
        /// unique identifier for this entity<br/>
        /// which identifies a <see cref="Contact"/> object for Concessionaire
        /// corresponding for attribute FID_CONCESSIONAIRE
        /// </summary>
        [FeatureAttribute("FID_CONCESSIONAIRE")]
        [AttributeValidationRule("WW_SECTION", "FID_CONCESSIONAIRE")]
        public long? ConcessionaireFID
        {
            get
            {
                Attribute attrConcessionaireFID = AttrFeature.Attributes.Get(ATTRIBUTE_FID_CONCESSIONAIRE);
                return attrConcessionaireFID.ValueNullableLong;
            }
            set
            {
                Attribute attrConcessionaireFID = AttrFeature.Attributes.Get(ATTRIBUTE_FID_CONCESSIONAIRE);
                if (value != null)
                {
                    attrConcessionaireFID.Value = (long) value;
                }
                else
                {
                    attrConcessionaireFID.Value = null;
                }
            }
        }

        /// <summary>
        /// unique identifier for this entity<br/>
        /// which identifies a <see cref="DrainArea"/> object for Drain area
        /// corresponding for attribute FID_DRAIN_AREA
        /// </summary>
        [FeatureAttribute("FID_DRAIN_AREA")]
        [AttributeValidationRule("WW_SECTION", "FID_DRAIN_AREA")]
        public long? DrainAreaFID
        {
            get
            {
                Attribute attrDrainAreaFID = AttrFeature.Attributes.Get(ATTRIBUTE_FID_DRAIN_AREA);
                return attrDrainAreaFID.ValueNullableLong;
            }
            set
            {
                Attribute attrDrainAreaFID = AttrFeature.Attributes.Get(ATTRIBUTE_FID_DRAIN_AREA);
                if (value != null)
                {
                    attrDrainAreaFID.Value = (long) value;
                }
                else
                {
                    attrDrainAreaFID.Value = null;
                }
            }
        }

        /// <summary>
        /// unique identifier for this entity<br/>
        /// which identifies a <see cref="EnvParameters"/> object for Env parameters
        /// corresponding for attribute FID_ENV_PARAMETERS
        /// </summary>
        [FeatureAttribute("FID_ENV_PARAMETERS")]
        [AttributeValidationRule("WW_SECTION", "FID_ENV_PARAMETERS")]
        public long? EnvParametersFID
        {
            get
            {
                Attribute attrEnvParametersFID = AttrFeature.Attributes.Get(ATTRIBUTE_FID_ENV_PARAMETERS);
                return attrEnvParametersFID.ValueNullableLong;
            }
            set
            {
                Attribute attrEnvParametersFID = AttrFeature.Attributes.Get(ATTRIBUTE_FID_ENV_PARAMETERS);
                if (value != null)
                {
                    attrEnvParametersFID.Value = (long) value;
                }
                else
                {
                    attrEnvParametersFID.Value = null;
                }
            }
        }

        /// <summary>
        /// unique identifier for this entity<br/>
        /// which identifies a <see cref="Contact"/> object for Installer
        /// corresponding for attribute FID_INSTALLER
        /// </summary>
        [FeatureAttribute("FID_INSTALLER")]
        [AttributeValidationRule("WW_SECTION", "FID_INSTALLER")]
        public long? InstallerFID
        {
            get
            {
                Attribute attrInstallerFID = AttrFeature.Attributes.Get(ATTRIBUTE_FID_INSTALLER);
                return attrInstallerFID.ValueNullableLong;
            }
            set
            {
                Attribute attrInstallerFID = AttrFeature.Attributes.Get(ATTRIBUTE_FID_INSTALLER);
                if (value != null)
                {
                    attrInstallerFID.Value = (long) value;
                }
                else
                {
                    attrInstallerFID.Value = null;
                }
            }
        }

        /// <summary>
        /// unique identifier for this entity<br/>
        /// which identifies a <see cref="Location"/> object for Location
        /// corresponding for attribute FID_LOCATION
        /// </summary>
        [FeatureAttribute("FID_LOCATION")]
        [AttributeValidationRule("WW_SECTION", "FID_LOCATION")]
        public long? LocationFID
        {
            get
            {
                Attribute attrLocationFID = AttrFeature.Attributes.Get(ATTRIBUTE_FID_LOCATION);
                return attrLocationFID.ValueNullableLong;
            }
            set
            {
                Attribute attrLocationFID = AttrFeature.Attributes.Get(ATTRIBUTE_FID_LOCATION);
                if (value != null)
                {
                    attrLocationFID.Value = (long) value;
                }
                else
                {
                    attrLocationFID.Value = null;
                }
            }
        }

        /// <summary>
        /// unique identifier for this entity<br/>
        /// which identifies a <see cref="Contact"/> object for Maintenance
        /// corresponding for attribute FID_MAINTENANCE
        /// </summary>
        [FeatureAttribute("FID_MAINTENANCE")]
        [AttributeValidationRule("WW_SECTION", "FID_MAINTENANCE")]
        public long? MaintenanceFID
        {
            get
            {
                Attribute attrMaintenanceFID = AttrFeature.Attributes.Get(ATTRIBUTE_FID_MAINTENANCE);
                return attrMaintenanceFID.ValueNullableLong;
            }
            set
            {
                Attribute attrMaintenanceFID = AttrFeature.Attributes.Get(ATTRIBUTE_FID_MAINTENANCE);
                if (value != null)
                {
                    attrMaintenanceFID.Value = (long) value;
                }
                else
                {
                    attrMaintenanceFID.Value = null;
                }
            }
        }

        /// <summary>
        /// unique identifier for this entity<br/>
        /// which identifies a <see cref="Manufacturer"/> object for Manufacturer
        /// corresponding for attribute FID_MANUFACTURER
        /// </summary>
        [FeatureAttribute("FID_MANUFACTURER")]
        [AttributeValidationRule("WW_SECTION", "FID_MANUFACTURER")]
        public long? ManufacturerFID
        {
            get
            {
                Attribute attrManufacturerFID = AttrFeature.Attributes.Get(ATTRIBUTE_FID_MANUFACTURER);
                return attrManufacturerFID.ValueNullableLong;
            }
            set
            {
                Attribute attrManufacturerFID = AttrFeature.Attributes.Get(ATTRIBUTE_FID_MANUFACTURER);
                if (value != null)
                {
                    attrManufacturerFID.Value = (long) value;
                }
                else
                {
                    attrManufacturerFID.Value = null;
                }
            }
        }

        /// <summary>
        /// unique identifier for this entity<br/>
        /// which identifies a <see cref="Contact"/> object for Operator
        /// corresponding for attribute FID_OPERATOR
        /// </summary>
        [FeatureAttribute("FID_OPERATOR")]
        [AttributeValidationRule("WW_SECTION", "FID_OPERATOR")]
        public long? OperatorFID
        {
            get
            {
                Attribute attrOperatorFID = AttrFeature.Attributes.Get(ATTRIBUTE_FID_OPERATOR);
                return attrOperatorFID.ValueNullableLong;
            }
            set
            {
                Attribute attrOperatorFID = AttrFeature.Attributes.Get(ATTRIBUTE_FID_OPERATOR);
                if (value != null)
                {
                    attrOperatorFID.Value = (long) value;
                }
                else
                {
                    attrOperatorFID.Value = null;
                }
            }
        }

        /// <summary>
        /// unique identifier for this entity<br/>
        /// which identifies a <see cref="Contact"/> object for Owner
        /// corresponding for attribute FID_OWNER
        /// </summary>
        [FeatureAttribute("FID_OWNER")]
        [AttributeValidationRule("WW_SECTION", "FID_OWNER")]
        public long? OwnerFID
        {
            get
            {
                Attribute attrOwnerFID = AttrFeature.Attributes.Get(ATTRIBUTE_FID_OWNER);
                return attrOwnerFID.ValueNullableLong;
            }
            set
            {
                Attribute attrOwnerFID = AttrFeature.Attributes.Get(ATTRIBUTE_FID_OWNER);
                if (value != null)
                {
                    attrOwnerFID.Value = (long) value;
                }
                else
                {
                    attrOwnerFID.Value = null;
                }
            }
        }

        /// <summary>
        /// unique identifier for this entity<br/>
        /// which identifies a <see cref="UtilityFeatureItem"/> object for Treatment plant
        /// corresponding for attribute FID_TREATMENT_PLANT
        /// </summary>
        [FeatureAttribute("FID_TREATMENT_PLANT")]
        [AttributeValidationRule("WW_SECTION", "FID_TREATMENT_PLANT")]
        public long? TreatmentPlantFID
        {
            get
            {
                Attribute attrTreatmentPlantFID = AttrFeature.Attributes.Get(ATTRIBUTE_FID_TREATMENT_PLANT);
                return attrTreatmentPlantFID.ValueNullableLong;
            }
            set
            {
                Attribute attrTreatmentPlantFID = AttrFeature.Attributes.Get(ATTRIBUTE_FID_TREATMENT_PLANT);
                if (value != null)
                {
                    attrTreatmentPlantFID.Value = (long) value;
                }
                else
                {
                    attrTreatmentPlantFID.Value = null;
                }
            }
        }

        /// <summary>
        /// unique identifier for this entity<br/>
        /// which identifies a <see cref="WashingArea"/> object for Washing area
        /// corresponding for attribute FID_WASHING_AREA
        /// </summary>
        [FeatureAttribute("FID_WASHING_AREA")]
        [AttributeValidationRule("WW_SECTION", "FID_WASHING_AREA")]
        public long? WashingAreaFID
        {
            get
            {
                Attribute attrWashingAreaFID = AttrFeature.Attributes.Get(ATTRIBUTE_FID_WASHING_AREA);
                return attrWashingAreaFID.ValueNullableLong;
            }
            set
            {
                Attribute attrWashingAreaFID = AttrFeature.Attributes.Get(ATTRIBUTE_FID_WASHING_AREA);
                if (value != null)
                {
                    attrWashingAreaFID.Value = (long) value;
                }
                else
                {
                    attrWashingAreaFID.Value = null;
                }
            }
        }

        /// <summary>
        /// File name
        /// corresponding for attribute FILE_NAME
        /// </summary>
        [FeatureAttribute("FILE_NAME")]
        [AttributeValidationRule("WW_SECTION", "FILE_NAME")]
        [CanBeNull]
        public string FileName
        {
            get
            {
                Attribute attrFileName = AttrFeature.Attributes.Get(ATTRIBUTE_FILE_NAME);
                if (attrFileName.IsDBNull)
                {
                    return String.Empty;
                }
                return (String) attrFileName.ValueString;
            }
            set
            {
                Attribute attrFileName = AttrFeature.Attributes.Get(ATTRIBUTE_FILE_NAME);
                if (!String.IsNullOrEmpty(value))
                {
                    attrFileName.Value = value;
                }
                else
                {
                    attrFileName.Value = String.Empty;
                }
            }
        }

        /// <summary>
        /// Fixing
        /// corresponding for attribute FIXING
        /// </summary>
        [FeatureAttribute("FIXING")]
        [AttributeValidationRule("WW_SECTION", "FIXING")]
        [CanBeNull]
        public string Fixing
        {
            get
            {
                Attribute attrFixing = AttrFeature.Attributes.Get(ATTRIBUTE_FIXING);
                if (attrFixing.IsDBNull)
                {
                    return String.Empty;
                }
                return (String) attrFixing.ValueString;
            }
            set
            {
                Attribute attrFixing = AttrFeature.Attributes.Get(ATTRIBUTE_FIXING);
                if (!String.IsNullOrEmpty(value))
                {
                    attrFixing.Value = value;
                }
                else
                {
                    attrFixing.Value = String.Empty;
                }
            }
        }

        /// <summary>
        /// Group identifier
        /// corresponding for attribute GROUP_SECTION
        /// </summary>
        [FeatureAttribute("GROUP_SECTION")]
        [AttributeValidationRule("WW_SECTION", "GROUP_SECTION")]
        [CanBeNull]
        public string GroupSection
        {
            get
            {
                Attribute attrGroupSection = AttrFeature.Attributes.Get(ATTRIBUTE_GROUP_SECTION);
                if (attrGroupSection.IsDBNull)
                {
                    return String.Empty;
                }
                return (String) attrGroupSection.ValueString;
            }
            set
            {
                Attribute attrGroupSection = AttrFeature.Attributes.Get(ATTRIBUTE_GROUP_SECTION);
                if (!String.IsNullOrEmpty(value))
                {
                    attrGroupSection.Value = value;
                }
                else
                {
                    attrGroupSection.Value = String.Empty;
                }
            }
        }

        /// <summary>
        /// Hydraulic friction
        /// is an SI type value represented as a <see cref="double"/>
        /// corresponding for attribute HYDRAULIC_FRICTION
        /// </summary>
        [FeatureAttribute("HYDRAULIC_FRICTION")]
        [AttributeValidationRule("WW_SECTION", "HYDRAULIC_FRICTION")]
        public double? HydraulicFriction
        {
            get
            {
                Attribute attrHydraulicFriction = AttrFeature.Attributes.Get(ATTRIBUTE_HYDRAULIC_FRICTION);
                return attrHydraulicFriction.ValueNullableDouble;
            }
            set
            {
                Attribute attrHydraulicFriction = AttrFeature.Attributes.Get(ATTRIBUTE_HYDRAULIC_FRICTION);
                if (value != null)
                {
                    attrHydraulicFriction.Value = (double) value;
                }
                else
                {
                    attrHydraulicFriction.Value = null;
                }
            }
        }

        /// <summary>
        /// unique identifier for this entity<br/>
        /// which identifies a valid code in <em>domain ww_accuracy</em>
        /// corresponding for attribute ID_ACCURACY
        /// </summary>
        [FeatureAttribute("ID_ACCURACY")]
        [AttributeValidationRule("WW_SECTION", "ID_ACCURACY")]
        public long? AccuracyID
        {
            get
            {
                Attribute attrAccuracyID = AttrFeature.Attributes.Get(ATTRIBUTE_ID_ACCURACY);
                return attrAccuracyID.ValueNullableLong;
            }
            set
            {
                Attribute attrAccuracyID = AttrFeature.Attributes.Get(ATTRIBUTE_ID_ACCURACY);
                if (value != null)
                {
                    attrAccuracyID.Value = (long) value;
                }
                else
                {
                    attrAccuracyID.Value = null;
                }
            }
        }

        /// <summary>
        /// unique identifier for this entity<br/>
        /// which identifies a valid code in <em>domain ww_backwater_frequency</em>
        /// corresponding for attribute ID_BACKWATER_FREQUENCY
        /// </summary>
        [FeatureAttribute("ID_BACKWATER_FREQUENCY")]
        [AttributeValidationRule("WW_SECTION", "ID_BACKWATER_FREQUENCY")]
        public long? BackwaterFrequencyID
        {
            get
            {
                Attribute attrBackwaterFrequencyID = AttrFeature.Attributes.Get(ATTRIBUTE_ID_BACKWATER_FREQUENCY);
                return attrBackwaterFrequencyID.ValueNullableLong;
            }
            set
            {
                Attribute attrBackwaterFrequencyID = AttrFeature.Attributes.Get(ATTRIBUTE_ID_BACKWATER_FREQUENCY);
                if (value != null)
                {
                    attrBackwaterFrequencyID.Value = (long) value;
                }
                else
                {
                    attrBackwaterFrequencyID.Value = null;
                }
            }
        }

        /// <summary>
        /// unique identifier for this entity<br/>
        /// which identifies a valid code in <em>domain ww_cathodic_protection</em>
        /// corresponding for attribute ID_CATHODIC_PROTECTION
        /// </summary>
        [FeatureAttribute("ID_CATHODIC_PROTECTION")]
        [AttributeValidationRule("WW_SECTION", "ID_CATHODIC_PROTECTION")]
        public long? CathodicProtectionID
        {
            get
            {
                Attribute attrCathodicProtectionID = AttrFeature.Attributes.Get(ATTRIBUTE_ID_CATHODIC_PROTECTION);
                return attrCathodicProtectionID.ValueNullableLong;
            }
            set
            {
                Attribute attrCathodicProtectionID = AttrFeature.Attributes.Get(ATTRIBUTE_ID_CATHODIC_PROTECTION);
                if (value != null)
                {
                    attrCathodicProtectionID.Value = (long) value;
                }
                else
                {
                    attrCathodicProtectionID.Value = null;
                }
            }
        }

        /// <summary>
        /// unique identifier for this entity<br/>
        /// which identifies a valid code in <em>domain ww_coating_inside</em>
        /// corresponding for attribute ID_COATING_INSIDE
        /// </summary>
        [FeatureAttribute("ID_COATING_INSIDE")]
        [AttributeValidationRule("WW_SECTION", "ID_COATING_INSIDE")]
        public long? CoatingInsideID
        {
            get
            {
                Attribute attrCoatingInsideID = AttrFeature.Attributes.Get(ATTRIBUTE_ID_COATING_INSIDE);
                return attrCoatingInsideID.ValueNullableLong;
            }
            set
            {
                Attribute attrCoatingInsideID = AttrFeature.Attributes.Get(ATTRIBUTE_ID_COATING_INSIDE);
                if (value != null)
                {
                    attrCoatingInsideID.Value = (long) value;
                }
                else
                {
                    attrCoatingInsideID.Value = null;
                }
            }
        }

        /// <summary>
        /// unique identifier for this entity<br/>
        /// which identifies a valid code in <em>domain ww_coating_outside</em>
        /// corresponding for attribute ID_COATING_OUTSIDE
        /// </summary>
        [FeatureAttribute("ID_COATING_OUTSIDE")]
        [AttributeValidationRule("WW_SECTION", "ID_COATING_OUTSIDE")]
        public long? CoatingOutsideID
        {
            get
            {
                Attribute attrCoatingOutsideID = AttrFeature.Attributes.Get(ATTRIBUTE_ID_COATING_OUTSIDE);
                return attrCoatingOutsideID.ValueNullableLong;
            }
            set
            {
                Attribute attrCoatingOutsideID = AttrFeature.Attributes.Get(ATTRIBUTE_ID_COATING_OUTSIDE);
                if (value != null)
                {
                    attrCoatingOutsideID.Value = (long) value;
                }
                else
                {
                    attrCoatingOutsideID.Value = null;
                }
            }
        }

        /// <summary>
        /// unique identifier for this entity<br/>
        /// which identifies a valid code in <em>domain ww_coating_type</em>
        /// corresponding for attribute ID_COATING_TYPE
        /// </summary>
        [FeatureAttribute("ID_COATING_TYPE")]
        [AttributeValidationRule("WW_SECTION", "ID_COATING_TYPE")]
        public long? CoatingTypeID
        {
            get
            {
                Attribute attrCoatingTypeID = AttrFeature.Attributes.Get(ATTRIBUTE_ID_COATING_TYPE);
                return attrCoatingTypeID.ValueNullableLong;
            }
            set
            {
                Attribute attrCoatingTypeID = AttrFeature.Attributes.Get(ATTRIBUTE_ID_COATING_TYPE);
                if (value != null)
                {
                    attrCoatingTypeID.Value = (long) value;
                }
                else
                {
                    attrCoatingTypeID.Value = null;
                }
            }
        }

        /// <summary>
        /// unique identifier for this entity<br/>
        /// which identifies a valid code in <em>domain ww_condition</em>
        /// corresponding for attribute ID_CONDITION
        /// </summary>
        [FeatureAttribute("ID_CONDITION")]
        [AttributeValidationRule("WW_SECTION", "ID_CONDITION")]
        public long? ConditionID
        {
            get
            {
                Attribute attrConditionID = AttrFeature.Attributes.Get(ATTRIBUTE_ID_CONDITION);
                return attrConditionID.ValueNullableLong;
            }
            set
            {
                Attribute attrConditionID = AttrFeature.Attributes.Get(ATTRIBUTE_ID_CONDITION);
                if (value != null)
                {
                    attrConditionID.Value = (long) value;
                }
                else
                {
                    attrConditionID.Value = null;
                }
            }
        }

        /// <summary>
        /// unique identifier for this entity<br/>
        /// which identifies a valid code in <em>domain ww_connection_edge_type</em>
        /// corresponding for attribute ID_CONNECTION_EDGE_TYPE
        /// </summary>
        [FeatureAttribute("ID_CONNECTION_EDGE_TYPE")]
        [AttributeValidationRule("WW_SECTION", "ID_CONNECTION_EDGE_TYPE")]
        public long? ConnectionEdgeTypeID
        {
            get
            {
                Attribute attrConnectionEdgeTypeID = AttrFeature.Attributes.Get(ATTRIBUTE_ID_CONNECTION_EDGE_TYPE);
                return attrConnectionEdgeTypeID.ValueNullableLong;
            }
            set
            {
                Attribute attrConnectionEdgeTypeID = AttrFeature.Attributes.Get(ATTRIBUTE_ID_CONNECTION_EDGE_TYPE);
                if (value != null)
                {
                    attrConnectionEdgeTypeID.Value = (long) value;
                }
                else
                {
                    attrConnectionEdgeTypeID.Value = null;
                }
            }
        }

        /// <summary>
        /// unique identifier for this entity<br/>
        /// which identifies a valid code in <em>domain ww_connection_type</em>
        /// corresponding for attribute ID_CONNECTION_TYPE
        /// </summary>
        [FeatureAttribute("ID_CONNECTION_TYPE")]
        [AttributeValidationRule("WW_SECTION", "ID_CONNECTION_TYPE")]
        public long? ConnectionTypeID
        {
            get
            {
                Attribute attrConnectionTypeID = AttrFeature.Attributes.Get(ATTRIBUTE_ID_CONNECTION_TYPE);
                return attrConnectionTypeID.ValueNullableLong;
            }
            set
            {
                Attribute attrConnectionTypeID = AttrFeature.Attributes.Get(ATTRIBUTE_ID_CONNECTION_TYPE);
                if (value != null)
                {
                    attrConnectionTypeID.Value = (long) value;
                }
                else
                {
                    attrConnectionTypeID.Value = null;
                }
            }
        }

        /// <summary>
        /// unique identifier for this entity<br/>
        /// which identifies a valid code in <em>domain ww_constr_profile</em>
        /// corresponding for attribute ID_CONSTR_PROFILE
        /// </summary>
        [FeatureAttribute("ID_CONSTR_PROFILE")]
        [AttributeValidationRule("WW_SECTION", "ID_CONSTR_PROFILE")]
        public long? ConstrProfileID
        {
            get
            {
                Attribute attrConstrProfileID = AttrFeature.Attributes.Get(ATTRIBUTE_ID_CONSTR_PROFILE);
                return attrConstrProfileID.ValueNullableLong;
            }
            set
            {
                Attribute attrConstrProfileID = AttrFeature.Attributes.Get(ATTRIBUTE_ID_CONSTR_PROFILE);
                if (value != null)
                {
                    attrConstrProfileID.Value = (long) value;
                }
                else
                {
                    attrConstrProfileID.Value = null;
                }
            }
        }

        /// <summary>
        /// unique identifier for this entity<br/>
        /// which identifies a valid code in <em>domain ww_data_origin</em>
        /// corresponding for attribute ID_DATA_ORIGIN
        /// </summary>
        [FeatureAttribute("ID_DATA_ORIGIN")]
        [AttributeValidationRule("WW_SECTION", "ID_DATA_ORIGIN")]
        public long? DataOriginID
        {
            get
            {
                Attribute attrDataOriginID = AttrFeature.Attributes.Get(ATTRIBUTE_ID_DATA_ORIGIN);
                return attrDataOriginID.ValueNullableLong;
            }
            set
            {
                Attribute attrDataOriginID = AttrFeature.Attributes.Get(ATTRIBUTE_ID_DATA_ORIGIN);
                if (value != null)
                {
                    attrDataOriginID.Value = (long) value;
                }
                else
                {
                    attrDataOriginID.Value = null;
                }
            }
        }

        /// <summary>
        /// unique identifier for this entity<br/>
        /// which identifies a valid code in <em>domain ww_disposition_state</em>
        /// corresponding for attribute ID_DISPOSITION_STATE
        /// </summary>
        [FeatureAttribute("ID_DISPOSITION_STATE")]
        [AttributeValidationRule("WW_SECTION", "ID_DISPOSITION_STATE")]
        public long? DispositionStateID
        {
            get
            {
                Attribute attrDispositionStateID = AttrFeature.Attributes.Get(ATTRIBUTE_ID_DISPOSITION_STATE);
                return attrDispositionStateID.ValueNullableLong;
            }
            set
            {
                Attribute attrDispositionStateID = AttrFeature.Attributes.Get(ATTRIBUTE_ID_DISPOSITION_STATE);
                if (value != null)
                {
                    attrDispositionStateID.Value = (long) value;
                }
                else
                {
                    attrDispositionStateID.Value = null;
                }
            }
        }

        /// <summary>
        /// unique identifier for this entity<br/>
        /// which identifies a valid code in <em>domain ww_drain_pattern</em>
        /// corresponding for attribute ID_DRAIN_PATTERN
        /// </summary>
        [FeatureAttribute("ID_DRAIN_PATTERN")]
        [AttributeValidationRule("WW_SECTION", "ID_DRAIN_PATTERN")]
        public long? DrainPatternID
        {
            get
            {
                Attribute attrDrainPatternID = AttrFeature.Attributes.Get(ATTRIBUTE_ID_DRAIN_PATTERN);
                return attrDrainPatternID.ValueNullableLong;
            }
            set
            {
                Attribute attrDrainPatternID = AttrFeature.Attributes.Get(ATTRIBUTE_ID_DRAIN_PATTERN);
                if (value != null)
                {
                    attrDrainPatternID.Value = (long) value;
                }
                else
                {
                    attrDrainPatternID.Value = null;
                }
            }
        }

        /// <summary>
        /// unique identifier for this entity<br/>
        /// which identifies a valid code in <em>domain ww_floodplain</em>
        /// corresponding for attribute ID_FLOODPLAIN
        /// </summary>
        [FeatureAttribute("ID_FLOODPLAIN")]
        [AttributeValidationRule("WW_SECTION", "ID_FLOODPLAIN")]
        public long? FloodplainID
        {
            get
            {
                Attribute attrFloodplainID = AttrFeature.Attributes.Get(ATTRIBUTE_ID_FLOODPLAIN);
                return attrFloodplainID.ValueNullableLong;
            }
            set
            {
                Attribute attrFloodplainID = AttrFeature.Attributes.Get(ATTRIBUTE_ID_FLOODPLAIN);
                if (value != null)
                {
                    attrFloodplainID.Value = (long) value;
                }
                else
                {
                    attrFloodplainID.Value = null;
                }
            }
        }

        /// <summary>
        /// unique identifier for this entity<br/>
        /// which identifies a valid code in <em>domain ww_foundation</em>
        /// corresponding for attribute ID_FOUNDATION
        /// </summary>
        [FeatureAttribute("ID_FOUNDATION")]
        [AttributeValidationRule("WW_SECTION", "ID_FOUNDATION")]
        public long? FoundationID
        {
            get
            {
                Attribute attrFoundationID = AttrFeature.Attributes.Get(ATTRIBUTE_ID_FOUNDATION);
                return attrFoundationID.ValueNullableLong;
            }
            set
            {
                Attribute attrFoundationID = AttrFeature.Attributes.Get(ATTRIBUTE_ID_FOUNDATION);
                if (value != null)
                {
                    attrFoundationID.Value = (long) value;
                }
                else
                {
                    attrFoundationID.Value = null;
                }
            }
        }

        /// <summary>
        /// unique identifier for this entity<br/>
        /// which identifies a valid code in <em>domain ww_function</em>
        /// corresponding for attribute ID_FUNCTION
        /// </summary>
        [FeatureAttribute("ID_FUNCTION")]
        [AttributeValidationRule("WW_SECTION", "ID_FUNCTION")]
        public long? FunctionID
        {
            get
            {
                Attribute attrFunctionID = AttrFeature.Attributes.Get(ATTRIBUTE_ID_FUNCTION);
                return attrFunctionID.ValueNullableLong;
            }
            set
            {
                Attribute attrFunctionID = AttrFeature.Attributes.Get(ATTRIBUTE_ID_FUNCTION);
                if (value != null)
                {
                    attrFunctionID.Value = (long) value;
                }
                else
                {
                    attrFunctionID.Value = null;
                }
            }
        }

        /// <summary>
        /// unique identifier for this entity<br/>
        /// which identifies a valid code in <em>domain ww_groundwater</em>
        /// corresponding for attribute ID_GROUNDWATER
        /// </summary>
        [FeatureAttribute("ID_GROUNDWATER")]
        [AttributeValidationRule("WW_SECTION", "ID_GROUNDWATER")]
        public long? GroundwaterID
        {
            get
            {
                Attribute attrGroundwaterID = AttrFeature.Attributes.Get(ATTRIBUTE_ID_GROUNDWATER);
                return attrGroundwaterID.ValueNullableLong;
            }
            set
            {
                Attribute attrGroundwaterID = AttrFeature.Attributes.Get(ATTRIBUTE_ID_GROUNDWATER);
                if (value != null)
                {
                    attrGroundwaterID.Value = (long) value;
                }
                else
                {
                    attrGroundwaterID.Value = null;
                }
            }
        }

        /// <summary>
        /// unique identifier for this entity<br/>
        /// which identifies a valid code in <em>domain ww_height_accuracy</em>
        /// corresponding for attribute ID_HEIGHT_ACCURACY
        /// </summary>
        [FeatureAttribute("ID_HEIGHT_ACCURACY")]
        [AttributeValidationRule("WW_SECTION", "ID_HEIGHT_ACCURACY")]
        public long? HeightAccuracyID
        {
            get
            {
                Attribute attrHeightAccuracyID = AttrFeature.Attributes.Get(ATTRIBUTE_ID_HEIGHT_ACCURACY);
                return attrHeightAccuracyID.ValueNullableLong;
            }
            set
            {
                Attribute attrHeightAccuracyID = AttrFeature.Attributes.Get(ATTRIBUTE_ID_HEIGHT_ACCURACY);
                if (value != null)
                {
                    attrHeightAccuracyID.Value = (long) value;
                }
                else
                {
                    attrHeightAccuracyID.Value = null;
                }
            }
        }

        /// <summary>
        /// unique identifier for this entity<br/>
        /// which identifies a valid code in <em>domain ww_hydraulic_function</em>
        /// corresponding for attribute ID_HYDRAULIC_FUNCTION
        /// </summary>
        [FeatureAttribute("ID_HYDRAULIC_FUNCTION")]
        [AttributeValidationRule("WW_SECTION", "ID_HYDRAULIC_FUNCTION")]
        public long? HydraulicFunctionID
        {
            get
            {
                Attribute attrHydraulicFunctionID = AttrFeature.Attributes.Get(ATTRIBUTE_ID_HYDRAULIC_FUNCTION);
                return attrHydraulicFunctionID.ValueNullableLong;
            }
            set
            {
                Attribute attrHydraulicFunctionID = AttrFeature.Attributes.Get(ATTRIBUTE_ID_HYDRAULIC_FUNCTION);
                if (value != null)
                {
                    attrHydraulicFunctionID.Value = (long) value;
                }
                else
                {
                    attrHydraulicFunctionID.Value = null;
                }
            }
        }

        /// <summary>
        /// unique identifier for this entity<br/>
        /// which identifies a valid code in <em>domain ww_laying_type</em>
        /// corresponding for attribute ID_LAYING_TYPE
        /// </summary>
        [FeatureAttribute("ID_LAYING_TYPE")]
        [AttributeValidationRule("WW_SECTION", "ID_LAYING_TYPE")]
        public long? LayingTypeID
        {
            get
            {
                Attribute attrLayingTypeID = AttrFeature.Attributes.Get(ATTRIBUTE_ID_LAYING_TYPE);
                return attrLayingTypeID.ValueNullableLong;
            }
            set
            {
                Attribute attrLayingTypeID = AttrFeature.Attributes.Get(ATTRIBUTE_ID_LAYING_TYPE);
                if (value != null)
                {
                    attrLayingTypeID.Value = (long) value;
                }
                else
                {
                    attrLayingTypeID.Value = null;
                }
            }
        }

        /// <summary>
        /// unique identifier for this entity<br/>
        /// which identifies a valid code in <em>domain ww_lining</em>
        /// corresponding for attribute ID_LINING
        /// </summary>
        [FeatureAttribute("ID_LINING")]
        [AttributeValidationRule("WW_SECTION", "ID_LINING")]
        public long? LiningID
        {
            get
            {
                Attribute attrLiningID = AttrFeature.Attributes.Get(ATTRIBUTE_ID_LINING);
                return attrLiningID.ValueNullableLong;
            }
            set
            {
                Attribute attrLiningID = AttrFeature.Attributes.Get(ATTRIBUTE_ID_LINING);
                if (value != null)
                {
                    attrLiningID.Value = (long) value;
                }
                else
                {
                    attrLiningID.Value = null;
                }
            }
        }

        /// <summary>
        /// unique identifier for this entity<br/>
        /// which identifies a valid code in <em>domain ww_lining_material</em>
        /// corresponding for attribute ID_LINING_MATERIAL
        /// </summary>
        [FeatureAttribute("ID_LINING_MATERIAL")]
        [AttributeValidationRule("WW_SECTION", "ID_LINING_MATERIAL")]
        public long? LiningMaterialID
        {
            get
            {
                Attribute attrLiningMaterialID = AttrFeature.Attributes.Get(ATTRIBUTE_ID_LINING_MATERIAL);
                return attrLiningMaterialID.ValueNullableLong;
            }
            set
            {
                Attribute attrLiningMaterialID = AttrFeature.Attributes.Get(ATTRIBUTE_ID_LINING_MATERIAL);
                if (value != null)
                {
                    attrLiningMaterialID.Value = (long) value;
                }
                else
                {
                    attrLiningMaterialID.Value = null;
                }
            }
        }

        /// <summary>
        /// unique identifier for this entity<br/>
        /// which identifies a valid code in <em>domain ww_marker_type</em>
        /// corresponding for attribute ID_MARKER_TYPE
        /// </summary>
        [FeatureAttribute("ID_MARKER_TYPE")]
        [AttributeValidationRule("WW_SECTION", "ID_MARKER_TYPE")]
        public long? MarkerTypeID
        {
            get
            {
                Attribute attrMarkerTypeID = AttrFeature.Attributes.Get(ATTRIBUTE_ID_MARKER_TYPE);
                return attrMarkerTypeID.ValueNullableLong;
            }
            set
            {
                Attribute attrMarkerTypeID = AttrFeature.Attributes.Get(ATTRIBUTE_ID_MARKER_TYPE);
                if (value != null)
                {
                    attrMarkerTypeID.Value = (long) value;
                }
                else
                {
                    attrMarkerTypeID.Value = null;
                }
            }
        }

        /// <summary>
        /// unique identifier for this entity<br/>
        /// which identifies a valid code in <em>domain ww_material</em>
        /// corresponding for attribute ID_MATERIAL
        /// </summary>
        [FeatureAttribute("ID_MATERIAL")]
        [AttributeValidationRule("WW_SECTION", "ID_MATERIAL")]
        public long? MaterialID
        {
            get
            {
                Attribute attrMaterialID = AttrFeature.Attributes.Get(ATTRIBUTE_ID_MATERIAL);
                return attrMaterialID.ValueNullableLong;
            }
            set
            {
                Attribute attrMaterialID = AttrFeature.Attributes.Get(ATTRIBUTE_ID_MATERIAL);
                if (value != null)
                {
                    attrMaterialID.Value = (long) value;
                }
                else
                {
                    attrMaterialID.Value = null;
                }
            }
        }

        /// <summary>
        /// unique identifier for this entity<br/>
        /// which identifies a valid code in <em>domain ww_material_origin</em>
        /// corresponding for attribute ID_MATERIAL_ORIGIN
        /// </summary>
        [FeatureAttribute("ID_MATERIAL_ORIGIN")]
        [AttributeValidationRule("WW_SECTION", "ID_MATERIAL_ORIGIN")]
        public long? MaterialOriginID
        {
            get
            {
                Attribute attrMaterialOriginID = AttrFeature.Attributes.Get(ATTRIBUTE_ID_MATERIAL_ORIGIN);
                return attrMaterialOriginID.ValueNullableLong;
            }
            set
            {
                Attribute attrMaterialOriginID = AttrFeature.Attributes.Get(ATTRIBUTE_ID_MATERIAL_ORIGIN);
                if (value != null)
                {
                    attrMaterialOriginID.Value = (long) value;
                }
                else
                {
                    attrMaterialOriginID.Value = null;
                }
            }
        }

        /// <summary>
        /// unique identifier for this entity<br/>
        /// which identifies a valid code in <em>domain ww_other_construction</em>
        /// corresponding for attribute ID_OTHER_CONSTRUCTION
        /// </summary>
        [FeatureAttribute("ID_OTHER_CONSTRUCTION")]
        [AttributeValidationRule("WW_SECTION", "ID_OTHER_CONSTRUCTION")]
        public long? OtherConstructionID
        {
            get
            {
                Attribute attrOtherConstructionID = AttrFeature.Attributes.Get(ATTRIBUTE_ID_OTHER_CONSTRUCTION);
                return attrOtherConstructionID.ValueNullableLong;
            }
            set
            {
                Attribute attrOtherConstructionID = AttrFeature.Attributes.Get(ATTRIBUTE_ID_OTHER_CONSTRUCTION);
                if (value != null)
                {
                    attrOtherConstructionID.Value = (long) value;
                }
                else
                {
                    attrOtherConstructionID.Value = null;
                }
            }
        }

        /// <summary>
        /// unique identifier for this entity<br/>
        /// which identifies a valid code in <em>domain ww_ownership</em>
        /// corresponding for attribute ID_OWNERSHIP
        /// </summary>
        [FeatureAttribute("ID_OWNERSHIP")]
        [AttributeValidationRule("WW_SECTION", "ID_OWNERSHIP")]
        public long? OwnershipID
        {
            get
            {
                Attribute attrOwnershipID = AttrFeature.Attributes.Get(ATTRIBUTE_ID_OWNERSHIP);
                return attrOwnershipID.ValueNullableLong;
            }
            set
            {
                Attribute attrOwnershipID = AttrFeature.Attributes.Get(ATTRIBUTE_ID_OWNERSHIP);
                if (value != null)
                {
                    attrOwnershipID.Value = (long) value;
                }
                else
                {
                    attrOwnershipID.Value = null;
                }
            }
        }

        /// <summary>
        /// unique identifier for this entity<br/>
        /// which identifies a valid code in <em>domain ww_pressure_procedure</em>
        /// corresponding for attribute ID_PRESSURE_PROCEDURE
        /// </summary>
        [FeatureAttribute("ID_PRESSURE_PROCEDURE")]
        [AttributeValidationRule("WW_SECTION", "ID_PRESSURE_PROCEDURE")]
        public long? PressureProcedureID
        {
            get
            {
                Attribute attrPressureProcedureID = AttrFeature.Attributes.Get(ATTRIBUTE_ID_PRESSURE_PROCEDURE);
                return attrPressureProcedureID.ValueNullableLong;
            }
            set
            {
                Attribute attrPressureProcedureID = AttrFeature.Attributes.Get(ATTRIBUTE_ID_PRESSURE_PROCEDURE);
                if (value != null)
                {
                    attrPressureProcedureID.Value = (long) value;
                }
                else
                {
                    attrPressureProcedureID.Value = null;
                }
            }
        }

        /// <summary>
        /// unique identifier for this entity<br/>
        /// which identifies a valid code in <em>domain ww_profile</em>
        /// corresponding for attribute ID_PROFILE
        /// </summary>
        [FeatureAttribute("ID_PROFILE")]
        [AttributeValidationRule("WW_SECTION", "ID_PROFILE")]
        public long? ProfileID
        {
            get
            {
                Attribute attrProfileID = AttrFeature.Attributes.Get(ATTRIBUTE_ID_PROFILE);
                return attrProfileID.ValueNullableLong;
            }
            set
            {
                Attribute attrProfileID = AttrFeature.Attributes.Get(ATTRIBUTE_ID_PROFILE);
                if (value != null)
                {
                    attrProfileID.Value = (long) value;
                }
                else
                {
                    attrProfileID.Value = null;
                }
            }
        }

        /// <summary>
        /// unique identifier for this entity<br/>
        /// which identifies a valid code in <em>domain ww_profile_origin</em>
        /// corresponding for attribute ID_PROFILE_ORIGIN
        /// </summary>
        [FeatureAttribute("ID_PROFILE_ORIGIN")]
        [AttributeValidationRule("WW_SECTION", "ID_PROFILE_ORIGIN")]
        public long? ProfileOriginID
        {
            get
            {
                Attribute attrProfileOriginID = AttrFeature.Attributes.Get(ATTRIBUTE_ID_PROFILE_ORIGIN);
                return attrProfileOriginID.ValueNullableLong;
            }
            set
            {
                Attribute attrProfileOriginID = AttrFeature.Attributes.Get(ATTRIBUTE_ID_PROFILE_ORIGIN);
                if (value != null)
                {
                    attrProfileOriginID.Value = (long) value;
                }
                else
                {
                    attrProfileOriginID.Value = null;
                }
            }
        }

        /// <summary>
        /// unique identifier for this entity<br/>
        /// which identifies a valid code in <em>domain ww_renovation</em>
        /// corresponding for attribute ID_RENOVATION
        /// </summary>
        [FeatureAttribute("ID_RENOVATION")]
        [AttributeValidationRule("WW_SECTION", "ID_RENOVATION")]
        public long? RenovationID
        {
            get
            {
                Attribute attrRenovationID = AttrFeature.Attributes.Get(ATTRIBUTE_ID_RENOVATION);
                return attrRenovationID.ValueNullableLong;
            }
            set
            {
                Attribute attrRenovationID = AttrFeature.Attributes.Get(ATTRIBUTE_ID_RENOVATION);
                if (value != null)
                {
                    attrRenovationID.Value = (long) value;
                }
                else
                {
                    attrRenovationID.Value = null;
                }
            }
        }

        /// <summary>
        /// unique identifier for this entity<br/>
        /// which identifies a valid code in <em>domain ww_soil_group</em>
        /// corresponding for attribute ID_SOIL_GROUP
        /// </summary>
        [FeatureAttribute("ID_SOIL_GROUP")]
        [AttributeValidationRule("WW_SECTION", "ID_SOIL_GROUP")]
        public long? SoilGroupID
        {
            get
            {
                Attribute attrSoilGroupID = AttrFeature.Attributes.Get(ATTRIBUTE_ID_SOIL_GROUP);
                return attrSoilGroupID.ValueNullableLong;
            }
            set
            {
                Attribute attrSoilGroupID = AttrFeature.Attributes.Get(ATTRIBUTE_ID_SOIL_GROUP);
                if (value != null)
                {
                    attrSoilGroupID.Value = (long) value;
                }
                else
                {
                    attrSoilGroupID.Value = null;
                }
            }
        }

        /// <summary>
        /// unique identifier for this entity<br/>
        /// which identifies a valid code in <em>domain ww_soil_type</em>
        /// corresponding for attribute ID_SOIL_TYPE
        /// </summary>
        [FeatureAttribute("ID_SOIL_TYPE")]
        [AttributeValidationRule("WW_SECTION", "ID_SOIL_TYPE")]
        public long? SoilTypeID
        {
            get
            {
                Attribute attrSoilTypeID = AttrFeature.Attributes.Get(ATTRIBUTE_ID_SOIL_TYPE);
                return attrSoilTypeID.ValueNullableLong;
            }
            set
            {
                Attribute attrSoilTypeID = AttrFeature.Attributes.Get(ATTRIBUTE_ID_SOIL_TYPE);
                if (value != null)
                {
                    attrSoilTypeID.Value = (long) value;
                }
                else
                {
                    attrSoilTypeID.Value = null;
                }
            }
        }

        /// <summary>
        /// unique identifier for this entity<br/>
        /// which identifies a valid code in <em>domain ww_traffic_situation</em>
        /// corresponding for attribute ID_TRAFFIC_SITUATION
        /// </summary>
        [FeatureAttribute("ID_TRAFFIC_SITUATION")]
        [AttributeValidationRule("WW_SECTION", "ID_TRAFFIC_SITUATION")]
        public long? TrafficSituationID
        {
            get
            {
                Attribute attrTrafficSituationID = AttrFeature.Attributes.Get(ATTRIBUTE_ID_TRAFFIC_SITUATION);
                return attrTrafficSituationID.ValueNullableLong;
            }
            set
            {
                Attribute attrTrafficSituationID = AttrFeature.Attributes.Get(ATTRIBUTE_ID_TRAFFIC_SITUATION);
                if (value != null)
                {
                    attrTrafficSituationID.Value = (long) value;
                }
                else
                {
                    attrTrafficSituationID.Value = null;
                }
            }
        }

        /// <summary>
        /// unique identifier for this entity<br/>
        /// which identifies a valid code in <em>domain ww_utilisation</em>
        /// corresponding for attribute ID_UTILISATION
        /// </summary>
        [FeatureAttribute("ID_UTILISATION")]
        [AttributeValidationRule("WW_SECTION", "ID_UTILISATION")]
        public long? UtilisationID
        {
            get
            {
                Attribute attrUtilisationID = AttrFeature.Attributes.Get(ATTRIBUTE_ID_UTILISATION);
                return attrUtilisationID.ValueNullableLong;
            }
            set
            {
                Attribute attrUtilisationID = AttrFeature.Attributes.Get(ATTRIBUTE_ID_UTILISATION);
                if (value != null)
                {
                    attrUtilisationID.Value = (long) value;
                }
                else
                {
                    attrUtilisationID.Value = null;
                }
            }
        }

        /// <summary>
        /// unique identifier for this entity<br/>
        /// which identifies a valid code in <em>domain ww_water_protection</em>
        /// corresponding for attribute ID_WATER_PROTECTION
        /// </summary>
        [FeatureAttribute("ID_WATER_PROTECTION")]
        [AttributeValidationRule("WW_SECTION", "ID_WATER_PROTECTION")]
        public long? WaterProtectionID
        {
            get
            {
                Attribute attrWaterProtectionID = AttrFeature.Attributes.Get(ATTRIBUTE_ID_WATER_PROTECTION);
                return attrWaterProtectionID.ValueNullableLong;
            }
            set
            {
                Attribute attrWaterProtectionID = AttrFeature.Attributes.Get(ATTRIBUTE_ID_WATER_PROTECTION);
                if (value != null)
                {
                    attrWaterProtectionID.Value = (long) value;
                }
                else
                {
                    attrWaterProtectionID.Value = null;
                }
            }
        }

        /// <summary>
        /// Input depth
        /// is an SI type value represented as a <see cref="double"/>
        /// corresponding for attribute INPUT_DEPTH
        /// </summary>
        [FeatureAttribute("INPUT_DEPTH")]
        [AttributeValidationRule("WW_SECTION", "INPUT_DEPTH")]
        public double? InputDepth
        {
            get
            {
                Attribute attrInputDepth = AttrFeature.Attributes.Get(ATTRIBUTE_INPUT_DEPTH);
                return attrInputDepth.ValueNullableDouble;
            }
            set
            {
                Attribute attrInputDepth = AttrFeature.Attributes.Get(ATTRIBUTE_INPUT_DEPTH);
                if (value != null)
                {
                    attrInputDepth.Value = (double) value;
                }
                else
                {
                    attrInputDepth.Value = null;
                }
            }
        }

        /// <summary>
        /// Input step
        /// is an SI type value represented as a <see cref="double"/>
        /// corresponding for attribute INPUT_STEP
        /// </summary>
        [FeatureAttribute("INPUT_STEP")]
        [AttributeValidationRule("WW_SECTION", "INPUT_STEP")]
        public double? InputStep
        {
            get
            {
                Attribute attrInputStep = AttrFeature.Attributes.Get(ATTRIBUTE_INPUT_STEP);
                return attrInputStep.ValueNullableDouble;
            }
            set
            {
                Attribute attrInputStep = AttrFeature.Attributes.Get(ATTRIBUTE_INPUT_STEP);
                if (value != null)
                {
                    attrInputStep.Value = (double) value;
                }
                else
                {
                    attrInputStep.Value = null;
                }
            }
        }

        /// <summary>
        /// Altitude of entry
        /// is an SI type value represented as a <see cref="double"/>
        /// corresponding for attribute INPUT_Z
        /// </summary>
        [FeatureAttribute("INPUT_Z")]
        [AttributeValidationRule("WW_SECTION", "INPUT_Z")]
        public double? InputZ
        {
            get
            {
                Attribute attrInputZ = AttrFeature.Attributes.Get(ATTRIBUTE_INPUT_Z);
                return attrInputZ.ValueNullableDouble;
            }
            set
            {
                Attribute attrInputZ = AttrFeature.Attributes.Get(ATTRIBUTE_INPUT_Z);
                if (value != null)
                {
                    attrInputZ.Value = (double) value;
                }
                else
                {
                    attrInputZ.Value = null;
                }
            }
        }

        /// <summary>
        /// LISA_GUID
        /// corresponding for attribute LISA_GUID
        /// </summary>
        [FeatureAttribute("LISA_GUID")]
        [AttributeValidationRule("WW_SECTION", "LISA_GUID")]
        [CanBeNull]
        public string LisaGuid
        {
            get
            {
                Attribute attrLisaGuid = AttrFeature.Attributes.Get(ATTRIBUTE_LISA_GUID);
                if (attrLisaGuid.IsDBNull)
                {
                    return String.Empty;
                }
                return (String) attrLisaGuid.ValueString;
            }
            set
            {
                Attribute attrLisaGuid = AttrFeature.Attributes.Get(ATTRIBUTE_LISA_GUID);
                if (!String.IsNullOrEmpty(value))
                {
                    attrLisaGuid.Value = value;
                }
                else
                {
                    attrLisaGuid.Value = String.Empty;
                }
            }
        }

        /// <summary>
        /// Location statement
        /// corresponding for attribute LOCATION
        /// </summary>
        [FeatureAttribute("LOCATION")]
        [AttributeValidationRule("WW_SECTION", "LOCATION")]
        [CanBeNull]
        public string LocationString
        {
            get
            {
                Attribute attrLocationString = AttrFeature.Attributes.Get(ATTRIBUTE_LOCATION);
                if (attrLocationString.IsDBNull)
                {
                    return String.Empty;
                }
                return (String) attrLocationString.ValueString;
            }
            set
            {
                Attribute attrLocationString = AttrFeature.Attributes.Get(ATTRIBUTE_LOCATION);
                if (!String.IsNullOrEmpty(value))
                {
                    attrLocationString.Value = value;
                }
                else
                {
                    attrLocationString.Value = String.Empty;
                }
            }
        }

        /// <summary>
        /// Maximun Flow
        /// is an SI type value represented as a <see cref="double"/>
        /// corresponding for attribute MAX_FLOW
        /// </summary>
        [FeatureAttribute("MAX_FLOW")]
        [AttributeValidationRule("WW_SECTION", "MAX_FLOW")]
        public double? MaxFlow
        {
            get
            {
                Attribute attrMaxFlow = AttrFeature.Attributes.Get(ATTRIBUTE_MAX_FLOW);
                return attrMaxFlow.ValueNullableDouble;
            }
            set
            {
                Attribute attrMaxFlow = AttrFeature.Attributes.Get(ATTRIBUTE_MAX_FLOW);
                if (value != null)
                {
                    attrMaxFlow.Value = (double) value;
                }
                else
                {
                    attrMaxFlow.Value = null;
                }
            }
        }

        /// <summary>
        /// Maximum pressure
        /// is an SI type value represented as a <see cref="double"/>
        /// corresponding for attribute MAX_PRESSURE
        /// </summary>
        [FeatureAttribute("MAX_PRESSURE")]
        [AttributeValidationRule("WW_SECTION", "MAX_PRESSURE")]
        public double? MaxPressure
        {
            get
            {
                Attribute attrMaxPressure = AttrFeature.Attributes.Get(ATTRIBUTE_MAX_PRESSURE);
                return attrMaxPressure.ValueNullableDouble;
            }
            set
            {
                Attribute attrMaxPressure = AttrFeature.Attributes.Get(ATTRIBUTE_MAX_PRESSURE);
                if (value != null)
                {
                    attrMaxPressure.Value = (double) value;
                }
                else
                {
                    attrMaxPressure.Value = null;
                }
            }
        }

        /// <summary>
        /// Name/number
        /// corresponding for attribute NAME_NUMBER
        /// </summary>
        [FeatureAttribute("NAME_NUMBER")]
        [AttributeValidationRule("WW_SECTION", "NAME_NUMBER")]
        [CanBeNull]
        public string NameNumber
        {
            get
            {
                Attribute attrNameNumber = AttrFeature.Attributes.Get(ATTRIBUTE_NAME_NUMBER);
                if (attrNameNumber.IsDBNull)
                {
                    return String.Empty;
                }
                return (String) attrNameNumber.ValueString;
            }
            set
            {
                Attribute attrNameNumber = AttrFeature.Attributes.Get(ATTRIBUTE_NAME_NUMBER);
                if (!String.IsNullOrEmpty(value))
                {
                    attrNameNumber.Value = value;
                }
                else
                {
                    attrNameNumber.Value = String.Empty;
                }
            }
        }

        /// <summary>
        /// Original name/number
        /// corresponding for attribute NAME_NUMBER_1
        /// </summary>
        [FeatureAttribute("NAME_NUMBER_1")]
        [AttributeValidationRule("WW_SECTION", "NAME_NUMBER_1")]
        [CanBeNull]
        public string NameNumber1
        {
            get
            {
                Attribute attrNameNumber1 = AttrFeature.Attributes.Get(ATTRIBUTE_NAME_NUMBER_1);
                if (attrNameNumber1.IsDBNull)
                {
                    return String.Empty;
                }
                return (String) attrNameNumber1.ValueString;
            }
            set
            {
                Attribute attrNameNumber1 = AttrFeature.Attributes.Get(ATTRIBUTE_NAME_NUMBER_1);
                if (!String.IsNullOrEmpty(value))
                {
                    attrNameNumber1.Value = value;
                }
                else
                {
                    attrNameNumber1.Value = String.Empty;
                }
            }
        }

        /// <summary>
        /// Narrative/Location
        /// corresponding for attribute NARRATIVE
        /// </summary>
        [FeatureAttribute("NARRATIVE")]
        [AttributeValidationRule("WW_SECTION", "NARRATIVE")]
        [CanBeNull]
        public string Narrative
        {
            get
            {
                Attribute attrNarrative = AttrFeature.Attributes.Get(ATTRIBUTE_NARRATIVE);
                if (attrNarrative.IsDBNull)
                {
                    return String.Empty;
                }
                return (String) attrNarrative.ValueString;
            }
            set
            {
                Attribute attrNarrative = AttrFeature.Attributes.Get(ATTRIBUTE_NARRATIVE);
                if (!String.IsNullOrEmpty(value))
                {
                    attrNarrative.Value = value;
                }
                else
                {
                    attrNarrative.Value = String.Empty;
                }
            }
        }

        /// <summary>
        /// Normal pressure
        /// is an SI type value represented as a <see cref="double"/>
        /// corresponding for attribute NORMAL_PRESSURE
        /// </summary>
        [FeatureAttribute("NORMAL_PRESSURE")]
        [AttributeValidationRule("WW_SECTION", "NORMAL_PRESSURE")]
        public double? NormalPressure
        {
            get
            {
                Attribute attrNormalPressure = AttrFeature.Attributes.Get(ATTRIBUTE_NORMAL_PRESSURE);
                return attrNormalPressure.ValueNullableDouble;
            }
            set
            {
                Attribute attrNormalPressure = AttrFeature.Attributes.Get(ATTRIBUTE_NORMAL_PRESSURE);
                if (value != null)
                {
                    attrNormalPressure.Value = (double) value;
                }
                else
                {
                    attrNormalPressure.Value = null;
                }
            }
        }

        /// <summary>
        /// Output depth
        /// is an SI type value represented as a <see cref="double"/>
        /// corresponding for attribute OUTPUT_DEPTH
        /// </summary>
        [FeatureAttribute("OUTPUT_DEPTH")]
        [AttributeValidationRule("WW_SECTION", "OUTPUT_DEPTH")]
        public double? OutputDepth
        {
            get
            {
                Attribute attrOutputDepth = AttrFeature.Attributes.Get(ATTRIBUTE_OUTPUT_DEPTH);
                return attrOutputDepth.ValueNullableDouble;
            }
            set
            {
                Attribute attrOutputDepth = AttrFeature.Attributes.Get(ATTRIBUTE_OUTPUT_DEPTH);
                if (value != null)
                {
                    attrOutputDepth.Value = (double) value;
                }
                else
                {
                    attrOutputDepth.Value = null;
                }
            }
        }

        /// <summary>
        /// Altitude of exit
        /// is an SI type value represented as a <see cref="double"/>
        /// corresponding for attribute OUTPUT_Z
        /// </summary>
        [FeatureAttribute("OUTPUT_Z")]
        [AttributeValidationRule("WW_SECTION", "OUTPUT_Z")]
        public double? OutputZ
        {
            get
            {
                Attribute attrOutputZ = AttrFeature.Attributes.Get(ATTRIBUTE_OUTPUT_Z);
                return attrOutputZ.ValueNullableDouble;
            }
            set
            {
                Attribute attrOutputZ = AttrFeature.Attributes.Get(ATTRIBUTE_OUTPUT_Z);
                if (value != null)
                {
                    attrOutputZ.Value = (double) value;
                }
                else
                {
                    attrOutputZ.Value = null;
                }
            }
        }

        /// <summary>
        /// Pipe length
        /// is an SI type value represented as a <see cref="double"/>
        /// corresponding for attribute PIPE_LENGTH
        /// </summary>
        [FeatureAttribute("PIPE_LENGTH")]
        [AttributeValidationRule("WW_SECTION", "PIPE_LENGTH")]
        public double? PipeLength
        {
            get
            {
                Attribute attrPipeLength = AttrFeature.Attributes.Get(ATTRIBUTE_PIPE_LENGTH);
                return attrPipeLength.ValueNullableDouble;
            }
            set
            {
                Attribute attrPipeLength = AttrFeature.Attributes.Get(ATTRIBUTE_PIPE_LENGTH);
                if (value != null)
                {
                    attrPipeLength.Value = (double) value;
                }
                else
                {
                    attrPipeLength.Value = null;
                }
            }
        }

        /// <summary>
        /// PIPE_SLOPE
        /// is an SI type value represented as a <see cref="double"/>
        /// corresponding for attribute PIPE_SLOPE
        /// </summary>
        [FeatureAttribute("PIPE_SLOPE")]
        [AttributeValidationRule("WW_SECTION", "PIPE_SLOPE")]
        public double? PipeSlope
        {
            get
            {
                Attribute attrPipeSlope = AttrFeature.Attributes.Get(ATTRIBUTE_PIPE_SLOPE);
                return attrPipeSlope.ValueNullableDouble;
            }
            set
            {
                Attribute attrPipeSlope = AttrFeature.Attributes.Get(ATTRIBUTE_PIPE_SLOPE);
                if (value != null)
                {
                    attrPipeSlope.Value = (double) value;
                }
                else
                {
                    attrPipeSlope.Value = null;
                }
            }
        }

        /// <summary>
        /// Rated pressure
        /// corresponding for attribute RATEDPRESSURE
        /// </summary>
        [FeatureAttribute("RATEDPRESSURE")]
        [AttributeValidationRule("WW_SECTION", "RATEDPRESSURE")]
        public long? RatedPressure
        {
            // This is stored as a long, unlike the other pressure fields, which are doubles.
            get
            {
                Attribute attrRatedPressure = AttrFeature.Attributes.Get(ATTRIBUTE_RATEDPRESSURE);
                return attrRatedPressure.ValueNullableLong;
            }
            set
            {
                Attribute attrRatedPressure = AttrFeature.Attributes.Get(ATTRIBUTE_RATEDPRESSURE);
                if (value != null)
                {
                    attrRatedPressure.Value = (long) value;
                }
                else
                {
                    attrRatedPressure.Value = null;
                }
            }
        }

        /// <summary>
        /// Regular individual pipe length
        /// is an SI type value represented as a <see cref="double"/>
        /// corresponding for attribute REGULARINDIVIDUALPIPELENGTH
        /// </summary>
        [FeatureAttribute("REGULARINDIVIDUALPIPELENGTH")]
        [AttributeValidationRule("WW_SECTION", "REGULARINDIVIDUALPIPELENGTH")]
        public double? RegularIndividualPipeLength
        {
            get
            {
                Attribute attrRegularIndividualPipeLength = AttrFeature.Attributes.Get(ATTRIBUTE_REGULARINDIVIDUALPIPELENGTH);
                return attrRegularIndividualPipeLength.ValueNullableDouble;
            }
            set
            {
                Attribute attrRegularIndividualPipeLength = AttrFeature.Attributes.Get(ATTRIBUTE_REGULARINDIVIDUALPIPELENGTH);
                if (value != null)
                {
                    attrRegularIndividualPipeLength.Value = (double) value;
                }
                else
                {
                    attrRegularIndividualPipeLength.Value = null;
                }
            }
        }

        /// <summary>
        /// Lišos darbo atliekimo eiliškumo kodas
        /// corresponding for attribute SEQUENCEID
        /// </summary>
        [FeatureAttribute("SEQUENCEID")]
        [AttributeValidationRule("WW_SECTION", "SEQUENCEID")]
        public long? SequenceID
        {
            get
            {
                Attribute attrSequenceID = AttrFeature.Attributes.Get(ATTRIBUTE_SEQUENCEID);
                return attrSequenceID.ValueNullableLong;
            }
            set
            {
                Attribute attrSequenceID = AttrFeature.Attributes.Get(ATTRIBUTE_SEQUENCEID);
                if (value != null)
                {
                    attrSequenceID.Value = (long) value;
                }
                else
                {
                    attrSequenceID.Value = null;
                }
            }
        }

        /// <summary>
        /// Serial number
        /// corresponding for attribute SERIAL_NUMBER
        /// </summary>
        [FeatureAttribute("SERIAL_NUMBER")]
        [AttributeValidationRule("WW_SECTION", "SERIAL_NUMBER")]
        [CanBeNull]
        public string SerialNumber
        {
            get
            {
                Attribute attrSerialNumber = AttrFeature.Attributes.Get(ATTRIBUTE_SERIAL_NUMBER);
                if (attrSerialNumber.IsDBNull)
                {
                    return String.Empty;
                }
                return (String) attrSerialNumber.ValueString;
            }
            set
            {
                Attribute attrSerialNumber = AttrFeature.Attributes.Get(ATTRIBUTE_SERIAL_NUMBER);
                if (!String.IsNullOrEmpty(value))
                {
                    attrSerialNumber.Value = value;
                }
                else
                {
                    attrSerialNumber.Value = String.Empty;
                }
            }
        }

        /// <summary>
        /// Altitude at start
        /// is an SI type value represented as a <see cref="double"/>
        /// corresponding for attribute START_Z
        /// </summary>
        [FeatureAttribute("START_Z")]
        [AttributeValidationRule("WW_SECTION", "START_Z")]
        public double? StartZ
        {
            get
            {
                Attribute attrStartZ = AttrFeature.Attributes.Get(ATTRIBUTE_START_Z);
                return attrStartZ.ValueNullableDouble;
            }
            set
            {
                Attribute attrStartZ = AttrFeature.Attributes.Get(ATTRIBUTE_START_Z);
                if (value != null)
                {
                    attrStartZ.Value = (double) value;
                }
                else
                {
                    attrStartZ.Value = null;
                }
            }
        }

        /// <summary>
        /// Thickness
        /// is an SI type value represented as a <see cref="double"/>
        /// corresponding for attribute THICKNESS
        /// </summary>
        [FeatureAttribute("THICKNESS")]
        [AttributeValidationRule("WW_SECTION", "THICKNESS")]
        public double? Thickness
        {
            get
            {
                Attribute attrThickness = AttrFeature.Attributes.Get(ATTRIBUTE_THICKNESS);
                return attrThickness.ValueNullableDouble;
            }
            set
            {
                Attribute attrThickness = AttrFeature.Attributes.Get(ATTRIBUTE_THICKNESS);
                if (value != null)
                {
                    attrThickness.Value = (double) value;
                }
                else
                {
                    attrThickness.Value = null;
                }
            }
        }

        /// <summary>
        /// Total length
        /// is an SI type value represented as a <see cref="double"/>
        /// corresponding for attribute TOTAL_LENGTH
        /// </summary>
        [FeatureAttribute("TOTAL_LENGTH")]
        [AttributeValidationRule("WW_SECTION", "TOTAL_LENGTH")]
        public double? TotalLength
        {
            get
            {
                Attribute attrTotalLength = AttrFeature.Attributes.Get(ATTRIBUTE_TOTAL_LENGTH);
                return attrTotalLength.ValueNullableDouble;
            }
            set
            {
                Attribute attrTotalLength = AttrFeature.Attributes.Get(ATTRIBUTE_TOTAL_LENGTH);
                if (value != null)
                {
                    attrTotalLength.Value = (double) value;
                }
                else
                {
                    attrTotalLength.Value = null;
                }
            }
        }

        /// <summary>
        /// Total slope
        /// is an SI type value represented as a <see cref="double"/>
        /// corresponding for attribute TOTAL_SLOPE
        /// </summary>
        [FeatureAttribute("TOTAL_SLOPE")]
        [AttributeValidationRule("WW_SECTION", "TOTAL_SLOPE")]
        public double? TotalSlope
        {
            get
            {
                Attribute attrTotalSlope = AttrFeature.Attributes.Get(ATTRIBUTE_TOTAL_SLOPE);
                return attrTotalSlope.ValueNullableDouble;
            }
            set
            {
                Attribute attrTotalSlope = AttrFeature.Attributes.Get(ATTRIBUTE_TOTAL_SLOPE);
                if (value != null)
                {
                    attrTotalSlope.Value = (double) value;
                }
                else
                {
                    attrTotalSlope.Value = null;
                }
            }
        }

        /// <summary>
        /// Transit right document number
        /// corresponding for attribute TRANSIT_RIGHT_DOCUMENT
        /// </summary>
        [FeatureAttribute("TRANSIT_RIGHT_DOCUMENT")]
        [AttributeValidationRule("WW_SECTION", "TRANSIT_RIGHT_DOCUMENT")]
        [CanBeNull]
        public string TransitRightDocument
        {
            get
            {
                Attribute attrTransitRightDocument = AttrFeature.Attributes.Get(ATTRIBUTE_TRANSIT_RIGHT_DOCUMENT);
                if (attrTransitRightDocument.IsDBNull)
                {
                    return String.Empty;
                }
                return (String) attrTransitRightDocument.ValueString;
            }
            set
            {
                Attribute attrTransitRightDocument = AttrFeature.Attributes.Get(ATTRIBUTE_TRANSIT_RIGHT_DOCUMENT);
                if (!String.IsNullOrEmpty(value))
                {
                    attrTransitRightDocument.Value = value;
                }
                else
                {
                    attrTransitRightDocument.Value = String.Empty;
                }
            }
        }

        /// <summary>
        /// User flag
        /// corresponding for attribute USER_FLAG
        /// </summary>
        [FeatureAttribute("USER_FLAG")]
        [AttributeValidationRule("WW_SECTION", "USER_FLAG")]
        [CanBeNull]
        public string UserFlag
        {
            get
            {
                Attribute attrUserFlag = AttrFeature.Attributes.Get(ATTRIBUTE_USER_FLAG);
                if (attrUserFlag.IsDBNull)
                {
                    return String.Empty;
                }
                return (String) attrUserFlag.ValueString;
            }
            set
            {
                Attribute attrUserFlag = AttrFeature.Attributes.Get(ATTRIBUTE_USER_FLAG);
                if (!String.IsNullOrEmpty(value))
                {
                    attrUserFlag.Value = value;
                }
                else
                {
                    attrUserFlag.Value = String.Empty;
                }
            }
        }

        /// <summary>
        /// Value
        /// corresponding for attribute VALUE
        /// </summary>
        [FeatureAttribute("VALUE")]
        [AttributeValidationRule("WW_SECTION", "VALUE")]
        [CanBeNull]
        public string Value
        {
            get
            {
                Attribute attrValue = AttrFeature.Attributes.Get(ATTRIBUTE_VALUE);
                if (attrValue.IsDBNull)
                {
                    return String.Empty;
                }
                return (String) attrValue.ValueString;
            }
            set
            {
                Attribute attrValue = AttrFeature.Attributes.Get(ATTRIBUTE_VALUE);
                if (!String.IsNullOrEmpty(value))
                {
                    attrValue.Value = value;
                }
                else
                {
                    attrValue.Value = String.Empty;
                }
            }
        }

        /// <summary>
        /// If you changed the geometry outside an editing session, you must call <see cref="FeatureCache.ClearFeatureCache"/>
        /// to update the child relation.
        /// </summary>
        [NotNull, ChildRelation("WW_ANODE", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<Anode> Anodes
        {
            get
            {
                // The child collection is cached until the feature cache is cleared. In memory
                // mode, an empty collection is returned and the store is not queried. This pattern
                // repeats for every child collection below.
                if (collectionAnodes == null)
                {
                    if (IsMemoryMode)
                    {
                        collectionAnodes = new FeatureItemCollection<Anode>(Connection);
                    }
                    else
                    {
                        // The query column here is FID_SECTION. Some child tables below use
                        // FID_FEATURE instead, so the column must match the table.
                        collectionAnodes = FeatureItem.Get<Anode, FeatureItemCollection<Anode>>(Connection, "WW_ANODE", "FID_SECTION", FID);
                    }
                }
                return collectionAnodes;
            }
        }

        /// <summary>
        /// If you changed the geometry outside an editing session, you must call <see cref="FeatureCache.ClearFeatureCache"/>
        /// to update the child relation.
        /// </summary>
        [NotNull, ChildRelation("WW_CASING", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<Casing> Casings
        {
            get
            {
                if (collectionCasings == null)
                {
                    if (IsMemoryMode)
                    {
                        collectionCasings = new FeatureItemCollection<Casing>(Connection);
                    }
                    else
                    {
                        collectionCasings = FeatureItem.Get<Casing, FeatureItemCollection<Casing>>(Connection, "WW_CASING", "FID_SECTION", FID);
                    }
                }
                return collectionCasings;
            }
        }

        /// <summary>
        /// If you changed the geometry outside an editing session, you must call <see cref="FeatureCache.ClearFeatureCache"/>
        /// to update the child relation.
        /// </summary>
        [NotNull, ChildRelation("WW_FILM_FEATURE", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<FilmFeature> FilmFeatures
        {
            get
            {
                if (collectionFilmFeatures == null)
                {
                    if (IsMemoryMode)
                    {
                        collectionFilmFeatures = new FeatureItemCollection<FilmFeature>(Connection);
                    }
                    else
                    {
                        // This table links through FID_FEATURE, not FID_SECTION.
                        collectionFilmFeatures = FeatureItem.Get<FilmFeature, FeatureItemCollection<FilmFeature>>(Connection, "WW_FILM_FEATURE", "FID_FEATURE", FID);
                    }
                }
                return collectionFilmFeatures;
            }
        }

        /// <summary>
        /// If you changed the geometry outside an editing session, you must call <see cref="FeatureCache.ClearFeatureCache"/>
        /// to update the child relation.
        /// </summary>
        [NotNull, ChildRelation("WW_HYD_FREE_OUTFALL", "FID", "FID", RelationType.OneToMany)]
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
                        collectionHydFreeOutfalls = FeatureItem.Get<HydFreeOutfall, FeatureItemCollection<HydFreeOutfall>>(Connection, "WW_HYD_FREE_OUTFALL", "FID_FEATURE", FID);
                    }
                }
                return collectionHydFreeOutfalls;
            }
        }

        /// <summary>
        /// If you changed the geometry outside an editing session, you must call <see cref="FeatureCache.ClearFeatureCache"/>
        /// to update the child relation.
        /// </summary>
        [NotNull, ChildRelation("WW_HYD_SECTION", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<HydSection> HydSections
        {
            get
            {
                if (collectionHydSections == null)
                {
                    if (IsMemoryMode)
                    {
                        collectionHydSections = new FeatureItemCollection<HydSection>(Connection);
                    }
                    else
                    {
                        collectionHydSections = FeatureItem.Get<HydSection, FeatureItemCollection<HydSection>>(Connection, "WW_HYD_SECTION", "FID_SECTION", FID);
                    }
                }
                return collectionHydSections;
            }
        }

        /// <summary>
        /// If you changed the geometry outside an editing session, you must call <see cref="FeatureCache.ClearFeatureCache"/>
        /// to update the child relation.
        /// </summary>
        [NotNull, ChildRelation("WW_HYD_STORAGE_SITE", "FID", "FID", RelationType.OneToMany)]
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
        /// If you changed the geometry outside an editing session, you must call <see cref="FeatureCache.ClearFeatureCache"/>
        /// to update the child relation.
        /// </summary>
        [NotNull, ChildRelation("WW_IMPORTED_FEATURE", "FID", "FID", RelationType.OneToMany)]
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
                        collectionImportedFeatures = FeatureItem.Get<ImportedFeature, FeatureItemCollection<ImportedFeature>>(Connection, "WW_IMPORTED_FEATURE", "FID_FEATURE", FID);
                    }
                }
                return collectionImportedFeatures;
            }
        }

        /// <summary>
        /// If you changed the geometry outside an editing session, you must call <see cref="FeatureCache.ClearFeatureCache"/>
        /// to update the child relation.
        /// </summary>
        [NotNull, ChildRelation("WW_MAINTENANCE", "FID", "FID", RelationType.OneToMany)]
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
                        collectionMaintenances = FeatureItem.Get<Maintenance, FeatureItemCollection<Maintenance>>(Connection, "WW_MAINTENANCE", "FID_FEATURE", FID);
                    }
                }
                return collectionMaintenances;
            }
        }

        /// <summary>
        /// Parent relation to <see cref="Contact"/> as <em>ConcessionaireContact</em> using 
        /// <em>FID_CONCESSIONAIRE</em> → <em>FID</em>
        /// </summary>
        [CanBeNull, ParentRelation("WW_CONTACT", "FID", "FID_CONCESSIONAIRE")]
        public Contact ConcessionaireContact
        {
            get
            {
                // A null FID returns null without a query. The same holds for every parent
                // relation below.
                if (ConcessionaireFID == null)
                {
                    return null;
                }
                return FeatureItem.Get<Contact>(Connection, "WW_CONTACT", (long) ConcessionaireFID);
            }
        }

        /// <summary>
        /// Parent relation to <see cref="DrainArea"/> as <em>DrainArea</em> using 
        /// <em>FID_DRAIN_AREA</em> → <em>FID</em>
        /// </summary>
        [CanBeNull, ParentRelation("WW_DRAIN_AREA", "FID", "FID_DRAIN_AREA")]
        public DrainArea DrainArea
        {
            get
            {
                if (DrainAreaFID == null)
                {
                    return null;
                }
                return FeatureItem.Get<DrainArea>(Connection, "WW_DRAIN_AREA", (long) DrainAreaFID);
            }
        }

        /// <summary>
        /// Parent relation to <see cref="EnvParameters"/> as <em>EnvParameters</em> using 
        /// <em>FID_ENV_PARAMETERS</em> → <em>FID</em>
        /// </summary>
        [CanBeNull, ParentRelation("WW_ENV_PARAMETERS", "FID", "FID_ENV_PARAMETERS")]
        public EnvParameters EnvParameters
        {
            get
            {
                if (EnvParametersFID == null)
                {
                    return null;
                }
                return FeatureItem.Get<EnvParameters>(Connection, "WW_ENV_PARAMETERS", (long) EnvParametersFID);
            }
        }

        /// <summary>
        /// Parent relation to <see cref="Contact"/> as <em>InstallerContact</em> using 
        /// <em>FID_INSTALLER</em> → <em>FID</em>
        /// </summary>
        [CanBeNull, ParentRelation("WW_CONTACT", "FID", "FID_INSTALLER")]
        public Contact InstallerContact
        {
            get
            {
                if (InstallerFID == null)
                {
                    return null;
                }
                return FeatureItem.Get<Contact>(Connection, "WW_CONTACT", (long) InstallerFID);
            }
        }

        /// <summary>
        /// Parent relation to <see cref="Location"/> as <em>Location</em> using 
        /// <em>FID_LOCATION</em> → <em>FID</em>
        /// </summary>
        [CanBeNull, ParentRelation("WW_LOCATION", "FID", "FID_LOCATION")]
        public Location Location
        {
            get
            {
                if (LocationFID == null)
                {
                    return null;
                }
                return FeatureItem.Get<Location>(Connection, "WW_LOCATION", (long) LocationFID);
            }
        }

        /// <summary>
        /// Parent relation to <see cref="Contact"/> as <em>MaintenanceContact</em> using 
        /// <em>FID_MAINTENANCE</em> → <em>FID</em>
        /// </summary>
        [CanBeNull, ParentRelation("WW_CONTACT", "FID", "FID_MAINTENANCE")]
        public Contact MaintenanceContact
        {
            get
            {
                if (MaintenanceFID == null)
                {
                    return null;
                }
                return FeatureItem.Get<Contact>(Connection, "WW_CONTACT", (long) MaintenanceFID);
            }
        }

        /// <summary>
        /// Parent relation to <see cref="Manufacturer"/> as <em>Manufacturer</em> using 
        /// <em>FID_MANUFACTURER</em> → <em>FID</em>
        /// </summary>
        [CanBeNull, ParentRelation("WW_MANUFACTURER", "FID", "FID_MANUFACTURER")]
        public Manufacturer Manufacturer
        {
            get
            {
                if (ManufacturerFID == null)
                {
                    return null;
                }
                return FeatureItem.Get<Manufacturer>(Connection, "WW_MANUFACTURER", (long) ManufacturerFID);
            }
        }

        /// <summary>
        /// Parent relation to <see cref="Contact"/> as <em>OperatorContact</em> using 
        /// <em>FID_OPERATOR</em> → <em>FID</em>
        /// </summary>
        [CanBeNull, ParentRelation("WW_CONTACT", "FID", "FID_OPERATOR")]
        public Contact OperatorContact
        {
            get
            {
                if (OperatorFID == null)
                {
                    return null;
                }
                return FeatureItem.Get<Contact>(Connection, "WW_CONTACT", (long) OperatorFID);
            }
        }

        /// <summary>
        /// Parent relation to <see cref="Contact"/> as <em>OwnerContact</em> using 
        /// <em>FID_OWNER</em> → <em>FID</em>
        /// </summary>
        [CanBeNull, ParentRelation("WW_CONTACT", "FID", "FID_OWNER")]
        public Contact OwnerContact
        {
            get
            {
                if (OwnerFID == null)
                {
                    return null;
                }
                return FeatureItem.Get<Contact>(Connection, "WW_CONTACT", (long) OwnerFID);
            }
        }

        /// <summary>
        /// Parent relation to <see cref="TreatmentPlant"/> as <em>TreatmentPlant</em> using 
        /// <em>FID_TREATMENT_PLANT</em> → <em>FID</em>
        /// </summary>
        [CanBeNull, ParentRelation("WW_TREATMENT_PLANT", "FID", "FID_TREATMENT_PLANT")]
        public TreatmentPlant TreatmentPlant
        {
            get
            {
                if (TreatmentPlantFID == null)
                {
                    return null;
                }
                // This goes through UtilityFeatureItem.Get, unlike the other parent relations,
                // which use FeatureItem.Get.
                return UtilityFeatureItem.Get<TreatmentPlant>(Connection, "WW_TREATMENT_PLANT", (long) TreatmentPlantFID);
            }
        }

        /// <summary>
        /// Parent relation to <see cref="WashingArea"/> as <em>WashingArea</em> using 
        /// <em>FID_WASHING_AREA</em> → <em>FID</em>
        /// </summary>
        [CanBeNull, ParentRelation("WW_WASHING_AREA", "FID", "FID_WASHING_AREA")]
        public WashingArea WashingArea
        {
            get
            {
                if (WashingAreaFID == null)
                {
                    return null;
                }
                return FeatureItem.Get<WashingArea>(Connection, "WW_WASHING_AREA", (long) WashingAreaFID);
            }
        }

        /// <summary>
        /// If you changed the geometry outside an editing session, you must call <see cref="FeatureCache.ClearFeatureCache"/>
        /// to update the child relation.
        /// </summary>
        [NotNull, ChildRelation("WW_SECTION_CLASSIFICATION", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<SectionClassification> SectionClassifications
        {
            get
            {
                if (collectionSectionClassifications == null)
                {
                    if (IsMemoryMode)
                    {
                        collectionSectionClassifications = new FeatureItemCollection<SectionClassification>(Connection);
                    }
                    else
                    {
                        collectionSectionClassifications = FeatureItem.Get<SectionClassification, FeatureItemCollection<SectionClassification>>(Connection, "WW_SECTION_CLASSIFICATION", "FID_SECTION", FID);
                    }
                }
                return collectionSectionClassifications;
            }
        }

        /// <summary>
        /// If you changed the geometry outside an editing session, you must call <see cref="FeatureCache.ClearFeatureCache"/>
        /// to update the child relation.
        /// </summary>
        [NotNull, ChildRelation("WW_SECTION_COMPUTATION", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<SectionComputation> SectionComputations
        {
            get
            {
                if (collectionSectionComputations == null)
                {
                    if (IsMemoryMode)
                    {
                        collectionSectionComputations = new FeatureItemCollection<SectionComputation>(Connection);
                    }
                    else
                    {
                        collectionSectionComputations = FeatureItem.Get<SectionComputation, FeatureItemCollection<SectionComputation>>(Connection, "WW_SECTION_COMPUTATION", "FID_SECTION", FID);
                    }
                }
                return collectionSectionComputations;
            }
        }

        /// <summary>
        /// If you changed the geometry outside an editing session, you must call <see cref="FeatureCache.ClearFeatureCache"/>
        /// to update the child relation.
        /// </summary>
        [NotNull, ChildRelation("WW_SECTION_OBSERVE", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<SectionObservation> SectionObservations
        {
            get
            {
                if (collectionSectionObservations == null)
                {
                    if (IsMemoryMode)
                    {
                        collectionSectionObservations = new FeatureItemCollection<SectionObservation>(Connection);
                    }
                    else
                    {
                        collectionSectionObservations = FeatureItem.Get<SectionObservation, FeatureItemCollection<SectionObservation>>(Connection, "WW_SECTION_OBSERVE", "FID_SECTION", FID);
                    }
                }
                return collectionSectionObservations;
            }
        }

        /// <summary>
        /// If you changed the geometry outside an editing session, you must call <see cref="FeatureCache.ClearFeatureCache"/>
        /// to update the child relation.
        /// </summary>
        [NotNull, ChildRelation("WW_SECTION_REHABILITATION", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<SectionRehabilitation> SectionRehabilitations
        {
            get
            {
                if (collectionSectionRehabilitations == null)
                {
                    if (IsMemoryMode)
                    {
                        collectionSectionRehabilitations = new FeatureItemCollection<SectionRehabilitation>(Connection);
                    }
                    else
                    {
                        collectionSectionRehabilitations = FeatureItem.Get<SectionRehabilitation, FeatureItemCollection<SectionRehabilitation>>(Connection, "WW_SECTION_REHABILITATION", "FID_SECTION", FID);
                    }
                }
                return collectionSectionRehabilitations;
            }
        }

        /// <summary>
        /// If you changed the geometry outside an editing session, you must call <see cref="FeatureCache.ClearFeatureCache"/>
        /// to update the child relation.
        /// </summary>
        [NotNull, ChildRelation("WW_SUB_DRAIN_AREA", "FID", "FID", RelationType.OneToMany)]
        public FeatureItemCollection<SubDrainArea> SubDrainAreas
        {
            get
            {
                if (collectionSubDrainAreas == null)
                {
                    if (IsMemoryMode)
                    {
                        collectionSubDrainAreas = new FeatureItemCollection<SubDrainArea>(Connection);
                    }
                    else
                    {
                        collectionSubDrainAreas = FeatureItem.Get<SubDrainArea, FeatureItemCollection<SubDrainArea>>(Connection, "WW_SUB_DRAIN_AREA", "FID_SECTION", FID);
                    }
                }
                return collectionSubDrainAreas;
            }
        }

        /// <summary>
        /// Creates a new <em>Section</em> based upon a
        /// <see cref="Feature"/>.
        /// </summary>
        /// <param name="attrFeature">The <see cref="Feature"/> to wrap inside this <em>Section</em>.</param>
        /// <exception cref="ArgumentException">If <paramref name="attrFeature"/> is not of the valid the correct feature class type.</exception>
        /// <exception cref="ArgumentNullException">If <paramref name="attrFeature"/> is <em>null</em>.</exception>
        [DelegationMethod]
        public Section([NotNull] Feature attrFeature) : base(attrFeature)
        {
        }

        /// <summary>
        /// Instantiates a new section based upon a utility line.
        /// </summary>
        /// <param name="utilityLine">The utility line to based this section upon.</param>
        [DelegationMethod]
        public Section([NotNull] UtilityLine utilityLine) : base(utilityLine)
        {
        }

        /// <summary>
        /// Instantiates a new section based upon a list of utility lines. Short hand notation
        /// for constructing a full section from a orphan partial section
        /// </summary>
        /// <param name="utilityLines">Utility lines</param>
        /// <seealso cref="SoftSplitUtilityLineFeatureItem.SoftSplitUtilityLineFeatureItem(System.Collections.Generic.ICollection{Autodesk.Map.IM.Utilities.UtilityLine})"/>
        [DelegationMethod]
        public Section([NotNull] ICollection<UtilityLine> utilityLines) : base(utilityLines)
        {
        }

        /// <summary>
        /// Intatiates a new section suitable for validation switching between validing it as a regular section and as a partial section
        /// </summary>
        /// <param name="utilityLines">The utility lines to base this section upon</param>
        /// <param name="isPartial">Set to false to validate it as a regular section or true to validate it as a partial section</param>
        public Section([NotNull] ICollection<UtilityLine> utilityLines, bool? isPartial) : base(utilityLines, isPartial)
        {
        }

        
        
        private static readonly ILog logger = LogManager.GetLogger(typeof(Section));

        /// <summary>
        /// These fields carry no cache-clear mark, so the manholes and intermediate points stay
        /// cached on this instance.
        /// </summary>
        private NodeFeature _startManhole;
        private NodeFeature _endManhole;

        private UtilityPoint _startIntermediatePoint;
        private UtilityPoint _endIntermediatePoint;

        /// <summary>
        /// Fields marked this way are reset when the feature cache is cleared. That is how the lazy
        /// collections and inspectionList pick up changes.
        /// </summary>
        [ClearFeatureCacheField]
        private List<SectionInspection> inspectionList;

        /// <summary>
        /// Resolves the manholes from the outer end points of the line chain. Only a missing start
        /// manhole is filled in, but the end manhole is replaced on every call that finds an end
        /// point. Because each getter calls this only when its own field is null, a call made
        /// through StartManhole can still rebuild EndManhole.
        /// </summary>
        private void RetrieveStartEndNodeFeatures()
        {
            UtilityPoint startPoint;
            UtilityPoint endPoint;
            // Either out point can come back null, for example on an incomplete chain. In that
            // case the matching manhole stays null and the getter returns null.
            SoftSplitUtilityLine.GetExteriorPointsOfLine(out startPoint, out endPoint);
            // This guard keeps a start manhole that was already resolved. Without it, a call made
            // for the end manhole would also rebuild the start.
            if (_startManhole == null && startPoint != null)
            {
                _startManhole = NodeFeature.Create(startPoint);
            }
            // There is no null check on _endManhole here, so a repeat call replaces the cached end
            // manhole with a new instance.
            if (endPoint != null)
            {
                _endManhole = NodeFeature.Create(endPoint);
            }
        }

        /// <summary>
        /// This finds the intermediate points at the two inner ends of a section built from two or
        /// more utility lines. The result is cached once at least one of the two points is found.
        /// If both come out null, the work is repeated on every read.
        /// </summary>
        private void GetIntermediatePoints()
        {
            // This is a cache check. Once either point is known, the method does no further work
            // until the cache is cleared.
            if (_startIntermediatePoint != null || _endIntermediatePoint != null)
            {
                return;
            }
            ReadOnlyCollection<UtilityLine> uls = UtilityLines;
            // A single line has no inner joint, so both points stay null. An empty collection
            // returns here too.
            if (uls.Count < 2)
            {
                return;
            }
            UtilityLine firstLine = uls[0];
            UtilityLine lastLine = uls[uls.Count - 1];
            // The start intermediate point is the end of the first line, and the end intermediate
            // point is the start of the last line. With lines A, B and C, these are A's end point
            // and C's start point.
            UtilityPoint startIntermediate = firstLine.GetEndPoint();
            UtilityPoint endIntermediate = lastLine.GetStartPoint();
            // Only points of WW_INTERMEDIATE_POINT count, and the name is compared ignoring case.
            // Any other node type, such as a manhole, is discarded.
            if (startIntermediate != null && !string.Equals(startIntermediate.UtilityFeatureClass.AttrFeatureClass.Name, "WW_INTERMEDIATE_POINT", StringComparison.InvariantCultureIgnoreCase))
            {
                startIntermediate = null;
            }
            if (endIntermediate != null && !string.Equals(endIntermediate.UtilityFeatureClass.AttrFeatureClass.Name, "WW_INTERMEDIATE_POINT", StringComparison.InvariantCultureIgnoreCase))
            {
                endIntermediate = null;
            }
            // With exactly two lines joined by one intermediate point, that one point is found at
            // both inner ends. It must be assigned to only one side.
            if (startIntermediate != null && endIntermediate != null && FeatureIdEqualityComparer.Instance.Equals(startIntermediate.AttrFeature, endIntermediate.AttrFeature))
            {
                // If a line lacks geometry, its length cannot be compared. The point then goes to
                // the side whose line has geometry.
                if (lastLine.GeomFeature == null || lastLine.Line == null)
                {
                    endIntermediate = null;
                }
                else if (firstLine.GeomFeature == null || firstLine.Line == null)
                {
                    startIntermediate = null;
                }
                else if (firstLine.Line.Length <= lastLine.Line.Length)
                {
                    endIntermediate = null;
                }
                else
                {
                    startIntermediate = null;
                }
            }
            _startIntermediatePoint = startIntermediate;
            _endIntermediatePoint = endIntermediate;
        }

        [ClearFeatureCacheField]
        private FeatureItemCollection<Anode> collectionAnodes;

        [ClearFeatureCacheField]
        private FeatureItemCollection<Casing> collectionCasings;

        [ClearFeatureCacheField]
        private FeatureItemCollection<FilmFeature> collectionFilmFeatures;

        [ClearFeatureCacheField]
        private FeatureItemCollection<HydFreeOutfall> collectionHydFreeOutfalls;

        [ClearFeatureCacheField]
        private FeatureItemCollection<HydSection> collectionHydSections;

        [ClearFeatureCacheField]
        private FeatureItemCollection<HydStorageSite> collectionHydStorageSites;

        [ClearFeatureCacheField]
        private FeatureItemCollection<ImportedFeature> collectionImportedFeatures;

        [ClearFeatureCacheField]
        private FeatureItemCollection<Maintenance> collectionMaintenances;

        [ClearFeatureCacheField]
        private FeatureItemCollection<SectionClassification> collectionSectionClassifications;

        [ClearFeatureCacheField]
        private FeatureItemCollection<SectionComputation> collectionSectionComputations;

        [ClearFeatureCacheField]
        private FeatureItemCollection<SectionObservation> collectionSectionObservations;

        [ClearFeatureCacheField]
        private FeatureItemCollection<SectionRehabilitation> collectionSectionRehabilitations;

        [ClearFeatureCacheField]
        private FeatureItemCollection<SubDrainArea> collectionSubDrainAreas;

        
        /// <summary>
        /// Returns whether the supplied feature class is the feature class of this type.
        /// </summary>
        /// <returns></returns>
        protected override bool IsValidFeatureClass(FeatureClass featureClass)
        {
            // The class name is compared ordinally and is case-sensitive, unlike the
            // case-insensitive test for intermediate points.
            return string.Equals(FEATURE_CLASS_NAME, featureClass.Name, StringComparison.Ordinal);
        }

        // public so that other modules can verify a feature is of this type
        /// <summary>
        /// Returns whether the supplied feature is a feature of this type.
        /// </summary>
        /// <param name="feature"></param>
        /// <returns></returns>
        public static bool IsValidFeature(Feature feature)
        {
            // Null yields false instead of an exception, so callers can test features without
            // checking for null first.
            if (feature == null)
            {
                logger.Debug("argument is null");
                return false;
            }

            logger.DebugFormat("Validate feature {0} fc: {1}", feature.FID, feature.FeatureClass);

            // This uses the same exact-name rule as IsValidFeatureClass.
            return string.Equals(FEATURE_CLASS_NAME, feature.FeatureClass.Name, StringComparison.Ordinal);
        }
    }
}
