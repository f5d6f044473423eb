/*
 * Hands out increasing numbers per prefix within a point number group. The next number is stored
 * in TB_POINTNUMBER_INCREMENT, keyed by the group ID and the upper-cased prefix.
 * GetNextIncrementValue reads that row through GetNextValueRecord, fits the value to the group's
 * range, returns it and writes value+1 back through IncrementNextValue. When no row exists, it
 * inserts one instead. CheckAndUpdateNextIncrementValue lets a number chosen elsewhere move the
 * stored next value forward, so later calls do not hand it out again. The read and the write are
 * separate statements on the group's TBConnection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL.Queries;
using Autodesk.Map.IM.Data.DAL.Structure;
using Autodesk.Map.IM.Data.Doc.PointNumbering;
using Autodesk.Map.IM.Data.DAL.Queries.Support;
using Record = Autodesk.Map.IM.Data.DAL.Queries.Record;
using DbParameter = Autodesk.Map.IM.Data.Provider.DataParameter;
using DbDataType = Autodesk.Map.IM.Data.Provider.DbDataType;

namespace Autodesk.Map.IM.Data.DAL.Doc.PointNumbering.Common {
    using Exception = System.Exception;
	public class CommonPointNumberGroup : IPointNumberGroup {
		private const string TB_POINTNUMBER_INCREMENT = "TB_POINTNUMBER_INCREMENT";

		private readonly PointNumberGroup pointNumberGroup;

		public CommonPointNumberGroup([NotNull]PointNumberGroup pointNumberGroup) {
			if (pointNumberGroup == null) throw new ArgumentNullException("pointNumberGroup");

			this.pointNumberGroup = pointNumberGroup;
		}

		/// <summary>
		/// Prefixes over 20 characters are rejected before upper-casing, so "ab" and "AB" share one
		/// counter.
		/// </summary>
		public virtual long? GetNextIncrementValue(string prefix) {
			if (string.IsNullOrEmpty(prefix)) {
				throw new ArgumentNullException("prefix");
			} else if (prefix.Length > 20) {
				throw new ArgumentException("Prefix contains too many characters.", "prefix");
			}
			// normalize case
			prefix = prefix.ToUpperInvariant();

			// Unset group bounds fall back to the range 1 to 999999.
			var defaultRangeMinimum = 1L;
			if (PointNumberGroup.RangeMinimum != null) defaultRangeMinimum  = PointNumberGroup.RangeMinimum.GetValueOrDefault();

			var defaultRangeMaximum = 999999L;
			if (PointNumberGroup.RangeMaximum != null) defaultRangeMaximum = PointNumberGroup.RangeMaximum.GetValueOrDefault();

			var tbConnection = PointNumberGroup.TBConnection;

			var incrementRecord = GetNextValueRecord(tbConnection, prefix);

			// The first call for a prefix returns the range minimum and stores minimum+1. With
			// minimum 1, it returns 1 and stores 2. This path does not check the maximum.
			if (!incrementRecord.Any()) {
				// no table row found so create row and initialize starting value
				var sSupport = Factory.GetInstance(tbConnection).CreateStructureSupport(tbConnection);
				// The row ID comes from a database sequence, not from the table.
				var seqValue = sSupport.GetSequenceValueAndIncrement("TB_POINTNUMBER_INCREMENT_S");

				using (var cmd = tbConnection.CreateCommand()) {
					cmd.CommandText = "INSERT INTO TB_POINTNUMBER_INCREMENT(id, pngroup_id, prefix, nextval) VALUES (:id, :pngroup_id, :prefix, :nextval)";
					cmd.Parameters.Add(new DbParameter(":id", DbDataType.Int64, seqValue, System.Data.ParameterDirection.Input));
					cmd.Parameters.Add(new DbParameter(":pngroup_id", DbDataType.Int64, PointNumberGroup.ID, System.Data.ParameterDirection.Input));
					cmd.Parameters.Add(new DbParameter(":prefix", DbDataType.String, prefix, System.Data.ParameterDirection.Input));
					cmd.Parameters.Add(new DbParameter(":nextval", DbDataType.Int64, defaultRangeMinimum + 1L, System.Data.ParameterDirection.Input));
					cmd.ExecuteNonQuery();
				}
				return defaultRangeMinimum;
			} else {
				var nextValueRecord = incrementRecord[0];
				// Columns 0 and 1 follow the Select order (ID, NEXTVAL). A NULL in either makes
				// .Value throw InvalidOperationException.
				long recordId = nextValueRecord.GetInt64(0).Value;
				long nextVal = nextValueRecord.GetInt64(1).Value;
				//Check range
				if (nextVal < defaultRangeMinimum) {
					nextVal = defaultRangeMinimum;
				} 
				// After 999999 is handed out, the stored value is 1000000, so the next call throws
				// instead of wrapping around.
				if (nextVal > defaultRangeMaximum) {
					throw new IncrementRangeIsFullException(new Exception("Increment range is full."));
				}
				IncrementNextValue(tbConnection, nextVal + 1L, recordId);

				return nextVal;
			}
		}

		/// <summary>
		/// Records an externally used number without returning anything. Values outside the group
		/// range are ignored silently.
		/// </summary>
		public virtual void CheckAndUpdateNextIncrementValue(string prefix, long value) {
			if (String.IsNullOrEmpty(prefix)) {
				throw new ArgumentNullException("prefix");
			} else if (prefix.Length > 20) {
				throw new ArgumentException("Prefix contains too many characters.", "prefix");
			}
			// normalize case
			prefix = prefix.ToUpperInvariant();

			var defaultRangeMinimum = 1L;
			if (PointNumberGroup.RangeMinimum != null) defaultRangeMinimum  = PointNumberGroup.RangeMinimum.GetValueOrDefault();

			var defaultRangeMaximum = 999999L;
			if (PointNumberGroup.RangeMaximum != null) defaultRangeMaximum = PointNumberGroup.RangeMaximum.GetValueOrDefault();

			if (value < defaultRangeMinimum || value > defaultRangeMaximum) {
				return;
			}

			var tbConnection = PointNumberGroup.TBConnection;
			var qResult = GetNextValueRecord(tbConnection, prefix);

			if (!qResult.Any()) {
				// no table row found so create row and initialize starting value
				var sSupport = Factory.GetInstance(tbConnection).CreateStructureSupport(tbConnection);
				var seqValue = sSupport.GetSequenceValueAndIncrement("TB_POINTNUMBER_INCREMENT_S");

				using (var cmd = tbConnection.CreateCommand()) {
					cmd.CommandText = "INSERT INTO TB_POINTNUMBER_INCREMENT(id, pngroup_id, prefix, nextval) VALUES (:id, :pngroup_id, :prefix, :nextval)";
					cmd.Parameters.Add(new DbParameter(":id", DbDataType.Int64, seqValue, System.Data.ParameterDirection.Input));
					cmd.Parameters.Add(new DbParameter(":pngroup_id", DbDataType.Int64, PointNumberGroup.ID, System.Data.ParameterDirection.Input));
					cmd.Parameters.Add(new DbParameter(":prefix", DbDataType.String, prefix, System.Data.ParameterDirection.Input));
					// A new row starts just past the given value. For example, 42 gives NEXTVAL
					// 43.
					cmd.Parameters.Add(new DbParameter(":nextval", DbDataType.Int64, value + 1L, System.Data.ParameterDirection.Input));
					cmd.ExecuteNonQuery();
				}
			} else {
				var r = qResult[0];
				long recordId = r.GetInt64(0).Value;
				long nextVal = r.GetInt64(1).Value;
				//Check if existing record value is less than new val, then check and update
				if (value >= nextVal) {
					IncrementNextValue(tbConnection, value + 1L, recordId);
				}
			}
		}

		#region Private

		/// <summary>
		/// Returns every row matching the group and prefix. An empty list means no counter exists
		/// yet, and callers use only the first row.
		/// </summary>
		private List<Record> GetNextValueRecord(TBConnection tbConnection, string prefix) {
			var tbIncrement = new QTable(TB_POINTNUMBER_INCREMENT);
			var idColumn = new QField(tbIncrement, "ID");
			var nextvalColumn = new QField(tbIncrement, "NEXTVAL");
			var qry = new Query();
			var result = qry.Select(idColumn, nextvalColumn)
				.From(tbIncrement)
				.Where((new QField(tbIncrement, "PNGROUP_ID") == this.PointNumberGroup.ID) & (new QField(tbIncrement, "PREFIX") == prefix))
				.Execute(tbConnection).ToList();
			return result;
		}

		/// <summary>
		/// Overwrites NEXTVAL for one row by its ID. Callers pass the already-incremented value.
		/// </summary>
		private void IncrementNextValue(TBConnection tbConnection, long nextVal, long id) {
			using (var cmd = tbConnection.CreateCommand()) {
				cmd.CommandText = "UPDATE TB_POINTNUMBER_INCREMENT SET NEXTVAL = :nextval WHERE id  = :id";
				cmd.Parameters.Add(new DbParameter(":nextval", DbDataType.Int64, nextVal, System.Data.ParameterDirection.Input));
				cmd.Parameters.Add(new DbParameter(":id", DbDataType.Int64, id, System.Data.ParameterDirection.Input));
				cmd.ExecuteNonQuery();
			}
		}

		/// <summary>
		/// Both public methods read the range, ID and connection through this accessor.
		/// </summary>
		protected PointNumberGroup PointNumberGroup { get { return pointNumberGroup; } }
		#endregion
	}
}
