namespace Autodesk.Takeoff.Core.Commands.Resources {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class Commands {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Commands() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Autodesk.Takeoff.Core.Commands.Resources.Commands", typeof(Commands).Assembly);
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
        
        /// <summary>
        ///   Looks up a localized string similar to DWF files|*.dwf|
        ///	|All files (*.*)|*.*.
        /// </summary>
        internal static string STR_DWF_EXTENSION {
            get {
                return ResourceManager.GetString("STR_DWF_EXTENSION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to File could not import, may have corrupted..
        /// </summary>
        internal static string STR_INVALIDIMPORTEDFILE {
            get {
                return ResourceManager.GetString("STR_INVALIDIMPORTEDFILE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The file has changes not saved to the database. Do you want to save changes?.
        /// </summary>
        internal static string STR_LASTCHANCESAVE_PROMPT {
            get {
                return ResourceManager.GetString("STR_LASTCHANCESAVE_PROMPT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cannot exit. The file has changes not saved to the database. Do you want to save changes?.
        /// </summary>
        internal static string STR_LASTCHANCESAVEEXIT_PROMPT {
            get {
                return ResourceManager.GetString("STR_LASTCHANCESAVEEXIT_PROMPT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Layers.
        /// </summary>
        internal static string STR_LAYERS_PALETTE_TITLE {
            get {
                return ResourceManager.GetString("STR_LAYERS_PALETTE_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to There are no printers hooked up to the system. Contact your system administrator..
        /// </summary>
        internal static string STR_NOPRINTERS_INFO {
            get {
                return ResourceManager.GetString("STR_NOPRINTERS_INFO", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No Printers.
        /// </summary>
        internal static string STR_NOPRINTERS_TITLE {
            get {
                return ResourceManager.GetString("STR_NOPRINTERS_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The selected file is not a valid Document Database file..
        /// </summary>
        internal static string STR_NOT_SUPPORTED_FILE {
            get {
                return ResourceManager.GetString("STR_NOT_SUPPORTED_FILE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Project files (*.d2p)|*.d2p|
        ///	|All Files(*.*)|*.*.
        /// </summary>
        internal static string STR_OPENPROJECT_FILTER {
            get {
                return ResourceManager.GetString("STR_OPENPROJECT_FILTER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Open Project.
        /// </summary>
        internal static string STR_OPENPROJECT_TITLE {
            get {
                return ResourceManager.GetString("STR_OPENPROJECT_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Print Job Queue.
        /// </summary>
        internal static string STR_PRINTS_ERROR_TITLE {
            get {
                return ResourceManager.GetString("STR_PRINTS_ERROR_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Could not create a print job. Messages received from the Print Spooler: {0}..
        /// </summary>
        internal static string STR_PRINTS_SPOOLER_ERROR {
            get {
                return ResourceManager.GetString("STR_PRINTS_SPOOLER_ERROR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to DWF file name:.
        /// </summary>
        internal static string STR_PUBLISHTODWF_INSTRUCTION {
            get {
                return ResourceManager.GetString("STR_PUBLISHTODWF_INSTRUCTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Publish to DWF.
        /// </summary>
        internal static string STR_PUBLISHTODWF_TITLE {
            get {
                return ResourceManager.GetString("STR_PUBLISHTODWF_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Save As.
        /// </summary>
        internal static string STR_PUBLISHTODWFSAVE_CAPTION {
            get {
                return ResourceManager.GetString("STR_PUBLISHTODWFSAVE_CAPTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to DWF files (*.dwf)|*.dwf|
        ///	|All files(*.*)|*.*.
        /// </summary>
        internal static string STR_PUBLISHTODWFSAVE_FILTER {
            get {
                return ResourceManager.GetString("STR_PUBLISHTODWFSAVE_FILTER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cannot Save As the source and target files are the same file..
        /// </summary>
        internal static string STR_SAMEFILE {
            get {
                return ResourceManager.GetString("STR_SAMEFILE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to |TakeOff project files (*.d2p)|*.d2p|
        ///	|TakeOff project source files (*.dtmp)|*.dtmp|
        ///	|Takeoff document template files (*.dst)|*.dst|
        ///	|All files (*.*)|*.*.
        /// </summary>
        internal static string STR_SAVEASFILEFILTER {
            get {
                return ResourceManager.GetString("STR_SAVEASFILEFILTER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cannot Save As to the selected file as it is open..
        /// </summary>
        internal static string STR_SAVEASOVERWRITEFILEOPENED {
            get {
                return ResourceManager.GetString("STR_SAVEASOVERWRITEFILEOPENED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Save As and overwrite {0}?.
        /// </summary>
        internal static string STR_SAVEASPROMPTOVERWRITEFILE {
            get {
                return ResourceManager.GetString("STR_SAVEASPROMPTOVERWRITEFILE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Save As Template.
        /// </summary>
        internal static string STR_SAVEASTEMPLATESAVE_CAPTION {
            get {
                return ResourceManager.GetString("STR_SAVEASTEMPLATESAVE_CAPTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This is a read-only file..
        /// </summary>
        internal static string STR_SAVEREADONLYFILETEXT {
            get {
                return ResourceManager.GetString("STR_SAVEREADONLYFILETEXT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Title Panel.
        /// </summary>
        internal static string STR_TLP_PALETTE_TITLE {
            get {
                return ResourceManager.GetString("STR_TLP_PALETTE_TITLE", resourceCulture);
            }
        }
    }
}
