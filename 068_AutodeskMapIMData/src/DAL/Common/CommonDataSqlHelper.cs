/*
 * Wraps a non-empty SQL expression in UPPER(...) by plain string concatenation and throws
 * ArgumentNullException for null or empty input.
 */
using System;

using Autodesk.Map.IM.Data.DAL.Generic;
using Autodesk.Map.IM.Data.Provider;

namespace Autodesk.Map.IM.Data.DAL.Common {
	public class CommonDataSqlHelper : DbSpecificDataSqlHelper {
		public override string SqlHelperUpper(string field) {
			if (string.IsNullOrEmpty(field)) {
				throw new ArgumentNullException("field");
			}
			return "UPPER(" + field + ")";
		}
	}
}
