using System.Globalization;
using Autodesk.Map.IM.BaseFeatureRules.Properties;

namespace Autodesk.Map.IM.BaseFeatureRules.PointNumbering.Util
{
  /// <summary>
  /// The checks of the point numbering settings pages: numbers within a range and prefixes that may not be empty.
  /// </summary>
  internal static class PointNumberHelper
  {
    /// <summary>Whether <paramref name="text"/> parses as a number of <paramref name="styles"/> (invariant culture).</summary>
    internal static bool IsNumeric(string text, NumberStyles styles, out long value)
    {
      return long.TryParse(text, styles, CultureInfo.InvariantCulture, out value);
    }

    /// <summary>Whether <paramref name="text"/> is a whole number from <paramref name="minimum"/> to <paramref name="maximum"/>; otherwise the reason.</summary>
    internal static bool IsNumberValidationSucceeded(string text, long minimum, long maximum, out long value, out string errorMessage)
    {
      errorMessage = null;
      if (!IsStringValidationSucceeded(text, out errorMessage))
      {
        value = 0;
        return false;
      }
      if (!IsNumeric(text, NumberStyles.Integer, out value))
      {
        errorMessage = Resources.ValueIsNotNumeric;
        return false;
      }
      if (value < minimum || value > maximum)
      {
        errorMessage = string.Format(CultureInfo.CurrentCulture, Resources.ValueIsOutOfRange, minimum, maximum);
        return false;
      }
      return true;
    }

    /// <summary>Whether <paramref name="text"/> holds anything; otherwise the reason.</summary>
    internal static bool IsStringValidationSucceeded(string text, out string errorMessage)
    {
      errorMessage = string.IsNullOrEmpty(text) ? Resources.ValueCannotBeEmpty : null;
      return errorMessage == null;
    }
  }
}
