/*
 * Holds the rows of the TB_SUR_FC_SETTING table, each tying a project FID to a field code FID and
 * a document name, and the list of those rows for one project. SurveyFieldCodeSettings checks that
 * its connection is open, records the project FID, then loads every feature whose fid_project
 * matches and wraps each one as a persistent SurveyFieldCodeSetting. New rows come from
 * SurveyFieldCodeSetting.Create, which builds a fresh feature and marks it New; the list's AddNew
 * then stamps the project FID on it. Lookups by field code FID scan the loaded list in order and
 * return the first match or null.
 */
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL.Queries;
using Autodesk.Map.IM.Modules.Survey.API.Exceptions;
using Autodesk.Map.IM.Modules.Survey.API.Properties;
using Autodesk.Map.IM.Modules.Survey.API.Util;
using System;
using System.Collections.Generic;
using System.Data;

namespace Autodesk.Map.IM.Modules.Survey.API.DataLayer
{
    using Exception = System.Exception;
    /// <summary>
    /// One row of the field code setting table, read and written through the column enum below.
    /// </summary>
    public class SurveyFieldCodeSetting : LightDataRowWrapper<SurveyFieldCodeSetting.DataColumnDefinition>
    {
        #region Enums

        /// <summary>
        /// The column definitions.
        /// </summary>
        [DataTable ("TB_SUR_FC_SETTING", true, false)]
        public enum DataColumnDefinition
        {
            /// <summary>
            /// Each member names a database column and pairs it with a converter type; the
            /// properties below pass these members to GetValue and SetValue.
            /// </summary>
            [DataColumn ("FID_PROJECT", typeof (LongSurveyDBConverter))]
            ProjectFid,
            [DataColumn ("FID_FIELD_CODE", typeof (LongSurveyDBConverter))]
            FieldCodeFid,
            [DataColumn ("DOCUMENT_NAME", typeof (StringSurveyDBConverter))]
            DocumentName
        }
        #endregion

        #region Constructor

        public SurveyFieldCodeSetting (TBConnection connection, long fidSetting)
            : base (connection)
        {

            // Fetches the feature with the given FID first, so the wrapper is built over a row
            // that already exists, and therefore as Persistent.
            Feature f = GetFeature (fidSetting);
            CreateStructure (f, State.Persistent);
        }

        /// <summary>
        /// Wraps a feature the caller already holds; LoadList and Create both use this constructor.
        /// </summary>
        public SurveyFieldCodeSetting (TBConnection connection, Feature feature)
            : base (connection)
        {
            CreateStructure (feature, State.Persistent);
        }

        #endregion

        #region Properties

        public long ProjectFid
        {
            // The value is unboxed with a direct cast, so it must come back as a boxed long.
            get { return (long)GetValue (DataColumnDefinition.ProjectFid); }
            set { SetValue (DataColumnDefinition.ProjectFid, value); NotifyAndValidate ("ProjectFid"); }
        }

        public long FieldCodeFid
        {
            get { return (long)GetValue (DataColumnDefinition.FieldCodeFid); }
            set { SetValue (DataColumnDefinition.FieldCodeFid, value); NotifyAndValidate ("FieldCodeFid"); }
        }

        [TableColumnValidationRule (DataColumnDefinition.DocumentName)]
        public string DocumentName
        {
            get { return (string)GetValue (DataColumnDefinition.DocumentName); }
            set
            {
                // The test compares the raw incoming value with the stored one before normalizing
                // it. For example, stored "ABC" and incoming "abc" differ here, so "ABC" is
                // written again and NotifyAndValidate runs.
                if (!string.Equals (value, DocumentName))
                {
                    if (value != null)
                    {
                        // Null is stored as is; any other value is upper-cased with the invariant
                        // culture and then trimmed, so " doc " becomes "DOC".
                        value = value.ToUpperInvariant ().Trim ();
                    }
                    SetValue (DataColumnDefinition.DocumentName, value);
                    NotifyAndValidate ("DocumentName");
                }
            }
        }

        /// <summary>
        /// Exposes the underlying feature's FID from the base wrapper.
        /// </summary>
        public long FID
        {
            get
            {
                return FeatureFID;
            }
        }

        #endregion


        #region Operations
        /// <summary>
        /// Create a new Setting
        /// </summary>
        public static SurveyFieldCodeSetting Create (TBConnection connection)
        {
            Feature f = CreateFeature (connection);
            // The constructor marks the wrapper Persistent, so the New state must be set after it.
            SurveyFieldCodeSetting sc = new SurveyFieldCodeSetting (connection, f);
            sc.SetInitialState (State.New);
            return sc;
        }

        #endregion
    }


