/*
 * Declares a repeatable attribute for assemblies; its constructor ignores the string passed.
 */
using System;

namespace vc.cppcli.attributes.hm
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    internal class CppInlineNamespaceAttribute : Attribute
    {
        public CppInlineNamespaceAttribute(string A_0) { }
    }
}
