/*
 * Decides which copy-design properties a user may edit and gathers the changed values to write
 * back into files. The constructor builds a provider lookup and subscribes to three model events,
 * and each of them rebuilds a map from file iteration ID to content source provider ID. The public
 * checks resolve a file's provider through both maps, then judge editability from the property's
 * mappings for that provider.
 */
namespace Autodesk.DataManagement.Client.Framework.Vault.Internal.CopyDesign
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Linq;
	using Connectivity.WebServices;
	using Currency.CopyDesign;
	using Currency.Entities;
	using Currency.Properties;
	using ExtensionMethods;
	using Autodesk.DataManagement.Client.Framework.Vault.ExtensionMethods;
	using Models;
	
	[EditorBrowsable(EditorBrowsableState.Never)]
	[Browsable(false)]
	public class CopyDesignPropertyEditor
	{

		#region FIELDS

		private CopyDesignModel m_model;
		/// <summary>
		/// Built once in the constructor, keyed by provider Id; ToDictionary throws if two
		/// providers share an Id.
		/// </summary>
		private readonly Dictionary<long, ContentSourceProvider> m_cntSrcIdLookUp;
		/// <summary>
		/// Starts empty, so until the first model event every lookup misses: IsPropertyEditable
		/// returns false and GetWriteBackProperties returns null.
		/// </summary>
		private Dictionary<long, long> m_filesCntSrcProviderId = new Dictionary<long, long>();

		#endregion //FIELDS

		#region CTOR

		public CopyDesignPropertyEditor(CopyDesignModel model)
		{
			this.m_model = model;
			IEnumerable<ContentSourceProvider> cntnProviders = m_model.Connection.ConfigurationManager.GetContentSourceProviders();
			m_cntSrcIdLookUp = cntnProviders.ToDictionary(t => t.Id, t => t);
			m_model.EndEvents += OnModel_EndEvents;
			m_model.ModelRefreshed += OnModel_ModelRefreshed;
			m_model.ReferencesAndDefinitionsChanged += OnModel_ReferencesAndDefinitionsChanged;
		}

		#endregion //CTOR

		#region PUBLIC

		public bool HasEditor(Currency.Properties.PropertyDefinition propDef)
		{
			// Excludes system properties, definitions with Id 0, and the one named "EntityIcon".
			return !propDef.IsSystem && propDef.Id != 0 && propDef.SystemName != "EntityIcon";
		}

		public bool IsPropertyEditable(long entityIterationId, Currency.Properties.PropertyDefinition propDef)
		{
			ContentSourceProvider cntSrcProvider = this.GetSourceProviderByFile(entityIterationId);
			if (cntSrcProvider != null) return IsPropertyInstanceEditable(cntSrcProvider.SystemName, propDef);
			return false;
		}

		public void SetPropertyValue(CopyDesignEntityDefinition definition, Currency.Properties.PropertyDefinition propDef, object value)
		{
			m_model.SetPropertyValue(definition, propDef, value);
		}

		public void SetPropertyValue(Currency.Properties.PropertyDefinition propDef, Dictionary<IEntity, object> entitiesValues)
		{
			m_model.SetPropertyValue(propDef, entitiesValues);
		}

		public List<PropWriteReq> GetWriteBackProperties(FileIteration file, out List<PropertyItem> vaultPropertiesToBeUpdated, string propertiesDateMappingOption)
		{
			// Set before the early returns, so callers see null here whenever the method returns
			// null.
			vaultPropertiesToBeUpdated = null;
			Dictionary<Currency.Properties.PropertyDefinition, PropertyValue> modPropValuesForFile = m_model.ModifiedValues.GetValues(file);

			if (modPropValuesForFile == null || modPropValuesForFile.Count == 0)
				return null;

			ContentSourceProvider csp = GetSourceProviderByFile(file.EntityIterationId);

			if (csp == null)
				return null;

			// Unwraps each PropertyValue to its raw value and asks for mappings of the "FILE"
			// entity class.
			return PropertyUtils.GetPropertiesToWriteBack(m_model.Connection, file,
														  modPropValuesForFile.ToDictionary(t => t.Key, t => t.Value.Value), csp, out vaultPropertiesToBeUpdated,
														  "FILE", propertiesDateMappingOption);

		}

		#endregion //PUBLIC

		#region EVENT HANDLERS

		private void OnModel_ReferencesAndDefinitionsChanged(object sender, ReferencesAndDefinitionChangesEventArgs e)
		{
			this.UpdateFileContentSrcProviders();
		}

		private void OnModel_ModelRefreshed(object sender, EventArgs e)
		{
			this.UpdateFileContentSrcProviders();
		}

		private void OnModel_EndEvents(object sender, EventArgs e)
		{
			this.UpdateFileContentSrcProviders();
		}
		#endregion //EVENT HANDLERS

		#region PRIVATE

		/// <summary>
		/// Replaces the whole map rather than patching it, so files dropped from the model lose
		/// their entries. Entities that are not file iterations become null entries in the list.
		/// </summary>
		private void UpdateFileContentSrcProviders()
		{
			var files = this.m_model.AllDefinitions.Union(this.m_model.AutoCopiedDefinitions).ToArray().Select(d => d.Entity as FileIteration).ToList();
			this.m_filesCntSrcProviderId = files.GetContentSourceIds(this.m_model.Connection);
		}

		private ContentSourceProvider GetSourceProviderByFile(long entityIterationId)
		{
			long cntnSrcProviderId;
			// Two-step lookup from iteration ID to provider ID to provider; a miss at either step
			// yields null.
			if (!m_filesCntSrcProviderId.TryGetValue(entityIterationId, out cntnSrcProviderId)) return null;
			ContentSourceProvider cntSrcProvider = null;
			m_cntSrcIdLookUp.TryGetValue(cntnSrcProviderId, out cntSrcProvider);
			return cntSrcProvider;
		}

		private bool IsPropertyInstanceEditable(String sourceProviderId, Currency.Properties.PropertyDefinition propDef)
		{
			// Only non-default mappings for this exact property are counted, and directions other
			// than the three below count toward neither total. With one WriteToVault and one
			// ReadWrite mapping the result is true; with only WriteToVault it is false.
			if (!propDef.Active) return false;

			int readonlyMappings = 0;
			int editableMappings = 0;

			foreach (ContentSourcePropertyMapping cspMap in propDef.Mappings.GetContentSourcePropertyMappings("FILE", sourceProviderId))
				if ((cspMap.PropertyDefinitionId == propDef.Id) && (!cspMap.IsDefaultValueMap))
					switch (cspMap.MappingDirection)
					{
						case Currency.Properties.MappingDirection.WriteToVault:
							readonlyMappings++; break;
						case Currency.Properties.MappingDirection.WriteToContentSource:
						case Currency.Properties.MappingDirection.ReadWrite:
							editableMappings++; break;
					}

			// Any single mapping that writes to the content source outweighs any number of
			// read-only ones.
			if (editableMappings > 0) return true;
			// no mapping was found, assume it to be editable in this case
			if (readonlyMappings == 0 && editableMappings == 0) return true;
			return false;
		}


		#endregion //PRIVATE

	}
}
