namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Currency
{
    /// <summary>
    /// Specifies types of property editor controls to be displayed by the <see cref="PropertyGrid"/> control.
    /// </summary>
    internal enum PropertyEditor
    {
        /// <summary>
        /// Not valid
        /// </summary>
        None,

        /// <summary>
        /// The property grid chooses an appropriate editor, for example, Textbox, Spin, dropdown, etc., depending on the type of the property.
        /// </summary>
        Default,

        /// <summary>
        /// Props of bool type will be shown as check box editors 
        /// </summary>
        Checkbox,

        /// <summary>
        /// Props of string, DateTime and double type will be shown as TextBox editor 
        /// </summary>
        TextBox,

        /// <summary>
        /// Props of defined System Value List will be shown with combobox
        /// </summary>
        Combobox,

        /// <summary>
        /// Props of Folder type will be shown with a folder browser button
        /// </summary>
        VaultFolderEditor,

        /// <summary>
        /// Props of Folder type will be shown with a folder browser button and a textbox
        /// </summary>
        VaultFolderEditorTextBox
    }
}
