using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.DataManagement.Addin.Framework.Currency;
using Autodesk.DataManagement.Addin.Vault.Command;
using Autodesk.DataManagement.Client.Framework.Currency;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Results;
using Autodesk.DataManagement.Client.Framework.Vault.Settings;

namespace Autodesk.DataManagement.Addin.Vault.Workflow
{
	/// <summary>
	/// Gets the files of the download provider from the server to their local paths and checks
	/// out those whose action says so, through the connection of the provider's data controller.
	/// A check-out without a version keeps the local copy; a local copy newer than the version
	/// asked for is replaced only when the spec allows it or the user agrees.
	/// </summary>
	public class GetCheckOut : Framework.Currency.Workflow
	{
		public override Result Execute(ExecutionParam param)
		{
			var provider = param.DataProvider as DownloadDataProvider;
			if (provider == null || provider.Files == null || provider.DataController == null || provider.DataController.Connection == null)
				return new Result(false);
			var controller = provider.DataController;
			var connection = controller.Connection;

			var settings = new AcquireFilesSettings(connection, false);
			settings.OptionsResolution.OverwriteOption = AcquireFilesSettings.AcquireFileResolutionOptions.OverwriteOptions.ForceOverwriteAll;
			settings.OptionsRelationshipGathering.FileRelationshipSettings.IncludeChildren =
				provider.Configuration != null && provider.Configuration.IncludeAssociatedFiles == Criteria.AssociationOptions.Children;
			Operations defaultAction = provider.Options == null ? Operations.None : provider.Options.DefaultAction;
			settings.CheckoutComment = provider.Options == null ? null : provider.Options.Comment;

			bool success = true;
			int queued = 0;
			foreach (DownloadSpec spec in provider.Files)
			{
				Operations action = spec.Action == Operations.None ? defaultAction : spec.Action;
				bool checkOut = (action & Operations.CheckOut) == Operations.CheckOut;
				bool download = !checkOut || spec.Version != null;
				RemoteFileVersion version = spec.Version ?? controller.GetLatestVersion(spec.File);
				if (version == null)
				{
					success = false;
					continue;
				}
				if (download && IsLocalNewer(spec.File, version) && (action & Operations.OverwriteOlder) == Operations.None
					&& !(param.Interactive && provider.CanOverwriteOlder(spec.File)))
				{
					continue;
				}
				var option = (download ? AcquireFilesSettings.AcquisitionOption.Download : AcquireFilesSettings.AcquisitionOption.NoAction)
					| (checkOut ? AcquireFilesSettings.AcquisitionOption.Checkout : AcquireFilesSettings.AcquisitionOption.NoAction);
				var file = new FileIteration(connection, new Folder(connection, version.Folder), version.File);
				settings.AddFileToAcquire(file, option, new FilePathAbsolute(spec.File.FullName));
				queued++;
			}
			if (queued == 0)
				return new Result(false);

			AcquireFilesResults results = connection.FileManager.AcquireFiles(settings);
			foreach (FileAcquisitionResult result in results.FileResults)
			{
				if (result.Status == FileAcquisitionResult.AcquisitionStatus.Success)
					continue;
				success = false;
				if (param.ReportResult && param.Interactive && result.Exception != null)
					Autodesk.DataManagement.Client.Framework.Forms.Library.ShowError(result.Exception, result.File.EntityName);
			}
			return new Result(success && !results.IsCancelled);
		}

		/// <summary>
		/// Whether the local copy was written after the version was.
		/// </summary>
		static bool IsLocalNewer(IFile file, RemoteFileVersion version)
		{
			return System.IO.File.Exists(file.FullName)
				&& System.IO.File.GetLastWriteTimeUtc(file.FullName) > version.File.ModDate.ToUniversalTime();
		}
	}
}
