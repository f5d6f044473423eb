using Autodesk.Map.IM.CIP.API;
using System;
using System.Runtime.Serialization;

namespace Autodesk.Map.IM.CIP.Waypoints
{
    /// <summary>
    ///   <seealso cref="System.Exception"/> that is thrown when a method called is invalid for the product type.
    /// </summary>
    [Serializable]
    public class InvalidProductToSetWPException : WaypointException
    {
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidProductToSetWPException"/> class.
        /// </summary>
        public InvalidProductToSetWPException() :
          base(Properties.Resources.Exeption_InvalidProductToSetWP)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidProductToSetWPException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        public InvalidProductToSetWPException(string message) :
          base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidProductToSetWPException"/> class.
        /// </summary>
        /// <param name="message">The base message.</param>
        /// <param name="parameters">The parameters for the message.</param>
        public InvalidProductToSetWPException(string message, params string[] parameters) :
          base(message, parameters)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidProductToSetWPException"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="innerException">The inner exception.</param>
        public InvalidProductToSetWPException(string message, System.Exception innerException) :
          base(message, innerException)
        {
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidProductToSetWPException"/> class.
        /// </summary>
        /// <param name="message">The base message.</param>
        /// <param name="innerException">The inner exception.</param>
        /// <param name="parameters">The parameters for the message.</param>
        public InvalidProductToSetWPException(string message, System.Exception innerException, params string[] parameters) :
          base(message, innerException, parameters)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidProductToSetWPException"/> class.
        /// </summary>
        /// <param name="info">The <see cref="SerializationInfo"/> that holds the serialized object data about the exception being thrown.</param>
        /// <param name="context">The <see cref="StreamingContext"/> that contains contextual information about the source or destination.</param>
        protected InvalidProductToSetWPException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        #endregion
    }
}
