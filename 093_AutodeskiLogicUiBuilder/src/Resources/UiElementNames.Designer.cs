namespace Autodesk.iLogic.UiBuilder.Resources {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings.
    /// </summary>
    public class UiElementNames {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal UiElementNames() {
        }

        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("Autodesk.iLogic.UiBuilder.Resources.UiElementNames", typeof(UiElementNames).Assembly);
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

        public static string Column {
            get {
                return ResourceManager.GetString("Column", resourceCulture);
            }
        }

        public static string EmptySpace {
            get {
                return ResourceManager.GetString("EmptySpace", resourceCulture);
            }
        }

        public static string ExternalRule {
            get {
                return ResourceManager.GetString("ExternalRule", resourceCulture);
            }
        }

        public static string Form {
            get {
                return ResourceManager.GetString("Form", resourceCulture);
            }
        }

        public static string Group {
            get {
                return ResourceManager.GetString("Group", resourceCulture);
            }
        }

        public static string Label {
            get {
                return ResourceManager.GetString("Label", resourceCulture);
            }
        }

        public static string Parameter {
            get {
                return ResourceManager.GetString("Parameter", resourceCulture);
            }
        }

        public static string Picture {
            get {
                return ResourceManager.GetString("Picture", resourceCulture);
            }
        }

        public static string PictureFolder {
            get {
                return ResourceManager.GetString("PictureFolder", resourceCulture);
            }
        }

        public static string PictureSource {
            get {
                return ResourceManager.GetString("PictureSource", resourceCulture);
            }
        }

        public static string Row {
            get {
                return ResourceManager.GetString("Row", resourceCulture);
            }
        }

        public static string Rule {
            get {
                return ResourceManager.GetString("Rule", resourceCulture);
            }
        }

        public static string Splitter {
            get {
                return ResourceManager.GetString("Splitter", resourceCulture);
            }
        }

        public static string TabGroup {
            get {
                return ResourceManager.GetString("TabGroup", resourceCulture);
            }
        }

        public static string UiLauncher {
            get {
                return ResourceManager.GetString("UiLauncher", resourceCulture);
            }
        }

        public static string iProperty {
            get {
                return ResourceManager.GetString("iProperty", resourceCulture);
            }
        }
    }
}
