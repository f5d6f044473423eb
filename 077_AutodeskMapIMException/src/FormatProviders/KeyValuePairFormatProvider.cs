namespace Autodesk.Map.IM.Exception.FormatProviders
{
  using System;
  using System.Collections.Generic;
  using System.Text;

  /// <summary>
  /// This provider implements formatting of KeyValuePair objects.
  /// </summary>
  /// <remarks>
  /// Default implementation formats key-value pair using default format provider.
  /// </remarks>
  public class KeyValuePairFormatProvider : IFormatProvider, ICustomFormatter
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="KeyValuePairFormatProvider"/> class.
    /// </summary>
    public KeyValuePairFormatProvider()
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
      if (arg is null)
      {
        return string.Empty;
      }

      DefaultFormatProvider formatter = new();
      Type argType = arg.GetType();
      Type typeToCompare = typeof(KeyValuePair<,>);

      // Key and Value are read through reflection because the pair's type arguments are not known
      // at compile time.
      if (argType.IsGenericType && typeToCompare.Equals(argType.GetGenericTypeDefinition()))
      {
        object key = argType.GetProperty("Key").GetGetMethod().Invoke(arg, null);
        object value = argType.GetProperty("Value").GetGetMethod().Invoke(arg, null);

        StringBuilder builder = new();

        // Key and value go through the default provider, so nested lists or pairs are expanded.
        // For example, a pair (1, "a") gives "1=a".
        _ = builder.Append(formatter.Format(null, key, formatProvider));
        _ = builder.Append('=');
        _ = builder.Append(formatter.Format(null, value, formatProvider));
        return builder.ToString();
      }

      // Anything other than a KeyValuePair falls back to default formatting with the original
      // format string.
      return formatter.Format(format, arg, formatProvider);
    }
  }
}
