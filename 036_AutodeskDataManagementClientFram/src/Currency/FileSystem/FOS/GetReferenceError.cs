/*
 * Carries one reference lookup failure as serializable data: a provider name, a file name and the
 * exception as text. The setters are private, so values come only from the constructor or from
 * data contract deserialization.
 */
namespace Autodesk.DataManagement.Client.Framework.Vault.Currency.FileSystem.FOS
{
	using global::Autodesk.Connectivity.WebServices;
	using global::Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
	using global::System;
	using global::System.Collections.Generic;
	using global::System.IO;
	using global::System.Linq;
	using global::System.Runtime.Serialization;

	[DataContract]
	public class GetReferenceError
	{
		public GetReferenceError(string providerName, string fileName, string exception)
		{
			this.ProviderName = providerName;
			this.FileName = fileName;
			this.Exception = exception;
		}

		[DataMember]
		public string ProviderName { get; private set; }

		[DataMember]
		public string FileName { get; private set; }

		[DataMember]
		public string Exception { get; private set; }
	}
}
