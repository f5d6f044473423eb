/*
 * Wraps one operator row with a name, shortcut and remark. Each is trimmed before it is stored and
 * is written only when the incoming value differs from the current one. Name carries a
 * required-string validation rule. IsUsed queries two other tables for rows that point at this
 * operator's FID, and Create builds a new row in State.New.
 */
using System;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Modules.Survey.API.Util;
using Autodesk.Map.IM.Tools.DataValidation;
using Autodesk.Map.IM.Modules.Survey.API.Properties;

namespace Autodesk.Map.IM.Modules.Survey.API.DataLayer
{
    
    /// <summary>
    /// Row in TB_SUR_OPERATOR
    /// </summary>
    [System.Diagnostics.DebuggerDisplay("{typeof(SurveyOperator).FullName}, FID: {FID}, Name: {Name}")]
    public class SurveyOperator : LightDataRowWrapper<SurveyOperator.DataColumnDefinition>
    {

        public SurveyOperator(TBConnection connection, long fidOperator) : base(connection)
        {
            Feature feature = GetFeature(fidOperator);
            CreateStructure(feature, State.Persistent);
        }

        public SurveyOperator(TBConnection connection, Feature feature) : base(connection)
        {
            CreateStructure(feature, State.Persistent);
        }

        [RequiredStringValidationRule(ErrorMessageKey = "ValidationMsgNameIsRequired")]
        [TableColumnValidationRule(DataColumnDefinition.Name)]
        public string Name
        {
            get { return (string)GetValue(DataColumnDefinition.Name); }
            set
            {
                // The comparison uses the untrimmed input, so setting " AB " when "AB" is stored
                // still writes the trimmed "AB" and notifies; null is stored as null.
                if (!string.Equals(value, Name))
                {
                    if (value != null)
                        value = value.Trim();

                    SetValue(DataColumnDefinition.Name, value);
                    NotifyAndValidate("Name");
                }
            }
        }

        [TableColumnValidationRule(DataColumnDefinition.Remark)]
        public string Remark
        {
            get { return (string)GetValue(DataColumnDefinition.Remark); }
            set
            {
                if (!string.Equals(value, Remark))
                {
                    if (value != null)
                        value = value.Trim();

                    SetValue(DataColumnDefinition.Remark, value);
                    NotifyAndValidate("Remark");
                }
            }
        }

        [TableColumnValidationRule(DataColumnDefinition.Shortcut)]
        public string Shortcut
        {
            get { return (string)GetValue(DataColumnDefinition.Shortcut); }
            set
            {
                if (!string.Equals(value, Shortcut))
                {
                    if (value != null)
                        value = value.Trim();

                    SetValue(DataColumnDefinition.Shortcut, value);
                    NotifyAndValidate("Shortcut");
                }
            }
        }

        // ReSharper disable once InconsistentNaming
        public long FID
        {
            get
            {
                return FeatureFID;
            }
        }

        public bool IsUsed
        {
            get
            {
                // Runs a count on both TB_SUR_SESSION and TB_SUR_CONTROL_DISTANCE on every read,
                // with a filter such as FID_OPERATOR=3, and returns true if either table has a
                // matching row; the result is not cached.
                bool isUsed = false;
                FeatureClass table = Connection.FeatureClasses["TB_SUR_SESSION"];

                if (table.GetFeatureCount(String.Format("FID_OPERATOR={0}", FID)) > 0)
                {
                    isUsed = true;
                }

                table = Connection.FeatureClasses["TB_SUR_CONTROL_DISTANCE"];

                if (table.GetFeatureCount(String.Format("FID_OPERATOR={0}", FID)) > 0)
                {
                    isUsed = true;
                }

                return isUsed;
            }
        }

        public static SurveyOperator Create(TBConnection connection)
        {
            Feature f = CreateFeature(connection);
            var sensor = new SurveyOperator(connection, f);
            // Replaces the Persistent state set by the constructor, as in
            // SurveyObservationGroup.Create.
            sensor.SetInitialState(State.New);
            return sensor;
        }

        #region DataTable specifications
        /// <summary>
        /// Maps Name, Shortcut and Remark to text columns through StringSurveyDBConverter.
        /// </summary>
        [DataTable("TB_SUR_OPERATOR", true, false)]
        public enum DataColumnDefinition
        {
            [DataColumn("NAME", typeof(StringSurveyDBConverter))]
            Name = 0,
            [DataColumn("SHORTCUT", typeof(StringSurveyDBConverter))]
            Shortcut = 1,
            [DataColumn("REMARK", typeof(StringSurveyDBConverter))]
            Remark = 2
        }
        #endregion
    }
}
