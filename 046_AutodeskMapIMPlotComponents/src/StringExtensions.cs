/*
 * Joins a sequence of strings into one text, one item per line.
 */
namespace Autodesk.Map.IM.Plot.Components
{
  using System.Collections.Generic;
  using System.Text;

  internal static class StringExtensions
  {
    public static string Concatenate(this IEnumerable<string> stringCollection)
    {
      if (null == stringCollection)
      {
        // A null sequence gives an empty string rather than an exception.
        return string.Empty;
      }

      StringBuilder sb = new StringBuilder();
      foreach (string s in stringCollection)
      {
        // Each item, including the last, is followed by a line break.
        sb.AppendLine(s);
      }

      return sb.ToString();
    }

  }
}
