namespace Autodesk.Takeoff.Common.Interfaces.Projects
{
    /// <summary>
    /// The lifecycle state of a takeoff project.
    /// </summary>
    public enum TakeoffProjectState
    {
        /// <summary>
        /// States run in order from Creating through Closed, each operation having an in-progress
        /// and a finished state; Unknown is the default value 0.
        /// </summary>
        Unknown = 0,
        Creating = 1,
        Created = 2,
        Loading = 3,
        Loaded = 4,
        Saving = 5,
        Saved = 6,
        Closing = 7,
        Closed = 8
    }
}
