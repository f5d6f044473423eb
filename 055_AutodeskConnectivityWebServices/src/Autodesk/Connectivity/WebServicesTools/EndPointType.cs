namespace Autodesk.Connectivity.WebServicesTools
{
    /// <summary>
    /// Defines the types of URL endpoints
    /// </summary>
    public enum EndPointType
    {
        /// <summary>
        /// Production hosted URL type
        /// </summary>
        Production,

        /// <summary>
        /// Staging hosted URL type
        /// </summary>
        Staging,

        /// <summary>
        /// Development hosted URL type
        /// </summary>
        Development,
    }
}
