namespace Autodesk.DataManagement.Client.Framework.Vault.Models
{
    using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
    using Autodesk.DataManagement.Client.Framework.Vault.Currency.CopyDesign;
    using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
    using Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties;
    using Autodesk.DataManagement.Client.Framework.Vault.Currency.Restrictions;
    using Autodesk.DataManagement.Client.Framework.Vault.Internal.CopyDesign;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;

    public sealed partial class CopyDesignModel
    {
        /// <summary>
        /// Allows overriding the new names of several new definition to copy at once. Entities that don't match any new definitions are ignored.
        /// </summary>
        /// <param name="defsNamesDict">The new names.</param>
        public void SetCopiedDefinitionsNameOverride(Dictionary<IEntity, string> defsNamesDict)
        {
            if (defsNamesDict == null)
            {
                throw new ArgumentNullException(nameof(defsNamesDict));
            }

            // Collects definitions and names first so that every scheme is forced to None in one
            // modifying scope before any name is set in a second scope.
            List<CopyDesignEntityDefinition> definitionsNumberingSchemesChanged = new List<CopyDesignEntityDefinition>();
            List<Tuple<CopyDesignEntityDefinition, string>> pendingDefinitionsNameChangedEvent = new List<Tuple<CopyDesignEntityDefinition, string>>();

            using (BeginEndEventsScoper_())
            {
                foreach (IEntity entity in defsNamesDict.Keys)
                {
                    CopyDesignEntityDefinition def = AllDefinitions.FirstOrDefault(t => t.Entity.Equals(entity));

                    string newName;
                    if (def == null || !defsNamesDict.TryGetValue(entity, out newName))
                    {
                        continue;
                    }

                    if (def.AutoCopiedInfo != null)
                    {
                        using (ModifyingActionScoper_())
                        {
                            // Handle Auto copied definition, make it copied.
                            def.CalculateAutoCopiedAndRequiresEditIfInvalid();
                            // An auto-copied definition is recalculated and skipped, so the
                            // requested new name is dropped and no name or scheme event is queued
                            // for it.
                            continue;
                        }
                    }

                    CopyDesignEntityDefinition targetDef = def;

                    CopyDesignEntityDefinition.DefinitionCopyInfo copyInfo = def.CopyInfo;
                    if (copyInfo == null)
                    {
                        using (ModifyingActionScoper_())
                        {
                            // The copy replaces def from here on, so the override and the event
                            // apply to the new copied definition.
                            targetDef = CopyDefinition(def);
                        }
                        copyInfo = targetDef.CopyInfo;
                    }
                    if (copyInfo == null)
                    {
                        // Reached only if copying produced no CopyInfo.
                        throw new NullReferenceException("copyInfo");
                    }

                    // force none numbering scheme only once
                    if (copyInfo.NumberingScheme != m_noneNumberingScheme)
                    {
                        // Only definitions not already on None are collected, so each scheme is
                        // set once and only these appear in the event.
                        definitionsNumberingSchemesChanged.Add(targetDef);
                    }

                    pendingDefinitionsNameChangedEvent.Add(new Tuple<CopyDesignEntityDefinition, string>(targetDef, newName));
                }

                using (ModifyingActionScoper_())
                {
                    foreach (CopyDesignEntityDefinition def in definitionsNumberingSchemesChanged)
                    {
                        SetDefinitionNumberingScheme(def, m_noneNumberingScheme);
                    }
                }

                using (ModifyingActionScoper_())
                {
                    foreach (Tuple<CopyDesignEntityDefinition, string> tuple in pendingDefinitionsNameChangedEvent)
                    {
                        tuple.Item1.CopyInfo.SetNameOverride(tuple.Item2);
                        PendingEvent_DefinitionsNameChanged(tuple.Item1);
                    }
                }
            }

            // Event for numbering scheme change
            if (definitionsNumberingSchemesChanged.Any())
            {
                // Raised after the events scope is disposed, once per call, carrying every
                // definition whose scheme was changed to None.
                DefinitionsNameAndSchemeChanged?.Invoke(
                    this,
                    new CopyDesignDefinitionsEventArgs(definitionsNumberingSchemesChanged));
            }
        }

