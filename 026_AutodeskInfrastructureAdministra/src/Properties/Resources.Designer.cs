namespace Autodesk.InfrastructureAdministrator.Properties {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Resources() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("Autodesk.InfrastructureAdministrator.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Looks up a localized string: the message shown when the usage metrics could not be updated.
        /// </summary>
        internal static string UpdateMetricsExpMsg {
            get {
                return ResourceManager.GetString("UpdateMetricsExpMsg", resourceCulture);
            }
        }
    }
}
