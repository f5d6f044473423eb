using System;
using Autodesk.Map.IM.Forms.UserControls.Properties;

namespace Autodesk.Map.IM.Forms.UserControls.MenuAttributes
{
    /// <summary>
    /// Exception that is thrown when the application trys to find the IndustryModelDesktopApplication instance, 
    /// but the IconNames instance for the IndustryModel application is null, and we try to access the IconNames instance from
    /// within the menu item attribute
    /// </summary>
    [Serializable]
    public sealed class MenuItemAttributeIconNamesNotDefinedException : MenuItemAttributeIconException
    {
        #region Contruction/Initialization

        /// <summary>
        /// Initializes a new instance of the <see cref="MenuItemAttributeIconNamesNotDefinedException"/> class.
        /// </summary>
        public MenuItemAttributeIconNamesNotDefinedException()
            : base(Resources.ExceptionText_IconNameIsNotDefinedInIconNames)
        {
        }

        /// <summary>
        /// Initializes a new instance of the  <see cref="MenuItemAttributeIconNamesNotDefinedException"/>
        /// class with a specified exception message and a reference to the inner exception that
        /// caused this exception.
        /// </summary>
        /// <param name="innerException">The exception that is the cause of the current exception.
        /// If innerException is not a null reference, the current exception is raised in a catch block that
        /// handles the inner exception.
        /// </param>
        public MenuItemAttributeIconNamesNotDefinedException(System.Exception innerException)
            : base(Resources.ExceptionText_IconNameIsNotDefinedInIconNames, innerException)
        {
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="MenuItemAttributeIconNamesNotDefinedException"/>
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
        public MenuItemAttributeIconNamesNotDefinedException(
                System.Runtime.Serialization.SerializationInfo info,
                System.Runtime.Serialization.StreamingContext context)
                : base(info, context)
        {
        }
        #endregion
    }
}
