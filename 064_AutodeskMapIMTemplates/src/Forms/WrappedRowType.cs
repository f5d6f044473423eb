using Autodesk.Map.IM.Data.Doc.Templates;
using Autodesk.Map.IM.Exception;

namespace Autodesk.Map.IM.Templates.Forms
{
    /// <summary>
    /// Represents the different types of a <see cref="GridRow"/> wrapping a <see cref="Template"/> or a <see cref="Folder"/>. 
    /// </summary>
    public enum WrappedRowType
    {
        /// <summary>
        /// indicates a regular element having ID
        /// </summary>
        Regular,

        /// <summary>
        /// indicates a temporary element not having ID
        /// </summary>
        Temporary,
        
        /// <summary>
        /// indicates an unknown element 
        /// </summary>
        Unknown,

        /// <summary>
        /// type not set yet
        /// </summary>
        Undefined
    }
}
