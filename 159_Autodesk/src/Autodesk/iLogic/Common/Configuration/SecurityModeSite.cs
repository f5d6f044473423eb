using Autodesk.iLogic.Interfaces;

namespace Autodesk.iLogic.Common.Configuration
{
    /// <summary>
    /// The security mode in force: the one a site policy sets, which the user cannot change, else
    /// the user's own choice.
    /// </summary>
    internal static class SecurityModeSite
    {
        /// <summary>
        /// The mode a site policy sets; null when no policy sets one.
        /// </summary>
        internal static iLogicSecurityMode? PolicyMode { get; set; }

        internal static iLogicSecurityMode UserMode { get; set; } = iLogicSecurityMode.Normal;

        internal static iLogicSecurityMode Mode => PolicyMode ?? UserMode;

        internal static bool ControlledByPolicy => PolicyMode.HasValue;
    }

    /// <summary>
    /// The modes SecurityModeSite.Mode resolves to.
    /// </summary>
    internal static class ResolvedSecurityMode
    {
        internal const iLogicSecurityMode Off = iLogicSecurityMode.Off;
        internal const iLogicSecurityMode Normal = iLogicSecurityMode.Normal;
        internal const iLogicSecurityMode HighSecurity = iLogicSecurityMode.HighSecurity;
    }
}
