using System.Collections.Generic;
using System.Linq;
using Autodesk.DataManagement.Addin.Framework.Currency;
using Autodesk.DataManagement.Addin.Vault;
using Autodesk.DataManagement.Addin.Vault.Command;
using Autodesk.DataManagement.Addin.Vault.Workflow;

namespace Autodesk.DataManagement.Addin.Workflow
{
	/// <summary>
	/// What the check-out workflow runs with: the comment, the files chosen (null for all) and
	/// whether their latest version is downloaded.
	/// </summary>
	public class CheckOutOptions
	{
		public string Comment { get; set; }

		public HashSet<IFile> SelectedFiles { get; set; }

		public bool GetLatestVersion { get; set; }
	}

	/// <summary>
	/// Checks out the files the command is run on: the check-out provider gives the options (the
	/// user's choice), and the chosen files that may be checked out are reserved through the
	/// get-and-check-out workflow, with their latest version when the options ask for it.
	/// </summary>
	public class CheckOut : Framework.Currency.Workflow
	{
		public override Result Execute(ExecutionParam param)
		{
			var provider = param.DataProvider as CheckOutDataProvider;
			if (provider == null || param.Files == null || param.Files.Count == 0)
				return new Result(false);
			var graph = new FileAssociationGraph(param.Files[0]);
			foreach (IFile file in param.Files.Skip(1))
				graph.Files.Add(file);
			CheckOutOptions options = provider.GetOptions(graph, param.Files);
			if (options == null)
				return new Result(false);

			var specs = new List<DownloadSpec>();
			foreach (IFileStatus status in provider.DataController.GetFileStatus(param.Files))
			{
				if (!status.CanParticipateCheckOut || (options.SelectedFiles != null && !options.SelectedFiles.Contains(status.File)))
					continue;
				var spec = new DownloadSpec { File = status.File, Action = Operations.CheckOut };
				if (options.GetLatestVersion)
				{
					var info = (FileInfo)status;
					spec.Version = new RemoteFileVersion(info.Vault.LatestVersion, info.Vault.Folder);
					spec.Action |= Operations.OverwriteOlder;
				}
				specs.Add(spec);
			}
			if (specs.Count == 0)
				return new Result(false);
			param.DataProvider = new DownloadDataProvider
			{
				DataController = provider.DataController,
				Files = specs,
				Options = new DownloadOptions { DefaultAction = Operations.CheckOut, Comment = options.Comment }
			};
			return new GetCheckOut().Execute(param);
		}
	}
}