        /// <summary>
        /// Sets the new name to a copied definition overriding calculated file name.
        /// If the definition used a numbering scheme it will be replaced with None because file name and numberings schemes are not compatible.
        /// </summary>
        /// <param name="definition">The definition to set the new name to.</param>
        /// <param name="newName">The new name to set to the file.</param>
        /// <exception cref="System.ArgumentNullException">definition</exception>
        /// <exception cref="System.NullReferenceException">copyInfo</exception>
        public void SetCopiedDefinitionsNameOverride(CopyDesignEntityDefinition definition, string newName)
        {
            if (definition == null)
            {
                throw new ArgumentNullException(nameof(definition));
            }
            // In bulk mode only the name is recorded, keyed by entity, so the last call wins. The
            // numbering scheme is not forced to None here, and EndBulkUpdate only replays
            // SetNameOverride, so a postponed name never changes the scheme.
            if (m_bulkUpdate)
            {
                m_postponedNameUpdate[definition.Entity] = newName;
                return;
            }

            CopyDesignDefinitionsEventArgs numberingSchemeChangedEventArgs = null;

            using (BeginEndEventsScoper_())
            {
                CopyDesignEntityDefinition.DefinitionCopyInfo copyInfo = definition.CopyInfo;
                if (copyInfo == null)
                {
                    using (ModifyingActionScoper_())
                    {
                        // The parameter is reassigned to the copy, so the scheme change, the
                        // override and the events all target the copied definition, not the one
                        // passed in.
                        definition = CopyDefinition(definition);
                    }
                    copyInfo = definition.CopyInfo;
                }
                if (copyInfo == null)
                {
                    throw new NullReferenceException("copyInfo");
                }

                // None the numbering scheme since file name and numbering scheme are mutually exclusive.
                if (copyInfo.NumberingScheme != m_noneNumberingScheme)
                {
                    using (ModifyingActionScoper_())
                    {
                        SetDefinitionNumberingScheme(definition, m_noneNumberingScheme);
                    }
                    // The event is built here but raised only after the events scope closes.
                    numberingSchemeChangedEventArgs =
                        new CopyDesignDefinitionsEventArgs(new CopyDesignEntityDefinition[] { definition });
                }

                using (ModifyingActionScoper_())
                {
                    copyInfo.SetNameOverride(newName);
                    PendingEvent_DefinitionsNameChanged(definition);
                }
            }

            // Event for numbering scheme change
            if (numberingSchemeChangedEventArgs != null)
            {
                DefinitionsNameAndSchemeChanged?.Invoke(this, numberingSchemeChangedEventArgs);
            }
        }

        /// <summary>
        /// Sets the new name to a copied definition overriding calculated file name without changing the numbering scheme.
        /// </summary>
        /// <param name="definition">The definition to set the new name to.</param>
        /// <param name="newName">The new name to set to the file.</param>
        /// <exception cref="System.ArgumentNullException">definition</exception>
        public void SetCopiedDefinitionsNameOverrideWithoutChangeNumberingScheme(
            CopyDesignEntityDefinition definition,
            string newName,
            bool clearNewName = false)
        {
            if (definition == null)
            {
                throw new ArgumentNullException(nameof(definition));
            }

            using (BeginEndEventsScoper_())
            using (ModifyingActionScoper_())
            {
                CopyDesignEntityDefinition.DefinitionCopyInfo copyInfo = definition.CopyInfo;
                if (copyInfo == null)
                {
                    // Unlike the other overloads, this one never copies. The caller must pass an
                    // already copied definition.
                    throw new InvalidOperationException("Name override can only be set on a copied definition.");
                }

                if (clearNewName)
                {
                    // Clears NewName before the override is set so both take effect in the same
                    // modifying scope.
                    definition.NewName = null;
                }
                copyInfo.SetNameOverride(newName);
                PendingEvent_DefinitionsNameChanged(definition);
            }
        }

