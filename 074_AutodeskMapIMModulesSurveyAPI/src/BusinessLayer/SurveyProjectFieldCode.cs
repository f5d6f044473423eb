using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Modules.Survey.API.Properties;

namespace Autodesk.Map.IM.Modules.Survey.API.BusinessLayer
{
	/// <summary>
	/// A combined object for a fieldcode that is contained in a survey project.
	/// </summary>
	public class SurveyProjectFieldCode
	{
        /// <summary>
        /// A connected survey fieldcodelist that is loaded and opened for editing.
        /// </summary>
        /// <param name="connection"> The communication with the database.</param>
        /// <param name="fieldCode"> Parameters of the fieldcode object.</param>
		/// <param name="fieldCodeSetting"> Parameters of the view of the document of the fieldcode.</param>
        internal SurveyProjectFieldCode(TBConnection connection, DataLayer.SurveyFieldCode fieldCode, DataLayer.SurveyFieldCodeSetting fieldCodeSetting)
        {
            // The field code is required; the setting may be null when the project has none for
            // this code.
            if (fieldCode == null)
            {
                throw new System.ArgumentNullException("fieldCode", Resources.NullSurveyFieldCode);
            }
            // A given setting must belong to the same field code.
            if ((fieldCodeSetting != null) && (fieldCode.FID != fieldCodeSetting.FieldCodeFid))
            {
                throw new System.ArgumentException("fieldCode.FID and fieldCodeSetting.FieldCodeFid must match.");
            }

            // Assigned before the check, but the constructor throws if the connection is null or
            // not open.
            this.connection = connection;
            if (connection == null || connection.State != System.Data.ConnectionState.Open)
            {
                throw new System.ArgumentNullException("connection", Resources.NullTBSurveyUserForConnecting);
            }
            _fieldCode = fieldCode;
            _fieldCodeSetting = fieldCodeSetting;
        }

        private TBConnection connection;
        private Autodesk.Map.IM.Modules.Survey.API.DataLayer.SurveyFieldCode _fieldCode;
        private Autodesk.Map.IM.Modules.Survey.API.DataLayer.SurveyFieldCodeSetting _fieldCodeSetting;

        /// <summary>
        /// The user defined FieldCode.
        /// </summary>
        public string FieldCode
        {
            // All search settings below are read through from the field code on each access;
            // nothing is cached here.
            get
            {
                return this._fieldCode.FieldCode;
            }
        }

        /// <summary>
        /// The name of the FeatureClass.
        /// </summary>
        public string FeatureClassName
        {
            get
            {
                return this._fieldCode.FeatureClassName;
            }
        }

        /// <summary>
        /// Checks whether points with this point code are to be searched for identical points during import.
        /// </summary>
        public bool IdenticalPointSearch
        {
            get
            {
                return this._fieldCode.IdenticalPointSearch;
            }
        }

        /// <summary>
        /// Checks weather points with this point code are to be searched for identical points with the same point number (only during the fieldbook import).
        /// </summary>
        public bool IdenticalPointSearchIdentifier
        {
            get
            {
                return this._fieldCode.IdenticalPointSearchIdentifier;
            }
        }

        /// <summary>
        /// Checks weather points with this point code are to be searched for identical points with the same coordinates (only during the fieldbook import).
        /// </summary>
        public bool IdenticalPointSearchPosition
        {
            get
            {
                return this._fieldCode.IdenticalPointSearchPosition;
            }
        }

        /// <summary>
        /// Gets the tolerance used for the search with coordinates.
        /// </summary>
        public double IdenticalPointSearchTolerance
        {
            get
            {
                return this._fieldCode.IdenticalPointSearchTolerance;
            }
        }

        /// <summary>
        /// Checks weather coordinates of existing points with this point code are used for the fieldbook import.
        /// </summary>
        public bool ExistingPointSearch
        {
            get
            {
                return this._fieldCode.ExistingPointSearch;
            }
        }

        /// <summary>
        /// Checks weather the search with point numbers is performed during the fieldbook import.
        /// </summary>
        public bool ExistingPointSearchIdentifier
        {
            get
            {
                return this._fieldCode.ExistingPointSearchIdentifier;
            }
        }

        /// <summary>
        /// Checks weather the search with coordinates is performed during the fieldbook import.
        /// </summary>
        public bool ExistingPointSearchPosition
        {
            get
            {
                return this._fieldCode.ExistingPointSearchPosition;
            }
        }

        /// <summary>
        /// Gets the tolerance for the search with coordinates.
        /// </summary>
        public double ExistingPointSearchTolerance
        {
            get
            {
                return this._fieldCode.ExistingPointSearchTolerance;
            }
        }

        /// <summary>
        /// Gets the name of the document that is saved.
        /// </summary>
        public string DocumentName
        {
            get
            {
                // Without a setting there is no document, so null is returned.
                if (this._fieldCodeSetting != null)
                {
                    return this._fieldCodeSetting.DocumentName;
                } 
                return null;
            }
        }
    }
}
