using System;
using System.Data;
using System.Globalization;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Update;
using static Autodesk.Map.IM.Update.DocumentStructure;

namespace Autodesk.Map.IM.Modules.WasteWater.DataModel
{
	/// <summary>
	/// Automatically generating documents structure version
	/// </summary>
	public class Version30008 : DocumentStructureUpdateVersionBase
	{
		/// <summary>
		/// Version identification for a automatically generated document structure already in use (current document structure)
		/// </summary>
		public override VersionNumber Version => new VersionNumber(3, 0, 8);

		/// <summary>
		/// Version description
		/// </summary>
		public override string Commentary => Properties.Resources.Version30008Description;

		/// <summary>
		/// Returns whether the update is to be applied
		/// </summary>
		public override bool UpdateCondition => true;

		/// <summary>
		/// Scale the progress values of the WW_IMPORT table by the factor 10
		/// </summary>
		public override void UpdateStructure()
		{
			FeatureClass wwImportClass = TBConnection.FeatureClasses["WW_IMPORT"];

			Connection conn = TBConnection;
			// When jobs are enabled, the job connection is used, so the update goes through the
			// same connection as the job.
			if (TBConnection.IsJobEnabled)
			{
				conn = TBConnection.Jobs.JobConnection;
			}
			using (Transaction transaction = conn.BeginTransaction())
			{
				try
				{
					using (Command cmd = conn.CreateCommand())
					{
						// Every STEPS_COMPLETED value is multiplied by 10; for example, 7 becomes
						// 70. Running the step twice would scale the values to 100 times.
						cmd.CommandText = string.Format(CultureInfo.InvariantCulture,
							"UPDATE {0} SET {1} = {1} * :{2}", "WW_IMPORT", "STEPS_COMPLETED", "factor");

						cmd.Parameters.Add(new DataParameter("factor", DbDataType.Double, 10u, ParameterDirection.Input));

						int count = cmd.ExecuteNonQuery();
					}
					// Any failure rolls the transaction back and rethrows, so either all rows are
					// scaled or none are.
					transaction.Commit();
				}
				catch
				{
					transaction.Rollback();
					throw;
				}
			}
		}
	}
}