        /// <summary>
        /// Gets the connection to the vault.
        /// </summary>
        /// <value>The connection.</value>
        public Connection Connection
        {
            get { return m_connection; }
        }

        /// <summary>
        /// Starts the bulk updates
        /// Every PropertyValue must be set with modify rights.
        /// By calling StartBulkUpdate every modification of PropertyVales will be postponed until EndBulkUpdate got called.
        /// In this period the copy action not be executed for each Definition and the PropertyValue nor will events be raised (e.g. DefinitionsNameChanged)
        /// If a modified PropertyValue results in calculation of a new copy execution it raises an exception and throws away the changes
        /// </summary>
        [Browsable(false)]
        public void StartBulkUpdate()
        {
            // Nested starts are ignored and not counted, so a single EndBulkUpdate ends bulk mode.
            if (m_bulkUpdate)
            {
                return;
            }

            m_bulkUpdate = true;
            // Fresh dictionaries on every start. Outside bulk mode they are null, so only code
            // guarded by m_bulkUpdate may touch them.
            m_postponedUpdate = new Dictionary<IEntity, Dictionary<PropertyDefinition, object>>();
            m_postponedNameUpdate = new Dictionary<IEntity, string>();
            m_postponedPathUpdate = new Dictionary<IEntity, string>();
        }

        /// <summary>
        /// Ends the bulk updates.
        /// </summary>
        [Browsable(false)]
        public void EndBulkUpdate()
        {
            // A call without a matching StartBulkUpdate does nothing.
            if (!m_bulkUpdate)
            {
                return;
            }

            // The flag is cleared before the replay, while the postponed dictionaries stay
            // readable until the end of the method.
            m_bulkUpdate = false;

            // Merges the entities from all three postponed maps so each entity is handled once, in
            // the order name, then path, then properties.
            HashSet<IEntity> allEntities = new HashSet<IEntity>(m_postponedUpdate.Keys);
            foreach (IEntity entity in m_postponedNameUpdate.Keys)
            {
                allEntities.Add(entity);
            }
            foreach (IEntity entity in m_postponedPathUpdate.Keys)
            {
                allEntities.Add(entity);
            }

            using (BeginEndEventsScoper_())
            {
                using (ModifyingActionScoper_())
                {
                    foreach (IEntity entity in allEntities)
                    {
                        CopyDesignEntityDefinition def = AllDefinitions.FirstOrDefault(t => (t.Entity == entity));

                        // Update name following name overrides.
                        if (m_postponedNameUpdate.TryGetValue(entity, out string newName))
                        {
                            def = CopyDefinition(def);
                            // Reads the calculated name and discards it before the override is
                            // set. Keep this read ahead of SetNameOverride.
                            _ = def.CopyInfo.Name;
                            def.CopyInfo.SetNameOverride(newName);
                        }

                        // Update path following folder overrides.
                        if (m_postponedPathUpdate.TryGetValue(entity, out string destinationPath))
                        {
                            // CopyDefinition is called again for the path step, and def keeps the
                            // latest result for the later steps.
                            def = CopyDefinition(def);
                            def.CopyInfo.SetDestinationFolderOverride(destinationPath);
                        }

                        // Update properties following AI/OJD
                        if (m_postponedUpdate.TryGetValue(entity, out Dictionary<PropertyDefinition, object> postponedValues))
                        {
                            foreach (KeyValuePair<PropertyDefinition, object> postponedUpdate in postponedValues)
                            {
                                m_modifiedValues.SetValue(def.Entity, postponedUpdate.Key, postponedUpdate.Value);
                                // Counts once per postponed entity and property pair. Setting one
                                // property three times during a bulk update adds 1 here, while the
                                // same three calls outside bulk mode add 3.
                                IncreasePropMod();
                            }

                            // Uses the same rule as UpdateCopyAction: only a definition that is
                            // not auto-copied, not edited and not do-not-edit is copied after a
                            // property change.
                            if (!def.IsAutoCopied() && !def.IsEdited() && !def.IsDoNotEdit)
                            {
                                def = CopyDefinition(def);
                            }
                        }

                        // One name-changed event is queued for every touched entity, even when
                        // only properties changed.
                        PendingEvent_DefinitionsNameChanged(def);
                    }
                }
            }
            // Dropped only after both scopes are disposed, which brings back the null state used
            // outside bulk mode.
            m_postponedUpdate = null;
            m_postponedNameUpdate = null;
            m_postponedPathUpdate = null;
        }

