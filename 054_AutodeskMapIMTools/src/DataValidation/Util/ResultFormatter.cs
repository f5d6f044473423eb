using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Map.IM.Tools.DataValidation.Util
{
	/// <summary>
	/// Formats validation results for display.
	/// </summary>
	public static class ResultFormatter
	{
		/// <summary>
		/// Joins the error messages of the results, one a line; no results give an empty string.
		/// </summary>
		public static string GetConcatenatedErrorMessages(IEnumerable<ValidationResultInfo> results)
		{
			return String.Join(Environment.NewLine, results.Select(result => result.ErrorMessage));
		}
	}
}
