/*
 * Supplies and applies property edits for the copy-design grid on top of a CopyDesignModel.
 * GetEditor picks an editor kind per property, and IsPropertyInstanceEditable decides per row
 * whether a cell may be edited and records that row's current name and destination folder, which
 * ValidatePropertyEdit passes by reference to the shared validation helper. EditProperty applies a
 * value at once, or between BeginReplaceAll and EndReplaceAll it queues the value per property and
 * child entity so EndReplaceAll can hand each property's edits over in one batch. Name and
 * destination-path edits go to the model's override methods, and other properties go through the
 * model's CopyDesignPropertyEditor.
 */
using Autodesk.DataManagement.Client.Framework.Vault.Internal.CopyDesign;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.CopyDesign;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Currency;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Currency.CopyDesign;
using Autodesk.DataManagement.Client.Framework.Vault.Models;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Internal.CopyDesign
{
    class CopyDesignPropertyEditorProvider : Autodesk.DataManagement.Client.Framework.Vault.Forms.Interfaces.IPropertyEditorProvider
    {
        #region Consts

        /// <summary>
        /// System name that marks the name column; it is compared with
        /// PropertyDefinition.SystemName throughout, as the literal "CopyDesign:DestinationPath" is
        /// for the destination folder.
        /// </summary>
        const string NamePropDefId = "Name";

        #endregion

        CopyDesignModel m_model;
        /// <summary>
        /// Name and destination folder of the row last checked by IsPropertyInstanceEditable; both
        /// are passed by reference into CopyDesignPropertyUtils.ValidatePropertyEdit.
        /// </summary>
        string m_lastValidName;
        string m_lastValidDestinationFolder;
        /// <summary>
        /// Null outside a replace-all pass; while set, EditProperty queues values here by property
        /// and then by child entity instead of applying them.
        /// </summary>
        Dictionary<PropertyDefinition, Dictionary<IEntity,object>> m_replaceAllChanges;

        public CopyDesignPropertyEditorProvider(CopyDesignModel model)
        {
            m_model = model;
        }

        public Autodesk.DataManagement.Client.Framework.Vault.Forms.Currency.PropertyEditor GetEditor(PropertyDefinition propDef)
        {
            // Checked in order: destination path and name get fixed editors before the property
            // editor is asked whether it has an editor at all.
            if (propDef.SystemName == "CopyDesign:DestinationPath")
                return Currency.PropertyEditor.VaultFolderEditorTextBox;
            else if (propDef.SystemName == NamePropDefId)
            {
                return Currency.PropertyEditor.TextBox;
            }
            else if (CopyDesignPropEditor.HasEditor(propDef)== false)
                return Currency.PropertyEditor.None;

            return Currency.PropertyEditor.Default;
        }

        public bool IsPropertyInstanceEditable(IEntity entity, PropertyDefinition propDef)
        {
            // Only reference rows that carry a reference can be edited; any other entity gives
            // false.
            ReferenceEntity refEntity = entity as ReferenceEntity;
            if (refEntity == null || refEntity.Reference == null)
                return false;

            var status = refEntity.Reference.Status;
            bool isName = propDef.SystemName == NamePropDefId;
            // The name is editable for two statuses outright, and for
            // NoRevisionAlreadyExistsNamingScheme only when the child is being copied.
            bool isEditableName = isName && (status == CopyDesignReference.StatusEnum.RevisionAlreadyExistsNamingScheme ||
                status == CopyDesignReference.StatusEnum.UpdatedNoRevisionScheme ||
                (status == CopyDesignReference.StatusEnum.NoRevisionAlreadyExistsNamingScheme && (refEntity.Reference.Child?.IsCopy ?? false)));

            var scheme = refEntity.Reference.Child?.CopyInfo?.NumberingScheme;
            // A copied child whose numbering scheme is not the model's None scheme keeps its name
            // locked even when the status would allow renaming.
            if (isEditableName && (refEntity.Reference.Child?.IsCopy ?? false) && (scheme != m_model.NoneNumberingScheme))
                return false;

            bool isDestinationPath = propDef.SystemName == "CopyDesign:DestinationPath";

            // Updated during the editability check, so these fields hold this row's values when
            // its edit is validated next.
            if (isEditableName && m_lastValidName != refEntity.EntityName)
                this.m_lastValidName = refEntity.EntityName;
            if (isDestinationPath && m_lastValidDestinationFolder != refEntity.Reference.Child.FolderPath)
                this.m_lastValidDestinationFolder = refEntity.Reference.Child.FolderPath;

            // Any other property defers to the property editor, looked up by the base entity's
            // iteration id.
            return isEditableName || isDestinationPath || CopyDesignPropEditor.IsPropertyEditable(refEntity.BaseEntity.EntityIterationId, propDef);
        }

        public bool ValidatePropertyEdit(IEntity entity, object entityData, PropertyDefinition propDef, ref object editValue, BaseContainerValidateEditorEventArgs e)
        {
            return CopyDesignPropertyUtils.ValidatePropertyEdit(ref editValue, propDef, ref m_lastValidName, ref m_lastValidDestinationFolder, e);
        }

        /// <summary>
        /// These status rules gate name edits in EditProperty. Other edits reported editable
        /// by IsPropertyInstanceEditable are applied whatever the status.
        /// </summary>
        bool IsEditable(ReferenceEntity refEntity)
        {
            if (refEntity == null || refEntity.Reference == null)
                return false;

            var status = refEntity.Reference.Status;
            if (status == CopyDesignReference.StatusEnum.RevisionAlreadyExistsNamingScheme ||
                status == CopyDesignReference.StatusEnum.UpdatedNoRevisionScheme)
                return true;

            // Unlike IsPropertyInstanceEditable, these rules do not look at the numbering scheme.
            if (status == CopyDesignReference.StatusEnum.NoRevisionAlreadyExistsNamingScheme)
                return refEntity.Reference.Child.IsCopy;

            return false;
        }

        public void EditProperty(IEntity entity, object entityData, PropertyDefinition propDef, object editValue)
        {
            ReferenceEntity referenceEntity = entity as ReferenceEntity;
            // Name edits on a row whose status forbids renaming are dropped here without any
            // change.
            if (referenceEntity == null || referenceEntity.Reference == null ||
                (propDef.SystemName == NamePropDefId && !IsEditable(referenceEntity)))
                return;

            if (propDef.SystemName == "CopyDesign:DestinationPath" || propDef.SystemName == NamePropDefId)
            {
                // An empty trim array makes TrimStart remove leading white space, so "  Bolt"
                // becomes "Bolt"; trailing spaces stay.
                string editValueString = Convert.ToString(editValue).TrimStart( new char[]{});
                if (this.m_replaceAllChanges == null)
                {
					if (propDef.SystemName == "CopyDesign:DestinationPath")
					{
						// Outside replace-all, a folder change is sent to the model for this one
						// child definition.
						m_model.CopyDefinitionsTo(new List<CopyDesignEntityDefinition>() { referenceEntity.Reference.Child }, editValueString);
						return; //done edit
					}
					else if (propDef.SystemName == NamePropDefId)
					{
                        try
                        {
                            // If setting the override throws, the exception is caught and the edit
                            // ends with no change.
                            m_model.SetCopiedDefinitionsNameOverride(referenceEntity.Reference.Child, editValueString);
                        }
						catch
						{
						}
						return; //done edit
					}
                }
				else
                {
                    // Queued values are keyed by the child's entity, so a second edit to the same
                    // row replaces the first; the trimmed string is what gets stored.
                    if (this.m_replaceAllChanges.ContainsKey(propDef))
                    {
                        //update value
                        this.m_replaceAllChanges[propDef][referenceEntity.Reference.Child.Entity] = editValueString;
                        return; //queue changes
                    }
                    else
                    {
                        //create a new entry
                        this.m_replaceAllChanges[propDef] = new Dictionary<IEntity, object>();
                        this.m_replaceAllChanges[propDef][referenceEntity.Reference.Child.Entity] = editValueString;
                        return; //queue changes
                    }
                }
            }
            // Every property other than name and destination path reaches this point, with its
            // editValue untrimmed.
            if (this.m_replaceAllChanges == null)
            {
                //No replace all. Update value now
                CopyDesignPropEditor.SetPropertyValue(referenceEntity.Reference.Child, propDef, editValue);
            }
            else
            {
                //replace all is on. Save value for later update
                if (!m_replaceAllChanges.TryGetValue(propDef, out var dict))
                {
                    // The first queued edit for a property creates its per-entity map; later edits
                    // reuse it and the last value for an entity wins.
                    dict = new Dictionary<IEntity, object>();
                    m_replaceAllChanges[propDef] = dict;
                }
                dict[referenceEntity.Reference.Child.Entity] = editValue;
            }
        }

        public void SetPropertySelection(PropertyDefinition propDef, TextEdit edit)
        {
            CopyDesignPropertyUtils.SetPropertySelection(propDef, edit);
        }

        /// <summary>
        /// Read from the model on each access rather than kept in a field.
        /// </summary>
        CopyDesignPropertyEditor CopyDesignPropEditor { get { return m_model.CopyDesignPropEditor; } }

        #region IPropertyEditorProvider Members

        public void BeginReplaceAll()
        {
            // Starts queuing: until EndReplaceAll, EditProperty stores values instead of applying
            // them, and EndReplaceAll reads this dictionary, so this call must come first.
            this.m_replaceAllChanges = new Dictionary<PropertyDefinition, Dictionary<IEntity, object>>();
        }

        public void EndReplaceAll()
        {
            foreach (var kv in this.m_replaceAllChanges)
            {
                if (kv.Key.SystemName == "CopyDesign:DestinationPath")
                {
                    //Consolidate destination folder edits
                    var consolidatedEdits = kv.Value.ToDictionary(t => t.Key, t => Convert.ToString(t.Value));

					// Each queued value is converted to a string and the whole map for this
					// property goes to the model in one call.
					this.m_model.SetCopiedDefinitionsDestinationFolderOverride(consolidatedEdits);
                }
                else if (kv.Key.SystemName == NamePropDefId)
                {
                    //Consolidate name edits
                    var consolidatedEdits = kv.Value.ToDictionary(t => t.Key, t => Convert.ToString(t.Value));

                    this.m_model.SetCopiedDefinitionsNameOverride(consolidatedEdits);
                }
                else
                {
                    // Other properties are applied as one per-entity map through the property
                    // editor.
                    this.CopyDesignPropEditor.SetPropertyValue(kv.Key, kv.Value);
                }
            }
            // Clearing the map leaves replace-all mode, so later edits are applied immediately
            // again.
            this.m_replaceAllChanges = null;
        }

        #endregion
    }
}
