namespace Autodesk.Map.IM.Data.Tools.My.Resources
{
    [Microsoft.VisualBasic.CompilerServices.StandardModule()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [Microsoft.VisualBasic.HideModuleNameAttribute()]
    internal sealed class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    resourceMan = new global::System.Resources.ResourceManager("Autodesk.Map.IM.Data.Tools.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        internal static string Information
        {
            get
            {
                return ResourceManager.GetString("Information", resourceCulture);
            }
        }

        internal static string InstallMultiPack
        {
            get
            {
                return ResourceManager.GetString("InstallMultiPack", resourceCulture);
            }
        }

        internal static string SelectATableInTheListFirst
        {
            get
            {
                return ResourceManager.GetString("SelectATableInTheListFirst", resourceCulture);
            }
        }

        internal static string SqlIsOk
        {
            get
            {
                return ResourceManager.GetString("SqlIsOk", resourceCulture);
            }
        }

        internal static string ThereIsNoTBRelations
        {
            get
            {
                return ResourceManager.GetString("ThereIsNoTBRelations", resourceCulture);
            }
        }

        internal static string TypeNotSupported
        {
            get
            {
                return ResourceManager.GetString("TypeNotSupported", resourceCulture);
            }
        }
    }
}
