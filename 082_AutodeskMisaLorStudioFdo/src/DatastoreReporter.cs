namespace Autodesk.MisaLor.Studio.Fdo 
{
	/// <summary>
	/// Takes in an FDO connection string and outputs either an XML Datastore report
	/// or an XML Hash report.
	/// </summary>
	public class DatastoreReporter
	{
		/// <summary>
		/// Style of report to generate.  This parameter value must be one of:
		///		Identity		- output an FDO DataStore report.
		///		HashValue		- output an FDO Hash report.
		/// </summary>
		public enum Style
		{
			/// <summary>
			/// The value selects an FDO DataStore report.
			/// </summary>
			Identity,
			/// <summary>
			/// The value selects an FDO Hash report.
			/// </summary>
			HashValue
		};
	}
}
