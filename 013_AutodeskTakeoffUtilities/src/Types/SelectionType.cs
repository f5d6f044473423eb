namespace Autodesk.Takeoff.Utilities.Types
{
    /// <summary>
    /// Provides a set of SelectionType enumerators.
    /// </summary>
    public enum SelectionType
    {
        /// <summary>
        /// Type_None SelectionType.
        /// </summary>
        Type_None = 0, 
        
        /// <summary>
        /// Type_NativeObject SelectionType.
        /// </summary>
        Type_NativeObject = 1, 
        
        /// <summary>
        /// Type_ADRmarkup SelectionType.
        /// </summary>
        Type_ADRmarkup = 2,

        /// <summary>
        /// Type_Legend SelectionType.
        /// </summary>
        Type_Legend = 3, 
        
        /// <summary>
        /// Type_Takeoff SelectionType.
        /// </summary>
        Type_Takeoff = 4, 
        
        /// <summary>
        /// Type_Mixed SelectionType.
        /// </summary>
        Type_Mixed = 5,

        /// <summary>
        /// Type_Zone SelectionType
        /// </summary>
        Type_Zone = 6,
    }
}
