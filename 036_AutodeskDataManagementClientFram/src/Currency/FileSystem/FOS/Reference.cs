namespace Autodesk.DataManagement.Client.Framework.Vault.Currency.FileSystem.FOS
{
	using global::System.Runtime.Serialization;

	/// <summary>
	/// One reference the file operations service found in a file: the path of the file it points
	/// to, and whether that file lives in the cloud rather than on a local or vault path.
	/// </summary>
	[DataContract]
	public class Reference
	{
		public Reference(string child, bool isCloud)
		{
			this.Child = child;
			this.IsCloud = isCloud;
		}

		[DataMember]
		public string Child { get; private set; }

		[DataMember]
		public bool IsCloud { get; private set; }
	}
}
