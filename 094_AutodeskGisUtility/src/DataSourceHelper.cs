namespace Autodesk.Gis.Utility
{
    /// <summary>
    /// Base abstract class to help with data source related operations.
    /// </summary>
    public abstract class DataSourceHelper
    {
        /// <summary>
        /// Stays false until a derived class sets it after its own check.
        /// </summary>
        protected bool isValid;

        private readonly bool displayError;
        /// <summary>
        /// Null until a derived class records a failure.
        /// </summary>
        protected string errorMessage;

        /// <summary>
        /// Sets the current object to determine
        /// whether or not to display an error
        /// if the validation fails.
        /// </summary>
        public DataSourceHelper(bool displayError)
        {
            // Fixed here and only readable afterwards through DisplayError.
            this.displayError = displayError;
            isValid = false;
            errorMessage = null;
        }

        public bool IsValid
        {
            get { return isValid; }
        }

        public bool DisplayError
        {
            get { return displayError; }
        }

        public string ErrorMessage
        {
            get { return errorMessage; }
        }
    }
}
