using System;

namespace Autodesk.Map.IM.Forms.UserControls.MenuAttributes
{
    /// <summary>
    /// Base exception for menu item attributes
    /// </summary>
    [Serializable]
    public abstract class MenuItemAttributeException : Autodesk.Map.IM.Exception.IndustryModelException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MenuItemAttributeException"/> class.
        /// </summary>
        public MenuItemAttributeException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MenuItemAttributeException"/> class with the specified message.
        /// </summary>
        /// <param name="message">The text of the exception message.</param>
        public MenuItemAttributeException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MenuItemAttributeException"/> class with a specified exception
        /// message and a reference to the inner exception that caused this exception.
        /// </summary>
        /// <param name="message">The text of the exception message.</param>
        /// <param name="innerException">The exception that is the cause of the current exception.
        /// If innerException is not a null reference, the current exception is raised in a catch block that
        /// handles the inner exception.
        /// </param>
        public MenuItemAttributeException(string message, System.Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MenuItemAttributeException"/>
        /// class with serialized data.
        /// </summary>
        /// <param name="info">The <see cref="System.Runtime.Serialization.SerializationInfo">
        /// SerializationInfo</see> that holds the serialized object data about the exception
        /// being thrown.
        /// </param>
        /// <param name="context">The
        /// <see cref="System.Runtime.Serialization.StreamingContext">StreamingContext</see>
        /// that contains contextual information about the source or destination.
        /// </param>
        public MenuItemAttributeException(
                System.Runtime.Serialization.SerializationInfo info,
                System.Runtime.Serialization.StreamingContext context)
                : base(info, context)
        {
        }
    }
}
