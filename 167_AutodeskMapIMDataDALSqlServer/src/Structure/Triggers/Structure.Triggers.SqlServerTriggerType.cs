namespace Autodesk.Map.IM.Data.DAL.SqlServer.Structure.Triggers
{
	/// <summary>
	/// Collection of known SqlServer trigger types
	/// </summary>
	public enum SqlServerTriggerType {
		/// <summary>
		/// INSTEAD OF INSERT trigger
		/// </summary>
		InsteadOfInsert,

		/// <summary>
		/// INSTEAD OF UPDATE trigger
		/// </summary>
		InsteadOfUpdate,

		/// <summary>
		/// INSTEAD OF DELETE trigger
		/// </summary>
		InsteadOfDelete,

		/// <summary>
		/// AFTER INSERT trigger
		/// </summary>
		AfterInsert,

		/// <summary>
		/// AFTER UPDATE trigger
		/// </summary>
		AfterUpdate,

		/// <summary>
		/// AFTER DELETE trigger
		/// </summary>
		AfterDelete
	}
}
