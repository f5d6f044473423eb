namespace Autodesk.Map.IM.Display.Settings.Properties {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings: the warnings that
    ///   Settings logs when it falls back to the default display model repository.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Resources() {
        }
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Autodesk.Map.IM.Display.Settings.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string WarningFailedToGetRoamableRootFolder {
            get {
                return ResourceManager.GetString("WarningFailedToGetRoamableRootFolder", resourceCulture);
            }
        }
        
        internal static string WarningRepositoryPathContainsIllegalCharacters {
            get {
                return ResourceManager.GetString("WarningRepositoryPathContainsIllegalCharacters", resourceCulture);
            }
        }
        
        internal static string WarningRepositoryPathIOException {
            get {
                return ResourceManager.GetString("WarningRepositoryPathIOException", resourceCulture);
            }
        }
        
        internal static string WarningRepositoryPathIsNotWritable {
            get {
                return ResourceManager.GetString("WarningRepositoryPathIsNotWritable", resourceCulture);
            }
        }
        
        internal static string WarningRepositoryPathUnauthorizedAccessException {
            get {
                return ResourceManager.GetString("WarningRepositoryPathUnauthorizedAccessException", resourceCulture);
            }
        }
    }
}
