/*
 * Adds a menu item to the menu found for the Table type and, when it is clicked, opens the
 * document dialog whose key matches the selected explorer tree item. OnInitMenus hooks the click
 * handler and adds the mnuShowDialog field to the menu. The handler derives a key from the
 * selection, looks the dialog up and shows any IndustryModelException in a message box.
 */
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Explorer.Properties;
using Autodesk.Map.IM.Forms.Events;
using Autodesk.Map.IM.Forms;
using System.Windows.Forms;
using Menu = Autodesk.Map.IM.Forms.Menu;
using MenuItem = Autodesk.Map.IM.Forms.MenuItem;

namespace Autodesk.Map.IM.Explorer
{
    public class ExplorerDocumentPlugIn : DocumentPlugIn
    {
        public override void OnInitMenus(object sender, MenusEventArgs e)
        {
            Menu menu = e.Menus.Item(typeof(Table));

            mnuShowDialog.Click += MnuShowDialog_Click;

            menu.MenuItems.Add(this.mnuShowDialog, Resources.ShowForm);

            base.OnInitMenus(sender, e);
        }

        private void MnuShowDialog_Click(object sender, MenuItemClickEventArgs e)
        {
            // In admin preview no dialog is opened; the user only gets a message.
            if (Document.IsAdminPreview)
            {
                Application.MessageBox(Resources.NoRealFunctionForAdminPreview);
                return;
            }

            // With nothing selected, the click does nothing.
            if (Document.SelectedTreeItem != null)
            {
                // Feature classes and domains are keyed by Name, other tree items by Name unless
                // it is null, and anything else by ToString().
                string key;
                if (Document.SelectedTreeItem is FeatureClass)
                {
                    FeatureClass featureClass = Document.SelectedTreeItem as FeatureClass;
                    key = featureClass.Name;
                }
                else if (Document.SelectedTreeItem is Domain)
                {
                    Domain domain = Document.SelectedTreeItem as Domain;
                    key = domain.Name;
                }
                else if (Document.SelectedTreeItem is Autodesk.Map.IM.Data.Explorer.TreeItem)
                {
                    Autodesk.Map.IM.Data.Explorer.TreeItem n = Document.SelectedTreeItem as Autodesk.Map.IM.Data.Explorer.TreeItem;
                    if (n.Name != null)
                    {
                        key = n.Name;
                    }
                    else
                    {
                        key = Document.SelectedTreeItem.ToString();
                    }
                }
                else
                {
                    key = Document.SelectedTreeItem.ToString();
                }

                try
                {
                    // A null result shows nothing, and an IndustryModelException from the lookup
                    // or from Show is reported rather than propagated.
                    Dialog dialog = Document.Dialogs.Item(key);

                    if (dialog != null)
                        dialog.Show();
                }
                catch (IndustryModelException ex)
                {
                    MessageBox.Show(ex.Message, Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// OnInitMenus and the click handler both use this same item instance.
        /// </summary>
        public MenuItem mnuShowDialog = new MenuItem();
    }
}
