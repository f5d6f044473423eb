using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Reflection;
using System.Resources;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Data.Provider.FDO.ADOWrapper.Properties
{
    [GeneratedCode("Autodesk.Map.IM.ResXFileCodeGenerator.IMSimpleResXFileCodeGenerator", "1.0.0.0")]
    [DebuggerNonUserCode]
    internal class Resources
    {
        private static ResourceManager resourceMan;
        private static CultureInfo resourceCulture;

        internal Resources() { }

        [NotNull]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    var tmp = new ResourceManager("Autodesk.Map.IM.Data.Provider.FDO.ADOWrapper.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = tmp;
                }
                return resourceMan;
            }
        }

        [NotNull]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static CultureInfo Culture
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

        [JetBrains.Annotations.NotNull]
        internal static string DefaultUndoMarkerText { get { return ResourceManager.GetString("DefaultUndoMarkerText", resourceCulture); } }

        /// <summary>
        /// Provides access to resource key names.
        /// </summary>
        public static class KeyNames
        {
            public const string DefaultUndoMarkerText = "DefaultUndoMarkerText";
        }
    }
}
