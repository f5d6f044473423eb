using System;

namespace Autodesk.Map.IM.Exception
{
  /// <summary>
  /// Documents an exception that a member may throw, and when; only marks the member.
  /// </summary>
  [AttributeUsage(
    AttributeTargets.Constructor | AttributeTargets.Method | AttributeTargets.Property,
    AllowMultiple = true,
    Inherited = false)]
  public class ExceptionDocAttribute : Attribute
  {
    public ExceptionDocAttribute(Type exceptionType, string condition)
    {
    }
  }
}
