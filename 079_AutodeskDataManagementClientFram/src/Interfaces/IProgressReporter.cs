using System.Collections.Generic;
using Autodesk.DataManagement.Client.Framework.Currency;

namespace Autodesk.DataManagement.Client.Framework.Interfaces
{
    /// <summary>
    /// Classes that implement this interface must know how to 
    /// display the results of a progress event.
    /// </summary>
    public interface IProgressReporter
    {
        /// <summary>
        /// Reports the progress.
        /// </summary>
        /// <param name="caption">Text appearing in the Title bar. 
        /// Can be <c>null</c> or <c>empty</c>.</param>
        /// <param name="header">The header to display.</param>
        /// <param name="progressValues">The list of scalar values to display.
        /// Each value is a name/value pair.</param>
        /// <param name="percComplete">The percent complete.</param>
        void ReportProgress(
            string caption, 
            string header, 
            IEnumerable<ProgressValue> progressValues, 
            int percComplete = -1);

        /// <summary>
        /// Reports the progress.
        /// </summary>
        /// <param name="header">The header.</param>
        /// <param name="progressValues">The progress values.</param>
        /// <param name="percComplete">The percent complete.</param>
        void ReportProgress(
            string header,
            IEnumerable<ProgressValue> progressValues = null,
            int percComplete = -1);
    }
}
