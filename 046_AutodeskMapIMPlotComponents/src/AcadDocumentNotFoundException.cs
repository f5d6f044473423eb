namespace Autodesk.Map.IM.Plot.Components
{
    using System;

    /// <summary>
    /// The exception class that is thrown when a ACAD document cannot be found for plotting.
    /// </summary>
    [Serializable]
    public class AcadDocumentNotFoundException : PlotComponentException
    {
        /// <summary>
        /// Parameterless constructor leaves the message to the base exception, so callers can throw
        /// it without context text.
        /// </summary>
        public AcadDocumentNotFoundException()
        {
        }

        public AcadDocumentNotFoundException(string message)
            : base(message)
        {
        }
    }
}
