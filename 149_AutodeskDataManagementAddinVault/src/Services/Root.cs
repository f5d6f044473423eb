using Autodesk.DataManagement.Addin.Vault.Configuration;

namespace Autodesk.DataManagement.Addin.Vault.Services
{
	/// <summary>
	/// The add-in's root: one shared instance that the host drives through Entry. Init takes the
	/// host system's names and options, Startup makes the state of the connection (the
	/// DataController) with its commands, and Shutdown drops it.
	/// </summary>
	public class Root
	{
		static readonly Root m_sharedInstance = new Root();

		public static Root SharedInstance
		{
			get { return m_sharedInstance; }
		}

		public string SystemName { get; private set; }

		public string DisplayName { get; private set; }

		public Framework.Configuration.Options SystemOptions { get; private set; }

		public Framework.Services.Root SystemRoot { get; private set; }

		public DataController DataController { get; private set; }

		public void Init(string systemName, string displayName)
		{
			SystemName = systemName;
			DisplayName = displayName;
			SystemOptions = new Framework.Configuration.Options();
			SystemRoot = new Framework.Services.Root();
		}

		/// <summary>
		/// Starts the add-in; false when Init has not run, as there are no system options to start
		/// from.
		/// </summary>
		public bool Startup()
		{
			if (SystemOptions == null)
			{
				return false;
			}
			DataController = new DataController { VaultOptions = new Options { SystemOptions = SystemOptions } };
			DataController.CmdManager.Add(new Command.GetLatest(DataController.VaultOptions), DataController);
			DataController.CmdManager.Add(new Command.GetRevision(DataController.VaultOptions), DataController);
			DataController.CmdManager.Add(new Command.CheckOut(DataController.VaultOptions), DataController);
			return true;
		}

		public void Shutdown()
		{
			DataController = null;
		}
	}
}
