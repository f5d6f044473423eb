/*
 * Attribute that can be placed several times on a constructor, method or property, each time
 * naming an exception type. Match tells whether a given exception fits that type, either exactly
 * or including derived types.
 */
using System;

namespace Autodesk.Map.IM.Exception
{
  [AttributeUsage(
    AttributeTargets.Constructor | AttributeTargets.Method | AttributeTargets.Property,
    AllowMultiple = true,
    Inherited = false)]
  public class BlameCallerForExceptionAttribute : Attribute
  {
    private Type type;
    private bool matchInheriting;

    public BlameCallerForExceptionAttribute(Type type)
    {
      this.type = type;
      matchInheriting = true;
    }

    public Type Type => type;

    public bool MatchInheriting
    {
      get { return matchInheriting; }
      set { matchInheriting = value; }
    }

    /// <summary>
    /// Throws on a null ex and returns false when no type was given. MatchInheriting is true by
    /// default, so subclasses match; otherwise only the exact runtime type does.
    /// </summary>
    public bool Match(System.Exception ex)
    {
      if (ex == null)
      {
        throw new ArgumentNullException(nameof(ex));
      }

      if (type == null)
      {
        return false;
      }

      if (MatchInheriting)
      {
        return this.type.IsInstanceOfType(ex);
      }
      else
      {
        return this.type.Equals(ex.GetType());
      }
    }
  }
}
