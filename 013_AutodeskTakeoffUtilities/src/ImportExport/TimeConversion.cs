/*
 * Converts between DateTime and whole seconds counted from 1970-01-01 taken as local time.
 * TemplateFileInfo stores this count as TimeStamp.
 */
namespace Autodesk.Takeoff.Utilities.ImportExport
{
	using System;

	/// <summary>
	/// 
	/// </summary>
	public static class TimeConversion
	{
        private static DateTime msStartTime = new DateTime(1970, 1, 1);

		/// <summary>
		/// 
		/// </summary>
		/// <param name="timeStamp"></param>
		/// <returns></returns>
		public static DateTime ConvertInt2DateTime(int timeStamp)
		{
            DateTime time = DateTime.MinValue;
            time = TimeZone.CurrentTimeZone.ToLocalTime(msStartTime).AddSeconds(timeStamp);
            return time;
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="time"></param>
		/// <returns></returns>
		public static int ConvertDateTime2Int(DateTime time)
		{
			int longTime = 0;
			DateTime minTime = TimeZone.CurrentTimeZone.ToLocalTime(msStartTime);
			// The cast to int drops fractions, so a time 90.7 seconds after the local epoch gives
			// 90.
			longTime = (int)(time - minTime).TotalSeconds;
            return longTime;
		}
	}
}
