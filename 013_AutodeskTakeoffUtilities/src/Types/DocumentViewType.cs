namespace Autodesk.Takeoff.Utilities.Types
{
    /// <summary>
    /// Provides a set of DocumentViewType enumerators.
    /// </summary>
    public enum DocumentViewType
    {
        /// <summary>
        /// Empty DocumentViewType.
        /// </summary>
        Empty = 0,
        
        /// <summary>
        /// Small Thumbnail DocumentViewType.
        /// </summary>
        SmallThumbnail = 1, 
        
        /// <summary>
        /// Large Thumbnail DocumentViewType.
        /// </summary>
        LargeThumbnail = 2, 
        
        /// <summary>
        /// List DocumentViewType.
        /// </summary>
        List = 3,

        /// <summary>
        /// Detail DocumentViewType.
        /// </summary>
        Detail = 4, 
    }
}
