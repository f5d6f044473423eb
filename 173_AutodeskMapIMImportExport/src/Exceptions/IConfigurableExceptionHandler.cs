using System.Collections.Generic;

namespace Autodesk.Map.IM.ImportExport.Exceptions
{
    /// <summary>
    /// An exception handler whose output can be configured
    /// </summary>
    public interface IConfigurableExceptionHandler : IExceptionHandler
    {
        /// <summary>
        /// Gets or sets whether errors are shown directly
        /// </summary>
        bool DirectOutput { get; set; }

        /// <summary>
        /// Gets the collected errors
        /// </summary>
        ICollection<string> Errors { get; }
    }
}
