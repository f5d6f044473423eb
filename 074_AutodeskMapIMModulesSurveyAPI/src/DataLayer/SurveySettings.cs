/*
 * Holds the rows of TB_SUR_SETTING as a collection keyed by each row's KEY column. There is one
 * instance per connection: GetSettings caches it in the connection's UserTags, and the private
 * constructor loads it from the table. Typed properties read and write the stored strings through
 * private helpers, which convert with the invariant culture. The getters throw
 * SurveySettingException when a key is not found, and each setter saves its row at once.
 * GetDisplayUnit and GetDisplayFormat map a unit type and category onto those properties, and
 * GetDisplayFormat builds .NET "N" numeric format strings from the stored decimal counts.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using JetBrains.Annotations;
using Autodesk.Map.IM.Collections;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Modules.Survey.API.BusinessLayer;
using Autodesk.Map.IM.Modules.Survey.API.Exceptions;
using Autodesk.Map.IM.Modules.Survey.API.Properties;
using Autodesk.Map.IM.Modules.Survey.API.Util;
using Convert = System.Convert;

namespace Autodesk.Map.IM.Modules.Survey.API.DataLayer
{
    /// <summary>
    /// Class consisting the survey setting such as Km / Gon / ... and the setting values for the current connection.
    /// </summary>
    public class SurveySettings : KeyedCollection<string, SurveySetting>
    {
        #region Private Members
        /// <summary>
        /// The DB connection.
        /// </summary>
        private readonly TBConnection connection;

        /// <summary>
        /// The format settings per unit.
        /// </summary>
        private SurveySettingFormatUnits surSettingFormatUnits;
        #endregion
        #region Constructors
        /// <summary>
        /// Constructor.
        /// </summary>
        private SurveySettings(TBConnection connection)
        {
            // The connection is stored before LoadList runs, because LoadList builds its table
            // from this field.
            this.connection = connection;
            if (connection == null || connection.State != ConnectionState.Open)
                throw new ArgumentNullException("connection", Resources.NullTBSurveyUserForConnecting);

            LoadList();
        }
        #endregion

        #region Statics

        /// <summary>
        /// Gets the <see cref="SurveySettings" /> for the specified connection.
        /// </summary>
        [NotNull]
        public static SurveySettings GetSettings([NotNull]TBConnection connection)
        {
            // The same check as the constructor, done before the cache is touched.
            if (connection == null || connection.State != ConnectionState.Open)
                throw new ArgumentNullException("connection", Resources.NullTBSurveyUserForConnecting);

            // The cache key comes from this type alone, so each connection holds at most one
            // SurveySettings entry.
            UserTagKey key = new UserTagKey(typeof(SurveySettings));

            SurveySettings settings;
            // This is double-checked lookup. The first lookup skips the lock when the entry is
            // already cached, and the second lookup inside the lock stops two threads that both
            // missed from each building and adding an instance.
            if (!connection.UserTags.TryGetValue(key, out settings))
            {
                lock (lockObject)
                {
                    if (!connection.UserTags.TryGetValue(key, out settings))
                    {
                        settings = new SurveySettings(connection);
                        connection.UserTags.Add(key, settings);
                    }
                }
            }
            return settings;
        }
        #endregion
        #region Methods

        
        /// <summary>
        /// Gets the value as string for the given key.
        /// </summary>
        public string GetValue(string key)
        {
            return this.GetStringValue(key);
        }

        /// <summary>
        /// Sets the value for the given key.
        /// </summary>
        public void SetValue(string key, string value)
        {
           this.SetStringValue(key, value);
        }

        /// <summary>
        /// Gets the display unit for the specified type and category.
        /// </summary>
        public MeasuringUnit GetDisplayUnit(MeasuringUnitType type, SurveyUnitCategory category)
        {
            // For Angle and Length, MainDisplay returns the main unit and any other category
            // returns the part-display unit. Pressure and Temperature have only a main unit, so
            // any other category throws NotSupportedException. A type not listed here falls
            // through to the final throw.
            switch (type)
            {
                case MeasuringUnitType.Angle:
                    switch (category)
                    {
                        case SurveyUnitCategory.MainDisplay:
                            return this.UnitDisplayAngle;
                        default:
                            return this.UnitPartDisplayAngle;
                    }

                 case MeasuringUnitType.Length:
                    switch (category)
                    {
                        case SurveyUnitCategory.MainDisplay:
                            return this.UnitDisplayLength;
                        default:
                            return this.UnitPartDisplayLength;
                    }

                 case MeasuringUnitType.Pressure:
                    switch (category)
                    {
                        case SurveyUnitCategory.MainDisplay:
                            return this.UnitDisplayPressure;
                        default:
                            throw new System.NotSupportedException();
                    }

                case MeasuringUnitType.Temperature:
                    switch (category)
                    {
                        case SurveyUnitCategory.MainDisplay:
                            return this.UnitDisplayTemperature;
                        default:
                            throw new System.NotSupportedException();
                    }
            }

            throw new System.NotSupportedException();
        }

        /// <summary>
        /// Gets the current display format for the specified type and category.
        /// </summary>
        public string GetDisplayFormat(MeasuringUnitType type, SurveyUnitCategory category)
        {
            // Follows the same type and category mapping as GetDisplayUnit, but returns a format
            // string built from the matching decimal-count setting.
            switch (type)
            {
                case MeasuringUnitType.Angle:
                    switch (category)
                    {
                        case SurveyUnitCategory.MainDisplay:
                            // For example, a stored decimal count of 4 gives "N4", which formats
                            // 12.5 with four decimals as "12.5000". The invariant conversion keeps
                            // the digit string free of locale effects.
                            return "N" + Convert.ToString(this.DecimalUnitDisplayAngle, CultureInfo.InvariantCulture);
                        default:
                            return "N" + Convert.ToString(this.DecimalUnitPartDisplayAngle, CultureInfo.InvariantCulture);
                    }

                 case MeasuringUnitType.Length:
                    switch (category)
                    {
                        case SurveyUnitCategory.MainDisplay:
                            return "N" + Convert.ToString(this.DecimalUnitDisplayLength, CultureInfo.InvariantCulture);
                        default:
                            return "N" + Convert.ToString(this.DecimalUnitPartDisplayLength, CultureInfo.InvariantCulture);
                    }

                 case MeasuringUnitType.Pressure:
                    switch (category)
                    {
                        case SurveyUnitCategory.MainDisplay:
                            return "N" + Convert.ToString(this.DecimalUnitDisplayPressure, CultureInfo.InvariantCulture);
                        default:
                            throw new System.NotSupportedException();
                    }

                case MeasuringUnitType.Temperature:
                    switch (category)
                    {
                        case SurveyUnitCategory.MainDisplay:
                            return "N" + Convert.ToString(this.DecimalUnitDisplayTemperature, CultureInfo.InvariantCulture);
                        default:
                            throw new System.NotSupportedException();
                    }
            }

            throw new System.NotSupportedException();
        }

        

        /// <summary>
        /// Gets the current display format for the specified unit.
        /// </summary>
        public string GetDisplayFormat(MeasuringUnit unit)
        {
            // The per-unit format settings are created lazily by SettingFormatUnits on first use.
            SurveySettingFormatUnit setting = this.SettingFormatUnits[unit];

            // When no format setting is found for the unit, the result falls back to three
            // decimals; "N" + 3 becomes the string "N3".
            if (setting != null)
                return "N" + Convert.ToString(setting.DecimalFormat, CultureInfo.InvariantCulture);
            else
                return "N" + 3;
        }


        #endregion

        #region Records
        /// <summary>
        /// Record enabled value.
        /// </summary>
        public int TrueValue
        {
            // The value is stored as text and parsed as an integer, so a non-numeric entry makes
            // this getter throw.
            get { return this.GetIntValue(KeyTrueValue); }
            set { this.SetIntValue(KeyTrueValue, value); }
        }

        /// <summary>
        /// Record disabled value.
        /// </summary>
        public int FalseValue
        {
            get { return this.GetIntValue(KeyFalseValue); }
            set { this.SetIntValue(KeyFalseValue, value); }
        }

        /// <summary>
        /// If true the connection is optimized for searching for existing points instead of searching for observations.
        /// </summary>
        public bool UseFindExistingPoints
        {
            // Stored as "1" or "0" by SetBoolValue; see GetBoolValue for how other text is read.
            get { return GetBoolValue(KeyUseFindExistingPoints); }
            set { SetBoolValue(KeyUseFindExistingPoints, value); }
        }

        /// <summary>
        /// User defined threshold value for the displacement when checking current control distances. 
        /// </summary>
        public double ControlDistanceGeomCheckThreshold
        {
            // Parsed with the invariant culture, so the stored text must use '.' as the decimal
            // separator.
            get { return this.GetDoubleValue(KeyControlDistanceGeomCheckThreshold); }
            set { this.SetDoubleValue(KeyControlDistanceGeomCheckThreshold, value); }
        }


        #endregion

        #region Unit

        #region Length

        /// <summary>
        /// Returns the display unit.
        /// </summary>
        public MeasuringUnit UnitDisplayLength
        {
            // The stored integer is cast straight to the enum with no range check, so an undefined
            // number becomes an undefined MeasuringUnit value instead of an error.
            get { return (MeasuringUnit)this.GetIntValue(KeyUnitDisplayLength); }
            set { this.SetIntValue(KeyUnitDisplayLength, (int)value); }
        }

        /// <summary>
        /// Returns the part display unit.
        /// </summary>
        public MeasuringUnit UnitPartDisplayLength
        {
            get { return (MeasuringUnit)this.GetIntValue(KeyUnitPartDisplayLength); }
            set { this.SetIntValue(KeyUnitPartDisplayLength, (int)value); }
        }


        /// <summary>
        /// Returns the decimal measuring unit.
        /// </summary>
        public int DecimalUnitDisplayLength
        {
            get { return GetIntValue(KeyDecimalUnitDisplayLength); }
            set { SetIntValue(KeyDecimalUnitDisplayLength, value); }
        }


        /// <summary>
        /// Returns the part decimal measuring unit.
        /// </summary>
        public int DecimalUnitPartDisplayLength
        {
            get { return GetIntValue(KeyDecimalUnitPartDisplayLength); }
            set { SetIntValue(KeyDecimalUnitPartDisplayLength, value); }
        }

        #endregion

        #region Angle

        /// <summary>
        /// Returns the display unit.
        /// </summary>
        public MeasuringUnit UnitDisplayAngle
        {
            get { return (MeasuringUnit)this.GetIntValue(KeyUnitDisplayAngle); }
            set { this.SetIntValue(KeyUnitDisplayAngle, (int)value); }
        }

        /// <summary>
        /// Returns the part display unit.
        /// </summary>
        public MeasuringUnit UnitPartDisplayAngle
        {
            get { return (MeasuringUnit)this.GetIntValue(KeyUnitPartDisplayAngle); }
            set { this.SetIntValue(KeyUnitPartDisplayAngle, (int)value); }
        }

        /// <summary>
        /// Returns the decimal measuring unit.
        /// </summary>
        public int DecimalUnitDisplayAngle
        {
            get { return GetIntValue(KeyDecimalUnitDisplayAngle); }
            set { SetIntValue(KeyDecimalUnitDisplayAngle, value); }
        }

        /// <summary>
        /// Returns the part decimal measuring unit.
        /// </summary>
        public int DecimalUnitPartDisplayAngle
        {
            get { return GetIntValue(KeyDecimalUnitPartDisplayAngle); }
            set { SetIntValue(KeyDecimalUnitPartDisplayAngle, value); }
        }
        #endregion

        #region Pressure

        /// <summary>
        /// Returns the display unit.
        /// </summary>
        public MeasuringUnit UnitDisplayPressure
        {
            get { return (MeasuringUnit)this.GetIntValue(KeyUnitDisplayPressure); }
            set { this.SetIntValue(KeyUnitDisplayPressure, (int)value); }
        }

        /// <summary>
        /// Returns the decimal measuring unit.
        /// </summary>
        public int DecimalUnitDisplayPressure
        {
            get { return GetIntValue(KeyDecimalUnitDisplayPressure); }
            set { SetIntValue(KeyDecimalUnitDisplayPressure, value); }
        }
        #endregion

        #region Temperature

        /// <summary>
        /// Returns the display unit.
        /// </summary>
        public MeasuringUnit UnitDisplayTemperature
        {
            get { return (MeasuringUnit)this.GetIntValue(KeyUnitDisplayTemperature); }
            set { this.SetIntValue(KeyUnitDisplayTemperature, (int)value); }
        }

        /// <summary>
        /// Returns the decimal measuring unit.
        /// </summary>
        public int DecimalUnitDisplayTemperature
        {
            get { return GetIntValue(KeyDecimalUnitDisplayTemperature); }
            set { SetIntValue(KeyDecimalUnitDisplayTemperature, value); }
        }
     
        #endregion
        
        #region Units
        /// <summary>
        /// Format settings access by unit.
        /// </summary>
        public SurveySettingFormatUnits SettingFormatUnits
        {
            get 
            {
                // This is created on first access and then reused. It receives this collection,
                // which it can use to reach the settings.
                if (this.surSettingFormatUnits == null)
                {
                    this.surSettingFormatUnits = new SurveySettingFormatUnits(this.connection, this);
                }

                return this.surSettingFormatUnits;
            }
        }

        /// <summary>
        /// Gets the double value from a setting object.
        /// </summary>
        private double GetDoubleValue(string key)
        {
            string strValue = this.GetStringValue(key);
            double value = System.Convert.ToDouble(strValue, CultureInfo.InvariantCulture);
            return value;
        }

        /// <summary>
        /// Gets the int value from a setting object.
        /// </summary>
        private int GetIntValue(string key)
        {
            string strValue = this.GetStringValue(key);
            // Convert.ToInt32 returns 0 for a null string and throws FormatException for empty or
            // non-numeric text.
            int value = System.Convert.ToInt32(strValue, CultureInfo.InvariantCulture);
            return value;
        }

        private bool GetBoolValue(string key)
        {
            string strValue = this.GetStringValue(key);
            if (String.IsNullOrEmpty(strValue))
                return false;
            // Only the exact text "1" counts as true; "0", "true", null or empty all give false.
            return strValue.Equals("1");
        }

        /// <summary>
        /// Gets the string value from a setting object.
        /// </summary>
        private string GetStringValue(string key)
        {
            // Lookup goes through the KeyedCollection key index, which is built from each
            // setting's Key.
            SurveySetting setting = this[key];
            if (setting == null)
                throw new SurveySettingException(Resources.NoSettingfeatureFound, key);

            return setting.Value;
        }

        /// <summary>
        /// Sets the double value for a setting object.
        /// </summary>
        private void SetDoubleValue(string key, double value)
        {
            // Written with the invariant culture, so the value reads back correctly through
            // GetDoubleValue on any machine.
            string strValue = System.Convert.ToString(value, CultureInfo.InvariantCulture);
            this.SetStringValue(key, strValue);
        }
  
        /// <summary>
        /// Sets the int value for a setting object.
        /// </summary>
        private void SetIntValue(string key, int value)
        {
            string strValue = System.Convert.ToString(value, CultureInfo.InvariantCulture);
            this.SetStringValue(key, strValue);
        }
            
        private void SetBoolValue(string key, bool value)
        {
            // Uses "1" and "0" so that GetBoolValue reads the value back the same way.
            string strValue = value ? "1" : "0";
            this.SetStringValue(key, strValue);
        }
        

        /// <summary>
        /// Sets the string value for a setting object.
        /// </summary>
        private void SetStringValue(string key, string value)
        {
            SurveySetting setting = this[key];
            if (setting == null)
                throw new SurveySettingException(Resources.NoSettingfeatureFound, key);

            // The value is assigned and then saved at once, so every typed setter writes to the
            // database on each call, with no batching.
            setting.Value = value;
            setting.Save();
        }
        #endregion
        #endregion

        #region Protected Methods

        /// <summary>
        /// Get the key for a given object.
        ///  <param name="item"></param>
        /// </summary>
        protected override String GetKeyForItem(SurveySetting item)
        {
            // KeyedCollection uses this to index items. The default string comparer is
            // case-sensitive, so "key" and "KEY" are different entries.
            return item.Key;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Loads the List.
        /// </summary>
        private void LoadList()
        {
            try
            {
                // Clearing first means a reload replaces the contents instead of adding to them.
                if (this.Count > 0)
                    this.Clear();

                // A missing table becomes a TableNotFoundException, which then goes through the
                // catch below like any other failure.
                DBTable dbTable = new DBTable(this.connection, "TB_SUR_SETTING");
                if (!dbTable.Exists())
                    throw new TableNotFoundException("TB_SUR_SETTING");
                Rows rows = dbTable.GetRows();

                foreach (Row settingRow in rows)
                {
                    SurveySetting setting = new SurveySetting(this.connection, settingRow);

                    // Two rows with the same KEY raise SurveySettingException naming that key. The
                    // check is needed because Add would otherwise fail on the duplicate key
                    // without naming it.
                    if (this.Contains(setting.Key))
                        throw new SurveySettingException(Resources.MorethanOneEntryFoundInTBSurveySetting, setting.Key);

                    this.Add(setting);
                }
            }
            catch(System.Exception ex)
            {

                // Critical exceptions are rethrown unchanged; all others, including the
                // duplicate-key error, are wrapped in LoadLayerObjectsException.
                if (!SurveyExceptionUtil.IsNoCritical(ex))
                    throw;

                throw new LoadLayerObjectsException(ex, Resources.SurveySetting);
            }
        }

        #endregion

        #region Data
        /// <summary>
        /// The lock is static, so it is shared by every instance and every connection; it only
        /// guards creation of the cached instance in GetSettings.
        /// </summary>
        private static object lockObject = new object();
        /// <summary>
        /// GetDisplayUnit and GetDisplayFormat treat every value other than MainDisplay as the
        /// part-display category.
        /// </summary>
        public enum SurveyUnitCategory
        {
            MainDisplay,
            PartDisplay
        }


        // Keys
        public const string KeyTrueValue = "TRUE_VALUE";
        /// <summary>
        /// These keys must match the KEY column text in TB_SUR_SETTING exactly, since the typed
        /// properties look up their rows by these strings.
        /// </summary>
        public const string KeyFalseValue = "FALSE_VALUE";
        public const string KeyUseFindExistingPoints = "USE_FINDEXISTINGPOINTS";
        public const string KeyUnitDisplayLength = "UNIT_DISPLAY_LENGTH";
        public const string KeyUnitPartDisplayLength = "UNIT_PARTDISPLAY_LENGTH";
        public const string KeyDecimalUnitDisplayLength = "DECIMALUNIT_DISPLAY_LENGTH";
        public const string KeyDecimalUnitPartDisplayLength = "DECIMALUNIT_PARTDISPLAY_LENGTH";
        public const string KeyUnitDisplayAngle = "UNIT_DISPLAY_ANGLE";
        public const string KeyUnitPartDisplayAngle = "UNIT_PARTDISPLAY_ANGLE";
        public const string KeyDecimalUnitDisplayAngle = "DECIMALUNIT_DISPLAY_ANGLE";
        public const string KeyDecimalUnitPartDisplayAngle = "DECIMALUNIT_PARTDISPLAY_ANGLE";
        public const string KeyUnitDisplayPressure = "UNIT_DISPLAY_PRESSURE";
        public const string KeyDecimalUnitDisplayPressure = "DECIMALUNIT_DISPLAY_PRESSURE";
        public const string KeyUnitDisplayTemperature = "UNIT_DISPLAY_TEMPERATURE";
        public const string KeyDecimalUnitDisplayTemperature = "DECIMALUNIT_DISPLAY_TEMPERATURE"; 
        public const string KeyControlDistanceGeomCheckThreshold = "CONTROLDISTANCE_GEOM_CHECK_THRESHOLD";
        #endregion
    }
    
    /// <summary>
    /// User fixable exception.
    /// </summary>
    public class SurveySettingException : SurveyException
    {
        internal SurveySettingException(string message) :
            base(message)
        {
            return;
        }
        /// <summary>
        /// The extra parameters go to the base exception with the message; for example, the lookup
        /// helpers pass the missing key here.
        /// </summary>
        internal SurveySettingException(string message, params string[] parameters) :
            base(message, parameters)
        {
            return;
        }
    }
    
}
