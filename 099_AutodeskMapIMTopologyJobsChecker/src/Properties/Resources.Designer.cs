namespace Autodesk.Map.IM.TopologyJobsChecker.Properties {
    using System.Diagnostics;


    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]

    internal class Resources {
        private static System.Resources.ResourceManager resourceMan;
        private static System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }

        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Autodesk.Map.IM.TopologyJobsChecker.Properties.Resources", typeof(Resources).Assembly);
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
        internal static System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        /// <summary>
        ///   Ähnelt einer lokalisierten Zeichenfolge.
        /// </summary>
        internal static string adminPwdDir {
            get {
                return ResourceManager.GetString("adminPwdDir", resourceCulture);
            }
        }

        /// <summary>
        ///   Ähnelt einer lokalisierten Zeichenfolge.
        /// </summary>
        internal static string adminPwdID {
            get {
                return ResourceManager.GetString("adminPwdID", resourceCulture);
            }
        }

        /// <summary>
        ///   Ähnelt einer lokalisierten Zeichenfolge.
        /// </summary>
        internal static string adminPwdInvalid {
            get {
                return ResourceManager.GetString("adminPwdInvalid", resourceCulture);
            }
        }

        /// <summary>
        ///   Ähnelt einer lokalisierten Zeichenfolge.
        /// </summary>
        internal static string adminPwdNo {
            get {
                return ResourceManager.GetString("adminPwdNo", resourceCulture);
            }
        }

        /// <summary>
        ///   Ähnelt einer lokalisierten Zeichenfolge.
        /// </summary>
        internal static string adminPwdNotConfirmed {
            get {
                return ResourceManager.GetString("adminPwdNotConfirmed", resourceCulture);
            }
        }

        /// <summary>
        ///   Ähnelt einer lokalisierten Zeichenfolge.
        /// </summary>
        internal static string adminPwdPre {
            get {
                return ResourceManager.GetString("adminPwdPre", resourceCulture);
            }
        }

        /// <summary>
        ///   Ähnelt einer lokalisierten Zeichenfolge.
        /// </summary>
        internal static string adminPwdPwd {
            get {
                return ResourceManager.GetString("adminPwdPwd", resourceCulture);
            }
        }

        /// <summary>
        ///   Ähnelt einer lokalisierten Zeichenfolge.
        /// </summary>
        internal static string adminPwdSelectJobState {
            get {
                return ResourceManager.GetString("adminPwdSelectJobState", resourceCulture);
            }
        }

        /// <summary>
        ///   Ähnelt einer lokalisierten Zeichenfolge.
        /// </summary>
        internal static string adminPwdSuc {
            get {
                return ResourceManager.GetString("adminPwdSuc", resourceCulture);
            }
        }

        /// <summary>
        ///   Ähnelt einer lokalisierten Zeichenfolge.
        /// </summary>
        internal static string adminPwdType {
            get {
                return ResourceManager.GetString("adminPwdType", resourceCulture);
            }
        }

        /// <summary>
        ///   Ähnelt einer lokalisierten Zeichenfolge.
        /// </summary>
        internal static string adminPwdYes {
            get {
                return ResourceManager.GetString("adminPwdYes", resourceCulture);
            }
        }

        /// <summary>
        ///   Ähnelt einer lokalisierten Zeichenfolge.
        /// </summary>
        internal static string CheckboxToolTip {
            get {
                return ResourceManager.GetString("CheckboxToolTip", resourceCulture);
            }
        }

        /// <summary>
        ///   Ähnelt einer lokalisierten Zeichenfolge.
        /// </summary>
        internal static string ColumnToolTip {
            get {
                return ResourceManager.GetString("ColumnToolTip", resourceCulture);
            }
        }

        /// <summary>
        ///   Ähnelt einer lokalisierten Zeichenfolge.
        /// </summary>
        internal static string FlyInNotFound {
            get {
                return ResourceManager.GetString("FlyInNotFound", resourceCulture);
            }
        }

        /// <summary>
        ///   Ähnelt einer lokalisierten Zeichenfolge.
        /// </summary>
        internal static string help_FormJobSelectPwd {
            get {
                return ResourceManager.GetString("help_FormJobSelectPwd", resourceCulture);
            }
        }

        /// <summary>
        ///   Ähnelt einer lokalisierten Zeichenfolge.
        /// </summary>
        internal static string help_FormJobSetPwd {
            get {
                return ResourceManager.GetString("help_FormJobSetPwd", resourceCulture);
            }
        }

        /// <summary>
        ///   Ähnelt einer lokalisierten Zeichenfolge.
        /// </summary>
        internal static string help_TopologyJobsCheckerDocumentOptions {
            get {
                return ResourceManager.GetString("help_TopologyJobsCheckerDocumentOptions", resourceCulture);
            }
        }

        /// <summary>
        ///   Ähnelt einer lokalisierten Zeichenfolge.
        /// </summary>
        internal static string msgAdditionalInfoOnError {
            get {
                return ResourceManager.GetString("msgAdditionalInfoOnError", resourceCulture);
            }
        }

        /// <summary>
        ///   Ähnelt einer lokalisierten Zeichenfolge.
        /// </summary>
        internal static string msgCantChangeState {
            get {
                return ResourceManager.GetString("msgCantChangeState", resourceCulture);
            }
        }

        /// <summary>
        ///   Ähnelt einer lokalisierten Zeichenfolge.
        /// </summary>
        internal static string msgChangeStateAnyway {
            get {
                return ResourceManager.GetString("msgChangeStateAnyway", resourceCulture);
            }
        }

        /// <summary>
        ///   Ähnelt einer lokalisierten Zeichenfolge.
        /// </summary>
        internal static string msgQuestionChangeState {
            get {
                return ResourceManager.GetString("msgQuestionChangeState", resourceCulture);
            }
        }

        /// <summary>
        ///   Ähnelt einer lokalisierten Zeichenfolge.
        /// </summary>
        internal static string msgTopologyHasErrors {
            get {
                return ResourceManager.GetString("msgTopologyHasErrors", resourceCulture);
            }
        }

        /// <summary>
        ///   Ähnelt einer lokalisierten Zeichenfolge.
        /// </summary>
        internal static string msgTopologyHasErrorsPerimeter {
            get {
                return ResourceManager.GetString("msgTopologyHasErrorsPerimeter", resourceCulture);
            }
        }

        /// <summary>
        ///   Ähnelt einer lokalisierten Zeichenfolge.
        /// </summary>
        internal static string TransitionRepresentation {
            get {
                return ResourceManager.GetString("TransitionRepresentation", resourceCulture);
            }
        }
            internal static string adminPwdOld {
            get {
                return ResourceManager.GetString("adminPwdOld", resourceCulture);
            }
        }

        internal static string adminPwdNew {
            get {
                return ResourceManager.GetString("adminPwdNew", resourceCulture);
            }
        }

        internal static string adminPwdConfirm {
            get {
                return ResourceManager.GetString("adminPwdConfirm", resourceCulture);
            }
        }

        internal static string adminPwdSet {
            get {
                return ResourceManager.GetString("adminPwdSet", resourceCulture);
            }
        }

        internal static string adminPwdClose {
            get {
                return ResourceManager.GetString("adminPwdClose", resourceCulture);
            }
        }
    }
}
