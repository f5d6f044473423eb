using System.Collections.Generic;

namespace Autodesk.DataManagement.Addin.UI.Currency
{
	/// <summary>
	/// What the user chose in an operation's dialog: the comment and the files selected (null
	/// when the dialog offered no selection).
	/// </summary>
	public abstract class OperationOptions
	{
		public string Comment { get; set; }

		public IList<object> SelectedIds { get; set; }
	}

	public class CheckInOptions : OperationOptions
	{
	}

	public class CheckOutOptions : OperationOptions
	{
		/// <summary>
		/// Whether the latest version is downloaded with the check-out.
		/// </summary>
		public bool GetLatestVersion { get; set; }
	}

	public class UndoCheckOutOptions : OperationOptions
	{
	}
}
