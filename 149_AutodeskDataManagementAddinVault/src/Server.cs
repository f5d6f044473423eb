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
	public class FileInfo : Framework.Currency.IFileStatus
	{
		public Framework.Currency.IFile File { get; set; }

		public VaultInfo Vault { get; set; }

		public bool Exists
		{
			get { return Vault != null && Vault.Exists; }
		}

		/// <summary>
		/// A file the server does not hold is added; one held is checked in by the user who has
		/// it checked out.
		/// </summary>
		public bool CanParticipateCheckIn
		{
			get { return !Exists || Vault.CheckedOutByLoginUser; }
		}

		/// <summary>
		/// A file that the user may see on the server and that nobody has checked out.
		/// </summary>
		public bool CanParticipateCheckOut
		{
			get { return Exists && Vault.Assessible && !Vault.CheckedOut; }
		}

		public bool CanParticipateUndoCheckOut
		{
			get { return Exists && Vault.CheckedOutByLoginUser; }
		}
	}
}
