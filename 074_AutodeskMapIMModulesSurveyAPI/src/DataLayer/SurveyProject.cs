using Autodesk.Map.IM.Data;
using System;
using System.Diagnostics;
using System.Data.Common;
using Autodesk.Map.IM.Tools.DataValidation;
using Autodesk.Map.IM.Modules.Survey.API.Util;

namespace Autodesk.Map.IM.Modules.Survey.API.DataLayer
{
    /// <summary>
    /// This class defines the structure of a project under the design time environment.
    /// </summary>
    [DebuggerDisplay("{typeof(SurveyProject).FullName}, FID: {FID}, Name: {Name}")]
    public class SurveyProject : LightDataRowWrapper<SurveyProject.DataColumnDefinition>
    {
        /// <summary>
        /// Created on first read of PointDistributionSettings and then reused for the life of this
        /// project object, so the settings are tied to the FID the project had on that first read.
        /// </summary>
        SurveyPointDistributionSettings pdSettings;
        #region DataColumnMapping
        /// <summary>
        /// The survey project data columns used in the feature tables.
        /// </summary>
        [DataTable("TB_SUR_PROJECT", true, false)]
        public enum DataColumnDefinition
        {
            /// <summary>
            /// The column containing the name of the survey project.
            /// </summary>
            [DataColumn(
                    "NAME",
                    typeof(StringSurveyDBConverter))]
            Name,
            /// <summary>
            /// The column containing the description of the survey project.
            /// </summary>
            [DataColumn(
                    "DESCRIPTION",
                    typeof(StringSurveyDBConverter))]
            Description,
            /// <summary>
            /// The column containing the ID of the surveyproject group.
            /// </summary>
            [DataColumn(
                    "FID_GROUP",
                    typeof(LongSurveyDBConverter))]
            FidGroup,
            /// <summary>
            /// The column containing the ID of the field code list.
            /// </summary>
            [DataColumn(
                    "FID_FC_LIST",
                    typeof(LongSurveyDBConverter))]
            FidFcList,
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the SurveyProject class.
        /// </summary>
        /// <param name="connection">The TBConnection object holding the database connection.</param>
        /// <param name="fidProject">A Long value containing the FID 
        /// from the SurveyProject the user wants to work with.</param>
        public SurveyProject(TBConnection connection, long fidProject)
            : base(connection)
        {
            // Loads the stored row by FID and wraps it as Persistent, so the row counts as already
            // in the database until a value changes.
            Feature feature = GetFeature(fidProject);
            this.CreateStructure(feature, State.Persistent);
        }

        /// <summary>
        /// Initializes a new instance of the SurveyProject class.
        /// </summary>
        /// <param name="connection">The TBConnection object holding the database connection.</param>
        /// <param name="feature">The survey project database feature with the passed project's properties.</param>
        public SurveyProject(TBConnection connection, Feature feature)
            : base(connection)
        {
            // The feature is wrapped as Persistent; Create changes this to New for features that
            // are not stored yet.
            this.CreateStructure(feature, State.Persistent);
        }
        #endregion
        #region Public Methods and Properties
        ///<summary>
        ///Gets or sets the name of the project.
        /// </summary> 
        [RequiredStringValidationRule (ErrorMessageKey = "ValidationMsgNameIsRequired")]
        [TableColumnValidationRule (DataColumnDefinition.Name)]
        public string Name
        {
            get
            {
                return (string)GetValue(DataColumnDefinition.Name);
            }
            set
            {
                // Returning early on an equal value avoids a change notification and a dirty row
                // when the same name is assigned again. The check uses the untrimmed value, so "
                // A" against a stored "A" still writes and notifies.
                if (!string.Equals(value, Name))
                {
                    if (value != null)
                    {
                        // Leading and trailing spaces are removed before storing; null is stored
                        // as null and is then rejected by the required-name rule.
                        value = value.Trim();
                    }
                    SetValue(DataColumnDefinition.Name, value);
                    NotifyAndValidate("Name");
                }
            }
        }

        /// <summary>
        /// Gets or sets the description of the project.
        /// </summary>
        [TableColumnValidationRule (DataColumnDefinition.Description)]
        public string Description
        {
            get
            {
                return (string)GetValue(DataColumnDefinition.Description);
            }
            set
            {
                // Same equality shortcut and trimming as Name, but a null or empty description
                // passes validation because no required rule is set.
                if (!string.Equals(value, Description))
                {
                    if (value != null)
                    {
                        value = value.Trim();
                    }
                    SetValue(DataColumnDefinition.Description, value);
                    NotifyAndValidate("Description");
                }
            }
        }

