using System.Diagnostics;
using Autodesk.Map.IM.TbpReader;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.PlugInHandler
{
    /// <summary>
    /// A plug-in that a <see cref="Handler"/> found in a tbp file; its assembly is loaded only when
    /// an instance is created.
    /// </summary>
    [DebuggerDisplay("{FullName}")]
    public class PlugIn
    {
        private readonly PlugInDefinition definition;

        internal PlugIn([NotNull] PlugInDefinition definition)
        {
            this.definition = definition;
        }

        [NotNull]
        internal PlugInDefinition Definition
        {
            get { return definition; }
        }

        /// <summary>
        /// The assembly file, relative to the tbp file.
        /// </summary>
        public string AssemblyName
        {
            get { return definition.GetAttribute("Assembly"); }
        }

        public string Namespace
        {
            get { return definition.Namespace; }
        }

        public string ClassName
        {
            get { return definition.ClassName; }
        }

        /// <summary>
        /// The maker named by the Company attribute, or <c>null</c>.
        /// </summary>
        public string Company
        {
            get { return definition.GetAttribute("Company"); }
        }

        /// <summary>
        /// The namespace and class name.
        /// </summary>
        public string FullName
        {
            get { return Namespace.Length == 0 ? ClassName : Namespace + "." + ClassName; }
        }

        /// <summary>
        /// The key the plug-in is switched on and off with per workspace, or <c>null</c>.
        /// </summary>
        internal string LicenseKey
        {
            get { return definition.GetAttribute("LicenseKey"); }
        }

        /// <summary>
        /// Loads the assembly and creates a new instance of the plug-in class.
        /// </summary>
        /// <exception cref="InvalidTbpFileException">The assembly, the class or its constructor
        /// was not found, or the constructor failed.</exception>
        [NotNull]
        public object CreateInstance()
        {
            return definition.CreateInstance(definition.GetOrLoadAssembly());
        }
    }
}
