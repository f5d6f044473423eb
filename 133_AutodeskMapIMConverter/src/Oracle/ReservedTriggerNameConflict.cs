using System;
using Autodesk.Map.IM.Converter.Properties;
using Autodesk.Map.IM.Data.Provider;

namespace Autodesk.Map.IM.Converter.Oracle
{
	/// <summary>
	/// The constants are suffixes appended to a table name to form trigger names that may already
	/// be taken.
	/// </summary>
	public class ReservedTriggerNameConflict : TableConversionConflict
	{
		/// <summary>
		/// Reserved FID trigger name extension
		/// </summary>
		public const string RESERVED_FID_EXTENSION = "_FID";
		/// <summary>
		/// Reserved BIR trigger name extension
		/// </summary>
		public const string RESERVED_BIR_EXTENSION = "_BIR";
		/// <summary>
		/// Reserved BUR trigger name extension
		/// </summary>
		public const string RESERVED_BUR_EXTENSION = "_BUR";
		/// <summary>
		/// Reserved ADR trigger name extension
		/// </summary>
		public const string RESERVED_ADR_EXTENSION = "_ADR";


		private string triggerName;


		/// <summary>
		/// Message formatting.
		/// </summary>
		/// <returns></returns>
		public override string Message
		{
			get { return FormatMessage(); }
		}
		public string TriggerName
		{
			get { return triggerName; }
		}
		public ReservedTriggerNameConflict(Connection connection, TableConversionJob job, string triggerName)
		: base(connection, job)
		{
			this.triggerName = triggerName;
		}
		protected override string FormatMessage()
		{
			return string.Format(Resources.Reserved_Trigger_Name, TableConversionJob.TableName, triggerName);
		}
	}
}
