using System;
using Autodesk.Map.IM.Forms.UserControls.Properties;

namespace Autodesk.Map.IM.Forms.UserControls.MenuAttributes
{
    /// <summary>
    /// Exception type that is thrown when trying to add a icon/toolstrip image to a menu item and
    /// the icon for the icon name we tried to use doesn't have an icon defined in the IconCollections dictionary
    /// </summary>
    [Serializable]
    public sealed class MenuItemAttributeIconNotDefinedException : MenuItemAttributeIconException
    {
        #region Construction/Initialization

        /// <summary>
        /// Initializes a new instance of the <see cref="MenuItemAttributeIconNotDefinedException"/> class.
        /// </summary>
        public MenuItemAttributeIconNotDefinedException()
            : base(Resources.ExceptionText_IconNamesIsNull)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MenuItemAttributeIconNotDefinedException"/>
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
        public MenuItemAttributeIconNotDefinedException(
                System.Runtime.Serialization.SerializationInfo info,
                System.Runtime.Serialization.StreamingContext context)
                : base(info, context)
        {
        }

        #endregion
    }
}
