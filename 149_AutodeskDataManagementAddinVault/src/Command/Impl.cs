using System.Collections.Generic;
using System.Drawing;
using Autodesk.DataManagement.Addin.Framework.Currency;
using Autodesk.DataManagement.Addin.Vault.Configuration;
using Autodesk.DataManagement.Addin.Vault.Criteria;
using Autodesk.DataManagement.Addin.Vault.Workflow;

namespace Autodesk.DataManagement.Addin.Vault.Command
{
	/// <summary>
	/// The add-in's commands.
	/// </summary>
	public enum Id
	{
		CheckOut,
		GetLatest,
		GetRevision
	}

	/// <summary>
	/// A command of the add-in: its name, tooltips and icons, and the run that the manager starts.
	/// A command that needs a login signs in first and hands the connection to the data
	/// controller.
	/// </summary>
	public abstract class Impl
	{
		protected Dictionary<UITheme, Icon> m_smallIcons;
		protected Dictionary<UITheme, Icon> m_bigIcons;

		protected Impl(Id id, string name, string tooltip, string tooltipEx, Options options, Icon smallIcon = null, Icon bigIcon = null)
		{
			Id = id;
			Name = name;
			Tooltip = tooltip;
			TooltipEx = tooltipEx;
			Options = options;
			m_smallIcons = new Dictionary<UITheme, Icon> { { UITheme.Default, smallIcon } };
			m_bigIcons = new Dictionary<UITheme, Icon> { { UITheme.Default, bigIcon } };
		}

		public Id Id { get; private set; }

		public string Name { get; private set; }

		public string Tooltip { get; private set; }

		public string TooltipEx { get; private set; }

		public Options Options { get; private set; }

		/// <summary>
		/// The name the command shows where it is pinned; null for its own name.
		/// </summary>
		public string AlternativeName { get; protected set; }

		/// <summary>
		/// The status bar text while the command runs.
		/// </summary>
		public string StatusMessage { get; protected set; }

		protected virtual bool LoginBeforeExecute
		{
			get { return false; }
		}

		/// <summary>
		/// Runs the command; fails without running when it needs a login and the sign-in gives no
		/// connection.
		/// </summary>
		public Result Execute(ExecutionParam param)
		{
			DataController controller = GetVaultDataController(param);
			if (LoginBeforeExecute && controller.Connection == null)
			{
				controller.Connection = Autodesk.DataManagement.Client.Framework.Vault.Forms.Library.Login(
					new Autodesk.DataManagement.Client.Framework.Vault.Forms.Settings.LoginSettings());
				if (controller.Connection == null)
				{
					return new Result(false);
				}
			}
			return Run(param);
		}

		protected abstract Result Run(ExecutionParam param);

		public virtual void RegisterIVPrompts(DataController ctrl)
		{
		}

		public virtual void UnregisterIVPrompts(DataController ctrl)
		{
		}

		/// <summary>
		/// The data controller of the root the command runs in, else of the add-in's shared root.
		/// </summary>
		protected DataController GetVaultDataController(ExecutionParam param)
		{
			return (param.Root ?? Services.Root.SharedInstance).DataController;
		}

		protected IList<IFile> GetTargetFiles(ExecutionParam param)
		{
			return param.Files;
		}
	}

	/// <summary>
	/// A command that downloads the selected files through the get-and-check-out workflow, with
	/// the data provider the command makes for them.
	/// </summary>
	public abstract class Download : Impl
	{
		protected Download(Id id, string name, string tooltip, string tooltipEx, Options options)
			: base(id, name, tooltip, tooltipEx, options)
		{
		}

		protected override bool LoginBeforeExecute
		{
			get { return true; }
		}

		protected abstract DownloadDataProvider GetDataProvider(DataController vaultDataCtrl, IList<IFile> files);

		/// <summary>
		/// Which files besides the selected ones are downloaded.
		/// </summary>
		protected virtual AssociationOptions IncludeAssociatedFiles
		{
			get { return AssociationOptions.Children; }
		}

		protected override Result Run(ExecutionParam param)
		{
			var files = GetTargetFiles(param);
			if (files == null || files.Count == 0)
				return new Result(false);
			var controller = GetVaultDataController(param);
			var provider = GetDataProvider(controller, files);
			provider.DataController = controller;
			provider.Configuration = new DownloadConfiguration { IncludeAssociatedFiles = IncludeAssociatedFiles };
			param.DataProvider = provider;
			return new GetCheckOut().Execute(param);
		}
	}
}

namespace Autodesk.DataManagement.Addin.Vault.Criteria
{
	/// <summary>
	/// Which associated files a download takes along.
	/// </summary>
	public enum AssociationOptions
	{
		PrimaryOnly,
		Children
	}
}
