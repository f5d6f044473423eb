using System;

namespace Autodesk.Map.IM.Schematics.Core.WorkflowSteps.Layouting
{
    /// <summary>
    /// Exception class which derives from the SchematicsException
    /// class. Use this to propagate any Schematics Invalid Geometry Exception.
    /// </summary>
    public sealed class SchematicsInvalidGeometryException : SchematicsException
    {
        #region Constructors

        /// <summary>
        /// Default constructor
        /// </summary>
        public SchematicsInvalidGeometryException()
        {
        }

        /// <summary>
        /// Creates the exception with a message that describes the invalid geometry.
        /// </summary>
        public SchematicsInvalidGeometryException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Creates the exception with a message and keeps the underlying error as the inner
        /// exception.
        /// </summary>
        public SchematicsInvalidGeometryException(string message, System.Exception innerException)
            : base(message, innerException)
        {
        }
        #endregion
    }
}
