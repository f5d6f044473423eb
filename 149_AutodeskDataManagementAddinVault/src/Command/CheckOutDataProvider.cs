using System.Collections.Generic;
using Autodesk.DataManagement.Addin.Framework.Currency;
using Autodesk.DataManagement.Addin.Workflow;

namespace Autodesk.DataManagement.Addin.Vault.Command
{
	/// <summary>
	/// The options part of the check-out provider: the user's choice in the check-out dialog,
	/// asked once and kept for later calls, starting from the default options when a derived
	/// provider gives them.
	/// </summary>
	public partial class CheckOutDataProvider
	{
		protected Autodesk.DataManagement.Addin.UI.Currency.CheckOutOptions _options;

		protected Autodesk.DataManagement.Addin.UI.Currency.CheckOutOptions _defaultOptions;

		public virtual bool CanUpdateProperties(IFile file)
		{
			return GetPromptAnswer(PromptUpdateProperties, file.Name);
		}

		/// <summary>
		/// The workflow's options from the check-out dialog; null when the user cancels it.
		/// </summary>
		public virtual CheckOutOptions GetOptions(IFileAssociationGraph childrenGraph, IList<IFile> requestedFiles)
		{
			if (_options == null)
			{
				if (DataServices.GetCheckOutOptions(DataController, childrenGraph, requestedFiles, out _options, _defaultOptions) == false)
					return null;
			}
			HashSet<IFile> selectedIds = null;
			if (_options.SelectedIds != null)
			{
				selectedIds = new HashSet<IFile>();
				foreach (var id in _options.SelectedIds)
				{
					selectedIds.Add(id as IFile);
				}
			}
			return new CheckOutOptions
			{
				Comment = _options.Comment,
				SelectedFiles = selectedIds,
				GetLatestVersion = _options.GetLatestVersion,
			};
		}
	}
}
