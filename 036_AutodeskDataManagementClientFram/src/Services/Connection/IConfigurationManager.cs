/*
 * Exposes server configuration: entity classes, content source providers and three capability
 * flags. Internal entity classes can be added with only an id and display name, or through a
 * hidden overload that sets each feature flag.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using Autodesk.DataManagement.Client.Framework.Vault.Services;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties;

namespace Autodesk.DataManagement.Client.Framework.Vault.Services.Connection
{
	public interface IConfigurationManager
	{
		IEnumerable<EntityClass> GetEntityClasses();

		EntityClass AddInternalEntityClass( string id, string displayName );

		/// <summary>
		/// This overload takes eight supports flags and an isUserPresentable flag, and is hidden
		/// from IntelliSense and property grids.
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Never )]
		[Browsable( false )]
		EntityClass AddInternalEntityClass( string id, string displayName, bool supportsPropertyAdmin, bool supportsCategories, bool supportsRevisions, bool supportsLifecycle, bool supportsContentSourceMappings, bool supportsConstraints, bool supportsEquivalence, bool supportsLinks, bool isUserPresentable );

		EntityClass GetEntityClass( string eclassId );

		/// <summary>
		/// Providers can be found by system name or by Int64 id.
		/// </summary>
		ContentSourceProvider GetContentSourceProvider( string providerSysName );

		ContentSourceProvider GetContentSourceProvider( Int64 providerId );

		IEnumerable<ContentSourceProvider> GetContentSourceProviders();

		bool SupportsRevisions { get; }

		bool SupportsWindowsAuthentication { get; }

		bool SupportsMultiSite { get; }
	}
}
