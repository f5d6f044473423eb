/*
 * Gives the schematics an exception type of their own, built on IndustryModelException, whose
 * constructors hand message and cause to the base.
 */
using System;
using Autodesk.Map.IM.Exception;

namespace Autodesk.Map.IM.Schematics.Core
{
    /// <summary>
    /// The base of the exceptions the schematics raise.
    /// </summary>
    [Serializable]
    public class SchematicsException : IndustryModelException
    {
        public SchematicsException()
        {
        }

        public SchematicsException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Keeps the exception that caused this one as its inner exception.
        /// </summary>
        public SchematicsException(string message, System.Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
