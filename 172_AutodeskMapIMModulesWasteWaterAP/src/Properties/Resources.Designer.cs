namespace Autodesk.Map.IM.Modules.WasteWater.API.Properties {
    using System;

    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class Resources {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Resources() {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Autodesk.Map.IM.Modules.WasteWater.API.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The point does not belong to the waste water topology.
        /// </summary>
        internal static string ExceptionTextArgumentNotNodeFeature {
            get {
                return ResourceManager.GetString("ExceptionTextArgumentNotNodeFeature", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Inspection {0}: inspection group {1} does not have two members.
        /// </summary>
        internal static string LogTextInspectionGroupMemberCountNot2 {
            get {
                return ResourceManager.GetString("LogTextInspectionGroupMemberCountNot2", resourceCulture);
            }
        }
    }
}
