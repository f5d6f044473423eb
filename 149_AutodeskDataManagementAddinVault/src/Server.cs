using System.Collections.Generic;

namespace Autodesk.DataManagement.Addin.Vault
{
	/// <summary>
	/// The editions of the document server the add-in tells apart.
	/// </summary>
	public enum ServerType
	{
		Vault,
		Workgroup,
		Collaboration,
		Professional
	}

	/// <summary>
	/// Features an edition offers beyond the basic one.
	/// </summary>
	public enum Feature
	{
		DocumentManagement,
		AutoFileNaming,
		JobServer,
		Item
	}

	/// <summary>
	/// One server edition: its registry name, display name, type and the features it offers.
	/// </summary>
	public abstract class Server
	{
		protected Server()
		{
			SupportedFeatures = new List<Feature>();
		}

		public abstract string RegistryName { get; }

		public abstract string LocalizedName { get; }

		public abstract ServerType Type { get; }

		public IList<Feature> SupportedFeatures { get; private set; }
	}

	/// <summary>
	/// The associations of a file's version as the server returned them.
	/// </summary>
	public class VaultAssociations
	{
	}

	/// <summary>
	/// The status the add-in keeps for one local file: the file and what the server knows of it.
	/// </summary>
	public class FileInfo
	{
		public Framework.Currency.IFile File { get; set; }

		public VaultInfo Vault { get; set; }
	}
}
