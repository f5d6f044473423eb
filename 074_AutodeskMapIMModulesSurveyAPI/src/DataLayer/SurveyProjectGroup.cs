using Autodesk.Map.IM.Data;
using System;
using System.Diagnostics;
using System.Data.Common;
using Autodesk.Map.IM.Tools.DataValidation;
using Autodesk.Map.IM.Modules.Survey.API.Util;
using Autodesk.Map.IM.Modules.Survey.API.Exceptions;

namespace Autodesk.Map.IM.Modules.Survey.API.DataLayer
{
    /// <summary>
    /// This class defines the structure of a project group under the design time environment.
    /// </summary>
    [DebuggerDisplay("{typeof(SurveyProjectGroup).FullName}, FID: {FID}, Name: {Name}")]
    public class SurveyProjectGroup : LightDataRowWrapper<SurveyProjectGroup.DataColumnDefinition>
    {
        #region DataColumnMapping
        /// <summary>
        /// The survey project group data columns used in the feature tables.
        /// </summary>
        [DataTable("TB_SUR_PROJECT_GROUP", true, false)]
        public enum DataColumnDefinition
        {
            /// <summary>
            /// The column containing the name of the survey project group.
            /// </summary>
            [DataColumn(
                    "NAME",
                    typeof(StringSurveyDBConverter))]
            Name,
            /// <summary>
            /// The column containing the description of the survey project group.
            /// </summary>
            [DataColumn(
                    "DESCRIPTION",
                    typeof(StringSurveyDBConverter))]
            Description,
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the SurveyProjectGroup class.
        /// </summary>
        /// <param name="connection">The TBConnection object holding the database connection.</param>
        /// <param name="fidProjectGroup">A Long value containing the FID 
        /// from the SurveyProjectGroup the user wants to work with.</param>
        public SurveyProjectGroup(TBConnection connection, long fidProjectGroup)
            : base(connection)
        {
            Feature feature = GetFeature(fidProjectGroup);
            this.CreateStructure(feature, State.Persistent);
        }

        /// <summary>
        /// Initializes a new instance of the SurveyProjectGroup class.
        /// </summary>
        /// <param name="connection">The TBConnection object holding the database connection.</param>
        /// <param name="feature">The survey project group database feature with the passed project's properties.</param>
        public SurveyProjectGroup(TBConnection connection, Feature feature)
            : base(connection)
        {
            this.CreateStructure(feature, State.Persistent);
        }
        #endregion

        #region Public Methods and Properties
        ///<summary>
        ///Gets or sets the name of the project group.
        /// </summary> 
        [RequiredStringValidationRule(ErrorMessageKey = "ValidationMsgNameIsRequired")]
        [TableColumnValidationRule(DataColumnDefinition.Name)]
        public string Name
        {
            get
            {
                return (string)GetValue(DataColumnDefinition.Name);
            }
            set
            {
                // The equality check compares untrimmed text against the stored value; " A"
                // against a stored "A" still writes and notifies.
                if (!string.Equals(value, Name))
                {
                    if (value != null)
                    {
                        // Trimmed before storing; null stays null and fails the required-name
                        // rule.
                        value = value.Trim();
                    }
                    SetValue(DataColumnDefinition.Name, value);
                    NotifyAndValidate("Name");
                }
            }
        }

        /// <summary>
        /// Gets or sets the description of the project group.
        /// </summary>
        [TableColumnValidationRule(DataColumnDefinition.Description)]
        public string Description
        {
            get
            {
                return (string)GetValue(DataColumnDefinition.Description);
            }
            set
            {
                // Same change check and trimming as Name; no required rule, so null is accepted.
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
        /// Gets the projects contained in this project group
        /// </summary>
        public SurveyProjects Projects
        {
            get
            {
                // A new list is queried on every read, filtered by this group's FID, so changes
                // made through one returned list are not seen in a later read.
                return new SurveyProjects(Connection, FID);
            }
        }
        /// <summary>
        /// Gets the fid of the project group.
        /// </summary>
        public long FID
        {
            get
            {
                return this.FeatureFID;
            }
        }
        #endregion

        /// <summary>
        /// Returns the name of this project group.
        /// </summary>
        /// <returns>A String value containing the name of the project group.</returns>
        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// Creates a new project group within the specified TBConnection.
        /// </summary>
        /// <param name="connection">The TBConnection which contains the
        /// CS_Map connection to the database.</param>
        /// <returns>A new SurveyProjectGroup object.</returns>
        public static SurveyProjectGroup Create(TBConnection connection)
        {
            // The new feature is wrapped and then switched from Persistent to New, so saving
            // inserts it.
            Feature newProject = CreateFeature(connection);
            SurveyProjectGroup project = new SurveyProjectGroup(connection, newProject);
            project.SetInitialState(State.New);
            return project;
        }
    }
}
