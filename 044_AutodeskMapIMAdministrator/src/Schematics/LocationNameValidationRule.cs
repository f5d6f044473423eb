using System.Globalization;
using System.Windows.Controls;

using Autodesk.Map.IM.Data.Doc;

namespace Autodesk.Map.IM.Administrator.Schematics
{
    /// <summary>
    /// Validation for unique LocationDef Name
    /// </summary>
    public class LocationNameValidationRule : ValidationRule
    {
        #region members
        private LocationDefList locationDefList;
        private string currentLocationName;
        private string errorMessage;
        #endregion 

        #region properties
        /// <summary>
        /// Gets or sets the current Location Name
        /// </summary>
        public string CurrentLocationName
        {
            get { return currentLocationName; }
            set { currentLocationName = value; }
        }

        /// <summary>
        /// Gets or sets the LocationDefList
        /// </summary>
        public LocationDefList LocationDefList
        {
            get { return locationDefList; }
            set { locationDefList = value; }
        }
        /// <summary>
        /// Gets or sets the text to display if the validation fails
        /// </summary>
        public string ErrorMessage
        {
            get { return errorMessage; }
            set { errorMessage = value; }
        }
        #endregion

        #region methods
        /// <summary>
        /// Validate the value
        /// </summary>
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            // Valid unless a duplicate is found, and also valid when the list is null or empty.
            ValidationResult result = new ValidationResult(true, null);
            // A null value becomes an empty string, and an empty name always passes here. Only
            // duplicates are checked.
            string name = (value ?? string.Empty).ToString();

            // validate the value against all existing names
            if ((!string.IsNullOrEmpty(name)) &&
                (LocationDefList != null) && (LocationDefList.Count > 0))
            {
                // Renaming a definition to its own current name, in any casing, passes before the
                // list is searched, so the definition being edited does not collide with itself.
                // ToUpper uses the current culture, so case matching can differ between cultures.
                if (CurrentLocationName != null && CurrentLocationName.ToUpper().Equals(name.ToUpper()))
                {
                    return result;
                }

                // validate the value
                foreach (LocationDef ld in LocationDefList)
                {
                    if (ld.Name.ToUpper().Equals(name.ToUpper()))
                    {
                        // The first case-insensitive match fails with ErrorMessage, which may be
                        // null. A null ld.Name would throw here.
                        result = new ValidationResult(false, ErrorMessage);
                        break;
                    }
                }
            }

            return result;
        }
        #endregion 
    }
}
