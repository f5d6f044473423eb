/*
 * Lets the user pick which user groups appear in a Control's GroupLocked list. Init loads every
 * name from TB_USERGROUP into a checked list, ticks those already in GroupLocked, and shows the
 * form modally. OK writes the ticked names back as an upper-case, semicolon-terminated string
 * before closing, while Cancel closes without writing. Because Init blocks in ShowDialog, a caller
 * can read GroupLocked as soon as Init returns.
 */
using System;
using System.Linq;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Tools;
using System.Windows.Forms;
using System.Drawing.Design;
using Autodesk.Map.IM.Forms.My.Resources;

namespace Autodesk.Map.IM.Forms.DialogControls.Editors
{
    [Microsoft.VisualBasic.CompilerServices.DesignerGenerated]
    public partial class GroupLockedDialog : Form
    {
        /// <summary>
        /// The control being edited; it is set by Init and used by OK and help, so Init must run
        /// first.
        /// </summary>
        private Control mCtrlItem;

        public GroupLockedDialog()
            : base()
        {
            // This call is required by the designer.
            InitializeComponent();

            this.HelpRequested += GroupSuspendDialog_HelpRequested;

            // Picks the window icon for the running product, falling back to the general map icon.
            switch (Config.ProductInfo.CurrentlyRunning)
            {
                case Config.Product.Client:
                    this.Icon = ImageResources.Desktop.Icons.GetIcon(ImageResources.Desktop.IconNames.Map16x16);
                    break;

                case Config.Product.Web:
                    this.Icon = ImageResources.Desktop.Icons.GetIcon(ImageResources.Desktop.IconNames.WebMap16x16);
                    break;

                case Config.Product.Address:
                    this.Icon = ImageResources.Desktop.Icons.GetIcon(ImageResources.Desktop.IconNames.Address16x16);
                    break;

                case Config.Product.MapElectric:
                    this.Icon = ImageResources.Desktop.Icons.GetIcon(ImageResources.Desktop.IconNames.MapElectricDB16x16);
                    break;

                case Config.Product.MapFire:
                    this.Icon = ImageResources.Desktop.Icons.GetIcon(ImageResources.Desktop.IconNames.MapFireDB16x16);
                    break;

                case Config.Product.WebProximity:
                    this.Icon = ImageResources.Desktop.Icons.GetIcon(ImageResources.Desktop.IconNames.MapWebMobileProximity16x16);
                    break;

                default:
                    this.Icon = ImageResources.Desktop.Icons.GetIcon(ImageResources.Desktop.IconNames.Map16x16);
                    break;
            }
        }

        public void Init(Control value)
        {
            mCtrlItem = value;
            mCtrlItem.Dialog.Document.LocateForm(this, false);

            // The leading semicolon lets the first stored name match the ;NAME; pattern below:
            // GroupLocked "ADMIN;EDITORS;" gives ";ADMIN;EDITORS;", in which ";EDITORS;" is found
            // but ";EDIT;" is not.
            string s = ";"+mCtrlItem.GroupLocked;
            string t;
            RecordReader r = new RecordReader((Autodesk.Map.IM.Data.Provider.Connection)mCtrlItem.Dialog.ApplicationObject.Connection);
            
            ListGroups.Items.Clear();

            r.Open("select name from TB_USERGROUP order by NAME");

            while (r.Read())
            {
                t = r.StrValue("name");                     // loosest data type so be sure to get a new string not an object reference
                // Trimmed and upper-cased to match the form that OK stores, so " editors " is
                // found as ";EDITORS;"; the list itself shows the name as it was read.
                t = ";" + t.Trim().ToUpper() + ";";
                if (s.Contains(t))
                    ListGroups.Items.Add(r.StrValue("name"), true);
                else
                    ListGroups.Items.Add(r.StrValue("name"), false);
            }

            // Blocks until OK or Cancel closes the form.
            this.ShowDialog();
        }

        private void ButtonCancel_Click(object sender, System.EventArgs e)
        {
            this.Close();
        }

        private void ButtonOK_Click(object sender, System.EventArgs e)
        {
            int i;
            string s = "";

            // Builds the string in display order: ticking Admin and Editors gives
            // "ADMIN;EDITORS;", and ticking none gives an empty string.
            for (i = 0; i <= ListGroups.Items.Count - 1; i++)
            {
                if (ListGroups.GetItemChecked(i))
                    s = s + ListGroups.Items[i].ToString().Trim().ToUpper() + ";";
            }

            // Written before Close so the value is already in place when Init returns to its
            // caller.
            mCtrlItem.GroupLocked = s;
            this.Close();
        }

        private void ButtonHelp_Click(object sender, System.EventArgs e)
        {
            ShowHelp();
        }

        private void GroupSuspendDialog_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            ShowHelp();
        }

        private void ShowHelp()
        {
            mCtrlItem.Application.ShowHelp(Autodesk.Map.IM.Forms.My.Resources.Resources.Help_GroupLockedDialog);
        }
    }
}
