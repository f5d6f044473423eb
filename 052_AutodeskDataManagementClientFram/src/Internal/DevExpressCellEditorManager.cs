/*
 * Supplies DevExpress cell editors for Vault property columns and passes editing events on to an
 * IPropertyEditorProvider. GetEditor maps a property definition to a repository item, creating
 * each kind at most once and adding it to the collection given to the constructor, so all columns
 * of a kind share one item. The protected baseView_ helpers take the entity, property name and
 * event args from a subclass's grid or tree handlers. They ask the provider whether a cell may be
 * edited, how to select its text, whether a value is valid and how to store it. ConfigureVaultData
 * must run first; until then GetEditor returns null.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Settings;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Connections;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Entities;
using Autodesk.DataManagement.Client.Framework.Vault.Currency.Properties;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Dialogs;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Results;
using Autodesk.DataManagement.Client.Framework.Vault.Forms.Interfaces;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Internal
{
    class DevExpressCellEditorManager
    {
        /// <summary>
        /// Created lazily by GetEditor and then reused; each stays null until first requested.
        /// </summary>
        protected RepositoryItemCheckEdit repositoryItemCheckEdit;
        protected RepositoryItemButtonEdit repositoryItemButtonEdit;
        protected RepositoryItemTextEdit repositoryItemTextEdit;
        protected RepositoryItemComboBox repositoryItemComboEdit;

        protected Connection m_vltConn;
        protected PropertyDefinitionDictionary m_propDefs;
        protected IPropertyEditorProvider m_propertyEditorProvider;

        /// <summary>
        /// True only while repositoryItemCheckEdit_EditValueChanged is running UpdateCurrentRow, so
        /// an override can tell a checkbox toggle apart from other calls.
        /// </summary>
        protected bool m_repositoryItemCheckEdit_EditValueChangedExecuting;
        /// <summary>
        /// Collection supplied by the caller; every editor created here is added to it exactly
        /// once.
        /// </summary>
        private RepositoryItemCollection m_repositoryItems;

        public DevExpressCellEditorManager(RepositoryItemCollection repositoryItems)
        {
            m_repositoryItems = repositoryItems;
        }

        public void ConfigureVaultData(Connection vltConn, PropertyDefinitionDictionary propDefs, IPropertyEditorProvider propertyEditorProvider)
        {
            m_vltConn = vltConn;
            m_propertyEditorProvider = propertyEditorProvider;
            m_propDefs = propDefs;
        }

        /// <summary>
        /// Example of the mapping: Default on a Bool property gives the check edit and Default on a
        /// String gives the text edit. Default on any other type, and None, give null. Checkbox
        /// gives the check edit whatever the data type.
        /// </summary>
        public RepositoryItem GetEditor(PropertyDefinition propDef)
        {
            if (m_propertyEditorProvider == null)
            {
                return null;
            }

            Autodesk.DataManagement.Client.Framework.Vault.Forms.Currency.PropertyEditor editorToUse = m_propertyEditorProvider.GetEditor(propDef);
            switch (editorToUse)
            {
                // None breaks out and then matches none of the branches below, so it ends at the
                // final return null.
                case Autodesk.DataManagement.Client.Framework.Vault.Forms.Currency.PropertyEditor.None:
                    break;
                case Autodesk.DataManagement.Client.Framework.Vault.Forms.Currency.PropertyEditor.Checkbox:
                case Autodesk.DataManagement.Client.Framework.Vault.Forms.Currency.PropertyEditor.Default:
                    if (editorToUse == Autodesk.DataManagement.Client.Framework.Vault.Forms.Currency.PropertyEditor.Checkbox ||
                        propDef.DataType == PropertyDefinition.PropertyDataType.Bool)
                    {
                        if (repositoryItemCheckEdit == null)
                        {
                            repositoryItemCheckEdit = new RepositoryItemCheckEdit();
                            repositoryItemCheckEdit.AutoHeight = false;
                            repositoryItemCheckEdit.EditValueChanged += new EventHandler(repositoryItemCheckEdit_EditValueChanged);
                            m_repositoryItems.Add(repositoryItemCheckEdit);
                        }
                        return repositoryItemCheckEdit;
                    }
                    // Default on a non-Bool property falls through to the checks below, where only
                    // a String type still gets an editor.
                    break;
            }

            if (editorToUse == Autodesk.DataManagement.Client.Framework.Vault.Forms.Currency.PropertyEditor.TextBox ||
                (Autodesk.DataManagement.Client.Framework.Vault.Forms.Currency.PropertyEditor.Default == editorToUse && propDef.DataType == PropertyDefinition.PropertyDataType.String))
            {
                if (repositoryItemTextEdit == null)
                {
                    repositoryItemTextEdit = new RepositoryItemTextEdit();
                    m_repositoryItems.Add(repositoryItemTextEdit);
                }
                return repositoryItemTextEdit;
            }
            else if (editorToUse == Autodesk.DataManagement.Client.Framework.Vault.Forms.Currency.PropertyEditor.Combobox)
            {
                if (repositoryItemComboEdit == null)
                {
                    repositoryItemComboEdit = new RepositoryItemComboBox();
                    m_repositoryItems.Add(repositoryItemComboEdit);
                }
                return repositoryItemComboEdit;
            }
            else if (editorToUse == Autodesk.DataManagement.Client.Framework.Vault.Forms.Currency.PropertyEditor.VaultFolderEditor)
            {
                if (repositoryItemButtonEdit == null)
                {
                    repositoryItemButtonEdit = new RepositoryItemButtonEdit();
                    // HideTextEditor leaves only the button in the cell, so the value changes only
                    // through the folder dialog.
                    repositoryItemButtonEdit.TextEditStyle = TextEditStyles.HideTextEditor;
                    repositoryItemButtonEdit.ButtonClick += repositoryItemButtonEdit_ButtonClick;
                    m_repositoryItems.Add(repositoryItemButtonEdit);
                }
                return repositoryItemButtonEdit;
            }
            else if (editorToUse == Autodesk.DataManagement.Client.Framework.Vault.Forms.Currency.PropertyEditor.VaultFolderEditorTextBox)
            {
                // This branch shares repositoryItemButtonEdit with the VaultFolderEditor branch
                // above, so whichever kind is requested first sets TextEditStyle for both.
                if (repositoryItemButtonEdit == null)
                {
                    repositoryItemButtonEdit = new RepositoryItemButtonEdit();
                    repositoryItemButtonEdit.TextEditStyle = TextEditStyles.Standard;
                    repositoryItemButtonEdit.ButtonClick += repositoryItemButtonEdit_ButtonClick;
                    m_repositoryItems.Add(repositoryItemButtonEdit);
                }
                return repositoryItemButtonEdit;
            }

            return null;
        }

        public virtual void UpdateCurrentRow()
        {
        }

        /// <summary>
        /// Cancels the edit for a missing entity or an unknown property name; otherwise the
        /// provider decides. Needs ConfigureVaultData to have run, since m_propDefs and the
        /// provider are used here without a null check.
        /// </summary>
        protected void baseView_ShowingEditor(IEntity entity, string propDefName, CancelEventArgs e)
        {
            PropertyDefinition propDef = null;
            m_propDefs.TryGetValue(propDefName, out propDef);

            if (entity == null || propDef == null)
            {
                e.Cancel = true;
                return;
            }

            e.Cancel = !m_propertyEditorProvider.IsPropertyInstanceEditable(entity, propDef);
        }

        protected void baseView_ShownEditor(BaseEdit editor, IEntity entity, string propDefName)
        {
            PropertyDefinition propDef = null;
            m_propDefs.TryGetValue(propDefName, out propDef);

            if (propDef == null)
            {
                return;
            }

            // In DevExpress, ComboBoxEdit derives from TextEdit, so a combo editor also passes
            // this check and gets its selection set before its list is filled below.
            TextEdit textEdit = editor as TextEdit;
            if (textEdit != null)
            {
                if (m_propDefs.TryGetValue(propDefName, out propDef))
                {
                    m_propertyEditorProvider.SetPropertySelection(propDef, textEdit);
                }
            }

            ComboBoxEdit comboEdit = editor as ComboBoxEdit;
            if (comboEdit != null)
            {
                if (propDef.HasListValues)
                {
                    // The one shared combo item serves every list property, so its items are
                    // cleared and refilled from this property's values each time an editor opens.
                    comboEdit.Properties.Items.Clear();
                    foreach (PropertyDefinition.EnumeratedValue enumVal in propDef.ValueList)
                    {
                        comboEdit.Properties.Items.Add(enumVal);
                    }
                    PropertyConstraint constraint = propDef.Constraints.Find(null, PropertyConstraintType.EnforceListOfValues, true);

                    // Only a constraint whose value is a boxed true hides the text box, which
                    // limits input to the listed values. A missing constraint, false, or a
                    // non-bool value still allows free typing.
                    if ((constraint != null) && ((constraint.ConstraintValue as bool? == true)))
                    {
                        comboEdit.Properties.TextEditStyle = TextEditStyles.HideTextEditor;
                    }
                }
            }
        }

        /// <summary>
        /// Convenience overload that discards the error message.
        /// </summary>
        protected void baseView_ValidatingEditor(IEntity entity, object entityData, string propDefName, BaseContainerValidateEditorEventArgs e, bool convertEnumeratedValuesToValue = true)
        {
            string errorMessage = string.Empty;
            baseView_ValidatingEditor(entity, entityData, propDefName, e, out errorMessage, convertEnumeratedValuesToValue);
        }

        protected void baseView_ValidatingEditor(IEntity entity, object entityData, string propDefName, BaseContainerValidateEditorEventArgs e, out string errrorMessage, bool convertEnumeratedValuesToValue = true)
        {
            errrorMessage = string.Empty;

            PropertyDefinition propDef;
            m_propDefs.TryGetValue(propDefName, out propDef);

            if (entity != null && propDef != null)
            {
                // The enum values might come as their string representation from the editor, needs lookup
                string stringFromEditor = e.Value as string;
                // The editor may return typed display text instead of an EnumeratedValue. The
                // first list entry whose Display matches it, ignoring case, replaces it. Example:
                // typed "steel" with an entry whose Display is "Steel" becomes that entry; text
                // with no match stays a string.
                if (stringFromEditor != null && propDef.HasListValues)
                {
                    foreach (PropertyDefinition.EnumeratedValue enumVal in propDef.ValueList)
                    {
                        if (enumVal.Display.Equals(stringFromEditor, StringComparison.InvariantCultureIgnoreCase))
                        {
                            e.Value = enumVal;
                            break;
                        }
                    }
                }

                // The provider may rewrite the value through the ref parameter, so it is copied
                // back into e.Value. e.ErrorText, as it stands after validation, is returned as
                // the message.
                object editedValue = e.Value;
                e.Valid = m_propertyEditorProvider.ValidatePropertyEdit(entity, entityData, propDef, ref editedValue, e);
                e.Value = editedValue;
                errrorMessage = e.ErrorText;

                // If we are in a valid state then fixup the enumerated values.
                if (e.Valid && convertEnumeratedValuesToValue && (e.Value is PropertyDefinition.EnumeratedValue))
                {                
                    // Example: an entry with Display "Steel" and Value 3 is stored as 3 when the
                    // flag is true. With the flag false, the EnumeratedValue itself is kept.
                    e.Value = ((PropertyDefinition.EnumeratedValue)e.Value).Value;
                }
            }
        }
        
        /// <summary>
        /// Returns silently until ConfigureVaultData has supplied the definitions and the provider.
        /// After that the property name must be in m_propDefs, because it is read through the
        /// indexer.
        /// </summary>
        protected void baseView_CellValueChanged(IEntity entity, object entityData, string propDefName, object value)
        {
            if (m_propDefs == null || m_propertyEditorProvider == null)
            {
                return;
            }
            PropertyDefinition propDef = m_propDefs[propDefName];
            m_propertyEditorProvider.EditProperty(entity, entityData, propDef, value);
        }

        private void repositoryItemCheckEdit_EditValueChanged(object sender, EventArgs e)
        {
            // The flag is set around UpdateCurrentRow so it reads true only during a
            // checkbox-triggered update. The base UpdateCurrentRow does nothing.
            m_repositoryItemCheckEdit_EditValueChangedExecuting = true;
            this.UpdateCurrentRow();
            m_repositoryItemCheckEdit_EditValueChangedExecuting = false;
        }

        private void repositoryItemButtonEdit_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            ButtonEdit txt = sender as ButtonEdit;
            if (txt == null)
            {
                return;
            }

            SelectVaultFolderSettings settings = new SelectVaultFolderSettings(m_vltConn);

            // check for any new folder paths that have been created by the user
            settings.AreFutureFoldersEnabled = true;
            // Future folders come from CopyDesignDialog.Instance. With no instance the list stays
            // null, and no future folders, not even the current value, are added to the settings.
            List<string> futureFolderPaths = CopyDesignDialog.Instance?.FutureFolders.ToList();

            // start the dialog at the folder currently in the editor
            string oldValueString = txt.EditValue as string;
            settings.InitialSelectedFolderPath = oldValueString;

            // add the initial folder path if not already there
            if (!string.IsNullOrEmpty(oldValueString) && futureFolderPaths != null)
            {
                // Adds the cell's current path to the future folders, so the initial selection set
                // above can be found in the dialog even when that path is only a future folder.
                if (!futureFolderPaths.Contains(oldValueString))
                {
                    futureFolderPaths.Add(oldValueString);
                }
            }

            // if there are any future folders ready to add to the select folder dialog box then add them
            if (futureFolderPaths != null && futureFolderPaths.Any())
            {
                settings.AddFutureFolders(futureFolderPaths);
            }

            // With a null result the cell is left unchanged.
            SelectVaultFolderResults results = Library.SelectVaultFolder(settings);

            if (results != null)
            {
                // Where the chosen path goes depends on the host control. A tree list reopens its
                // editor and then sets the editor's value. A grid writes to the focused cell first
                // and then reopens the editor. Any other parent just gets the editor's value set.
                TreeList tl = txt.Parent as TreeList;
                if (tl != null)
                {
                    tl.ShowEditor();
                    txt.EditValue = results.SelectedFolderFullName;
                    return;
                }

                GridControl gc = txt.Parent as GridControl;
                if (gc != null)
                {
                    (gc.MainView as GridView)?.SetFocusedValue(results.SelectedFolderFullName);
                    gc.MainView.ShowEditor();
                    return;
                }

                txt.EditValue = results.SelectedFolderFullName;
            }
        }
    }
}
