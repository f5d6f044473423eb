using Autodesk.Map.IM.Profile.Properties;

namespace Autodesk.Map.IM.Profile.Exceptions
{
    /// <summary>
    /// Thrown if a stored profile structure could not be found or is invalid.
    /// </summary>
    public class BadDataStructureException : ProfileException
    {
        /// <summary>
        /// Describes which kind of structure is affected.
        /// </summary>
        public enum StructureType
        {
            Definition,
            DefinitionDetail,
            DefinitionSubDetail,
            Axis
        }

        /// <summary>
        /// The message is built from the resource placeholder with the type name, title and
        /// message, in that order.
        /// </summary>
        public BadDataStructureException(StructureType type, string title, string message)
            : base(string.Format(Resources.BadDataStructureExceptionMessagePlaceHolder, type.ToString(), title, message))
        {
        }
    }
}