        /// <summary>
        /// Gets the copy design property editor.
        /// </summary>
        /// <value>The copy design property editor.</value>
        [Browsable(false)]
        public CopyDesignPropertyEditor CopyDesignPropEditor
        {
            get
            {
                return m_copyDesignPropEditor;
            }
        }

        /// <summary>
        /// Sets the property value.
        /// </summary>
        /// <param name="definition">The definition.</param>
        /// <param name="propDef">The property definition.</param>
        /// <param name="value">The value.</param>
        [Browsable(false)]
        public void SetPropertyValue(CopyDesignEntityDefinition definition, PropertyDefinition propDef, object value)
        {
            if (m_bulkUpdate)
            {
                // Values are grouped per entity and per property, so a repeated set of the same
                // property replaces the earlier postponed value.
                if (!m_postponedUpdate.TryGetValue(definition.Entity, out Dictionary<PropertyDefinition, object> postponedValues))
                {
                    postponedValues = new Dictionary<PropertyDefinition, object>();
                    m_postponedUpdate[definition.Entity] = postponedValues;
                }
                postponedValues[propDef] = value;
            }
            else
            {
                // The value is stored and counted before the copy action is updated, so
                // UpdateCopyAction sees the new value.
                m_modifiedValues.SetValue(definition.Entity, propDef, value);
                IncreasePropMod();

                using (BeginEndEventsScoper_())
                using (ModifyingActionScoper_())
                {
                    UpdateCopyAction(definition);
                    PendingEvent_DefinitionsNameChanged(definition);
                }
            }
        }

        /// <summary>
        /// Sets the property value for multiple entities.
        /// </summary>
        /// <param name="propDef">The prop definition.</param>
        /// <param name="entitiesValues">The values for aprops - keys are the entities.</param>
        [Browsable(false)]
        public void SetPropertyValue(PropertyDefinition propDef, Dictionary<IEntity, object> entitiesValues)
        {
            if (entitiesValues == null)
            {
                throw new ArgumentNullException(nameof(entitiesValues));
            }

            using (BeginEndEventsScoper_())
            {
                foreach (KeyValuePair<IEntity, object> pair in entitiesValues)
                {
                    IEntity ent = pair.Key;
                    object val = pair.Value;

                    // Looks up by Equals, as the name overload does, while EndBulkUpdate compares
                    // references with ==.
                    CopyDesignEntityDefinition def = AllDefinitions.FirstOrDefault(t => t.Entity.Equals(ent));
                    m_modifiedValues.SetValue(def.Entity, propDef, val);
                    IncreasePropMod();

                    using (ModifyingActionScoper_())
                    {
                        // Each entity gets its own modifying scope inside the shared events scope.
                        UpdateCopyAction(def);
                        PendingEvent_DefinitionsNameChanged(def);
                    }
                }
            }
        }

        /// <summary>
        /// Gets the modified values.
        /// </summary>
        /// <value>The modified values.</value>
        [Browsable(false)]
        public PropertyValues ModifiedValues
        {
            get
            {
                return m_modifiedValues;
            }
        }

        /// <summary>
        /// Gets the number of prop modifications since last Reset.
        /// </summary>
        /// <returns></returns>
        [Browsable(false)]
        public long GetNumberOfPropMod()
        {
            // The counter only grows through IncreasePropMod and returns to zero only through
            // ResetNumberOfPropMod or the full cleanup.
            return m_numberOfPropMod;
        }

