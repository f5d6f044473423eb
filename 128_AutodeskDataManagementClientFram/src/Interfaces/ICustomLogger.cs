namespace Autodesk.DataManagement.Client.Framework.Forms.Interfaces
{
    /// <summary>
    /// Records what the user does, for the application's own usage log.
    /// </summary>
    public interface ICustomLogger
    {
        void RecordCommand(string commandName);

        /// <summary>
        /// Records a waypoint of a workflow with its details (name and value pairs), under the
        /// given name for the details.
        /// </summary>
        void RecordWaypoint(string waypointName, System.Collections.Generic.IDictionary<string, string> details, string detailName);
    }
}
