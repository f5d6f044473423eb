using System;

using JetBrains.Annotations;

namespace Autodesk.Map.IM.Update
{
    /// <summary>
    /// A document-structure update plug-in named in a tbp file could not be created.
    /// </summary>
    [Serializable]
    public class PlugInCreationFailedException : System.Exception
    {
        public PlugInCreationFailedException([NotNull] string plugInName, [CanBeNull] System.Exception innerException)
            : base(string.Format("An instance of the plug-in {0} cannot be created.", plugInName), innerException)
        {
            PlugInName = plugInName;
        }

        public string PlugInName { get; private set; }
    }
}