    /// <summary>
    /// The Survey field code settings of a project.
    /// </summary>
    public class SurveyFieldCodeSettings : RowWrapperListBase<SurveyFieldCodeSetting, SurveyFieldCodeSetting.DataColumnDefinition>
    {
        /// <summary>
        /// Kept for LoadList and for creating rows in AddNew.
        /// </summary>
        private TBConnection connection;
        /// <summary>
        /// the user project fid
        /// </summary>
        private long _projectFid = -1;

        #region Exceptions
        /// <summary>
        /// field code setting search exception
        /// </summary>
        public class SearchFieldCodeSettingException : SurveyException
        {
            /// <summary>
            /// Wraps the failure under the resource message for search errors and keeps the
            /// original as the inner exception.
            /// </summary>
            public SearchFieldCodeSettingException (Exception innerException)
                : base (Properties.Resources.ErrorSearchingSurveyFieldcodeElement, innerException) { }
        }
        #endregion

        #region Constructor

        /// <summary>
        /// Constructor of the Survey field code settings
        /// </summary>
        /// <param name="connection">the connection to database</param>
        ///
        /// <exception cref="System.ArgumentNullException"> if <paramref name="connection"/> is null 
        /// </exception>
        public SurveyFieldCodeSettings (TBConnection connection, long projectFid)
        {
            this.connection = connection;
            // A connection that is present but not open also raises ArgumentNullException here.
            if (connection == null || connection.State != ConnectionState.Open)
            {
                throw new ArgumentNullException ("connection", Properties.Resources.NullTBSurveyUserForConnecting);
            }
            // Must be set before LoadList, because the query filters on it.
            _projectFid = projectFid;
            LoadList ();
        }
        #endregion

        /// <summary>
        /// Walks the loaded rows in order and returns the first one whose FieldCodeFid matches, or
        /// null.
        /// </summary>
        public SurveyFieldCodeSetting SurveyFieldCodeSettingObject (long fidFieldCode)
        {
            try
            {
                foreach (SurveyFieldCodeSetting s in this)
                {
                    if (s.FieldCodeFid == fidFieldCode)
                        return s;
                }
                return null;
            }
            catch (Exception ex)
            {
                // Only exceptions that SurveyExceptionUtil.IsNoCritical accepts are wrapped; any
                // other exception is rethrown unchanged.
                if (!SurveyExceptionUtil.IsNoCritical (ex)) throw;
                throw new SearchFieldCodeSettingException (ex);
            }
        }

        #region Load

        /// <summary>
        /// Load the field code settings of the project in the connection.
        /// </summary>
        private void LoadList ()
        {
            try
            {
                FeatureClass cc = connection.FeatureClasses["TB_SUR_FC_SETTING"];
                // The filter is built as text; a project FID of 42 gives "fid_project = 42".
                FeatureList ff = cc.GetFeatures ("fid_project = " + _projectFid.ToString ());
                foreach (Feature f in ff)
                {
                    SurveyFieldCodeSetting s = new SurveyFieldCodeSetting (connection, f);
                    this.Add (s);
                }
            }
            catch (Exception ex)
            {
                if (!SurveyExceptionUtil.IsNoCritical (ex)) throw;
                // Non-critical load failures become LoadLayerObjectsException, tagged with the
                // wrapped type's name.
                throw new LoadLayerObjectsException (ex, "SurveyFieldCodeSetting");
            }
        }

        #endregion Load

        #region Collection members

        #region Typed strong Indexer

        /// <summary>
        /// Hides the base indexer so that callers get the typed element by position.
        /// </summary>
        public new SurveyFieldCodeSetting this [int index]
        {
            get
            {
                return base[index];
            }
            set
            {
                base[index] = value;
            }
        }

        /// <summary>
        /// Overload by field code FID. An int argument binds to the positional indexer instead, so
        /// settings[5] is the sixth row while settings[5L] looks up field code FID 5. Unlike
        /// SurveyFieldCodeSettingObject, it wraps no exceptions.
        /// </summary>
        public SurveyFieldCodeSetting this [long fieldCodeFid]
        {
            get
            {
                foreach (SurveyFieldCodeSetting s in List)
                {
                    if (s.FieldCodeFid == fieldCodeFid)
                        return s;
                }
                return null;
            }
        }
        #endregion Strong Indexer.

        /// <summary>
        /// Adds a new field code setting to the project and returns the added element.
        /// </summary>
        protected override SurveyFieldCodeSetting AddNew ()
        {
            // Stamps the project FID before adding, so the new row belongs to this list's project.
            SurveyFieldCodeSetting sc = SurveyFieldCodeSetting.Create (connection);
            sc.ProjectFid = _projectFid;
            Add (sc);
            return sc;
        }
        #endregion
    }
}
