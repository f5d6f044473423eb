/*
 * Reads and writes the wastewater module's settings through the connection's settings store, all
 * under the "Autodesk.Map.IM.Modules.WasteWater" section. Every setting is scoped to the current
 * user except the cover search distance, which is shared by all users. Most properties go to the
 * store on each access and fall back to a default when nothing is stored. The four inspection
 * length values are cached in nullable fields after their first read, so this instance only sees
 * its own later writes. Priorities are stored as "Attribute,Enabled" pairs joined by ';', and
 * excluded IDs as a comma-separated list.
 */
using System;
using System.Linq;

using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Modules.WasteWater.Properties;
using Autodesk.Map.IM.Settings;
using Autodesk.Map.IM.Tools;
using Autodesk.Map.IM.Tools.Extensions;
using Autodesk.Map.IM.Tools.Localization;
using Autodesk.Map.IM.Tracing;

using JetBrains.Annotations;

using log4net;

namespace Autodesk.Map.IM.Modules.WasteWater
{
    /// <summary>
    /// This class manages all settings searchable over all users.
    /// </summary>
    internal class WasteWaterOptions
    {
        /// <summary>
        /// Source of GetSettings for every read and write; set once by the constructor and never
        /// null afterwards.
        /// </summary>
        private readonly TBConnection connection;
        #region setting keys

        /// <summary>
        /// Keys under which each value is saved; changing a key string makes values saved under the
        /// old string unreachable.
        /// </summary>
        private const string settingsKeyComputeSectionAttributePriorities = "ComputeSectionAttributePriorities";
        private const string settingsKeyConnectToCoverFunctionSearchDistance = "ConnectToCoverFunctionSearchDistance";
        private const string settingsKeyCopyInputZtoStartZandOutputZtoEndZ = "CopyInputZtoStartZandOutputZtoEndZ";
        private const string settingsKeySectionManholeValidationEnabled = "SectionManholeValidationEnabled";
        private const string settingsKeySubDrainAreaModelValidationEnabled = "SubDrainAreaModelValidationEnabled";
        private const string settingsKeyInspectionLengthCheckErrorToleranceEnabled = "InspectionLenghtCheckErrorToleranceEnabled";
        private const string settingsKeyInspectionLengthCheckMinSectionLengthEnabled= "InspectionLengthCheckMinSectionLengthEnabled";
        private const string settingsKeyInspectionLengthCheckErrorTolerance = "InspectionLenghtCheckErrorTolerance";
        private const string settingsKeyInspectionLengthCheckMinSectionLength= "InspectionLengthCheckMinSectionLength";
        private const string settingsKeySelectedWWClassifier = "SelectedWWClassifier";


        /// <summary>
        /// Fallbacks for the inspection length checks, used when nothing is stored; the two doubles
        /// also fall back when the stored value is negative.
        /// </summary>
        private const bool defaultValueInspectionLengthCheckErrorToleranceEnabled = true;
        private const bool defaultValueInspectionLengthCheckMinSectionLengthEnabled=true;
        private const double defaultValueInspectionLengthCheckErrorTolerance = 20.0;
        private const double defaultValueInspectionLengthCheckMinSectionLength = 2.0;


        /// <summary>
        /// The exclusion list is stored under the key string
        /// "ObservationConnectionPointExcludeFunctionIds", not under the constant's own name.
        /// </summary>
        private const string settingKeyObservationConnectionPointTolerance = "ObservationConnectionPointTolerance";
        private const string settingKeyCreateConnPointsExcludeFunctionID = "ObservationConnectionPointExcludeFunctionIds";
        private const double defaultObservationConnectionPointTolerance = 1;
        #endregion
        /// <summary>
        /// Rejecting null here lets every member call connection.GetSettings() without its own
        /// check.
        /// </summary>
        internal WasteWaterOptions([NotNull] TBConnection connection)
        {
            if (connection == null)
            {
                throw new ArgumentNullException(nameof(connection));
            }
            this.connection = connection;
        }

