using System;

namespace Autodesk.Takeoff.Common.Interfaces
{
    /// <summary>
    /// Runs registered ADR commands by name; the member name is spelled as shown.
    /// </summary>
    public interface ITakeoffCommandsManager
    {
        /// <summary>
        /// Excute Command by ADRCommand Name
        /// </summary>
        void ExcuteCommand(String command, CmdContext context);
    }
}
