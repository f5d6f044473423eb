namespace Autodesk.Takeoff.Common.Properties {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Autodesk.Takeoff.Common.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        public static string STR_DIALOGTITLE {
            get {
                return ResourceManager.GetString("STR_DIALOGTITLE", resourceCulture);
            }
        }
        
        public static string STR_EXCEPTION_NOT_MARKUP {
            get {
                return ResourceManager.GetString("STR_EXCEPTION_NOT_MARKUP", resourceCulture);
            }
        }
        
        public static string STR_FILEUPGRADEPROGRESSBARTITLE {
            get {
                return ResourceManager.GetString("STR_FILEUPGRADEPROGRESSBARTITLE", resourceCulture);
            }
        }
        
        public static string STR_LABEL_STYLE_NONE {
            get {
                return ResourceManager.GetString("STR_LABEL_STYLE_NONE", resourceCulture);
            }
        }
        
        public static string STR_LABEL_STYLE_QUANTITY1 {
            get {
                return ResourceManager.GetString("STR_LABEL_STYLE_QUANTITY1", resourceCulture);
            }
        }
        
        public static string STR_LABEL_STYLE_QUANTITY2 {
            get {
                return ResourceManager.GetString("STR_LABEL_STYLE_QUANTITY2", resourceCulture);
            }
        }
        
        public static string STR_LABEL_STYLE_WBS_ONLY {
            get {
                return ResourceManager.GetString("STR_LABEL_STYLE_WBS_ONLY", resourceCulture);
            }
        }
        
        public static string STR_LABEL_STYLE_WBS_QUANTITY1 {
            get {
                return ResourceManager.GetString("STR_LABEL_STYLE_WBS_QUANTITY1", resourceCulture);
            }
        }
        
        public static string STR_LABEL_STYLE_WBS_QUANTITY2 {
            get {
                return ResourceManager.GetString("STR_LABEL_STYLE_WBS_QUANTITY2", resourceCulture);
            }
        }
        
        public static string STR_NEWGROUP {
            get {
                return ResourceManager.GetString("STR_NEWGROUP", resourceCulture);
            }
        }
        
        public static string STR_NEWITEM {
            get {
                return ResourceManager.GetString("STR_NEWITEM", resourceCulture);
            }
        }
        
        public static string STR_UNCATEGORIZEDAREAITEMNAME {
            get {
                return ResourceManager.GetString("STR_UNCATEGORIZEDAREAITEMNAME", resourceCulture);
            }
        }
        
        public static string STR_UNCATEGORIZEDCOUNTITEMNAME {
            get {
                return ResourceManager.GetString("STR_UNCATEGORIZEDCOUNTITEMNAME", resourceCulture);
            }
        }
        
        public static string STR_UNCATEGORIZEDGROUPNAME {
            get {
                return ResourceManager.GetString("STR_UNCATEGORIZEDGROUPNAME", resourceCulture);
            }
        }
        
        public static string STR_UNCATEGORIZEDLINEARITEMNAME {
            get {
                return ResourceManager.GetString("STR_UNCATEGORIZEDLINEARITEMNAME", resourceCulture);
            }
        }
        
        public static string STR_UNDEFINEDMAPPINGDISPLAYTEXT {
            get {
                return ResourceManager.GetString("STR_UNDEFINEDMAPPINGDISPLAYTEXT", resourceCulture);
            }
        }
    }
}
