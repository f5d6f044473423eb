/*
 * Serializable result of a reference lookup that pairs the references found with any errors
 * reported.
 */
namespace Autodesk.DataManagement.Client.Framework.Vault.Currency.FileSystem.FOS
{
	using global::Autodesk.Connectivity.WebServices;
	using global::Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
	using global::Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
	using global::System;
	using global::System.Collections.Generic;
	using global::System.IO;
	using global::System.Linq;
	using global::System.Runtime.Serialization;

	[DataContract]
	public class GetReferencesResult
	{
		public GetReferencesResult(Reference[] references, GetReferenceError[] referenceErrors)
		{
			this.References = references;
			// Errors is never null after construction, because a null argument becomes an empty
			// array. References is stored as given and can be null.
			this.Errors = referenceErrors != null ? referenceErrors : new GetReferenceError[] { };
		}

		[DataMember]
		public Reference[] References { get; private set; }

		[DataMember]
		public GetReferenceError[] Errors { get; private set; }
	}
}
