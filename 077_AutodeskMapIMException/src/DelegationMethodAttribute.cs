/*
 * Marker attribute with no members, allowed once per constructor, method or property.
 */
using System;

namespace Autodesk.Map.IM.Exception
{
  [AttributeUsage(
    AttributeTargets.Constructor | AttributeTargets.Method | AttributeTargets.Property,
    AllowMultiple = false,
    Inherited = false)]
  public class DelegationMethodAttribute : Attribute
  {
  }
}
