namespace Autodesk.Pelvotor.Api.Controls
{
    /// <summary>
    /// Runtime product names in text form.
    /// </summary>
    public sealed class RuntimeNames
    {
        /// <summary>
        /// The private constructor stops instances being created, so the names are reached only
        /// through the static properties.
        /// </summary>
        private RuntimeNames()
        {
        }
        /// <summary>
        /// The runtime name of Navisworks Manage
        /// </summary>
        public static string NavisworksManage { get { return "Navisworks Manage"; } }
        /// <summary>
        /// The runtime name of Navisworks Simulate
        /// </summary>
        public static string NavisworksSimulate { get { return "Navisworks Simulate"; } }
    }
}
