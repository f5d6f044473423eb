namespace Autodesk.Map.IM.Modules.Gas
{
    /// <summary>
    /// Topics class contains all the possible help system topic Ids.
    /// </summary>
    internal static class Topics
    {
        /// <summary>
        /// Each value is the literal topic id passed to the help system, spaces included, so the
        /// text must match exactly.
        /// </summary>
        public const string ADMINISTRATION = "ADMINISTRATION";
        /// <summary>
        /// This id contains a space, unlike the constant name.
        /// </summary>
        public const string CONTROL_CABLE = "CONTROL CABLE";
        public const string FACILITY = "FACILITY";
        public const string MISCELLANEOUS = "MISCELLANEOUS";
        public const string PIPE = "PIPE";
        public const string POINT = "POINT";
        public const string PROTECTION = "PROTECTION";
        public const string SITE = "SITE";
        public const string UTILITY = "UTILITY";
    }
}
