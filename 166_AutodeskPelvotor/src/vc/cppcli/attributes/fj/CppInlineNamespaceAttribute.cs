/*
 * Declares a repeatable assembly-level attribute whose string argument is not stored.
 */
using System;

namespace vc.cppcli.attributes.fj
{
	[AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
	internal class CppInlineNamespaceAttribute : Attribute
	{
		public CppInlineNamespaceAttribute(string A_0)
		{
		}
	}
}
