/*
 * Caches FileIdentity values keyed by absolute file path, with checksum updates, removal,
 * clearing, and saving to or loading from a file. Hidden from editor browsing.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;

using Autodesk.DataManagement.Client.Framework.Forms;
using Autodesk.DataManagement.Client.Framework.Currency;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.FileSystem;
using Autodesk.DataManagement.Client.Framework.Vault.Services;
using Autodesk.DataManagement.Client.Framework.Vault.Services.Connection;

namespace Autodesk.DataManagement.Client.Framework.Vault.Interfaces
{
	[EditorBrowsable( EditorBrowsableState.Never )]
	[Browsable( false )]
	public interface IFileIdentityCache
	{
		/// <summary>
		/// throwException is optional and false unless given.
		/// </summary>
		FileIdentity GetFileIdentity( FilePathAbsolute filePath, bool throwException = false );
		void UpdateFileIdentity( FilePathAbsolute filePath, Int32 checksum );
		void DeleteFileIdentity( FilePathAbsolute filePath );
		void Clear();
		void Save( FilePathAbsolute filePath );
		/// <summary>
		/// Load reports its outcome as a bool, while Save reports none, so only a load tells the
		/// caller whether it succeeded.
		/// </summary>
		bool Load( FilePathAbsolute filePath );
	}
}
