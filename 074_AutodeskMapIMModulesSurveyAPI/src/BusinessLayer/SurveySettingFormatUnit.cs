using System;
using System.Globalization;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Modules.Survey.API.DataLayer;
using Autodesk.Map.IM.Modules.Survey.API.Properties;
using Autodesk.Map.IM.Modules.Survey.API.Util.Layers;
using Autodesk.Map.IM.Tools.DataValidation;

namespace Autodesk.Map.IM.Modules.Survey.API.BusinessLayer
{
	/// <summary>
	/// One decimal display format for a measuring unit, stored as a survey setting whose key is
	/// KeyPrefix followed by the unit's integer value.
	/// </summary>
	public class SurveySettingFormatUnit : ExposeConnectionBase
    {
        /// <summary>
        /// <para> Creates a SurveySettingFormat.</para>
        /// Use only for view purpose.
        /// </summary>
        /// <param name="connection"> The communication with the database.</param>
        /// <param name="surSetting"> </param>
        [BlameCallerForException(typeof(System.ArgumentNullException))]
        internal SurveySettingFormatUnit(TBConnection connection, SurveySetting surSetting)
            : base(connection)
        {
            if (connection == null || connection.State != System.Data.ConnectionState.Open)
            {
                throw new System.ArgumentNullException("connection", Resources.NullTBSurveyUserForConnecting);
            }
            if (surSetting == null)
            {
                throw new System.ArgumentNullException("surSetting");
            }

            this.surSetting = surSetting;
            // The key must start with KeyPrefix, since Unit parses the rest of the key as an
            // integer.
            if (!surSetting.Key.StartsWith(KeyPrefix, StringComparison.Ordinal))
            {
                throw new System.ArgumentException("Setting key dosn't fit to this collection.", "surSetting");
            }
        }


        internal SurveySetting SettingObject
        {
            get { return this.surSetting; }
        }


        /// <summary>
        /// Get the Unit.
        /// </summary>
        public MeasuringUnit Unit
        {
            get
            {
                if (!this.measuringUnit.HasValue)
                {
                    // Parsed once and cached; a suffix that is not an integer makes Convert throw
                    // a FormatException.
                    this.measuringUnit = (MeasuringUnit)SurveySettingFormatUnit.GetIntValue(this.surSetting.Key.Substring(KeyPrefix.Length));
                }
                return this.measuringUnit.Value;
            }
        }


        /// <summary>
        /// Gets or sets the decimal format.
        /// </summary>
        [RequiredIntValidationRule(ErrorMessageKey = "ValidationMsgFormatIsRequired", InitialValue = int.MinValue)]
        [RangeIntValidationRule(0, 15, ErrorMessageKey = "ValidationMsgFormatMustBeBetween0And15")]
        public int DecimalFormat
        {
            get
            {
                // Parsed with the invariant culture on every read, matching the format written by
                // SetIntValue.
                return SurveySettingFormatUnit.GetIntValue(this.surSetting.Value);
            }
            set
            {
                this.surSetting.Value = SurveySettingFormatUnit.SetIntValue(value);
                // Raises the notification for "DecimalFormat".
                NotifyAndValidate("DecimalFormat");
            }
        }


        /// <summary>
        /// Gets the unittype.
        /// </summary>
        public MeasuringUnitType UnitType
        {
            get
            {
                UnitDefinition def = UnitDefinitions.UnitDef(this.Unit);
                return def.UnitType;
            }
        }


        /// <summary>
        /// Saves all changes.
        /// </summary>
        public override void Save()
        {
            this.surSetting.Save();
        }


        /// <summary>
        /// Sets the object that it can removed from the framework.
        /// </summary>
        /// <exception cref="System.InvalidOperationException">Setted delete object can't be undeleted.</exception>
        public override void SetDeleted()
        {
            // The base call runs first so its exception on a repeated delete stops before the
            // setting is touched.
            base.SetDeleted();
            this.surSetting.SetDeleted();
        }


        /// <summary>
        /// Shared with SurveySettingFormatUnits, which uses it to pick the format settings from all
        /// settings, and with the 1.0.20 update step, which writes the default format settings (a
        /// constant, so that the step does not load this class, whose validation base is WPF's).
        /// </summary>
        internal const string KeyPrefix = "UNIT_DISPLAYFORMAT_";

        private SurveySetting surSetting;
        private System.Nullable<MeasuringUnit> measuringUnit;

        /// <summary>
        /// Invariant culture keeps stored values independent of the user's locale.
        /// </summary>
        private static int GetIntValue(string value)
        {
            int result = System.Convert.ToInt32(value, CultureInfo.InvariantCulture);
            return result;
        }

        private static string SetIntValue(int value)
        {
            return System.Convert.ToString(value, CultureInfo.InvariantCulture);
        }


        public static SurveySettingFormatUnit Create(TBConnection connection, MeasuringUnit unit)
        {
            if (connection == null)
            {
                throw new System.ArgumentNullException("connection", Resources.NullTBSurveyUserForConnecting);
            }

            SurveySetting surSetting = SurveySetting.Create(connection);
            // The unit's integer value is appended to the prefix, e.g. unit value 3 gives
            // "UNIT_DISPLAYFORMAT_3". The value stays unset until DecimalFormat is assigned.
            surSetting.Key = KeyPrefix + SetIntValue((int)unit);
            return new SurveySettingFormatUnit(connection, surSetting);
        }
    }
}
