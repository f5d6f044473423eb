/*
 * Converts values to and from culture-invariant strings. Dates are written as UTC and parsed back
 * assuming UTC, so a round trip keeps the same instant. Reading back handles only string, bool,
 * DateTime, int and double.
 */
using System;
using System.Linq;
using System.Globalization;

namespace Autodesk.DataManagement.Client.Framework.Vault.Utils
{
	public class ConversionUtils
	{
		public static string ConvertValueToInvariantString(object value)
		{
			if (value == null) return null;

			// The value is converted to UTC so that the reader, which parses with AssumeUniversal,
			// gets back the same instant.
			if (value is DateTime)
			{
				DateTime dateValue = (DateTime)value;
				return dateValue.ToUniversalTime().ToString(CultureInfo.InvariantCulture);
			}

			return Convert.ToString(value, CultureInfo.InvariantCulture);
		}

		public static object GetValueFromInvariantCultureString(string strValue, Type type)
		{
			// This check comes before the empty test, so a null or empty string asked for as a
			// string comes back unchanged instead of as null.
			if (type == typeof (string)) return strValue;

			if (string.IsNullOrEmpty(strValue) == true)
			{
				return null;
			}

			object oValue = null;
			CultureInfo culture = CultureInfo.InvariantCulture;

			// Any type not listed below, or text that fails to parse, leaves oValue null.
			if (type == typeof(bool))
			{
				bool bValue = true;
				if (bool.TryParse(strValue, out bValue))
				{
					oValue = bValue;
				}
			}
			else if (type == typeof(DateTime))
			{
				DateTime dateValue;
				DateTimeStyles styles = DateTimeStyles.AssumeUniversal;
				if (DateTime.TryParse(strValue, culture, styles, out dateValue))
				{
					oValue = dateValue;
				}
			}
			else if (type == typeof(int))
			{
				int nValue;
				// NumberStyles.Any allows signs, thousands separators, currency symbols and
				// exponents, so "1,234" parses to 1234.
				if (int.TryParse(strValue,
								NumberStyles.Any,
								culture, out nValue))
				{
					oValue = nValue;
				}
			}
			else if (type == typeof(double))
			{
				double nValue;
				if (double.TryParse(strValue,
									NumberStyles.Any,
									culture, out nValue))
				{
					oValue = nValue;
				}
			}

			return oValue;
		}
	}
}
