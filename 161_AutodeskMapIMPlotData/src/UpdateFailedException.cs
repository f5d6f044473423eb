using System;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Plot.Data
{
    /// <summary>
    /// Indicates an unspecified update attempt failure.<br />
    /// This exception is intended to be almost the most common inheritated plot related exception to provide a common parent/type for client code handling other type of
    /// (update) exceptions that has strong semantical constrains to other update related exceptions.
    /// </summary>
    /// <remarks>
    /// Do not expect that this exception is ever thrown directly (most likely never).
    /// </remarks>
    /// <since>DevKit 13.6</since>
    [Serializable]
    public class UpdateFailedException : PlotDataException
    {
        /// <since>DevKit 13.6</since>
        public UpdateFailedException()
            : base()
        {
        }

        /// <since>DevKit 13.6</since>
        public UpdateFailedException(string message)
            : base(message)
        {
        }
    }
}
