namespace Autodesk.Map.IM.FeatureRules.Properties {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Resources() {
        }

        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    resourceMan = new global::System.Resources.ResourceManager("Autodesk.Map.IM.FeatureRules.Properties.Resources", typeof(Resources).Assembly);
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

        internal static string ClassAssembly {
            get {
                return ResourceManager.GetString("ClassAssembly", resourceCulture);
            }
        }

        internal static string InvalidFeatureRuleDef {
            get {
                return ResourceManager.GetString("InvalidFeatureRuleDef", resourceCulture);
            }
        }

        internal static string FeatureRuleNotLoaded {
            get {
                return ResourceManager.GetString("FeatureRuleNotLoaded", resourceCulture);
            }
        }

        internal static string BadDefinitionColInDelete {
            get {
                return ResourceManager.GetString("BadDefinitionColInDelete", resourceCulture);
            }
        }

        internal static string BadDefinitionColInAfterTrigger {
            get {
                return ResourceManager.GetString("BadDefinitionColInAfterTrigger", resourceCulture);
            }
        }

        internal static string FeatureRuleAccessingBadColumn {
            get {
                return ResourceManager.GetString("FeatureRuleAccessingBadColumn", resourceCulture);
            }
        }
    }
}
