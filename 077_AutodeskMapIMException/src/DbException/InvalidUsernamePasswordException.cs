using JetBrains.Annotations;
using System;
using System.Runtime.Serialization;
using Autodesk.Map.IM.Exception.Properties;

namespace Autodesk.Map.IM.Exception.DbException
{
    /// <summary>
    /// Defines the error that the username and password combination used to connect to the database is not valid. 
    /// </summary>
    [Serializable]
    public sealed class InvalidUsernamePasswordException : DatabaseException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidUsernamePasswordException"/> class with a specified error message and inner exception.
        /// </summary>
        /// <param name="innerException">The exception that is the cause of the current exception. If the <i>innerException</i> parameter is not <see langword="null"/>, the current exception is raised in a catch block that handles the inner exception.</param>
        public InvalidUsernamePasswordException([CanBeNull] System.Exception innerException) : base(Resources.InvalidUsernamePassword, innerException, string.Empty) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="InvalidUsernamePasswordException"/> class with serialized data.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        private InvalidUsernamePasswordException([NotNull] SerializationInfo info, StreamingContext context) : base(info, context) { }

        /// <summary>
        /// A wrong username or password always aborts the action. There is no fallback to the base
        /// response or to ResponseFlags, so callers cannot override it.
        /// </summary>
        protected internal override Response? FixedResponse => Response.AbortAction;
    }
}
