/*
 * Gathers copy-design relationships from entities, gathering options, a drawing-design-mode flag
 * and a cancellation token, without taking a connection per call.
 */
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using System.ComponentModel;
using Autodesk.DataManagement.Client.Framework.Vault.Results;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.FileSystem;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.CopyDesign;

namespace Autodesk.DataManagement.Client.Framework.Vault.Services.Connection
{
	[EditorBrowsable( EditorBrowsableState.Never )]
	[Browsable( false )]
	public interface ICopyDesignEntityOperationManager
	{
		/// <summary>
		/// Unlike ICopyDesignEntityOperationProvider.GetRelationships there is no Connection
		/// parameter, so the connection comes from the manager rather than the call.
		/// </summary>
		CopyDesignGetRelationshipsResult GetRelationships( IEnumerable<IEntity>  entities, CopyDesignRelationshipGatheringOptions gatheringOptions, bool drawingDesignMode, CancellationToken ct );
	}
}
