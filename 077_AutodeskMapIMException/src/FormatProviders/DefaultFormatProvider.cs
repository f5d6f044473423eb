namespace Autodesk.Map.IM.Exception.FormatProviders
{
  using System;
  using System.Collections;
  using System.Collections.Generic;
  using System.Globalization;
  using System.Reflection;
  using System.Text;

  /// <summary>
  /// This provider implements default formatting of parameter objects passed into the <see cref="Logger"/>.
  /// </summary>
  /// <remarks>
  /// Responsibility for actual formatting is delegated to different providers which are identified by a argument type.
  /// </remarks>
  public class DefaultFormatProvider : IFormatProvider, ICustomFormatter
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="DefaultFormatProvider"/> class.
    /// </summary>
    public DefaultFormatProvider()
    {
    }

    /// <summary>
    /// Returns an object that provides formatting services for the specified type.
    /// </summary>
    public object GetFormat(Type formatType)
    {
      // Only custom-formatter requests are served; any other format type gets null, so the caller
      // falls back to its own formatting.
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
      // A null argument formats as an empty string rather than throwing.
      if (arg is null)
      {
        return string.Empty;
      }

      Type argType = arg.GetType();

      // Member metadata is checked first, so a Type (itself a MemberInfo) is never treated as an
      // enumerable.
      if (typeof(MemberInfo).IsAssignableFrom(argType))
      {
        return new MemberInfoFormatProvider().Format(format, arg, formatProvider);
      }

      // Strings and StringBuilders are enumerable but must print as text, not as a ';'-joined list
      // of characters.
      if (typeof(IEnumerable).IsAssignableFrom(argType) && !(typeof(string).Equals(argType)) && !(typeof(StringBuilder).Equals(argType)))
      {
        return new EnumerableFormatProvider<DefaultFormatProvider>().Format(format, arg, formatProvider);
      }

      // KeyValuePair has no useful ToString format of its own, so its generic definition is
      // matched and handed to the pair formatter.
      if (argType.IsGenericType)
      {
        Type typeDefinition = argType.GetGenericTypeDefinition();
        if (typeof(KeyValuePair<,>).Equals(typeDefinition))
        {
          return new KeyValuePairFormatProvider().Format(format, arg, formatProvider);
        }
      }

      // IFormattable values use the invariant culture, so numbers and dates read the same on every
      // machine.
      return (arg is IFormattable formattableParameter)
        ? formattableParameter.ToString(format, CultureInfo.InvariantCulture)
        : arg.ToString();
    }
  }
}
