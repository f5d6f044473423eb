/*
 * Plug-in contract that supplies browsing, parent lookup, revision lists, link and
 * persistable-info conversion and download checks for the entity classes it names. Every operation
 * takes the Connection explicitly, and the CopyDesign property hands out the matching copy-design
 * provider.
 */
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.FileSystem;
using Autodesk.DataManagement.Client.Framework.Vault.Services;
using Autodesk.DataManagement.Client.Framework.Vault.Services.Connection;
using Autodesk.DataManagement.Client.Framework.Vault.Results;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.PersistentId;

namespace Autodesk.DataManagement.Client.Framework.Vault.Interfaces
{
	public interface IEntityOperationProvider
	{
		/// <summary>
		/// Entity class ids this provider serves; IEntityOperationRegistrationService.GetProvider
		/// takes an entity class id as its lookup key.
		/// </summary>
		string[] SupportedEntityClasses { get; }
		/// <summary>
		/// showHidden is optional and false unless the caller passes it.
		/// </summary>
		IEnumerable<IEntity> GetBrowseChildren( Connection vltConn, IEntity entity, bool showHidden = false );
		bool CanBrowseChildren( Connection vltConn, IEntity entity );
		/// <summary>
		/// Both conversions return dictionaries keyed by the input Link or PersistableIdEntInfo, so
		/// a caller can match each input back to its entity.
		/// </summary>
		IDictionary<Link, IEntity> ConvertLinksToEntities( Connection vltConn, IEnumerable<Link> links );
		IDictionary<PersistableIdEntInfo, IEntity> ConvertEntInfosToEntities( Connection vltConn, IEnumerable<PersistableIdEntInfo> ents );
		IEntity GetParent( Connection vltConn, IEntity entity );
		IEnumerable<EntityRevision> GetSelectableRevisions( Connection vltConn, IEntity entity );
		bool CanDownloadOrCheckoutEntities( Connection vltConn, IEnumerable<IEntity> entities );
		ICopyDesignEntityOperationProvider CopyDesign { get; }
	}
}
