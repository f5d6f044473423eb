/*
 * Declares one hook by which an entity supplies its image as ImageInfo for a requested shell icon
 * size.
 */
using System.Diagnostics.CodeAnalysis;

using Autodesk.DataManagement.Client.Framework.Currency;

using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties;

namespace Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities
{
	public interface IEntityImageProvider
	{
		ImageInfo GetImage( ShellIconSize size );
	}
}
