/*
 * Returns a file's references given its path and a fosIpjPath; implementers are disposable.
 */
using System;

namespace Autodesk.DataManagement.Client.Framework.Vault.Currency.FileSystem.FOS
{
	public interface IFileOperationsService : IDisposable
	{
		GetReferencesResult GetReferences(string file, string fosIpjPath);
	}
}
