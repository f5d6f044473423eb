/*
 * Wraps one feature of the EL_CIRCUIT feature class as a typed circuit object. Nullable properties
 * read and write its attributes, with database NULL mapped to null. Static factories look circuits
 * up by FID, check or wrap an existing feature, or create a new one, and they return null when no
 * matching feature exists. GetRelatedFeatureItems builds a single UNION query over every feature
 * class that carries a FID_CIRCUIT column. It groups the returned FIDs by class ID and loads them
 * as electric features, one batch per class. GetFeederDevice turns the stored origin FID into a
 * device by first finding which feature class owns that FID.
 */
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Collections;
using Autodesk.Map.IM.Collections.Generic;
using JetBrains.Annotations;
using System;
using System.Collections.Generic;
using System.Text;
using Autodesk.Map.IM.Modules.Common.API;
using System.Linq;

namespace Autodesk.Map.IM.Modules.Electric.Common.API
{
    /// <summary>
    /// Holds the wrapped Feature through the base class; a feature is accepted only when its class
    /// name equals FEATURE_CLASS_NAME, compared case-insensitively.
    /// </summary>
    [FeatureItem("EL_CIRCUIT")]
    public class Circuit : FeatureItem, ICircuit
    {
        // ReSharper disable once InconsistentNaming
        private static readonly log4net.ILog Log = log4net.LogManager.GetLogger(typeof(Circuit));
        /// <summary>
        ///  Computed length, length can be seen in the circuit viewer 
        /// </summary>
        public const string ATTRIBUTE_COMPUTED_LENGTH = "COMPUTED_LENGTH";
        /// <summary>
        /// Is measured length 
        /// </summary>
        public const string ATTRIBUTE_MEASURED_LENGTH = "MEASURED_LENGTH";
        /// <summary>
        /// Circuit configured or not: if 1, then circuit will be skipped
        /// </summary>
        public const string ATTRIBUTE_IS_CIRCUIT_CONFIGURED = "IS_CIRCUIT_CONFIGURED";
        /// <summary>
        /// If True, then phase has been configured, will not configure again
        /// </summary>
        public const string ATTRIBUTE_IS_PHASE_CONFIGURED = "IS_PHASE_CONFIGURED";
        /// <summary>
        /// Source of circuit: the feeder 
        /// </summary>
        public const string ATTRIBUTE_FID_DEVICE_ORIGIN = "FID_DEVICE_ORIGIN";



        /// <summary>
        /// Used both to look up the feature class on a connection and to validate features, so it
        /// must match the name in the FeatureItem attribute above.
        /// </summary>
        public const string FEATURE_CLASS_NAME = "EL_CIRCUIT";

        /// <summary>
        /// Cadastral information
        /// </summary>
        public const string ATTRIBUTE_CADASTRAL_INFO = "CADASTRAL_INFO";

        /// <summary>
        /// Color used in the viewer when displaying a bitmap of the trace line (or cross-section)
        /// </summary>
        public const string ATTRIBUTE_COLOR = "COLOR";

        /// <summary>
        /// Related to the acquisition process
        /// </summary>
        public const string ATTRIBUTE_DATE_ACQUIRED = "DATE_ACQUIRED";

        /// <summary>
        /// The date when the feature item was created.
        /// </summary>
        public const string ATTRIBUTE_DATE_CREATION = "DATE_CREATION";

        /// <summary>
        /// Installation date
        /// </summary>
        public const string ATTRIBUTE_DATE_INSTALLATION = "DATE_INSTALLATION";

        /// <summary>
        /// Date that the equipment was paid for an put into service.
        /// </summary>
        public const string ATTRIBUTE_DATE_STARTUP = "DATE_STARTUP";

        /// <summary>
        /// User controlled name or number
        /// </summary>
        public const string ATTRIBUTE_NAME_NUMBER = "NAME_NUMBER";
        public const string ATTRIBUTE_NARRATIVE = "NARRATIVE";

        public const string ATTRIBUTE_SERIAL_NUMBER = "SERIAL_NUMBER";

        /// <summary>
        /// Used for user specified field 1 of 2
        /// </summary>
        public const string ATTRIBUTE_USER_FLAG = "USER_FLAG";

