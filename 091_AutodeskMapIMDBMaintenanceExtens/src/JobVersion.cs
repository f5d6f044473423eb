/*
 * Checks, on Oracle databases with jobs enabled, whether the largest JOB_VERSION value in
 * TB_JOB_VERSION has passed 90 percent of the largest value the column's declared precision
 * allows. Analyze reads the precision from schema metadata, derives the limit as 10^precision − 1,
 * queries MAX(JOB_VERSION), and records a result holding both numbers when the threshold is
 * crossed. Missing metadata and a null maximum are recorded as error results instead.
 */
namespace Autodesk.Map.IM.DBMaintenance.Extension;

using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.DAL.Queries;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.DBMaintenance.Checks;
using Autodesk.Map.IM.DBMaintenance.Extension.Properties;
using Autodesk.Map.IM.Tools.Localization;

public class JobVersion : DatabaseCheck
{
	public enum Issue
	{
		[LRKeyDescription("JobVersionThreshold")]
		JobVersionThreshold
	}

	private const int Threshold = 90;

	public JobVersion()
	{
		// Column headers for the two values passed to the threshold result: the possible maximum
		// first, then the current maximum.
		ResultsTitle = new[]
		{
			Resources.JobVersionMaxValue, Resources.JobVersionCurrValue
		};
	}

	public override string Title
	{
		get { return Resources.JobVersionTitle; }
	}
	public override string Description
	{
		get { return string.Format(Resources.JobVersionDescription, Threshold); }
	}

	public override bool IsSupported
	{
		get
		{
			return Connection.IsJobEnabled &&
				   "Oracle".Equals(Connection.Identifier.DatabaseType);
		}
	}

	public override void Analyze(IStatusDisplay statusDisplay)
	{
		statusDisplay.Maximum = 2;
		statusDisplay.Status = string.Format(Resources.ReadSizeFromDB, "TB_JOB_VERSION");
		ISchemaInfo schemaInfo = Connection.GetSchemaInfo();
		ITable jobVersionDefn = schemaInfo.GetTable("TB_JOB_VERSION");
		IAttribute jobVersionAttDefn = jobVersionDefn.GetAttribute("JOB_VERSION");
		int? attributePrecision = jobVersionAttDefn.Precision;
		// A missing or non-positive precision leaves no limit to compare against.
		if (attributePrecision == null || attributePrecision.Value <= 0)
		{
			Results.Add(new Result(Issue.JobVersionThreshold, string.Format(Resources.ErrorReadingMetaData, "TB_JOB_VERSION")));
			return;
		}

		const string rootString = "1";
		long totalLength;
		// Builds a string such as "1E5", which parses to 100000; a precision too large for a long
		// fails the parse, and the method returns with no result.
		if (!long.TryParse($"{rootString}E{attributePrecision}", NumberStyles.AllowExponent, CultureInfo.InvariantCulture, out totalLength))
		{
			return;
		}

		// A precision of 5 gives 99999, the largest value the column holds.
		totalLength--;
		statusDisplay.PerformStep();
		statusDisplay.Status = Resources.ReadMaxValue;
		QTable orderingTable = new QTable("TB_JOB_VERSION");
		QField orderingField = new QField(orderingTable, "JOB_VERSION");
		long? maxValue = new Query().Select(Expression.MaxOf(orderingField))
								  .From(orderingTable).Execute(Connection)
								  .First().GetInt64(0);
		if (maxValue == null)
		{
			Results.Add(new Result(Issue.JobVersionThreshold, string.Format(Resources.ErrorReadingJobVersion, "JOB_VERSION")));
			return;
		}

		// Multiplying before dividing keeps the integer result exact: 99999 * 90 / 100 = 89999.
		long percentValue = totalLength * Threshold / 100;
		if (percentValue < maxValue)
		{
			Results.Add(new Result(Issue.JobVersionThreshold, totalLength, maxValue));
		}

		statusDisplay.PerformStep();
	}
}