        /// <summary>
        /// Read and written straight to the store on every access with no caching; reads true when
        /// nothing is stored.
        /// </summary>
        internal bool SectionManholeValidationEnabled
        {
            get
            {
                return connection.GetSettings().ReadBoolean("Autodesk.Map.IM.Modules.WasteWater", settingsKeySectionManholeValidationEnabled, Dependency.CurrentUser, true);
            }
            set
            {
                connection.GetSettings().Write("Autodesk.Map.IM.Modules.WasteWater", settingsKeySectionManholeValidationEnabled, Dependency.CurrentUser, value);
            }
        }

        internal bool SubDrainAreaModelValidationEnabled
        {
            get
            {
                return connection.GetSettings().ReadBoolean("Autodesk.Map.IM.Modules.WasteWater", settingsKeySubDrainAreaModelValidationEnabled, Dependency.CurrentUser, true);
            }
            set
            {
                connection.GetSettings().Write("Autodesk.Map.IM.Modules.WasteWater", settingsKeySubDrainAreaModelValidationEnabled, Dependency.CurrentUser, value);
            }
        }

        /// <summary>
        /// Any stored string counts, including the empty string that the setter of
        /// ComputeSectionAttributePriorities writes for an empty array.
        /// </summary>
        internal bool ComputeSectionAttributePrioritiesAlreadyPersisted
        {
            get
            {
                string settingString = connection.GetSettings().ReadString("Autodesk.Map.IM.Modules.WasteWater", settingsKeyComputeSectionAttributePriorities, Dependency.CurrentUser);
                return settingString != null;
            }
        }

        /// <summary>
        /// Builds one entry per value returned by EnumLocalize.GetList, taking priority and
        /// selected flag from the ComputeSectionDefaultValueAttribute on that enum member.
        /// </summary>
        [NotNull]
        internal ComputeSectionAttributePriority[] ComputeSectionAttributePrioritiesDefault
        {
            get
            {
                var wwLocalizeResourceManager = Resources.ResourceManager;
                var result = new System.Collections.Generic.List<ComputeSectionAttributePriority>();
                var type = typeof(ComputeSectionAttribute);
                var list = EnumLocalize.GetList<ComputeSectionAttribute>(wwLocalizeResourceManager);
                foreach (var item in list)
                {
                    var key = item.Key;
                    string description = item.Value;
                    // Every listed enum value must carry a ComputeSectionDefaultValueAttribute;
                    // without one, att is empty and att[0] throws IndexOutOfRangeException.
                    var member = type.GetMember(key.ToString())[0];
                    var att = (ComputeSectionDefaultValueAttribute[])member.GetCustomAttributes(typeof(ComputeSectionDefaultValueAttribute), false);
                    result.Add(new ComputeSectionAttributePriority(key, description, att[0].Priority, att[0].Selected));
                }
                return result.ToArray();
            }
        }

