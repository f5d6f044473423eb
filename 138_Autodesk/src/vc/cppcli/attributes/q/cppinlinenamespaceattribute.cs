/*
 * Repeatable assembly attribute whose namespace-string constructor argument is discarded, never
 * stored.
 */
using System;

namespace vc.cppcli.attributes.q
{
	[AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
	class CppInlineNamespaceAttribute : Attribute
	{
		public CppInlineNamespaceAttribute(string nmspc)
		{
		}
	}
}
