namespace Autodesk.Map.IM.NetworkTracer.Properties {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Autodesk.Map.IM.NetworkTracer.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string ErrorTopologyNotInitialized {
            get {
                return ResourceManager.GetString("ErrorTopologyNotInitialized", resourceCulture);
            }
        }
        
        internal static string ExceptionTextUninitializedTopology {
            get {
                return ResourceManager.GetString("ExceptionTextUninitializedTopology", resourceCulture);
            }
        }
        
        internal static string FeatureChooserSelectMultiplePointStartFeatures {
            get {
                return ResourceManager.GetString("FeatureChooserSelectMultiplePointStartFeatures", resourceCulture);
            }
        }
        
        internal static string FeatureChooserSelectMultiplePointVisitFeatures {
            get {
                return ResourceManager.GetString("FeatureChooserSelectMultiplePointVisitFeatures", resourceCulture);
            }
        }
        
        internal static string FeatureChooserSelectMultipleStartFeatures {
            get {
                return ResourceManager.GetString("FeatureChooserSelectMultipleStartFeatures", resourceCulture);
            }
        }
        
        internal static string FeatureChooserSelectMultipleVisitFeatures {
            get {
                return ResourceManager.GetString("FeatureChooserSelectMultipleVisitFeatures", resourceCulture);
            }
        }
        
        internal static string FeatureChooserSelectSinglePointStartFeature {
            get {
                return ResourceManager.GetString("FeatureChooserSelectSinglePointStartFeature", resourceCulture);
            }
        }
        
        internal static string FeatureChooserSelectSinglePointVisitFeature {
            get {
                return ResourceManager.GetString("FeatureChooserSelectSinglePointVisitFeature", resourceCulture);
            }
        }
        
        internal static string FeatureChooserSelectSingleStartFeature {
            get {
                return ResourceManager.GetString("FeatureChooserSelectSingleStartFeature", resourceCulture);
            }
        }
        
        internal static string FeatureChooserSelectSingleVisitFeature {
            get {
                return ResourceManager.GetString("FeatureChooserSelectSingleVisitFeature", resourceCulture);
            }
        }
        
        internal static string Help_NetworkTracerDesktop {
            get {
                return ResourceManager.GetString("Help_NetworkTracerDesktop", resourceCulture);
            }
        }
        
        internal static string Help_NetworkTracerWeb {
            get {
                return ResourceManager.GetString("Help_NetworkTracerWeb", resourceCulture);
            }
        }
        
        internal static string MenuItemNetworkTracer {
            get {
                return ResourceManager.GetString("MenuItemNetworkTracer", resourceCulture);
            }
        }
        
        internal static string MenuSetEndFeature {
            get {
                return ResourceManager.GetString("MenuSetEndFeature", resourceCulture);
            }
        }
        
        internal static string MenuSetStartFeature {
            get {
                return ResourceManager.GetString("MenuSetStartFeature", resourceCulture);
            }
        }
        
        internal static string MenuSetStopFeature {
            get {
                return ResourceManager.GetString("MenuSetStopFeature", resourceCulture);
            }
        }
        
        internal static string MenuTracingMain {
            get {
                return ResourceManager.GetString("MenuTracingMain", resourceCulture);
            }
        }
        
        internal static string MessageBoxTitle {
            get {
                return ResourceManager.GetString("MessageBoxTitle", resourceCulture);
            }
        }
        
        internal static string NodeTextStartFeature {
            get {
                return ResourceManager.GetString("NodeTextStartFeature", resourceCulture);
            }
        }
        
        internal static string NodeTextVisitFeatures {
            get {
                return ResourceManager.GetString("NodeTextVisitFeatures", resourceCulture);
            }
        }
        
        internal static string NoRealFunctionAvailabeInAdminPrevew {
            get {
                return ResourceManager.GetString("NoRealFunctionAvailabeInAdminPrevew", resourceCulture);
            }
        }
        
        internal static string ProgressBarTextExecutingTrace {
            get {
                return ResourceManager.GetString("ProgressBarTextExecutingTrace", resourceCulture);
            }
        }
        
        internal static string RemoveFeatureFromTree {
            get {
                return ResourceManager.GetString("RemoveFeatureFromTree", resourceCulture);
            }
        }
        
        internal static string RootNodeTextSelectedFeatures {
            get {
                return ResourceManager.GetString("RootNodeTextSelectedFeatures", resourceCulture);
            }
        }
        
        internal static string TopologyNameFormat {
            get {
                return ResourceManager.GetString("TopologyNameFormat", resourceCulture);
            }
        }
        
        internal static string TreeNodeCategoryFormat {
            get {
                return ResourceManager.GetString("TreeNodeCategoryFormat", resourceCulture);
            }
        }
    }
}
