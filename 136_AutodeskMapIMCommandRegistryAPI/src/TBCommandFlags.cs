using System;

namespace Autodesk.Map.IM.CommandRegistry.API
{
    /// <summary>
    /// Flags used for the command registrationcontext value..
    /// </summary>
    [Flags]
    public enum TBCommandFlags
    {
        /// <summary>
        /// Application wide map command
        /// </summary>
        CMD_APPLEVEL = 0,
        /// <summary>
        /// Document wide map command
        /// </summary>
        CMD_DOCLEVEL = 1
    };
}
