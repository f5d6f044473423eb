/*
 * Declares an assembly-only attribute, usable many times, whose name argument is accepted but not
 * kept.
 */
using System;


#pragma warning restore 1587

namespace vc.cppcli.attributes.fe {

#pragma warning restore 1570, 1591

  [System.AttributeUsage(System.AttributeTargets.Assembly, AllowMultiple = true)]
  internal class CppInlineNamespaceAttribute : System.Attribute {
    public CppInlineNamespaceAttribute(System.String strName) {
    }
  }
}
