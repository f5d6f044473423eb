/*
 * Abstract base that holds a validity flag and error message, which subclasses set through the
 * protected fields, plus a display-error choice fixed at construction; all three are exposed
 * read-only.
 */
using System.Windows;

namespace Autodesk.MisaLor.Studio.UI
{
    public abstract class DataSourceHelper
    {
        protected bool isValid;
        private bool displayError;
        protected string errorMessage;

        public DataSourceHelper(bool displayError)
        {
            this.displayError = displayError;
            // Starts invalid with no message until a subclass checks the data source.
            this.isValid = false;
            this.errorMessage = null;
        }

        public bool IsValid
        {
            get
            {
                return this.isValid;
            }
        }

        public bool DisplayError
        {
            get
            {
                return this.displayError;
            }
        }

        public string ErrorMessage
        {
            get
            {
                return this.errorMessage;
            }
        }

    }
}
