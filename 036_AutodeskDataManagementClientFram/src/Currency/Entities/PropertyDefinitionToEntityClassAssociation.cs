/*
 * Pairs an entity class with the direction in which a property definition may be mapped for it;
 * the one-argument constructor assumes ReadWrite. Both values are fixed at construction and
 * exposed read-only.
 */
namespace Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities
{
	using global::Autodesk.Connectivity.WebServices;
	using global::Autodesk.DataManagement.Client.Framework.Currency;
	using global::Autodesk.DataManagement.Client.Framework.Internal;
	using global::Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
	using global::Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties;
	using global::Autodesk.DataManagement.Client.Framework.Vault.Internal;
	using global::System;
	using global::System.Collections;
	using global::System.Collections.Generic;
	using global::System.IO;
	using global::System.Linq;

	public sealed class PropertyDefinitionToEntityClassAssociation
	{
		private EntityClass m_eclass;
		private SupportedMappingDirection m_supportedMappingDir;

		public PropertyDefinitionToEntityClassAssociation(EntityClass eclass, SupportedMappingDirection supportMappingDir)
		{
			this.m_eclass = eclass;
			this.m_supportedMappingDir = supportMappingDir;
		}

		public PropertyDefinitionToEntityClassAssociation(EntityClass eclass)
		{
			this.m_eclass = eclass;
			this.m_supportedMappingDir = SupportedMappingDirection.ReadWrite;
		}

		/// <summary>
		/// Returned as stored; EntityClass equality depends only on its Id.
		/// </summary>
		public EntityClass EntityClass => this.m_eclass;

		public SupportedMappingDirection SupportedMappingDir => this.m_supportedMappingDir;
	}
}
