/*
 * Assembly-level attribute that parses its string argument into a Guid Id; a malformed string
 * makes the constructor throw.
 */
using System;

namespace Autodesk.Connectivity.Extensibility.Framework
{
    [AttributeUsage(AttributeTargets.Assembly)]
    public sealed class ExtensionIdAttribute : Attribute
    {
        public Guid Id { get; private set; }
        public ExtensionIdAttribute(string id)
        {
            this.Id = new Guid(id);
        }
    }
}
