namespace Autodesk.Connectivity.WebServices
{
    using System;
    /// <summary>
    /// Represents client exceptions that may occur when calling the services.
    /// </summary>
    public class VaultServiceException : Exception
    {
        /// <summary>
        /// Creates an instance of the service exception.
        /// </summary>
        internal VaultServiceException()
        {
        }

        /// <summary>
        /// Creates an instance of the service exception.
        /// </summary>
        internal VaultServiceException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// All constructors are internal, so code outside this assembly can catch this type but
        /// cannot create it directly.
        /// </summary>
        internal VaultServiceException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
