namespace Autodesk.Map.IM.Exception.FormatProviders
{
  using System;
  using System.Collections;
  using System.Text;

  /// <summary>
  /// This provider implements formatting of IEnumerable objects.
  /// </summary>
  /// <typeparam name="T">Type of provider for formatting of each enumerated item.</typeparam>
  public class EnumerableFormatProvider<T> : IFormatProvider, ICustomFormatter
    where T : ICustomFormatter, new()
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="EnumerableFormatProvider{T}"/> class.
    /// </summary>
    public EnumerableFormatProvider()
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

      // A non-enumerable argument is passed back to the default provider instead of failing.
      if (!(arg is IEnumerable enumerable))
      {
        return new DefaultFormatProvider().Format(format, arg, formatProvider);
      }

      // Each item is formatted with a fresh T and a null format string, so the outer format string
      // never applies to the items.
      T provider = new();
      StringBuilder resultBuilder = new();

      foreach (object item in enumerable)
      {
        resultBuilder.Append(provider.Format(null, item, formatProvider));
        resultBuilder.Append(';');
      }

      // Drops the trailing ';'. For example, items 1, 2, 3 give "1;2;3", and an empty sequence
      // gives "".
      if (resultBuilder.Length > 0)
      {
        resultBuilder.Length--;
      }

      return resultBuilder.ToString();
    }
  }
}
