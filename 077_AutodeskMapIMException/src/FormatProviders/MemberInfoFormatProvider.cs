namespace Autodesk.Map.IM.Exception.FormatProviders
{
  using System;
  using System.Reflection;
  using System.Text;

  /// <summary>
  /// This provider implements formatting of MemberInfo objects.
  /// </summary>
  /// <remarks>
  /// Default implementation of formatter supports properties, methods, and constructors.
  /// </remarks>
  public class MemberInfoFormatProvider : IFormatProvider, ICustomFormatter
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="MemberInfoFormatProvider"/> class.
    /// </summary>
    public MemberInfoFormatProvider()
    {
    }

    /// <summary>
    /// Returns an object that provides formatting services for the specified type.
    /// </summary>
    public object GetFormat(Type formatType)
    {
      if (typeof(ICustomFormatter).Equals(formatType))
      {
        return this;
      }

      return null;
    }

    /// <summary>
    /// Converts formatting of the specified object to a string. 
    /// </summary>
    public string Format(string format, object arg, IFormatProvider formatProvider)
    {
      MemberInfo info = null;

      if (arg is null)
      {
        return string.Empty;
      }
      else if ((info = arg as MemberInfo) == null)
      {
        return new DefaultFormatProvider().Format(format, arg, formatProvider);
      }

      // A Type formats as its full name only, with no declaring-type prefix and no parameter list.
      if (arg is Type type)
      {
        return type.FullName;
      }

      StringBuilder memberName = new();

      // Global members have no declaring type, so the module name takes its place as the prefix.
      if (info.DeclaringType is null)
      {
        _ = memberName.Append(info.Module.Name);
      }
      else
      {
        _ = memberName.Append(info.DeclaringType.FullName);
        // Nested type names use '+' in FullName and are rewritten with '.', so Outer+Inner becomes
        // Outer.Inner.
        _ = memberName.Replace('+', '.');
      }

      _ = memberName.Append('.');
      _ = memberName.Append(info.Name);

      // Methods and constructors get a parameter list of the form "Type name, Type name", built
      // from short type names.
      if (arg is MethodBase methodBase)
      {
        _ = memberName.Append('(');
        ParameterInfo[] parameters = methodBase.GetParameters();
        if (parameters.Length > 0)
        {
          foreach (ParameterInfo parameter in parameters)
          {
            _ = memberName.Append(parameter.ParameterType.Name);
            _ = memberName.Append(' ');
            _ = memberName.Append(parameter.Name);
            _ = memberName.Append(", ");
          }

          // Removes the trailing ", " left by the loop. This only runs when at least one parameter
          // was appended.
          memberName.Length -= 2;
        }

        _ = memberName.Append(')');
      }

      return memberName.ToString();
    }
  }
}