        /// <summary>
        /// reads circuit from database
        /// </summary>
        /// <param name="fid">fid</param>
        /// <param name="connection">connection</param>
        /// <returns>Circuit</returns>
        [CanBeNull]
        public static Circuit GetCircuit(long fid, [NotNull] TBConnection connection)
        {
            // Only the connection is checked; any fid value is passed straight to the feature
            // lookup.
            if (connection == null)
                throw new ArgumentNullException("connection");

            var feature = connection.FeatureClasses.Get(FEATURE_CLASS_NAME).GetFeature(fid);
            // A FID with no feature in EL_CIRCUIT yields null rather than an exception.
            return feature != null ? new Circuit(feature) : null;
        }

        /// <summary>
        /// Computed length of circuit
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_COMPUTED_LENGTH)]
        public double? ComputedLength
        {
            get
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_COMPUTED_LENGTH);
                // A NULL column becomes null, so callers can tell "not computed" apart from a
                // length of 0.
                return attr.IsDBNull ? (double?)null : attr.ValueDouble;
            }
            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_COMPUTED_LENGTH);
                // Clearing the property stores DBNull.Value, which writes NULL to the column.
                if (value.HasValue)
                    attr.Value = value.Value;
                else
                    attr.Value = DBNull.Value;
            }
        }

        /// <summary>
        /// Measured length of circuit
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_MEASURED_LENGTH)]
        public double? MeasuredLength
        {
            get
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_MEASURED_LENGTH);
                return attr.IsDBNull ? (double?)null : attr.ValueDouble;
            }
            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_MEASURED_LENGTH);
                if (value.HasValue)
                    attr.Value = value.Value;
                else
                    attr.Value = DBNull.Value;
            }
        }

        /// <summary>
        /// Configuration of circuit
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_IS_CIRCUIT_CONFIGURED)]
        public bool? IsCircuitConfigured
        {
            get
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_IS_CIRCUIT_CONFIGURED);
                // Same NULL-to-null mapping as the length properties; a stored NULL is neither
                // true nor false.
                return attr.IsDBNull ? (bool?)null : attr.ValueBool;
            }
            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_IS_CIRCUIT_CONFIGURED);
                if(value.HasValue)
                    attr.Value = value.Value;
                else
                    attr.Value = DBNull.Value;
            }
        }

        /// <summary>
        /// True if phase is configured
        /// </summary>
        [FeatureAttribute(ATTRIBUTE_IS_PHASE_CONFIGURED)]
        public bool? IsPhaseConfigured
        {
            get
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_IS_PHASE_CONFIGURED);
                return attr.IsDBNull ? (bool?)null : attr.ValueBool;
            }
            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_IS_PHASE_CONFIGURED);
                if (value.HasValue)
                    attr.Value = value.Value;
                else
                    attr.Value = DBNull.Value;
            }
        }

        /// <summary>
        /// feeder FID
        /// </summary>
        public long? DeviceOriginFID
        {
            get
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_FID_DEVICE_ORIGIN);
                // Returns null when the circuit has no origin device recorded.
                return attr.IsDBNull ? (long?)null : attr.ValueLong;
            }
            set
            {
                var attr = Feature.Attributes.Get(ATTRIBUTE_FID_DEVICE_ORIGIN);
                if (value == null)
                    attr.Value = null;
                else
                    attr.Value = value.Value;
            }
        }

        /// <summary>
        /// Returns null when no origin FID is set. It throws FeatureNotFoundException when the FID
        /// is set but the owning class has no such feature. The class is resolved from the FID
        /// alone, so the FID must identify its feature class on this connection.
        /// </summary>
        [CanBeNull]
        public IDevice GetFeederDevice()
        {
            if (!DeviceOriginFID.HasValue)
                return null;

            var featureClass = Connection.FeatureClasses.GetFeatureClassWithFID(DeviceOriginFID.Value);

            var deviceFeature = featureClass.GetFeature(DeviceOriginFID.Value, false, false);
            if (deviceFeature == null)
                throw new FeatureNotFoundException(DeviceOriginFID.Value);

            return Device.Get(deviceFeature);
        }

        /// <summary>
        /// Passing null makes the overload consider every feature class linked to circuits through
        /// a FID_CIRCUIT relation.
        /// </summary>
        [NotNull]
        public GeometryFeatureItemCollection<IElectricFeature> GetRelatedFeatureItems()
        {
                // use null to get all FCs
            return GetRelatedFeatureItems(null);
        }

        /// <summary>
        /// Returns an empty collection, never null, when no candidate class exists or no rows
        /// match.
        /// </summary>
        [NotNull]
        public GeometryFeatureItemCollection<IElectricFeature> GetRelatedFeatureItems([CanBeNull] ICollection<FeatureClass> expectedfeatureClasses)
        {
            Autodesk.Map.IM.Collections.Generic.HashSet<FeatureClass> featClasses = new Autodesk.Map.IM.Collections.Generic.HashSet<FeatureClass>();

            // With no explicit classes, candidates come from relations whose child column is
            // FID_CIRCUIT. The hash set keeps a class that appears in several relations only once.
            if (expectedfeatureClasses == null || expectedfeatureClasses.Count == 0)
            {
                // find all FC's that point to circuit FC
                foreach (Relation rel in Connection.Relations)
                {
                    if ("FID_CIRCUIT" == rel.ChildColumnName)
                        featClasses.Put(rel.ChildFeatureClass);
                }
            }
            else
            {
                // list of FC's passed in as parameter, should have FID_CIRCUIT attribute
                foreach (FeatureClass featureClass in expectedfeatureClasses)
                {
                    // Explicitly passed classes without a FID_CIRCUIT attribute are dropped
                    // without an error.
                    if (featureClass.Attributes.Contains("FID_CIRCUIT"))
                        featClasses.Put(featureClass);
                }
            }


            String firstID = "FID_CIRCUIT";
            // The circuit FID is written into the SQL as a literal; for FID 1001 this gives
            // "FID_CIRCUIT=1001".
            String firstPredicate = String.Format("{0}={1}", firstID, FID);

            String secondID = "FID_OUTPUT_CIRCUIT";
            // Classes that also have FID_OUTPUT_CIRCUIT match rows where either column equals this
            // FID, for example "FID_CIRCUIT=1001 or FID_OUTPUT_CIRCUIT=1001".
            String jsonOrPredicate = String.Format("{0}={1} or {2}={1}", firstID, FID, secondID);

            StringBuilder sb = new StringBuilder();
            // Each SELECT returns the row fid plus the class ID as a constant column named
            // f_class_id, so rows can be sorted back to their class after the union. For a class
            // with ID 42 named EL_CABLE this gives "SELECT fid, 42 f_class_id FROM EL_CABLE WHERE
            // …".
            foreach (FeatureClass relatedFC in featClasses)
            {
                if (relatedFC.Attributes.Contains(secondID))
                    sb.AppendFormat("SELECT fid, {0} f_class_id FROM {1} WHERE {2}", relatedFC.ID, relatedFC.Name, jsonOrPredicate);
                else
                    sb.AppendFormat("SELECT fid, {0} f_class_id FROM {1} WHERE {2}", relatedFC.ID, relatedFC.Name, firstPredicate);
                // Every SELECT is followed by " UNION " and a line break, so a trailing separator
                // must be removed before execution.
                sb.AppendLine(" UNION ");
            }

            // Without this check, an empty string would be sent as a command when there are no
            // candidate classes.
            if (sb.Length == 0)
                return new GeometryFeatureItemCollection<IElectricFeature>(Connection, new List<IElectricFeature>());

            // strip off the last " UNION " characters
            sb.Remove(sb.Length - ((" UNION ").Length + 1), (" UNION ").Length);

            // Collection of oids lists for each found feature class
            var map = new MultiHashMap<long, long, List<long>>(
                ContainerManipulators.ListManipulator<long>.Instance);
            // Runs all per-class SELECTs as one statement, so the database is queried once no
            // matter how many classes are involved.
            using(Command command = new Command(sb.ToString(), Connection))
            using(DataReader reader = command.ExecuteReader())
            {
                while(reader.Read())
                {
                    // Both columns are read as 64-bit integers, so fid and the class ID constant
                    // must convert to long.
                    long fid = reader.GetInt64(0);
                    long fcId = reader.GetInt64(1);
                    // Each FID is appended to the list for its class ID. For example, rows (7,42),
                    // (9,42) and (3,17) give 42→[7,9] and 17→[3].
                    map.PutValue(fcId, fid);
                }
            }

            var result = new List<IElectricFeature>();
            foreach(long fcId in map.Keys)
            {
                // Resolves each class ID back to a FeatureClass because the batch loader needs the
                // class name.
                var oids = map[fcId];
                var featureClass = Connection.FeatureClasses.Get(fcId);
                // Loads all FIDs of one class in a single call, typed as IElectricFeature and
                // backed by ElectricFeature.
                var typedFeatureItems = FeatureItem.Get<IElectricFeature, ElectricFeature, GeometryFeatureItemCollection<IElectricFeature>>(Connection, featureClass.Name, oids);
                result.AddRange(typedFeatureItems);
            }

            return new GeometryFeatureItemCollection<IElectricFeature>(Connection, result);
        }
        /// <summary>
        /// Throws on a null feature. Returns null when the feature belongs to a class other than
        /// EL_CIRCUIT.
        /// </summary>
        [CanBeNull]
        public static Circuit Get([NotNull]Feature feature)
        {
            if (feature == null)
                throw new ArgumentNullException("feature");

            FeatureClass fc = feature.FeatureClass;
            if (!IsValidFeature(feature))
                return null;

            return new Circuit(feature);
        }

        /// <summary>
        /// Performs no class check of its own; Get(Feature) is the checked way to wrap an arbitrary
        /// feature.
        /// </summary>
        public Circuit(Feature feature) : base(feature)
        {
        }

        /// <summary>
        /// Returns false for a null class and logs it. Otherwise it compares the class name with
        /// FEATURE_CLASS_NAME using invariant culture and ignoring case, so "el_circuit" is
        /// accepted.
        /// </summary>
        protected override bool IsValidFeatureClass(FeatureClass featureClass)
        {
            if (featureClass == null)
            {
                Log.Debug("argument is null");
                return false;
            }

            // Checking IsDebugEnabled first skips building the message when debug logging is off.
            if(Log.IsDebugEnabled)
                Log.DebugFormat("Validate FeatureClass {0}", featureClass.Name);

            return
                String.Equals(FEATURE_CLASS_NAME, featureClass.Name, StringComparison.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// Applies the same name rule as IsValidFeatureClass but starts from a feature, and returns
        /// false for null.
        /// </summary>
        public static bool IsValidFeature(Feature feature)
        {
            if(feature == null)
            {
                Log.Debug("argument is null");
                return false;
            }

            if(Log.IsDebugEnabled)
                Log.DebugFormat("Validate feature {0} fc: {1}", feature.FID, feature.FeatureClass);

            return
                String.Equals(FEATURE_CLASS_NAME, feature.FeatureClass.Name, StringComparison.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// Creates a new feature with the default attributes set.
        /// </summary>
        public static ICircuit CreateNew(TBConnection connection)
        {
            // Throws ArgumentNullException for a null connection. Throws
            // FeatureClassNotFoundException when the connection has no EL_CIRCUIT class.
            if (connection == null) throw new ArgumentNullException("connection");

            var featureClass = connection.FeatureClasses[FEATURE_CLASS_NAME];
            if(featureClass == null) throw new FeatureClassNotFoundException(FEATURE_CLASS_NAME);

            // go ahead and create a new one
            var feature = featureClass.CreateFeature();
            return new Circuit(feature);
        }

        /// <summary>
        /// Same lookup as GetCircuit but typed as ICircuit. The connection is not checked, so a
        /// null connection fails on first use.
        /// </summary>
        public static ICircuit Get(TBConnection connection, long fid)
        {
            var featureClass = connection.FeatureClasses.Get(FEATURE_CLASS_NAME);
            var feature = featureClass.GetFeature(fid);
            return feature != null ? new Circuit(feature) : null;
        }

        /// <summary>
        /// Loads several circuits in one batch through the generic FeatureItem loader, using
        /// EL_CIRCUIT as the class name.
        /// </summary>
        public static FeatureItemCollection<Circuit> Get(TBConnection connection, long[] fids)
        {
            return Get<Circuit, Circuit, FeatureItemCollection<Circuit>>(connection, FEATURE_CLASS_NAME, fids);
        }
    }
}
