using System;

using System.Security;

namespace Autodesk.Map.IM.ImportExport.Exceptions
{
    /// <summary>
    /// The exception that is thrown if the source and the destination document SRS does not match
    /// </summary>
    [Serializable()]
    public class SrsMismatchException : DocumentSettingException
    {
        /// <summary>
        /// Starts empty and never becomes null.
        /// </summary>
        private string requiredSrsCode = string.Empty;

        /// <summary>
        /// Don't use - call <see cref="SrsMismatchException(string)"/> instead
        /// </summary>
        [Obsolete("Don't use - call SrsMismatchException(string) instead", true)]
        public SrsMismatchException() { }

        /// <summary>
        /// Constructs an instance of <see cref="SrsMismatchException"/>
        /// </summary>
        /// <param name="requiredSrsCode">The SRS code required by the exported / imported XML content</param>
        public SrsMismatchException(string requiredSrsCode)
            :base("The source and the destination document have different coordinate systems assigned.")
        {
            // The message is fixed text. The code is kept only in RequiredSrsCode, and the handler
            // shows its own fixed text without it.
            this.requiredSrsCode = requiredSrsCode ?? string.Empty;
        }

        /// <summary>
        /// Gets the required SRS code as given from the exported / imported XML content
        /// </summary>
        public string RequiredSrsCode
        {
            get
            {
                return requiredSrsCode;
            }
        }
    }
}
