using JetBrains.Annotations;

namespace Autodesk.Map.IM.DataModel
{
    /// <summary>
    /// Specifies the Status of a collection of information.
    /// </summary>
    public enum InformationStatus
    {
        /// <summary>
        /// Indicates that everything was ok.
        /// </summary>
        Ok,

        /// <summary>
        /// Indicates that some or all information could not be retrieved.
        /// Further information may be found in the collection.
        /// </summary>
        Error,

        /// <summary>
        /// Indicates that the information was retrieved, but needs the user's attention.
        /// </summary>
        Attention
    }
}
