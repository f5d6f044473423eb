/*
 * Assembly-level attribute holding an API version string, which ExtensionAssembly reads and, when
 * attributes are required, compares with the current version.
 */
using System;

namespace Autodesk.Connectivity.Extensibility.Framework
{
    [AttributeUsage(AttributeTargets.Assembly)]
    public sealed class ApiVersionAttribute : Attribute
    {
        public string Version { get; private set; }

        public ApiVersionAttribute(string version)
        {
            this.Version = version;
        }
    }
}
