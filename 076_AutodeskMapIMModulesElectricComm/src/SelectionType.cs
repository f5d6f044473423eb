namespace Autodesk.Map.IM.Modules.Electric.Common
{
    /// <summary>
    /// Kind of element that is selected.
    /// </summary>
    public enum SelectionType
    {
        /// <summary>
        /// An assigned snappoint.
        /// </summary>
        AssignedSnappoint = 0,

        /// <summary>
        /// An unassigned snappoint.
        /// </summary>
        UnassignedSnappoint = 1,

        /// <summary>
        /// A duct.
        /// </summary>
        Duct = 2,

        /// <summary>
        /// A feeder.
        /// </summary>
        Feeder = 3,
    }
}
