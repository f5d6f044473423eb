namespace Autodesk.IDM.Embedded.Properties
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources
    {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources()
        {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Autodesk.IDM.Embedded.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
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
        
        internal static string BadArgumentForBlockType
        {
            get
            {
                return ResourceManager.GetString("BadArgumentForBlockType", resourceCulture);
            }
        }

        internal static string DataNotCompressedSqliteDatabase
        {
            get
            {
                return ResourceManager.GetString("DataNotCompressedSqliteDatabase", resourceCulture);
            }
        }
        
        internal static string DataNotSqliteDatabase
        {
            get
            {
                return ResourceManager.GetString("DataNotSqliteDatabase", resourceCulture);
            }
        }

        internal static string IndicatedNumberOfZeroBytesTooLarge
        {
            get
            {
                return ResourceManager.GetString("IndicatedNumberOfZeroBytesTooLarge", resourceCulture);
            }
        }

        internal static string InvalidPageSize
        {
            get
            {
                return ResourceManager.GetString("InvalidPageSize", resourceCulture);
            }
        }

        internal static string UnexpectedEndOfStream
        {
            get
            {
                return ResourceManager.GetString("UnexpectedEndOfStream", resourceCulture);
            }
        }
        
        internal static string UnknownAlgorithm
        {
            get
            {
                return ResourceManager.GetString("UnknownAlgorithm", resourceCulture);
            }
        }
        
        internal static string UnknownBlockType
        {
            get
            {
                return ResourceManager.GetString("UnknownBlockType", resourceCulture);
            }
        }
    }
}
