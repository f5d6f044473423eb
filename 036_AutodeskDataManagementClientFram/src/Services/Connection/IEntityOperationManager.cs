/*
 * Connection-level counterpart of IEntityOperationProvider: the same browse, parent, revision and
 * download checks without a Connection argument, plus persistable id handling and the copy-design
 * manager.
 */
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using Autodesk.DataManagement.Client.Framework.Vault.Results;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.FileSystem;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.PersistentId;


namespace Autodesk.DataManagement.Client.Framework.Vault.Services.Connection
{
	public interface IEntityOperationManager
	{
		IEnumerable<IEntity> GetBrowseChildren( IEntity entity, bool showHidden = false );
		bool CanBrowseChildren( IEntity entity );
		/// <summary>
		/// Hidden from IntelliSense only; no Browsable attribute is applied here.
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Never )]
		IDictionary<Link, IEntity> ConvertLinksToEntities( IEnumerable<Link> links );
		IEntity GetParent( IEntity entity );
		IEnumerable<EntityRevision> GetSelectableRevisions( IEntity entity );
		bool CanDownloadOrCheckoutEntities( IEnumerable<IEntity> entities );
		/// <summary>
		/// Persistable ids form a chain: entities map to strings here, ResolvePersistableIds maps
		/// strings to PersistableIdEntInfo, and ConvertEntInfosToIEntities maps those back to
		/// entities.
		/// </summary>
		IDictionary<IEntity, string> GetPersistableIds( IEnumerable<IEntity> entities, bool getLatest );
		IDictionary<string, PersistableIdEntInfo> ResolvePersistableIds( IEnumerable<string> persistableIds );
		IDictionary<PersistableIdEntInfo, IEntity> ConvertEntInfosToIEntities( IEnumerable<PersistableIdEntInfo> entIfos );
		ICopyDesignEntityOperationManager CopyDesign { get; }
	}
}