        /// <summary>
        /// Resets the number of prop modifications.
        /// </summary>
        [Browsable(false)]
        public void ResetNumberOfPropMod()
        {
            this.m_numberOfPropMod = 0;
        }

        #region Private Methods

        /// <summary>
        /// Increases the number of prop modifications.
        /// </summary>
        private void IncreasePropMod()
        {
            ++m_numberOfPropMod;
        }

        /// <summary>
        /// Cleanups the modified properties.
        /// </summary>
        private void CleanupModifiedProperties()
        {
            // The full cleanup resets the counter, while the per-definition cleanup leaves it
            // unchanged.
            ResetNumberOfPropMod();
            foreach (PropertyValue v in m_modifiedValues.GetValues())
            {
                m_modifiedValues.RemoveValue(v.Entity, v.PropertyDefinition);
            }
        }

        /// <summary>
        /// Cleanups the modified properties.
        /// </summary>
        /// <param name="definitions">The definitions to remove properties for.</param>
        private void CleanupModifiedProperties(IEnumerable<CopyDesignEntityDefinition> definitions)
        {
            // Null entries are skipped.
            foreach (CopyDesignEntityDefinition definition in definitions.Where(t => (t != null)))
            {
                CleanupModifiedProperties(definition);
            }
        }

        /// <summary>
        /// Cleanups the modified properties.
        /// </summary>
        /// <param name="definitions">The definitions to remove properties for.</param>
        private void CleanupModifiedProperties(CopyDesignEntityDefinition definitions)
        {
            // The keys are copied into a list first so values can be removed without enumerating
            // the collection being changed.
            foreach (PropertyDefinition def in new List<PropertyDefinition>(m_modifiedValues.GetValues(definitions.Entity).Keys))
            {
                m_modifiedValues.RemoveValue(definitions.Entity, def);
            }
        }

        /// <summary>
        /// Updates the copy action.
        /// </summary>
        /// <param name="definition">The definition.</param>
        private void UpdateCopyAction(CopyDesignEntityDefinition definition)
        {
                // Auto-copied, edited and do-not-edit definitions keep their current action. Every
                // other definition is copied.
                if (!definition.IsAutoCopied() && !definition.IsEdited() && !definition.IsDoNotEdit)
                {
                    CopyDefinition(definition);
                }
        }

        #region Definitions

        /// <summary>
        /// Gets the existing definitions.
        /// </summary>
        /// <value>The existing definitions.</value>
        private IEnumerable<CopyDesignEntityDefinition> ExistingDefinitions
        {
            get
            {
                return m_entityToExistingDefinitions.Values;
            }
        }

        /// <summary>
        /// Gets the existing definitions which are used by at least one reference.
        /// </summary>
        /// <remarks>To migrate from existing references to existing definitions. Use one of the <c>GetDefinitionToReferencesFrom</c> methods.</remarks>
        /// <value>The existing definitions.</value>
        private IEnumerable<CopyDesignEntityDefinition> ReferencedExistingDefintions
        {
            get
            {
                // Excludes existing definitions that no reference uses.
                // AllDefinitionsIncludingUnReferenced keeps them.
                return ExistingDefinitions.Where(d => !m_unreferencedExistingDefinitions.Contains(d));
            }
        }

        /// <summary>
        /// Gets all definitions including the unreferenced existing definitions. It concats the unreferenced existing and copied ones.
        /// </summary>
        /// <value>The existing definitions.</value>
        private IEnumerable<CopyDesignEntityDefinition> AllDefinitionsIncludingUnReferenced
        {
            get
            {
                return ExistingDefinitions.Concat(m_copiedDefinitions);
            }
        }

        /// <summary>
        /// Gets the entities to gather for.
        /// </summary>
        /// <value>The entities to gather for.</value>
        private IEnumerable<IEntity> EntitiesToGatherFor
        {
            // ToList takes a snapshot, so later changes to the added or replacement entities do
            // not show in a result already returned.
            get { return m_addedEntities.Concat(m_replacementTargetEntities.Keys).ToList(); }
        }

