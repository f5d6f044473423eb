namespace Autodesk.Map.Catalog.Resource {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class ResourceRes {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal ResourceRes() {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Autodesk.Map.Catalog.Resource.ResourceRes", typeof(ResourceRes).Assembly);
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

        internal static string FEATURERESOURCES {
            get {
                return ResourceManager.GetString("FEATURERESOURCES", resourceCulture);
            }
        }
        
        internal static string FileAlreadyExistException {
            get {
                return ResourceManager.GetString("FileAlreadyExistException", resourceCulture);
            }
        }
        
        internal static string FileNotFoundException_ResourceStorageConfigurationNotFound {
            get {
                return ResourceManager.GetString("FileNotFoundException_ResourceStorageConfigurationNotFound", resourceCulture);
            }
        }
        
        internal static string MAPSRESOURCES {
            get {
                return ResourceManager.GetString("MAPSRESOURCES", resourceCulture);
            }
        }
        
        internal static string OBJECTCLASSES {
            get {
                return ResourceManager.GetString("OBJECTCLASSES", resourceCulture);
            }
        }
        
        internal static string SourcePathNotExistException {
            get {
                return ResourceManager.GetString("SourcePathNotExistException", resourceCulture);
            }
        }
        
        internal static string SourceResourceDoesNotExist {
            get {
                return ResourceManager.GetString("SourceResourceDoesNotExist", resourceCulture);
            }
        }
    }
}
