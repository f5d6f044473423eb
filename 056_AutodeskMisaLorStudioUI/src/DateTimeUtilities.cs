/*
 * Converts between date/time text in FDO constant syntax and the current culture's display format.
 * FdoToDateTime parses the FDO form and returns DateTime.MinValue on failure. FdoToLocalized
 * relies on that sentinel to return an empty string. LocalizedToFdo works the other way, trying a
 * culture date, then a culture time, then a general parse.
 */
using System;
using System.Globalization;
using System.Windows.Forms;


namespace Autodesk.MisaLor.Studio.UI
{
	public class DateTimeUtilities
	{
		/// <summary>
		/// Parsing tries every pattern here, so it takes TIMESTAMP and TIME values with zero to
		/// three fractional digits and DATE values. Quoted keywords are literal text and \' matches
		/// a literal apostrophe.
		/// </summary>
		static string[] acceptedFdoFormats = new string[]{
			"'TIMESTAMP' \\'yyyy-M-d H:m:s.fff\\'", 
			"'TIMESTAMP' \\'yyyy-M-d H:m:s.ff\\'",
			"'TIMESTAMP' \\'yyyy-M-d H:m:s.f\\'",
			"'TIMESTAMP' \\'yyyy-M-d H:m:s\\'",
			"'TIME' \\'H:m:s.fff\\'",
			"'TIME' \\'H:m:s.ff\\'",
			"'TIME' \\'H:m:s.f\\'",
			"'TIME' \\'H:m:s\\'",
			"'DATE' \\'yyyy-M-d\\'"};

		static string[] dateFormats = new string[]{
			"d", 
			"D"};

		static string[] timeFormats = new string[]{
			"t", 
			"T"};

		/// <summary>
		/// Date format used  for FDO DATE constants.
		/// </summary>
		static string fdoDateFormat = "'DATE' \\'yyyy-M-d\\'";

		/// <summary>
		/// Time format used  for FDO TIME constants.
		/// </summary>
		static string fdoTimeFormat = "'TIME' \\'H:m:s.fff\\'";

		/// <summary>
		/// Date long format used for FDO TIMESTAMP constants.
		/// </summary>
		static string fdoDateTimeFormat = "'TIMESTAMP' \\'yyyy-M-d H:m:s.fff\\'";

		public static DateTime FdoToDateTime(String fdoDateTime)
		{
			// MinValue stays the result when parsing fails, and callers treat it as "no value".
			DateTime r = DateTime.MinValue;
			try
			{
				r = DateTime.ParseExact(fdoDateTime, acceptedFdoFormats, DateTimeFormatInfo.InvariantInfo, DateTimeStyles.None);
			}
			catch (Exception e)
			{
				MessageBox.Show(e.Message + "\n" + fdoDateTime);
			}
			return r;
		}

		public static string FdoToLocalized(String fdoDateTime)
		{
			DateTime dateTime = FdoToDateTime(fdoDateTime);
			string keyword = "";
			// The keyword ends one character before the first apostrophe. For "TIME '…'" the
			// apostrophe is at index 5, so spc is 4 and the keyword is "TIME".
			int spc = fdoDateTime.IndexOf("'")-1;
			if (spc >= 0)
			{
				keyword = fdoDateTime.Substring(0,spc);
			}

			string r = "";
			if (dateTime != DateTime.MinValue)
			{
				string format;
				switch (keyword)
				{
					case "TIMESTAMP":
						format = "G";
						break;
					case "TIME":
						format = "T";
						break;
					case "DATE":
						format = "d";
						break;
					default:
						// An unrecognised keyword falls back to the sortable "s" pattern.
						format = "s";
						break;
				}
				r = dateTime.ToString(format, DateTimeFormatInfo.CurrentInfo);
			}
			return r;
		}

		public static string LocalizedToFdo(string dateTime)
		{
			string fdoDateTime = "";
			DateTime d = DateTime.MinValue;
			try
			{
				// The date patterns are tried first, so text that is a valid culture date becomes
				// a DATE constant even if it could also parse as a time.
				d = DateTime.ParseExact(dateTime, dateFormats, DateTimeFormatInfo.CurrentInfo, DateTimeStyles.None);
				fdoDateTime = d.ToString(fdoDateFormat, DateTimeFormatInfo.InvariantInfo);
			}
			catch (Exception) 
			{
				try
				{
					d = DateTime.ParseExact(dateTime, timeFormats, DateTimeFormatInfo.CurrentInfo, DateTimeStyles.None);
					// Output always carries three fractional digits, which matches the first entry
					// of acceptedFdoFormats.
					fdoDateTime = d.ToString(fdoTimeFormat, DateTimeFormatInfo.InvariantInfo);
				}
				catch (Exception) 
				{
					try
					{
						// This is the last attempt. If it also throws, the method returns an empty
						// string without notifying the user.
						d = DateTime.Parse(dateTime, DateTimeFormatInfo.CurrentInfo, DateTimeStyles.None);
						fdoDateTime = d.ToString(fdoDateTimeFormat, DateTimeFormatInfo.InvariantInfo);
					}
					catch (Exception)
					{
					}
				}
			}
			return fdoDateTime;
		}
	}
}