        /// <summary>
        /// Gets the copied definitions for current definition mode.
        /// </summary>
        /// <value>The copied definitions for current mode.</value>
        private IEnumerable<CopyDesignEntityDefinition> GetCopiedDefinitionsForCurrentMode()
        {
            return FilterDefinitionsForCurrentMode(m_copiedDefinitions);
        }

        /// <summary>
        /// Gets all definitions for current mode.
        /// </summary>
        /// <value>All definitions for current mode.</value>
        private IEnumerable<CopyDesignEntityDefinition> GetAllDefinitionsForCurrentMode()
        {
            // Unreferenced existing definitions are excluded before the mode filter.
            var tmp = GetAllReferencedDefinitions();
            return FilterDefinitionsForCurrentMode(tmp);
        }

        private IEnumerable<CopyDesignEntityDefinition> GetAllReferencedDefinitions()
        {
            return ReferencedExistingDefintions.Concat(m_copiedDefinitions);
        }

        private IEnumerable<CopyDesignEntityDefinition> GetAllDefinitionsIncludingUnreferencedExistingDefinitions()
        {
            return ExistingDefinitions.Concat(m_copiedDefinitions);
        }

        #endregion Definitions


        #region references for current drawing support mode

        /// <summary>
        /// Gets the all references dependant on the current drawing/design mode.
        /// </summary>
        /// <value>All references for current mode.</value>
        private IEnumerable<CopyDesignReference> GetAllReferencesForCurrentMode()
        {
            var tmp = GetAllReferences();
            return FilterReferencesForCurrentMode(tmp);
        }

        /// <summary>
        /// Gets all references.
        /// </summary>
        /// <value>All references.</value>
        private IEnumerable<CopyDesignReference> GetAllReferences()
        {
            // Root references come first, then real references.
            return m_rootReferences.Concat(m_realReferences);
        }

        private IEnumerable<CopyDesignReference> FilterReferencesForCurrentMode(IEnumerable<CopyDesignReference> references)
        {
            return FilterReferencesForMode(references, m_drawingDesignMode);
        }

        private IEnumerable<CopyDesignReference> FilterReferencesForMode(IEnumerable<CopyDesignReference> references, bool drawingDesignMode)
        {
            // Drawing design mode returns the input unchanged. Otherwise drawing-only references
            // are removed.
            if (drawingDesignMode)
            {
                return references;
            }
            else
            {
                return references.Where(r => !IsReferenceForDrawingDesignModeOnly(r));
            }
        }

        private IEnumerable<CopyDesignEntityDefinition> FilterDefinitionsForCurrentMode(IEnumerable<CopyDesignEntityDefinition> definitions)
        {
            return FilterDefinitionsForMode(definitions, m_drawingDesignMode);
        }

        private IEnumerable<CopyDesignEntityDefinition> FilterDefinitionsForMode(IEnumerable<CopyDesignEntityDefinition> definitions, bool drawingDesignMode)
        {
            // Same rule as for references: all definitions in drawing design mode, drawing-only
            // ones removed otherwise.
            if (drawingDesignMode)
            {
                return definitions;
            }
            else
            {
                return definitions.Where(d => !IsDefinitionForDrawingDesignModeOnly(d));
            }
        }

        #endregion references for current drawing support mode

        private IEnumerable<CopyDesignRestriction> findMissingLocationRestrictions()
        {
            List<CopyDesignRestriction> ret = new List<CopyDesignRestriction>();

            foreach (CopyDesignEntityDefinition def in this.CopiedDefinitions)
            {
                // Both null and empty paths count as missing. Each such copied definition gives
                // one restriction, and when none are missing the result is an empty list.
                if (String.IsNullOrEmpty(def.CopyInfo.DestinationFolderPath))
                {
                    CopyDesignRestriction rest = new CopyDesignRestriction(def, Resource.CopyDesignMissingDestinationLocation, "");
                    ret.Add(rest);
                }
            }

            return ret;
        }
        #endregion
    }
}
