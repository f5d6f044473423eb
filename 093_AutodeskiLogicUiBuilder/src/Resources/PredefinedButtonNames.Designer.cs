namespace Autodesk.iLogic.UiBuilder.Resources {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings.
    /// </summary>
    public class PredefinedButtonNames {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal PredefinedButtonNames() {
        }

        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("Autodesk.iLogic.UiBuilder.Resources.PredefinedButtonNames", typeof(PredefinedButtonNames).Assembly);
                }
                return resourceMan;
            }
        }

        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        public static string Apply {
            get {
                return ResourceManager.GetString("Apply", resourceCulture);
            }
        }

        public static string ApplyValuesAndRunRule {
            get {
                return ResourceManager.GetString("ApplyValuesAndRunRule", resourceCulture);
            }
        }

        public static string ApplyValuesCloseAndRunRule {
            get {
                return ResourceManager.GetString("ApplyValuesCloseAndRunRule", resourceCulture);
            }
        }

        public static string Cancel {
            get {
                return ResourceManager.GetString("Cancel", resourceCulture);
            }
        }

        public static string Close {
            get {
                return ResourceManager.GetString("Close", resourceCulture);
            }
        }

        public static string CloseAndRunRule {
            get {
                return ResourceManager.GetString("CloseAndRunRule", resourceCulture);
            }
        }

        public static string Done {
            get {
                return ResourceManager.GetString("Done", resourceCulture);
            }
        }

        public static string None {
            get {
                return ResourceManager.GetString("None", resourceCulture);
            }
        }

        public static string Ok {
            get {
                return ResourceManager.GetString("Ok", resourceCulture);
            }
        }

        public static string OkCancel {
            get {
                return ResourceManager.GetString("OkCancel", resourceCulture);
            }
        }

        public static string OkCancelApply {
            get {
                return ResourceManager.GetString("OkCancelApply", resourceCulture);
            }
        }

        public static string RunRule {
            get {
                return ResourceManager.GetString("RunRule", resourceCulture);
            }
        }
    }
}
