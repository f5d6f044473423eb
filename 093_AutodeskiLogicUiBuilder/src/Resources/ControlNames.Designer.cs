namespace Autodesk.iLogic.UiBuilder.Resources {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings.
    /// </summary>
    public class ControlNames {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal ControlNames() {
        }

        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("Autodesk.iLogic.UiBuilder.Resources.ControlNames", typeof(ControlNames).Assembly);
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

        public static string Button {
            get {
                return ResourceManager.GetString("Button", resourceCulture);
            }
        }

        public static string CheckBox {
            get {
                return ResourceManager.GetString("CheckBox", resourceCulture);
            }
        }

        public static string ComboBox {
            get {
                return ResourceManager.GetString("ComboBox", resourceCulture);
            }
        }

        public static string ListBox {
            get {
                return ResourceManager.GetString("ListBox", resourceCulture);
            }
        }

        public static string MultilineTextBox {
            get {
                return ResourceManager.GetString("MultilineTextBox", resourceCulture);
            }
        }

        public static string Picture {
            get {
                return ResourceManager.GetString("Picture", resourceCulture);
            }
        }

        public static string RadioGroup {
            get {
                return ResourceManager.GetString("RadioGroup", resourceCulture);
            }
        }

        public static string TextBox {
            get {
                return ResourceManager.GetString("TextBox", resourceCulture);
            }
        }

        public static string TrackBar {
            get {
                return ResourceManager.GetString("TrackBar", resourceCulture);
            }
        }

        public static string TrueOrFalse {
            get {
                return ResourceManager.GetString("TrueOrFalse", resourceCulture);
            }
        }
    }
}
