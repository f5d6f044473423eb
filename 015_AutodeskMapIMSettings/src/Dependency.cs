/*
 * Lists the authorization levels that settings reads, writes and existence checks take alongside
 * theme and key.
 */
namespace Autodesk.Map.IM.Settings
{
    /// <summary>
    /// Authorization level. 
    /// </summary>
    public enum Dependency
    {
        /// <summary>
        /// Numbering starts at 1, so a zero value matches no named member.
        /// </summary>
        AllUsers=1,
        CurrentUser,
        CurrentMachineUser,
        CurrentMachine,
        VARIABLE
    }
}