        /// <summary>
        /// Gets or sets the fid of the project group this project belongs to.
        /// </summary>
        [TableColumnValidationRule (DataColumnDefinition.FidGroup)]
        public long ParentFID
        {
            get
            {
                return (long)GetValue(DataColumnDefinition.FidGroup);
            }
            set
            {
                // Always written and notified, even when the value is unchanged.
                SetValue(DataColumnDefinition.FidGroup, value);
                NotifyAndValidate("ParentFID");
            }
        }

        /// <summary>
        /// Gets the fid of the project.
        /// </summary>
        public long FID
        {
            get
            {
                return this.FeatureFID;
            }
        }

        /// <summary>
        /// Gets or sets the fid of the field code list of the project.
        /// </summary>
        [RequiredLongValidationRule (InitialValue = long.MinValue, ErrorMessageKey = "ValidationMsgFieldCodeListIsRequired")]
        [TableColumnValidationRule (DataColumnDefinition.FidFcList)]
        public long FieldCodeListFID
        {
            get
            {
                return (long)GetValue(DataColumnDefinition.FidFcList);
            }
            set
            {
                // Both properties are notified because FieldCodeList is derived from this column.
                SetValue(DataColumnDefinition.FidFcList, value);
                NotifyAndValidate("FieldCodeListFID");
                NotifyPropertyChanged("FieldCodeList");
            }
        }

        /// <summary>
        /// Gets or sets the field code list of the project.
        /// </summary>
        public SurveyFieldCodeList FieldCodeList
        {
            get
            {
                long fidFcList = FieldCodeListFID;
                // long.MinValue marks "no field code list"; it is also the InitialValue of the
                // required rule, so it fails validation.
                if (fidFcList != long.MinValue)
                {
                    // A new list object is built on every read, so two reads never return the same
                    // instance.
                    return new SurveyFieldCodeList(Connection, FieldCodeListFID);
                }
                return null;
            }
            set
            {
                if (value != null)
                {
                    FieldCodeListFID = value.FID;
                }
                else
                {
                    // Assigning null stores the long.MinValue marker instead of a database null.
                    FieldCodeListFID = long.MinValue;
                }
            }
        }

        /// <summary>
        /// Gets a SurveyCalculationProjects instance containing this project's calculation projects.
        /// </summary>
        public SurveyCalculationProjects CalculationProjects
        {
            get
            {
                // Built fresh on every read and filtered by this project's FID.
                return new SurveyCalculationProjects(Connection, FID);
            }
        }

        public SurveyPointDistributionSettings PointDistributionSettings
        {
            get
            {
                if (pdSettings == null)
                {
                    pdSettings = new SurveyPointDistributionSettings(Connection, FID);
                }
                return pdSettings;
            }
        }
        #endregion

        //When a new FieldCodeList is selected for a project then all FieldCodes 
        //of the old field code list must be deleted from the SurveyFieldCodeRule list,
        //because the fid of the field code is a simple numeric sequence (and not a unique sequence).
        private void DeleteFieldCodesOfOldFieldCodeList()
        {
            // Settings rows are matched only by field code FID. Those FIDs follow a plain numeric
            // sequence per list, so a row left over from the old list could match a code in the
            // new list. Every row whose field code is not in the current list is removed.
            FeatureClass fc = Connection.FeatureClasses["TB_SUR_FC_SETTING"];
            // get a list of features with former and current fcodes

            long[] fIds = fc.GetFeatureIDs (string.Format (
@"fid_project = {0}
  and
  fid_field_code not in (select fid from {1} where fid_fc_list = {2})",
                FID,
                "TB_SUR_FIELD_CODE",
                FieldCodeListFID
                ));

            // delete the fields that refer to the newly former fcodes
            fc.DeleteFeatures(fIds);
        }

        /// <summary>
        /// Tests whether the contents of this row has changed and requires updating of the database.
        /// </summary>
        protected override void Update()
        {
            // The cleanup runs before the row is saved and on every Update, not only when the
            // field code list has changed.
            DeleteFieldCodesOfOldFieldCodeList();
            base.Update();
        }

        /// <summary>
        /// Returns the name of this project.
        /// </summary>
        /// <returns>A String value containing the name of the project.</returns>
        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// Creates a new project within the specified TBConnection.
        /// </summary>
        /// <param name="connection">The TBConnection which contains the
        /// CS_Map connection to the database.</param>
        /// <returns>A new SurveyProject object.</returns>
        public static SurveyProject Create(TBConnection connection)
        {
            // A new feature is created and then marked New, so the later save inserts a row
            // instead of updating one.
            Feature newProject = CreateFeature(connection);
            SurveyProject project = new SurveyProject(connection, newProject);
            project.SetInitialState(State.New);
            return project;
        }
    }
}
