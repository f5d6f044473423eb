/*
 * Per-provider contract for gathering the relationships a copy-design operation needs. It takes an
 * explicit Connection, the starting entities, gathering options, a drawing-design-mode flag and a
 * CancellationToken, and returns a CopyDesignGetRelationshipsResult.
 */
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Threading;

using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.FileSystem;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.CopyDesign;
using Autodesk.DataManagement.Client.Framework.Vault.Services;
using Autodesk.DataManagement.Client.Framework.Vault.Services.Connection;
using Autodesk.DataManagement.Client.Framework.Vault.Results;

namespace Autodesk.DataManagement.Client.Framework.Vault.Interfaces
{
	[EditorBrowsable( EditorBrowsableState.Never )]
	[Browsable( false )]
	public interface ICopyDesignEntityOperationProvider
	{
		/// <summary>
		/// The connection is passed on every call, unlike
		/// ICopyDesignEntityOperationManager.GetRelationships, which omits it; ct lets a long
		/// gather be cancelled.
		/// </summary>
		CopyDesignGetRelationshipsResult GetRelationships( Connection connection, IEnumerable<IEntity> entities, CopyDesignRelationshipGatheringOptions gatheringOptions, bool drawingDesignMode, CancellationToken ct );
	}
}
