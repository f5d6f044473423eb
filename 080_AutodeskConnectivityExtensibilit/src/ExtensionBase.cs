using System;

namespace Autodesk.Connectivity.Extensibility.Framework
{
    /// <summary>
    /// One extension entry of a configuration file; Extension&lt;T&gt; adds the typed instance creation.
    /// </summary>
    public abstract class Extension
    {
        public enum LoadStatusEnum
        {
            NotAttempted,
            Success,
            Failure
        }

        internal VcetExtension m_extxml;

        public ExtensionAssembly ExtensionAssembly { get; internal set; }
        public string ExtensionTypeString { get; internal set; }
        public Type ExtensionInterface { get; internal set; }
        public Runtime Runtime { get; internal set; }
        public DotNameRuntime DotNameRuntime { get; internal set; }
        public string Location { get; internal set; }

        // Called by ExtensionAssembly.Create through reflection, with T read from the configuration.
        internal static Extension Create<T>(VcetExtension extxml, ExtensionAssembly assembly) where T : class
        {
            return new Extension<T>(extxml, assembly);
        }
    }
}
