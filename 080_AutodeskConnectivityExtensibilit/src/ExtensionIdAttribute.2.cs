/*
 * Tags an assembly with an extension id. The constructor parses the string as a GUID and throws if
 * it is malformed.
 */
using System;

namespace Autodesk.Connectivity.Extensibility.Framework
{
    [System.AttributeUsage(System.AttributeTargets.Assembly)]
    public sealed class ExtensionIdAttribute : Attribute
    {
		public Guid Id { get; private set; }

		public ExtensionIdAttribute(string id)
        {
			Id = new Guid(id);
        }
    }
}
