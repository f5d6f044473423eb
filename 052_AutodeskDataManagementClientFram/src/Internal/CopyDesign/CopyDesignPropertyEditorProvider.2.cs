/*
 * Lets the copy-design grid edit two columns of reference rows, the name and the destination
 * folder, and pushes those edits into the CopyDesignModel. IsPropertyInstanceEditable decides per
 * row whether a cell may be edited, and as a side effect it remembers the current name or folder.
 * ValidatePropertyEdit later hands those remembered values by reference to
 * CopyDesignPropertyUtils, so a bad edit can fall back to them. EditProperty either applies an
 * edit at once or, between BeginReplaceAll and EndReplaceAll, records it in m_replaceAllChanges so
 * the whole batch reaches the model in one call per property; EndReplaceAll therefore needs a
 * prior BeginReplaceAll.
 */
using System;
using System.Collections.Generic;
using SysImg = System.Drawing.Image;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Currency;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Interfaces;
using Autodesk.DataManagement.Client.Framework.Vault.Models;
using Autodesk.DataManagement.Client.Framework.Vault.Currency;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Currency.CopyDesign;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.CopyDesign;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Restrictions;
using Autodesk.DataManagement.Client.Framework.Vault.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using System.Drawing;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Internal.CopyDesign
{
    class CopyDesignPropertyEditorProvider : IPropertyEditorProvider
    {
        /// <summary>
        /// System name of the name column; the destination column is matched by its literal system
        /// name throughout this class.
        /// </summary>
        private const string NamePropDefId = "Name";
        /// <summary>
        /// Model that receives every edit; its NoneNumberingScheme also decides whether renaming is
        /// allowed.
        /// </summary>
        private CopyDesignModel m_model;

        // For tracking which cells have been edited in the row editor. If we have a valid edited name, return
        // to this value after invalid edit
        private string m_lastValidName;

        // For tracking which cells have been edited in the row editor. If we have a valid edited destination path, 
        // return to this value after invalid edit
        private string m_lastValidDestinationFolder;

        // Replace all changes are cached until the end of the replace all event is called so that all changes
        // occur as a unit.
        private Dictionary<PropertyDefinition, Dictionary<IEntity, string>> m_replaceAllChanges;

        public CopyDesignPropertyEditorProvider(CopyDesignModel model)
        {
            m_model = model;
        }
               
        #region IPropertyEditorProvider Members

        /// <summary>
        /// Only the two copy-design columns get an editor; every other property returns None.
        /// </summary>
        public Currency.PropertyEditor GetEditor(PropertyDefinition propDef)
        {
            Currency.PropertyEditor editor = Currency.PropertyEditor.None;

            if(propDef.SystemName == "CopyDesign:DestinationPath")
            {
                editor = Currency.PropertyEditor.VaultFolderEditorTextBox;
            }
            else if(propDef.SystemName == NamePropDefId)
            {
                editor = Currency.PropertyEditor.TextBox;
            }

            return editor;
        }

        public bool IsPropertyInstanceEditable(IEntity entity, PropertyDefinition propDef)
        {
            // Object must be a valid reference 
            ReferenceEntity refEntity = entity as ReferenceEntity;
            if (refEntity == null || refEntity.Reference == null)
            {
                return false;
            }
            
            // Check if we have a file that's either exluded from the copy, copyable or replaceable and its
            // child file is copied
            CopyDesignReference.StatusEnum refStatus = refEntity.Reference.Status;
            // Name is editable for DoNotEdit and Copy rows, and for Replace rows only when the
            // replacing child is itself a copy; for example, Replace with an existing, uncopied
            // child yields false.
            bool nameEditable = ((propDef.SystemName == NamePropDefId) &&
                                (refStatus == CopyDesignReference.StatusEnum.DoNotEdit ||
                                refStatus == CopyDesignReference.StatusEnum.Copy ||
                                (refStatus == CopyDesignReference.StatusEnum.Replace && refEntity.Reference.Child.IsCopy)));

            // Don't allow rename for entities that have changed numbering option to something else
            NumberingScheme numberingScheme = refEntity.Reference.Child?.CopyInfo?.NumberingScheme;
            // A copied child whose numbering scheme is any object other than the model's none
            // scheme (compared by reference) has renaming turned off, even when its status allowed
            // it.
            if (refEntity.Reference.Child.IsCopy &&
                (!object.ReferenceEquals(numberingScheme, m_model.NoneNumberingScheme)))
            {
                nameEditable = false;
            }

            // check if destinationpath is "copyable"
            bool destinationPathEditable = propDef.SystemName == "CopyDesign:DestinationPath";

            // Cache the last valid name
            if(nameEditable && m_lastValidName != refEntity.EntityName)
            {
                m_lastValidName = refEntity.EntityName;
            }

            // Cache the last valid destination folder
            if (destinationPathEditable && m_lastValidDestinationFolder != refEntity.Reference.Child.FolderPath)
            {
                m_lastValidDestinationFolder = refEntity.Reference.Child.FolderPath;
            }

            return nameEditable || destinationPathEditable;
        }

        /// <summary>
        /// The cached name and folder go by reference, so the utility can read them as fallbacks
        /// and may also update them.
        /// </summary>
        public bool ValidatePropertyEdit(IEntity entity, object entityData, PropertyDefinition propDef, ref object editValue, BaseContainerValidateEditorEventArgs e)
        {
            return CopyDesignPropertyUtils.ValidatePropertyEdit(ref editValue, propDef, 
                                                                ref m_lastValidName, 
                                                                ref m_lastValidDestinationFolder, e);
        }

        /// <summary>
        /// Applies the same status rule as the name check in IsPropertyInstanceEditable but without
        /// the numbering-scheme test; EditProperty uses it only for name edits.
        /// </summary>
        private bool IsEditable(ReferenceEntity refEntity)
        {
            if (refEntity == null || refEntity.Reference == null)
                return false;
            var status = refEntity.Reference.Status;
            if (status == CopyDesignReference.StatusEnum.Copy)
                return true;
            else if (status == CopyDesignReference.StatusEnum.DoNotEdit)
                return true;
            else if (status == CopyDesignReference.StatusEnum.Replace)
            {
                if (refEntity.Reference.Child.IsCopy == false)
                    return false;
                return true;
            }
            return false;
        }

        public void EditProperty(IEntity entity, object entityData, PropertyDefinition propDef, object editValue)
        {
            ReferenceEntity refEntity = entity as ReferenceEntity;
            // Non-reference entities are ignored, and name edits are dropped for rows whose status
            // does not permit renaming; destination edits pass for any reference.
            if (refEntity == null || refEntity.Reference == null ||
                (propDef.SystemName == NamePropDefId && !IsEditable(refEntity)))
                return;
            
            // Leading whitespace is removed and trailing whitespace is kept; editValue must not be
            // null.
            string strEditValue = editValue.ToString().TrimStart();

            // With no batch open, the edit is applied to the model now.
            if (m_replaceAllChanges == null)
            {
                if (propDef.SystemName == "CopyDesign:DestinationPath")
                {
                    // Moves just this row's child definition to the typed folder.
                    m_model.CopyDefinitionsTo(new List<CopyDesignEntityDefinition> { refEntity.Reference.Child }, strEditValue);
                }
                else if (propDef.SystemName == NamePropDefId)
                {
                    // Any exception from the model is discarded, so a rejected name does not
                    // propagate to the grid.
                    try
                    {
                        m_model.SetCopiedDefinitionsNameOverride(refEntity.Reference.Child, strEditValue);
                    }
                    catch
                    {
                    }
                }
            }
            else
            {
                // Inside a replace-all batch, the value is stored per property and per child
                // entity; a second edit of the same entity in one batch replaces the first.
                if (!m_replaceAllChanges.ContainsKey(propDef))
                {
                    m_replaceAllChanges[propDef] = new Dictionary<IEntity, string>();
                    m_replaceAllChanges[propDef][refEntity.Reference.Child.Entity] = strEditValue;
                }
                else
                {
                    m_replaceAllChanges[propDef][refEntity.Reference.Child.Entity] = strEditValue;
                }
            }

        }

        public void SetPropertySelection(PropertyDefinition propDef, DevExpress.XtraEditors.TextEdit edit)
        {
            CopyDesignPropertyUtils.SetPropertySelection(propDef, edit);
        }

        #endregion

        #region Replace All Support

        /// <summary>
        /// Opens a batch: from now until EndReplaceAll, EditProperty only records values.
        /// </summary>
        public void BeginReplaceAll()
        {
            m_replaceAllChanges = new Dictionary<PropertyDefinition, Dictionary<IEntity, string>>();
        }

        /// <summary>
        /// Each property's batch goes to the model in a single dictionary-based call, and
        /// properties other than name and destination are ignored. Unlike single name edits,
        /// exceptions here are not caught.
        /// </summary>
        public void EndReplaceAll()
        {
            // Apply the values for each property
            foreach(KeyValuePair<PropertyDefinition,Dictionary<IEntity,string>> kvp in m_replaceAllChanges)
            {
                if (kvp.Key.SystemName == "CopyDesign:DestinationPath")
                {
                    m_model.SetCopiedDefinitionsDestinationFolderOverride(kvp.Value);
                }
                else if (kvp.Key.SystemName == NamePropDefId)
                {
                    m_model.SetCopiedDefinitionsNameOverride(kvp.Value);
                }
            }
            // Closing the batch makes later edits apply immediately again.
            m_replaceAllChanges = null;
        }

        #endregion
    }
}
