/*
 * Keeps, in static fields, the unit system of the active takeoff project and the unit of
 * measurement chosen for each kind of takeoff value, and answers unit lookups for the rest of the
 * program from that state. The static constructor fills fixed lists of unit display strings for
 * each unit system, two quantity-name dictionaries and a map from count-unit strings to a linear
 * base unit; none of these depend on a project. LoadProjectUOM must be called with a project
 * before the current-unit getters are useful. It reads the unit system first, then turns stored
 * list indices for area, volume, thickness, length and height into units. Until then every current
 * unit is Undefined and the system is Unknown, which makes the list getters hand out the imperial
 * lists. The abbreviation helpers combine these current units with UOMStringConverter to label
 * quantities, either in the system form or in the export form.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.Common.Data;
using Autodesk.Takeoff.Utilities.UOM;

namespace Autodesk.Takeoff.Core.Utilities
{
    /// <summary>
    /// All state is static and shared by every caller, so a later LoadProjectUOM call replaces
    /// whatever an earlier project loaded.
    /// </summary>
    public static class ProjectUOMManager
    {
        #region Static Variables
        /// <summary>
        /// Starts as Unknown, and LoadProjectUOM resets it to Unknown before setting it from the
        /// UNIT_SYSTEM setting. Any value other than Metric selects the imperial lists in the
        /// Get...Unit methods, so Unknown behaves as imperial there.
        /// </summary>
        private static UnitSystem mProjectUnitSystem = UnitSystem.Unknown;
        /// <summary>
        /// Display-string lists built once by InitializeUOMlistItem. The position of each entry is
        /// the index stored in the AREA, VOLUME, THICKNESS, LENGTH and HEIGHT project settings, so
        /// reordering an array changes which unit a saved index means.
        /// </summary>
        private static string[] mMetricLength = null;
        private static string[] mMetricArea = null;
        private static string[] mMetricVolume = null;
        /// <summary>
        /// Resource strings for the linear, square and cubic metric count units, in that order; the
        /// imperial counterpart below follows the same layout.
        /// </summary>
        private static string[] mMetricCountUnit = null;
        /// <summary>
        /// Holds one entry, the Each unit string, and is returned as the count list under both unit
        /// systems.
        /// </summary>
        private static string[] mMetricCount = null;
        private static string[] mImperialLength = null;
        private static string[] mImperialArea = null;
        private static string[] mImperialVolume = null;
        private static string[] mImperialCountUnit = null;
        private static string[] mTimeUOM = null;
        private static string[] mMetricWeight = null;
        private static string[] mImperialWeight = null;

        /// <summary>
        /// These five hold the project's current units and stay Undefined until LoadProjectUOM
        /// finds a stored index for each.
        /// </summary>
        private static UnitOfMeasurement mCurrentLengthUOM = UnitOfMeasurement.Undefined;
        private static UnitOfMeasurement mCurrentHeightUOM = UnitOfMeasurement.Undefined;
        private static UnitOfMeasurement mCurrentAreaUOM = UnitOfMeasurement.Undefined;
        private static UnitOfMeasurement mCurrentThicknessUOM = UnitOfMeasurement.Undefined;
        private static UnitOfMeasurement mCurrentVolumnUOM = UnitOfMeasurement.Undefined;
        /// <summary>
        /// Created by the field initializer, which runs before the static constructor body, so
        /// MakeUnitToBaseUOMMap can add to it. Keys use the default string comparer, so lookups are
        /// case-sensitive.
        /// </summary>
        private static Dictionary<string, UnitOfMeasurement> mUnitToBaseUOMMap = new Dictionary<string, UnitOfMeasurement>();


        /// <summary>
        /// Map quantity property names to display names; filled once by
        /// InitializeQuantityTypeNamelistItem and only read afterwards.
        /// </summary>
        private static Dictionary<string, string> mQuantityOneTypeNameDictionary;
        private static Dictionary<string, string> mQuantityTwoTypeNameDictionary;

        #endregion

        #region Static ctor
        /// <summary>
        /// Runs once, before the first use of any member. Dictionary.Add throws on a duplicate key,
        /// so if two of the resource strings or entity property names used as keys are equal, type
        /// initialization fails and every later access to this class throws.
        /// </summary>
        static ProjectUOMManager()
        {
            #region initialize UOM List
            InitializeUOMlistItem();
            #endregion

            #region initialize Quantity Name list
            InitializeQuantityTypeNamelistItem();
            #endregion

            MakeUnitToBaseUOMMap();
        }


        #endregion

        #region Public Functions

        /// <summary>
        /// Maps a unit type to its current project unit. Time has no project setting and is fixed
        /// to minutes, and weight follows the unit system. Any other type, such as Underfinded,
        /// yields Undefined.
        /// </summary>
        public static UnitOfMeasurement GetDefaultUOM(UnitType type)
        {
            switch (type)
            {
                case UnitType.Area:
                    return GetCurrentAreaUOM();
                case UnitType.Each:
                    return GetCurrentCountUOM();
                case UnitType.Linear:
                    return GetCurrentLengthUOM();
                case UnitType.Volume:
                    return GetCurrentVolumeUOM();
                case UnitType.Time:
                    return UnitOfMeasurement.Minute;
				case UnitType.Weight:
					return GetCurrentWeightUOM();
            }
            return UnitOfMeasurement.Undefined;            
        }

        /// <summary>
        /// Unlike GetDefaultUOM, this takes a value type, so Height and Thickness get their own
        /// settings while Length and Perimeter share the length setting. Value types not listed
        /// return Undefined.
        /// </summary>
        public static UnitOfMeasurement GetCurrentUOM(TakeoffValueType type)
        {
            switch (type)
            {
                case TakeoffValueType.Area:
                    return GetCurrentAreaUOM();
                case TakeoffValueType.Count:
                    return GetCurrentCountUOM();
                case TakeoffValueType.Height:
                    return GetCurrentHeightUOM();
                case TakeoffValueType.Length:
                case TakeoffValueType.Perimeter:
                    return GetCurrentLengthUOM();
                case TakeoffValueType.Thickness:
                    return GetCurrentThicknessUOM();
                case TakeoffValueType.Volume:
                    return GetCurrentVolumeUOM();
            }

            return UnitOfMeasurement.Undefined;
        }

		/// <summary>
		/// Computed on each call rather than cached. Only Imperial gives pounds, so Metric and
		/// Unknown both give kilograms; GetWeightUnit, by contrast, gives the imperial list for
		/// Unknown.
		/// </summary>
		public static UnitOfMeasurement GetCurrentWeightUOM()
		{
			UnitSystem nUnitSystem = GetProjectSettingUnitSystem();
			if (nUnitSystem == UnitSystem.Imperial)
			{
                return UnitOfMeasurement.Pound;
			}
			else
			{
                return UnitOfMeasurement.Kilogram;
			}
		}

        public static UnitOfMeasurement GetCurrentHeightUOM()
        {
            return mCurrentHeightUOM;
        }

        public static UnitOfMeasurement GetCurrentThicknessUOM()
        {
            return mCurrentThicknessUOM;
        }

        public static UnitOfMeasurement GetCurrentLengthUOM()
        {
            return mCurrentLengthUOM;
        }

        public static UnitOfMeasurement GetCurrentAreaUOM()
        {
            return mCurrentAreaUOM;
        }

        public static UnitOfMeasurement GetCurrentVolumeUOM()
        {
            return mCurrentVolumnUOM;
        }

        /// <summary>
        /// Reads the first entry of the count list, the Each string built in InitializeUOMlistItem,
        /// and converts it back to a unit. The result does not depend on the unit system or on
        /// LoadProjectUOM.
        /// </summary>
        public static UnitOfMeasurement GetCurrentCountUOM()
        {
            string[] countUnit = GetCountUOM();
            return UOMStringConverter.ConvertStringToUOM(countUnit[0]);
        }

        /// <summary>
        /// Returns the cached array itself, not a copy, so writing into the result changes the list
        /// for every caller and can change what a stored index resolves to. Anything other than
        /// Metric, including Unknown before a project is loaded, gets the imperial list.
        /// </summary>
        public static string[] GetLengthUnit()
        {
            if (mProjectUnitSystem == UnitSystem.Metric)
            {
                return mMetricLength;
            }
            return mImperialLength;
        }

        public static string[] GetAreaUnit()
        {
            if (mProjectUnitSystem == UnitSystem.Metric)
            {
                return mMetricArea;
            }
            return mImperialArea;
        }

        public static string[] GetVolumeUnit()
        {
            if (mProjectUnitSystem == UnitSystem.Metric)
            {
                return mMetricVolume;
            }
            return mImperialVolume;
        }



        /// <summary>
        /// Both count methods return the same one-entry array under either unit system.
        /// </summary>
        public static string[] GetCountUnit()
        {
            return mMetricCount;

        }

        public static string[] GetCountUOM()
        {
            return mMetricCount;
        }

        public static string[] GetTimeUOM()
        {
            return mTimeUOM;
        }
		/// <summary>
		/// Metric gives kilogram and metric tonne; every other system, including Unknown, gives
		/// pound and tonne.
		/// </summary>
		public static string[] GetWeightUnit()
		{
			if (mProjectUnitSystem == UnitSystem.Metric)
			{
				return mMetricWeight;
			}
			return mImperialWeight;
		}

		/// <summary>
		/// Unit types without a case, such as Underfinded, get a new empty array rather than null,
		/// so callers can enumerate the result without a check.
		/// </summary>
		public static string[] GetUnit(UnitType unitType)
        {
            switch (unitType)
            {
                case UnitType.Linear:
                    return GetLengthUnit();
                case UnitType.Area:
                    return GetAreaUnit();
                case UnitType.Volume:
                    return GetVolumeUnit();
                case UnitType.Each:
                    return GetCountUnit();
				case UnitType.Weight:
					return GetWeightUnit();
                case UnitType.Time:
                    return GetTimeUOM();
            }

            return new string[0];
        }

        /// <summary>
        /// Concatenates the lists for each requested type in the given order, skipping Underfinded
        /// and dropping strings already added, so each string keeps the position of its first
        /// occurrence. Example: [Linear, Each, Linear] in a metric project yields the four metric
        /// length strings followed by the Each string. A null list throws when it is enumerated.
        /// </summary>
        public static string[] GetUnit(IList<UnitType> unitTypes)
        {
            List<string> unitList = new List<string>();
            foreach (UnitType type in unitTypes)
            {
                if (type != UnitType.Underfinded)
                {
                    string[] units = GetUnit(type);
                    foreach (string str in units)
                    {
                        if (!unitList.Contains(str))
                        {
                            unitList.Add(str);
                        }
                    }
                }
            }
            return unitList.ToArray();
        }

        /// <summary>
        /// Walks UnitType in enum declaration order and collects the lists for every type except
        /// Underfinded and Time, removing duplicates. The result therefore follows the current unit
        /// system and includes the weight list.
        /// </summary>
        public static string[] GetAllUnits()
        {
            UnitSystem unitSystem = ProjectUOMManager.GetProjectSettingUnitSystem();
            List<string> allUnits = new List<string>();            
            foreach (UnitType unit in Enum.GetValues(typeof(UnitType)))
            {
                switch (unit)
                {
                    case UnitType.Underfinded:
                    case UnitType.Time:
                        break;
                    default:
                        string[] units = GetUnit(unit);
                        foreach (string str in units)
                        {
                            if (!allUnits.Contains(str))
                            {
                                allUnits.Add(str);
                            }
                        }
                        break;
                }
            }
            return allUnits.ToArray();
        }

        /// <summary>
        /// Reflects only the last LoadProjectUOM call; it does not read the project settings
        /// itself.
        /// </summary>
        public static UnitSystem GetProjectSettingUnitSystem()
        {

            return mProjectUnitSystem;
        }

        /// <summary>
        /// Returns the stored setting named by owner, truncated to int, when it is zero or more.
        /// The local starts at 0, so the fallback below runs only if the call writes a negative
        /// value. A null instance returns -1.
        /// </summary>
        public static int GetProjectSettingUOMIndex(ITakeoffInstance takeoffInstance, string owner)
        {

            if (takeoffInstance == null)
            {
                return -1;
            }

            double settingOUM = 0;
            takeoffInstance.ActiveProject.ProjectSettings.GetProjectSetting(owner, ref settingOUM);

            if (settingOUM >= 0)
            {
                return (int)settingOUM;
            }

            // Fallback index by unit system. In the length, area and volume lists built here,
            // index 1 of an imperial list is the feet entry and index 3 of a metric list is the
            // meters entry; Unknown gives 0.
            UnitSystem unitSystem = ProjectUOMManager.GetProjectSettingUnitSystem();
            if (unitSystem == UnitSystem.Imperial)
            {
                settingOUM = 1;
            }
            else if (unitSystem == UnitSystem.Metric)
            {
                settingOUM = 3;
            }
            else
            {
                settingOUM = 0;
            }
            return (int)settingOUM;
        }

		/// <summary>
		/// Gives the singular linear string for meters only in a Metric project; Imperial and
		/// Unknown both give feet.
		/// </summary>
		public static string GetComponentDefaultUOM()
		{
			UnitSystem CurSysType = ProjectUOMManager.GetProjectSettingUnitSystem();
			string componentUom = string.Empty;
			if (CurSysType == UnitSystem.Imperial)
			{
                componentUom = UOMStringConverter.ConvertUOMToString(UnitOfMeasurement.Feet, UnitType.Linear, Quantifier.Singular);
			}
			else if (CurSysType == UnitSystem.Metric)
			{
				componentUom = UOMStringConverter.ConvertUOMToString(UnitOfMeasurement.Meters, UnitType.Linear, Quantifier.Singular);

			}
			else
			{
                componentUom = UOMStringConverter.ConvertUOMToString(UnitOfMeasurement.Feet, UnitType.Linear, Quantifier.Singular);
			}
			return componentUom;
		}

        /// <summary>
        /// Reloads all project-dependent state from takeoffInstance; a null instance returns at
        /// once and leaves the previous project's units in place. Order matters: the unit system
        /// must be set before the lists are fetched, because each stored index is read against the
        /// list of the current system.
        /// </summary>
        public static void LoadProjectUOM(ITakeoffInstance takeoffInstance)
        {

            if (takeoffInstance == null)
            {
                return;
            }

            double UOMindex = 0;

            ITakeoffProjectSettings projectSettings = takeoffInstance.ActiveProject.ProjectSettings;
            if (projectSettings != null)
            {
                projectSettings.GetDrawUnitSetting();
            }

            // Reset first so that a negative UNIT_SYSTEM value leaves Unknown rather than the last
            // project's system. UOMindex starts at 0, so if the call does not write it, the system
            // is cast from 0.
            mProjectUnitSystem = UnitSystem.Unknown;

            takeoffInstance.ActiveProject.ProjectSettings.GetProjectSetting("UNIT_SYSTEM", ref UOMindex);
            if (UOMindex >= 0)
            {
                mProjectUnitSystem = (UnitSystem)((int)UOMindex);
            }

            #region Load areaUnit
            // Each unit is reset to Undefined before its read, so a setting left at -1 clears the
            // old value. A stored index must lie within the list for the current system, or the
            // array access throws. For example, the metric area list has four entries, indices 0
            // to 3, while the imperial one has three.
            mCurrentAreaUOM = UnitOfMeasurement.Undefined;

            string[] areaUnit = GetAreaUnit();
            int indexArea = -1;

            takeoffInstance.ActiveProject.ProjectSettings.GetProjectSetting("AREA", ref indexArea);
            if (indexArea != -1)
            {
                // Example: in a metric project an AREA index of 3 picks the fourth metric area
                // string, built from Meters, and converts it back to a unit.
                mCurrentAreaUOM = UOMStringConverter.ConvertStringToUOM(areaUnit[indexArea]);
            }

            #endregion

            #region Load volumeUnit
            mCurrentVolumnUOM = UnitOfMeasurement.Undefined;

            string[] volumeUnit = GetVolumeUnit();
            int indexVolume = -1;

            takeoffInstance.ActiveProject.ProjectSettings.GetProjectSetting("VOLUME", ref indexVolume);
            if (indexVolume != -1)
            {
                mCurrentVolumnUOM = UOMStringConverter.ConvertStringToUOM(volumeUnit[indexVolume]);
            }

            #endregion

            #region Load thicknessUnit
            mCurrentThicknessUOM = UnitOfMeasurement.Undefined;

            // Thickness has no list of its own and is read against the length list.
            string[] thicknessUnit = GetLengthUnit();
            int indexThickness = -1;

            takeoffInstance.ActiveProject.ProjectSettings.GetProjectSetting("THICKNESS", ref indexThickness);
            if (indexThickness != -1)
            {
                mCurrentThicknessUOM = UOMStringConverter.ConvertStringToUOM(thicknessUnit[indexThickness]);
            }

            #endregion

            #region Load lengthUnit
            mCurrentLengthUOM = UnitOfMeasurement.Undefined;

            string[] lengthUnit = GetLengthUnit();
            // The same local is reused for length and height. Setting it back to -1 before each
            // read keeps the previous setting's index from being used if the call does not write
            // it.
            indexThickness = -1;

            takeoffInstance.ActiveProject.ProjectSettings.GetProjectSetting("LENGTH", ref indexThickness);
            if (indexThickness != -1)
            {
                mCurrentLengthUOM = UOMStringConverter.ConvertStringToUOM(lengthUnit[indexThickness]);
            }
            #endregion

            #region Load heightUnit
            mCurrentHeightUOM = UnitOfMeasurement.Undefined;

            indexThickness = -1;

            takeoffInstance.ActiveProject.ProjectSettings.GetProjectSetting("HEIGHT", ref indexThickness);
            if (indexThickness != -1)
            {
                // Height is also read against the length list fetched above.
                mCurrentHeightUOM = UOMStringConverter.ConvertStringToUOM(lengthUnit[indexThickness]);
            }

            #endregion
        }
        #endregion


        /// <summary>
        /// Looks up the linear base unit for a count-unit resource string. Null, empty or unknown
        /// strings fall back to Meters, even in an imperial project. Square and cubic units map to
        /// the same base as their linear unit, so the square-feet string gives Feet.
        /// </summary>
        public static UnitOfMeasurement GetBaseUOMWithCountUnit(string unit)
        {
            if (string.IsNullOrEmpty(unit) == true || !mUnitToBaseUOMMap.ContainsKey(unit))
            {
                return UnitOfMeasurement.Meters;
            }
            else
            {
                return mUnitToBaseUOMMap[unit];
            }
        }

        /// <summary>
        /// Names not in the dictionary return the empty string. A null name throws, because
        /// Dictionary.ContainsKey rejects null keys.
        /// </summary>
        public static string GetQuantityOneTypeName(string quantityName)
        {
            if (mQuantityOneTypeNameDictionary.ContainsKey(quantityName))
            {
                return mQuantityOneTypeNameDictionary[quantityName];
            }
            return string.Empty;
        }


        /// <summary>
        /// Has the same lookup rules as GetQuantityOneTypeName, but its dictionary also has a
        /// perimeter entry.
        /// </summary>
        public static string GetQuantityTwoTypeName(string quantityName)
        {
            if (mQuantityTwoTypeNameDictionary.ContainsKey(quantityName))
            {
                return mQuantityTwoTypeNameDictionary[quantityName];
            }
            return string.Empty;
        }
        
        /// <summary>
        /// True when the value type's unit type equals currentUnitType. Value types outside
        /// GetUnitType's cases map to Underfinded, so they match only when currentUnitType is
        /// Underfinded too.
        /// </summary>
        public static bool IsMatchUomAbbreviationForSys(TakeoffValueType valueType, UnitType currentUnitType)
        {
            bool isMatch = false;
            
            UnitType currentType = GetUnitType(valueType);

            if (currentType == currentUnitType)
            {
                isMatch = true;
            }
            return isMatch;
        }

        public static bool IsMatchUomAbbreviationForSys(string valueTypeName, UnitType currentUnitType)
        {
            return IsMatchUomAbbreviationForSys(TakeoffValueConverter.StringToValueType(valueTypeName),currentUnitType);
        }

        /// <summary>
        /// Labels the project's current unit for a value type using the system form of
        /// UOMStringConverter. Length and Perimeter share the length unit, and any value type
        /// without a case returns the empty string. takeoffInstance is not read here.
        /// </summary>
        public static string GetMatchUomAbbreviationForSys( TakeoffValueType valueType, ITakeoffInstance takeoffInstance )
        {
            string gotQuantity = string.Empty;
            switch (valueType)
            {
                case TakeoffValueType.Length:
                case TakeoffValueType.Perimeter:
                    gotQuantity = UOMStringConverter.ConvertUOMToStringForSys(ProjectUOMManager.GetCurrentLengthUOM(), UnitType.Linear,Quantifier.Singular);
                    break;
                case TakeoffValueType.Height:
                    gotQuantity = UOMStringConverter.ConvertUOMToStringForSys(ProjectUOMManager.GetCurrentHeightUOM(), UnitType.Linear,Quantifier.Singular);
                        break;
                case TakeoffValueType.Thickness:
                        gotQuantity = UOMStringConverter.ConvertUOMToStringForSys(ProjectUOMManager.GetCurrentThicknessUOM(), UnitType.Linear,Quantifier.Singular);
                        break;
                case TakeoffValueType.Area:
                        gotQuantity = UOMStringConverter.ConvertUOMToStringForSys(ProjectUOMManager.GetCurrentAreaUOM(), UnitType.Area, Quantifier.Singular);
                        break;
                case TakeoffValueType.Volume:
                        gotQuantity = UOMStringConverter.ConvertUOMToStringForSys(ProjectUOMManager.GetCurrentVolumeUOM(), UnitType.Volume, Quantifier.Singular);
                        break;
                case TakeoffValueType.Count:
                        gotQuantity = UOMStringConverter.ConvertUOMToStringForSys(ProjectUOMManager.GetCurrentCountUOM(), UnitType.Each, Quantifier.Singular);
                        break;
            }

            return gotQuantity;
        }

        /// <summary>
        /// Uses the same mapping as GetMatchUomAbbreviationForSys, but formats with
        /// ConvertUOMToString, the form used for the display lists in this class, instead of the
        /// system form.
        /// </summary>
        public static string GetMatchUomAbbreviationForExportSys(TakeoffValueType valueType, 
            ITakeoffInstance takeoffInstance)
        {
            string gotQuantity = string.Empty;
            switch (valueType)
            {
                case TakeoffValueType.Length:
                case TakeoffValueType.Perimeter:
                    gotQuantity = UOMStringConverter.ConvertUOMToString(ProjectUOMManager.GetCurrentLengthUOM(), UnitType.Linear, Quantifier.Singular);
                    break;
                case TakeoffValueType.Height:
                    gotQuantity = UOMStringConverter.ConvertUOMToString(ProjectUOMManager.GetCurrentHeightUOM(), UnitType.Linear, Quantifier.Singular);
                    break;
                case TakeoffValueType.Thickness:
                    gotQuantity = UOMStringConverter.ConvertUOMToString(ProjectUOMManager.GetCurrentThicknessUOM(), UnitType.Linear, Quantifier.Singular);
                    break;
                case TakeoffValueType.Area:
                    gotQuantity = UOMStringConverter.ConvertUOMToString(ProjectUOMManager.GetCurrentAreaUOM(), UnitType.Area, Quantifier.Singular);
                    break;
                case TakeoffValueType.Volume:
                    gotQuantity = UOMStringConverter.ConvertUOMToString(ProjectUOMManager.GetCurrentVolumeUOM(), UnitType.Volume, Quantifier.Singular);
                    break;
                case TakeoffValueType.Count:
                    gotQuantity = UOMStringConverter.ConvertUOMToString(ProjectUOMManager.GetCurrentCountUOM(), UnitType.Each, Quantifier.Singular);
                    break;
            }

            return gotQuantity;
        }

        public static string GetMatchUomAbbreviationForSys(string valueTypeName, ITakeoffInstance takeoffInstance)
        {
            return GetMatchUomAbbreviationForSys(TakeoffValueConverter.StringToValueType(valueTypeName), takeoffInstance);
        }

        /// <summary>
        /// Get current label type of the takeoffValue
        /// in system unit types.
        /// The takeoff value's uom unit maybe is not the same unit
        /// with current system unit.
        /// </summary>
        public static string GetMatchUomAbbreviationForExportSys(string valueTypeName, ITakeoffInstance takeoffInstance)
        {
            return GetMatchUomAbbreviationForExportSys(TakeoffValueConverter.StringToValueType(valueTypeName), takeoffInstance);
        }

        /// <summary>
        /// Chooses the label for a quantity in three steps. Weight quantities keep their own system
        /// abbreviation. Otherwise, if the unit type of the quantity's default formula equals the
        /// quantity's unit type, the quantity's own system abbreviation is kept; if not, the
        /// project's current unit for the formula's value type is used. Example: an Area quantity
        /// whose default formula names Length gets the current length unit. A null quantity gives
        /// the empty string.
        /// </summary>
        public static string GetMatchUomAbbreviationForSys(IQuantity quantity, ITakeoffInstance takeoffInstance)
        {
            string gotQuantity = string.Empty;

            if (quantity != null)
            {
                if (quantity.UnitType == UnitType.Weight)
                {
                    gotQuantity = quantity.UomAbbreviationForSys;
                }
                else if (IsMatchUomAbbreviationForSys(quantity.DefaultFormula, quantity.UnitType))
                {
                    gotQuantity = quantity.UomAbbreviationForSys;
                }
                else
                {
                    gotQuantity = GetMatchUomAbbreviationForSys(quantity.DefaultFormula, takeoffInstance);
                }
            }
            return gotQuantity;
        }

        /// <summary>
        /// Follows the same three steps as the system version, but a matching non-weight quantity
        /// returns UomAbbreviation and the fallback uses the export form. Weight quantities still
        /// return UomAbbreviationForSys.
        /// </summary>
        public static string GetMatchUomAbbreviationForExportSys(IQuantity quantity, ITakeoffInstance takeoffInstance)
        {
            string gotQuantity = string.Empty;

            if (quantity != null)
            {
                if (quantity.UnitType == UnitType.Weight)
                {
                    gotQuantity = quantity.UomAbbreviationForSys;
                }
                else if (IsMatchUomAbbreviationForSys(quantity.DefaultFormula, quantity.UnitType))
                {
                    gotQuantity = quantity.UomAbbreviation;
                }
                else
                {
                    gotQuantity = GetMatchUomAbbreviationForExportSys(quantity.DefaultFormula, takeoffInstance);
                }
            }
            return gotQuantity;
        }

        public static UnitType GetUnitType(string valueTypeName)
        {
            return GetUnitType(TakeoffValueConverter.StringToValueType(valueTypeName));
        }

        /// <summary>
        /// Length, Perimeter, Height and Thickness all measure in linear units. Any other value
        /// type stays Underfinded, which GetDefaultUOM turns into Undefined.
        /// </summary>
        public static UnitType GetUnitType(TakeoffValueType valueType)
        {
            UnitType unitType = UnitType.Underfinded;

            switch (valueType)
            {
                case TakeoffValueType.Length:
                case TakeoffValueType.Perimeter:
                case TakeoffValueType.Height:
                case TakeoffValueType.Thickness:
                    unitType = UnitType.Linear;
                    break;
                case TakeoffValueType.Area:
                    unitType = UnitType.Area;
                    break;
                case TakeoffValueType.Volume:
                    unitType = UnitType.Volume;
                    break;
                case TakeoffValueType.Count:
                    unitType = UnitType.Each;
                    break;
            }
            return unitType;
        }

        /// <summary>
        /// Starts from GetDefaultUOM for the value type's unit type, then overrides it with the
        /// specific current unit for the listed cases. Count has no case here and keeps the
        /// default, the Each unit from GetCurrentCountUOM. Value types that GetUnitType does not
        /// map yield Undefined.
        /// </summary>
        public static UnitOfMeasurement GetValueUOMSetting(TakeoffValueType valueType)
        {
            UnitOfMeasurement DefaultUnit = GetDefaultUOM(GetUnitType(valueType));

            switch (valueType)
            {
                case TakeoffValueType.Length:
                case TakeoffValueType.Perimeter:
                    DefaultUnit = ProjectUOMManager.GetCurrentLengthUOM();
                    break;
                case TakeoffValueType.Height:
                        DefaultUnit = ProjectUOMManager.GetCurrentHeightUOM();
                        break;
                case TakeoffValueType.Thickness:
                        DefaultUnit =ProjectUOMManager. GetCurrentThicknessUOM();
                        break;
                case TakeoffValueType.Area:
                        DefaultUnit = ProjectUOMManager.GetCurrentAreaUOM();
                        break;
                case TakeoffValueType.Volume:
                        DefaultUnit = ProjectUOMManager.GetCurrentVolumeUOM();
                        break;
            }

            return DefaultUnit;
        }


        #region Private function
        /// <summary>
        /// Keys are count-unit resource strings, 21 entries in all. The linear, square and cubic
        /// entries for one length map to the same linear unit, and Add throws if any two resource
        /// strings are equal.
        /// </summary>
        private static void MakeUnitToBaseUOMMap()
        {
            mUnitToBaseUOMMap.Add(Properties.Resources.STR_CountUnit_mm, UnitOfMeasurement.Millimeters);
            mUnitToBaseUOMMap.Add(Properties.Resources.STR_CountUnit_cm, UnitOfMeasurement.Centimeters);
            mUnitToBaseUOMMap.Add(Properties.Resources.STR_CountUnit_dm, UnitOfMeasurement.Decimeters);
            mUnitToBaseUOMMap.Add(Properties.Resources.STR_CountUnit_m, UnitOfMeasurement.Meters);
            mUnitToBaseUOMMap.Add(Properties.Resources.STR_CountUnit_in, UnitOfMeasurement.Inches);
            mUnitToBaseUOMMap.Add(Properties.Resources.STR_CountUnit_ft, UnitOfMeasurement.Feet);
            mUnitToBaseUOMMap.Add(Properties.Resources.STR_CountUnit_yd, UnitOfMeasurement.Yards);

            mUnitToBaseUOMMap.Add(Properties.Resources.STR_CountUnit_sq_mm, UnitOfMeasurement.Millimeters);
            mUnitToBaseUOMMap.Add(Properties.Resources.STR_CountUnit_sq_cm, UnitOfMeasurement.Centimeters);
            mUnitToBaseUOMMap.Add(Properties.Resources.STR_CountUnit_sq_dm, UnitOfMeasurement.Decimeters);
            mUnitToBaseUOMMap.Add(Properties.Resources.STR_CountUnit_sq_m, UnitOfMeasurement.Meters);
            mUnitToBaseUOMMap.Add(Properties.Resources.STR_CountUnit_sq_in, UnitOfMeasurement.Inches);
            mUnitToBaseUOMMap.Add(Properties.Resources.STR_CountUnit_sq_ft, UnitOfMeasurement.Feet);
            mUnitToBaseUOMMap.Add(Properties.Resources.STR_CountUnit_sq_yd, UnitOfMeasurement.Yards);

            mUnitToBaseUOMMap.Add(Properties.Resources.STR_CountUnit_cu_mm, UnitOfMeasurement.Millimeters);
            mUnitToBaseUOMMap.Add(Properties.Resources.STR_CountUnit_cu_cm, UnitOfMeasurement.Centimeters);
            mUnitToBaseUOMMap.Add(Properties.Resources.STR_CountUnit_cu_dm, UnitOfMeasurement.Decimeters);
            mUnitToBaseUOMMap.Add(Properties.Resources.STR_CountUnit_cu_m, UnitOfMeasurement.Meters);
            mUnitToBaseUOMMap.Add(Properties.Resources.STR_CountUnit_cu_in, UnitOfMeasurement.Inches);
            mUnitToBaseUOMMap.Add(Properties.Resources.STR_CountUnit_cu_ft, UnitOfMeasurement.Feet);
            mUnitToBaseUOMMap.Add(Properties.Resources.STR_CountUnit_cu_yd, UnitOfMeasurement.Yards);
        }


        /// <summary>
        /// Builds every unit list once, in ascending size within each system: metric runs from
        /// millimeters to meters, imperial from inches to yards. This order fixes the meaning of
        /// the stored indices read by LoadProjectUOM and of the fallback indices in
        /// GetProjectSettingUOMIndex.
        /// </summary>
        private static void InitializeUOMlistItem()
        {
            mMetricLength = new string[]
                { 
                    UOMStringConverter.ConvertUOMToString(UnitOfMeasurement.Millimeters, UnitType.Linear, Quantifier.Singular), 
                    UOMStringConverter.ConvertUOMToString(UnitOfMeasurement.Centimeters, UnitType.Linear, Quantifier.Singular), 
                    UOMStringConverter.ConvertUOMToString(UnitOfMeasurement.Decimeters, UnitType.Linear, Quantifier.Singular), 
                    UOMStringConverter.ConvertUOMToString(UnitOfMeasurement.Meters, UnitType.Linear, Quantifier.Singular)
                };

            mMetricArea = new string[]
                { 
                    UOMStringConverter.ConvertUOMToString(UnitOfMeasurement.Millimeters, UnitType.Area, Quantifier.Singular), 
                    UOMStringConverter.ConvertUOMToString(UnitOfMeasurement.Centimeters, UnitType.Area, Quantifier.Singular), 
                    UOMStringConverter.ConvertUOMToString(UnitOfMeasurement.Decimeters, UnitType.Area, Quantifier.Singular), 
                    UOMStringConverter.ConvertUOMToString(UnitOfMeasurement.Meters, UnitType.Area, Quantifier.Singular)
                };

            mMetricVolume = new string[]
                { 
                    UOMStringConverter.ConvertUOMToString(UnitOfMeasurement.Millimeters, UnitType.Volume, Quantifier.Singular), 
                    UOMStringConverter.ConvertUOMToString(UnitOfMeasurement.Centimeters, UnitType.Volume, Quantifier.Singular), 
                    UOMStringConverter.ConvertUOMToString(UnitOfMeasurement.Decimeters, UnitType.Volume, Quantifier.Singular), 
                    UOMStringConverter.ConvertUOMToString(UnitOfMeasurement.Meters, UnitType.Volume, Quantifier.Singular)
                };

            mMetricCountUnit = new string[]
                { 
                    Properties.Resources.STR_CountUnit_mm, 
                    Properties.Resources.STR_CountUnit_cm, 
                    Properties.Resources.STR_CountUnit_dm, 
                    Properties.Resources.STR_CountUnit_m,
                    Properties.Resources.STR_CountUnit_sq_mm, 
                    Properties.Resources.STR_CountUnit_sq_cm, 
                    Properties.Resources.STR_CountUnit_sq_dm, 
                    Properties.Resources.STR_CountUnit_sq_m,
                    Properties.Resources.STR_CountUnit_cu_mm, 
                    Properties.Resources.STR_CountUnit_cu_cm, 
                    Properties.Resources.STR_CountUnit_cu_dm, 
                    Properties.Resources.STR_CountUnit_cu_m
                };

            mMetricCount = new string[] 
                {
                    UOMStringConverter.ConvertUOMToString(UnitOfMeasurement.Each, UnitType.Each, Quantifier.Singular)
                };

            mImperialLength = new string[]
                { 
                    UOMStringConverter.ConvertUOMToString(UnitOfMeasurement.Inches, UnitType.Linear, Quantifier.Singular), 
                    UOMStringConverter.ConvertUOMToString(UnitOfMeasurement.Feet, UnitType.Linear,Quantifier.Singular), 
                    UOMStringConverter.ConvertUOMToString(UnitOfMeasurement.Yards, UnitType.Linear, Quantifier.Singular)
                };

            mImperialArea = new string[]
                { 
                    UOMStringConverter.ConvertUOMToString(UnitOfMeasurement.Inches, UnitType.Area, Quantifier.Singular), 
                    UOMStringConverter.ConvertUOMToString(UnitOfMeasurement.Feet, UnitType.Area, Quantifier.Singular), 
                    UOMStringConverter.ConvertUOMToString(UnitOfMeasurement.Yards, UnitType.Area, Quantifier.Singular)
                };

            mImperialVolume = new string[]
                {
                    UOMStringConverter.ConvertUOMToString(UnitOfMeasurement.Inches, UnitType.Volume, Quantifier.Singular), 
                    UOMStringConverter.ConvertUOMToString(UnitOfMeasurement.Feet, UnitType.Volume, Quantifier.Singular), 
                    UOMStringConverter.ConvertUOMToString(UnitOfMeasurement.Yards, UnitType.Volume, Quantifier.Singular)
                };

            mImperialCountUnit = new string[]
                { 
                    Properties.Resources.STR_CountUnit_in, 
                    Properties.Resources.STR_CountUnit_ft, 
                    Properties.Resources.STR_CountUnit_yd, 
                    Properties.Resources.STR_CountUnit_sq_in, 
                    Properties.Resources.STR_CountUnit_sq_ft,
                    Properties.Resources.STR_CountUnit_sq_yd, 
                    Properties.Resources.STR_CountUnit_cu_in, 
                    Properties.Resources.STR_CountUnit_cu_ft, 
                    Properties.Resources.STR_CountUnit_cu_yd
                };

            // Minute, hour, day and week. Returned by GetTimeUOM regardless of unit system and
            // left out of GetAllUnits.
            mTimeUOM = new string[]{
                UOMStringConverter.ConvertUOMToString(UnitOfMeasurement.Minute, UnitType.Time, Quantifier.Singular),
                UOMStringConverter.ConvertUOMToString(UnitOfMeasurement.Hour, UnitType.Time, Quantifier.Singular),
                UOMStringConverter.ConvertUOMToString(UnitOfMeasurement.Day, UnitType.Time, Quantifier.Singular),
                UOMStringConverter.ConvertUOMToString(UnitOfMeasurement.Week, UnitType.Time, Quantifier.Singular)
            };

			// Two entries each. The units GetCurrentWeightUOM returns, kilogram and pound, are the
			// first entry of the metric and imperial lists.
			mMetricWeight = new string[]{
                UOMStringConverter.ConvertUOMToString(UnitOfMeasurement.Kilogram, UnitType.Weight, Quantifier.Singular),
                UOMStringConverter.ConvertUOMToString(UnitOfMeasurement.MetricTonne, UnitType.Weight, Quantifier.Singular)
			};

			mImperialWeight = new string[]{
                UOMStringConverter.ConvertUOMToString(UnitOfMeasurement.Pound, UnitType.Weight, Quantifier.Singular),
                UOMStringConverter.ConvertUOMToString(UnitOfMeasurement.Tonne, UnitType.Weight, Quantifier.Singular)
			};
        }


        /// <summary>
        /// Both dictionaries are keyed by the same entity property names, except that the second
        /// adds a perimeter key the first lacks.
        /// </summary>
        private static void InitializeQuantityTypeNamelistItem()
        {
            mQuantityOneTypeNameDictionary = new Dictionary<string, string>();

            mQuantityOneTypeNameDictionary.Add(EntityProperties.LENGTHQUANTITY, Properties.Resources.STR_QUANTITY_ONE_LENGTH);
            mQuantityOneTypeNameDictionary.Add(EntityProperties.AREAQUANTITY, Properties.Resources.STR_QUANTITY_ONE_AREA);
            mQuantityOneTypeNameDictionary.Add(EntityProperties.VOLUMEQUANTITY, Properties.Resources.STR_QUANTITY_ONE_VOLUME);
            mQuantityOneTypeNameDictionary.Add(EntityProperties.COUNTQUANTITY, Properties.Resources.STR_QUANTITY_ONE_COUNT);

            mQuantityTwoTypeNameDictionary = new Dictionary<string, string>();

            mQuantityTwoTypeNameDictionary.Add(EntityProperties.LENGTHQUANTITY, Properties.Resources.STR_QUANTITY_TWO_LENGTH);
            mQuantityTwoTypeNameDictionary.Add(EntityProperties.PERIMETERQUANTITY, Properties.Resources.STR_QUANTITY_TWO_PERIMETER);
            mQuantityTwoTypeNameDictionary.Add(EntityProperties.AREAQUANTITY, Properties.Resources.STR_QUANTITY_TWO_AREA);
            mQuantityTwoTypeNameDictionary.Add(EntityProperties.VOLUMEQUANTITY, Properties.Resources.STR_QUANTITY_TWO_VOLUME);
            mQuantityTwoTypeNameDictionary.Add(EntityProperties.COUNTQUANTITY, Properties.Resources.STR_QUANTITY_TWO_COUNT);
        }
        #endregion
    }
}
