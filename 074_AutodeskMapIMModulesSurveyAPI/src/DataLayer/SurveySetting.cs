using System;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Modules.Survey.API.Logic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Modules.Survey.API.BusinessLayer;
using Autodesk.Map.IM.Modules.Survey.API.Util;
using Autodesk.Map.IM.Modules.Survey.API.Exceptions;
using Autodesk.Map.IM.Modules.Survey.API.Properties;
using Autodesk.Map.IM.Tools.DataValidation;

namespace Autodesk.Map.IM.Modules.Survey.API.DataLayer
{
    /// <summary>
    /// The survey setting (key and its value).
    /// </summary>
    public class SurveySetting : StateObject
    {
        #region Private Members
        /// <summary>
        /// The DB Connection.
        /// </summary>
        private TBConnection connection;

        /// <summary>
        /// The DB table instance of the setting object.
        /// </summary>
        private DBTable dbTable;

        /// <summary>
        /// The row belonging to the setting object.
        /// </summary>
        private Row row;
        #endregion

        #region Constructors
        /// <summary>
        /// Creates a SurveySetting loaded by its id.
        /// </summary>
        public SurveySetting(TBConnection connection, long id)
        {
            // A setting wraps one row of TB_SUR_SETTING. Saving goes through the StateObject hooks
            // Insert, Update and Delete below.
            if (connection == null)
                throw new ArgumentNullException("connection", Resources.NullTBSurveyUserForConnecting);

            DBTable dbTable = new DBTable(connection, "TB_SUR_SETTING");
            if (!dbTable.Exists())
                throw new TableNotFoundException("TB_SUR_SETTING");

            // ReSharper disable once RedundantCast
            Row row = (Row)dbTable.GetRow(id);
            this.create(connection, row, State.Persistent);
        }

        /// <summary>
        /// Creates a SurveySetting by a DB row.
        /// </summary>
        public SurveySetting(TBConnection connection, Row row)
        {
            if (connection == null)
                throw new ArgumentNullException("connection", Resources.NullTBSurveyUserForConnecting);

            this.create(connection, row, State.Persistent);
        }
        #endregion

        #region Properties
        /// <summary>
        /// Internal Survey tables db ID.
        /// </summary>
        public long ID { get { return this.row.Attributes["ID"].ValueLong; } }

        /// <summary>
        /// Dummy row to access low level features like native attribute names etc (only for DE!).
        /// </summary>
        internal Row Feature { get { return this.row; } }

        /// <summary>
        /// The key column.
        /// </summary>
        public string Key
        {
            get { return SurveyConvert.DBValueToSurveyString(this.row.Attributes[ColKey]); }
            // The key is what SurveySettings indexes by, so set it only before the setting is
            // added to that collection.
            internal set
            {
                this.row.Attributes[ColKey].Value = SurveyConvert.SurveyToDBValue(value);
                this.NotifyAndValidate("Key");
            }
        }

        /// <summary>
        /// The Value column.
        /// </summary>
        [RequiredStringValidationRule]
        public string Value
        {
            get { return SurveyConvert.DBValueToSurveyString(this.row.Attributes[ColValue]); }
            set
            {
                // The object is marked modified before the column is written, so the next Save
                // stores the new value. The Key setter does not mark it.
                this.SetModified();
                this.row.Attributes[ColValue].Value = SurveyConvert.SurveyToDBValue(value);
                this.NotifyAndValidate("Value");
            }
        }

        #endregion

        #region Methods
        private void create(TBConnection connection, Row row, State state)
        {
            try
            {
                this.connection = connection;

                if (this.connection == null)
                    throw new ArgumentNullException("connection", Resources.NullTBSurveyUserForConnecting);

                this.row = row;

                if (this.row == null)
                    throw new IMException(IMExceptionType.UndefinedError, String.Empty);

                this.State = state;
                // Delete, Insert and Update all go through the table taken from the row itself.
                this.dbTable = this.row.Table as DBTable;
            }
            catch (System.Exception ex)
            {
                if (!SurveyExceptionUtil.IsNoCritical(ex))
                    throw;

                throw new CreateLayerObjectException(ex, "SurveySetting");
            }
        }

        #region Operational methods

        /// <summary>
        /// Plug-in method for deletion.
        /// </summary>
        protected override void Delete()
        {
            this.dbTable.DeleteRow(this.ID);
        }

        /// <summary>
        /// Plug-in method for insert.
        /// </summary>
        protected override void Insert()
        {
            // The row is passed by ref, so the field keeps whatever row the table hands back after
            // inserting, and ID reads from that row.
            this.dbTable.InsertRow(ref this.row);
        }

        /// <summary>
        /// Plug-in method for record update.
        /// </summary>
        protected override void Update()
        {
            this.dbTable.UpdateRow(ref this.row);
        }
        #endregion

        /// <summary>
        /// Create a new setting.
        /// </summary>
        /// <returns>a survey settings that has not been saved yet.</returns>
        public static SurveySetting Create(TBConnection connection)
        {
            if (connection == null)
                throw new ArgumentNullException("connection", Resources.NullTBSurveyUserForConnecting);

            DBTable dbTable = new DBTable(connection, "TB_SUR_SETTING");
            if (!dbTable.Exists())
                throw new TableNotFoundException("TB_SUR_SETTING");

            Row row = dbTable.CreateRow();
            // The constructor sets Persistent. Overriding the state to New marks the row as not
            // yet stored.
            SurveySetting newSetting = new SurveySetting(connection, row) { State = State.New };

            return newSetting;
        }
        #endregion

        #region Data

        /// <summary>
        /// These are column names in TB_SUR_SETTING.
        /// </summary>
        private static string ColKey = "KEY";
        private static string ColValue = "VALUE";
        #endregion
    }
}