        /// <summary>
        /// Rebuilds the priority list from the stored string; a pair's priority is its position
        /// among the pairs parsed before it, not a stored number.
        /// </summary>
        [NotNull]
        internal ComputeSectionAttributePriority[] ComputeSectionAttributePriorities
        {
            get
            {
                var result = new HashMap<ComputeSectionAttribute, ComputeSectionAttributePriority>();
                var wwLocalizeResourceManager = Resources.ResourceManager;
                var settingString = connection.GetSettings().ReadString("Autodesk.Map.IM.Modules.WasteWater", settingsKeyComputeSectionAttributePriorities, Dependency.CurrentUser);
                // With nothing stored, the defaults are returned sorted by priority, but every
                // entry has Enabled forced to false.
                if (settingString == null)
                {
                    return ComputeSectionAttributePrioritiesDefault
                        .OrderBy(a => a.Priority)
                        .ForEachChained(a => a.Enabled = false)
                        .ToArray();
                }
                // An empty stored string skips parsing, so the loop below adds every attribute as
                // disabled.
                if (settingString.Length > 0)
                {
                    var splitted = settingString.Split(';');
                    foreach (var setting in splitted)
                    {
                        // Example: with enum values X and Y, "Y,True;X,False" gives Y priority 0
                        // enabled, then X priority 1 disabled. A token that does not split into
                        // exactly two parts is ignored.
                        var attr = setting.Split(',');
                        try
                        {
                            if (attr.Length == 2)
                            {
                                var parameter = (ComputeSectionAttribute)Enum.Parse(typeof(ComputeSectionAttribute), attr[0]);
                                var enabled = bool.Parse(attr[1]);
                                string description = EnumLocalize.GetEnumDescription(parameter, wwLocalizeResourceManager);
                                var pair = new ComputeSectionAttributePriority(parameter, description, result.Count, enabled);
                                result.Put(parameter, pair);
                            }
                        }
                        catch (FormatException)
                        {
                            // bool.Parse throws FormatException for text other than True or False;
                            // only that entry is dropped and parsing goes on.
                            continue;
                        }
                    }
                }
                // Adds every enum value that the stored string does not name, disabled, with the
                // next free priority, so the result covers all attributes.
                var attributes = (ComputeSectionAttribute[])Enum.GetValues(typeof(ComputeSectionAttribute));
                foreach (var attribute in attributes)
                {
                    if (!result.ContainsKey(attribute))
                    {
                        string description = EnumLocalize.GetEnumDescription(attribute, wwLocalizeResourceManager);
                        var compAttClassifier = new ComputeSectionAttributePriority(attribute, description, result.Count, false);
                        result.Add(attribute, compAttClassifier);
                    }
                }
                return result.Select(p => p.Value).ToArray();
            }
            // Only the order is persisted: pairs are written sorted by Priority, and the getter
            // renumbers them from 0. Example: priorities 5 and 2 are saved in the order 2, 5 and
            // read back as 0 and 1.
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException(nameof(value));
                }
                var sb = new System.Text.StringBuilder();
                foreach (var pair in value.OrderBy(a => a.Priority))
                {
                    sb.Append(pair.Attribute.ToString());
                    sb.Append(',');
                    sb.Append(pair.Enabled.ToString());
                    sb.Append(';');
                }
                if (sb.Length > 0)
                {
                    // Drops the trailing ';'; an empty array is stored as the empty string.
                    sb.Length--;
                }
                connection.GetSettings().Write("Autodesk.Map.IM.Modules.WasteWater", settingsKeyComputeSectionAttributePriorities, Dependency.CurrentUser, sb.ToString());
            }
        }

        internal bool CopyInputZtoStartZandOutputZtoEndZDefault => true;

        internal bool CopyInputZtoStartZandOutputZtoEndZ
        {
            get
            {
                return connection.GetSettings().ReadBoolean("Autodesk.Map.IM.Modules.WasteWater", settingsKeyCopyInputZtoStartZandOutputZtoEndZ, Dependency.CurrentUser, CopyInputZtoStartZandOutputZtoEndZDefault);
            }
            set
            {
                connection.GetSettings().Write("Autodesk.Map.IM.Modules.WasteWater", settingsKeyCopyInputZtoStartZandOutputZtoEndZ, Dependency.CurrentUser, value);
            }
        }

        /// <summary>
        /// Default is 1 meter converted to the internal unit. The value is shared by all users, and
        /// the setter accepts zero but rejects negative values.
        /// </summary>
        internal double ConnectToCoverFunctionSearchDistance
        {
            get
            {
                var defaultValue = Conversion.ToInternalUnit(1, MeasuringUnit.Meter);
                return connection.GetSettings().ReadDouble("Autodesk.Map.IM.Modules.WasteWater", settingsKeyConnectToCoverFunctionSearchDistance, Dependency.AllUsers, defaultValue);
            }

            set
            {
                if (value < 0)
                {
                    throw new ArgumentOutOfRangeException(nameof(value), value, Resources.ExceptionTextSearchDistanceOutOfRange);
                }

                connection.GetSettings().Write("Autodesk.Map.IM.Modules.WasteWater", settingsKeyConnectToCoverFunctionSearchDistance, Dependency.AllUsers, value);
            }
        }
        /// <summary>
        /// Property containing the currently selected WW Classification. Is NULL if no WW Classification was selected.
        /// </summary>
        [CanBeNull]
        internal string SelectedWWClassifier
        {
            // Returns the stored name only if it equals, case-sensitively, a registered
            // classifier. Otherwise it returns null, while the stored text stays unchanged. The
            // setter writes the value without checking it, including null.
            get
            {
                var settingString = connection.GetSettings().ReadString("Autodesk.Map.IM.Modules.WasteWater", settingsKeySelectedWWClassifier, Dependency.CurrentUser);
                var classifierList = Classification.ClassificationRegistry.RegisteredClassifier;
                foreach (var classifier in classifierList)
                {
                    if (string.Equals(classifier, settingString))
                        return classifier;
                }
                return null;
            }
            set
            {
                connection.GetSettings().Write("Autodesk.Map.IM.Modules.WasteWater", settingsKeySelectedWWClassifier, Dependency.CurrentUser, value);
            }
        }

        private static readonly Lazy<ILog> log = new Lazy<ILog>(() => LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType));

        /// <summary>
        /// Caches for the inspection length settings; null means not yet read. Once filled, the
        /// getters no longer consult the store.
        /// </summary>
        private bool? inspectionLengthCheckErrorToleranceEnabled;
        private double? inspectionLengthCheckErrorTolerance;
        private bool? inspectionLengthCheckMinSectionLengthEnabled;
        private double? inspectionLengthCheckMinSectionLength;

        /// <summary>
        /// Reads the store on every access. A negative stored value is ignored, and the last good
        /// value in the field is returned (1 until one is set). Example: stored -3 with no earlier
        /// set returns 1.
        /// </summary>
        public double ObservatioConnectionPointTolerance
        {
            get
            {
                var tolerance = connection.GetSettings().ReadDouble("Autodesk.Map.IM.Modules.WasteWater", settingKeyObservationConnectionPointTolerance, Dependency.CurrentUser, defaultObservationConnectionPointTolerance);
                if (tolerance >= 0)
                {
                    observatioConnectionPointTolerance = tolerance;
                }
                return observatioConnectionPointTolerance;
            }
            set
            {
                if (value < 0)
                {
                    throw new ArgumentOutOfRangeException(nameof(value), value, $"{nameof(ObservatioConnectionPointTolerance)} value must be greater or equals than 0.");
                }
                observatioConnectionPointTolerance = value;
                connection.GetSettings().Write("Autodesk.Map.IM.Modules.WasteWater", settingKeyObservationConnectionPointTolerance, Dependency.CurrentUser, value);
            }
        }

        /// <summary>
        /// Last non-negative tolerance seen, either read from the store or assigned by the setter.
        /// </summary>
        private double observatioConnectionPointTolerance = defaultObservationConnectionPointTolerance;
        /// <summary>
        /// Text returned by ObservationConnectionPointExcludeFunctionIds; it is overwritten from
        /// the store only when the store holds a non-empty string.
        /// </summary>
        private string observationConnectionPointExcludeFunctionIds = string.Empty;
        /// <summary>
        /// A single list instance is handed to callers and refilled in place on every read of
        /// either exclusion property. A held reference changes under the caller, and edits made to
        /// it are discarded on the next read and never saved.
        /// </summary>
        private readonly System.Collections.Generic.List<long> excludedFunctionIDs = new System.Collections.Generic.List<long>();
        private const char seperator = ',';

        /// <summary>
        /// This setting is a comma seperated list of FIDs that should be excluded in the observation connection point search.
        /// </summary>
        public string ObservationConnectionPointExcludeFunctionIds
        {
            // Refreshes both the list and the text from the store first.
            get
            {
                GetExcludedFunctionIDs();
                return observationConnectionPointExcludeFunctionIds;
            }
            // Null is stored as the empty string. The field keeps the raw text, while the store
            // receives the normalized list built by SetExcludedFunctionIDs.
            set
            {
                if (value == null)
                {
                    value = string.Empty;
                }
                observationConnectionPointExcludeFunctionIds = value;
                SetExcludedFunctionIDs(observationConnectionPointExcludeFunctionIds);
            }
        }
        /// <summary>
        /// A list of FIDs that are excluded in the observation connection point search.
        /// </summary>
        [NotNull]
        public System.Collections.Generic.List<long> ExcludedFunctionIDs
        {
            get
            {
                GetExcludedFunctionIDs();
                return excludedFunctionIDs;
            }
        }

        /// <summary>
        /// Trims each comma-separated token, keeps only tokens that parse as long, and stores them
        /// rejoined with commas. Example: " 12, x ,7" is saved as "12,7".
        /// </summary>
        private void SetExcludedFunctionIDs(string exclusionList)
        {
            var fids = exclusionList.Split(seperator);
            var excludedFIDs = new System.Collections.Generic.List<long>();
            var sb = new System.Text.StringBuilder();
            foreach (var fid in fids)
            {
                if (long.TryParse(fid.Trim(), out var fidVal))
                {
                    excludedFIDs.Add(fidVal);
                    // Puts a separator only between entries, so the stored text has no leading or
                    // trailing comma.
                    if (sb.Length > 0)
                    {
                        sb.Append(seperator);
                        sb.Append(fidVal);
                    }
                    else
                    {
                        sb.Append(fidVal);
                    }
                }
            }
            connection.GetSettings().Write("Autodesk.Map.IM.Modules.WasteWater", settingKeyCreateConnPointsExcludeFunctionID, Dependency.CurrentUser, sb.ToString());
        }

        /// <summary>
        /// Clears and refills the list from the stored text. Tokens that do not parse as long are
        /// skipped, and a null or empty store leaves the list empty.
        /// </summary>
        private void GetExcludedFunctionIDs()
        {
            var exludeFunctionIdsList = connection.GetSettings().ReadString("Autodesk.Map.IM.Modules.WasteWater", settingKeyCreateConnPointsExcludeFunctionID, Dependency.CurrentUser);
            excludedFunctionIDs.Clear();
            if (string.IsNullOrEmpty(exludeFunctionIdsList))
            {
                return;
            }
            observationConnectionPointExcludeFunctionIds = exludeFunctionIdsList;
            var excludedFIDs = new System.Collections.Generic.List<long>();
            var fids = exludeFunctionIdsList.Split(seperator);
            foreach (var fid in fids)
            {
                if (long.TryParse(fid.Trim(), out var fidVal))
                {
                    excludedFIDs.Add(fidVal);
                }
            }
            excludedFunctionIDs.AddRange(excludedFIDs);
        }

        #region Inspection Length Check

        /// <summary>
        /// Setter updates the cache and the store together, so the getter never reads the store
        /// again after the first access.
        /// </summary>
        internal bool InspectionLengthCheckErrorToleranceEnabled
        {
            get
            {
                if (!inspectionLengthCheckErrorToleranceEnabled.HasValue)
                {
                    inspectionLengthCheckErrorToleranceEnabled = connection.GetSettings().ReadBoolean("Autodesk.Map.IM.Modules.WasteWater", settingsKeyInspectionLengthCheckErrorToleranceEnabled, Dependency.CurrentUser, defaultValueInspectionLengthCheckErrorToleranceEnabled);
                }
                return inspectionLengthCheckErrorToleranceEnabled.Value;
            }
            set
            {
                inspectionLengthCheckErrorToleranceEnabled = value;
                connection.GetSettings().Write("Autodesk.Map.IM.Modules.WasteWater", settingsKeyInspectionLengthCheckErrorToleranceEnabled, Dependency.CurrentUser, value);
            }
        }

        /// <summary>
        /// A negative stored value is replaced by the default 20, which is cached but not written
        /// back. The setter accepts zero and rejects negative values.
        /// </summary>
        internal double InspectionLengthCheckErrorTolerance
        {
            get
            {
                if (!inspectionLengthCheckErrorTolerance.HasValue)
                {
                    var setting = connection.GetSettings().ReadDouble("Autodesk.Map.IM.Modules.WasteWater", settingsKeyInspectionLengthCheckErrorTolerance, Dependency.CurrentUser, defaultValueInspectionLengthCheckErrorTolerance);
                    if (setting >= 0)
                    {
                        inspectionLengthCheckErrorTolerance = setting;
                    }
                    else
                    {
                        inspectionLengthCheckErrorTolerance = defaultValueInspectionLengthCheckErrorTolerance;
                    }
                }
                return inspectionLengthCheckErrorTolerance.Value;
            }
            set
            {
                if (value < 0)
                {
                    throw new ArgumentOutOfRangeException(nameof(value), value, $"{nameof(InspectionLengthCheckMinSectionLength)} value must be greater or equals than 0 or null.");
                }
                inspectionLengthCheckErrorTolerance = value;
                connection.GetSettings().Write("Autodesk.Map.IM.Modules.WasteWater", settingsKeyInspectionLengthCheckErrorTolerance, Dependency.CurrentUser, value);
            }
        }

        /// <summary>
        /// Same caching as the error tolerance flag; defaults to true when nothing is stored.
        /// </summary>
        internal bool InspectionLengthCheckMinSectionLengthEnabled
        {
            get
            {
                if (!inspectionLengthCheckMinSectionLengthEnabled.HasValue)
                {
                    inspectionLengthCheckMinSectionLengthEnabled = connection.GetSettings().ReadBoolean("Autodesk.Map.IM.Modules.WasteWater", settingsKeyInspectionLengthCheckMinSectionLengthEnabled, Dependency.CurrentUser, defaultValueInspectionLengthCheckMinSectionLengthEnabled);
                }
                return inspectionLengthCheckMinSectionLengthEnabled.Value;
            }
            set
            {
                inspectionLengthCheckMinSectionLengthEnabled = value;
                connection.GetSettings().Write("Autodesk.Map.IM.Modules.WasteWater", settingsKeyInspectionLengthCheckMinSectionLengthEnabled, Dependency.CurrentUser, value);
            }
        }

        /// <summary>
        /// A negative stored value falls back to the default 2, which is cached but not written
        /// back. The setter allows zero and rejects negative values.
        /// </summary>
        internal double InspectionLengthCheckMinSectionLength
        {
            get
            {
                if (!inspectionLengthCheckMinSectionLength.HasValue)
                {
                    var setting = connection.GetSettings().ReadDouble("Autodesk.Map.IM.Modules.WasteWater", settingsKeyInspectionLengthCheckMinSectionLength, Dependency.CurrentUser, defaultValueInspectionLengthCheckMinSectionLength);
                    if (setting >= 0)
                    {
                        inspectionLengthCheckMinSectionLength = setting;
                    }
                    else
                    {
                        inspectionLengthCheckMinSectionLength = defaultValueInspectionLengthCheckMinSectionLength;
                    }
                }
                return inspectionLengthCheckMinSectionLength.Value;
            }
            set
            {
                if (value < 0)
                {
                    throw new ArgumentOutOfRangeException(nameof(value), value, $"{nameof(InspectionLengthCheckMinSectionLength)} value must be greater or equals than 0.");
                }

                inspectionLengthCheckMinSectionLength = value;
                connection.GetSettings().Write("Autodesk.Map.IM.Modules.WasteWater", settingsKeyInspectionLengthCheckMinSectionLength, Dependency.CurrentUser, value);
            }
        }

        #endregion
    }
}
