/*
 * Builds a fixed dialog with a description label, a list box and four buttons, each of which
 * closes the dialog with its own DialogResult. The caller sets Operation, ResourceOrFolder,
 * MultipleWarnings and optionally DescriptionText before showing it, because OnLoad reads them
 * once. OnLoad shows or hides "Yes to all" and lists the full names of the resources that refer to
 * a resource. It then writes either the caller's text or a question built from the operation and
 * the item's full name, and the caller acts on the returned DialogResult.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Autodesk.MisaLor.Studio.Site.UI
{
    /// <summary>
    /// Asks before a delete, move or rename that may break the links of the resources that refer
    /// to the item, and lists those resources. Yes acts on this item, OK ("Yes to all") on this and
    /// the rest without asking again, No skips it and Cancel stops. A caller may set its own text.
    /// </summary>
    public class ConfirmationDialog : Form
    {
        public enum OperationType
        {
            Delete,
            Move,
            Rename
        }

        private Label labelDescription;
        private ListBox listBoxReferences;
        private Button buttonYes;
        private Button buttonYesToAll;
        private Button buttonNo;
        private Button buttonCancel;

        private SiteExplorer siteExplorer;
        private OperationType operation;
        /// <summary>
        /// OnLoad recognises only ResourceInfo and FolderInfo; any other object, or null, leaves
        /// the reference list empty and the name null.
        /// </summary>
        private object resourceOrFolder;
        private bool multipleWarnings;
        private string descriptionText;

        public ConfirmationDialog()
        {
            this.Text = Application.ProductName;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterParent;
            this.MinimizeBox = false;
            this.MaximizeBox = false;
            this.ShowInTaskbar = false;
            this.ClientSize = new Size(420, 240);

            this.labelDescription = new Label();
            this.labelDescription.SetBounds(12, 12, 396, 48);
            this.listBoxReferences = new ListBox();
            this.listBoxReferences.SetBounds(12, 64, 396, 128);
            this.buttonYes = NewButton("&Yes", DialogResult.Yes, 12);
            this.buttonYesToAll = NewButton("Yes to &all", DialogResult.OK, 112);
            this.buttonNo = NewButton("&No", DialogResult.No, 212);
            this.buttonCancel = NewButton("Cancel", DialogResult.Cancel, 312);
            // Enter answers Yes and Escape answers Cancel.
            this.AcceptButton = this.buttonYes;
            this.CancelButton = this.buttonCancel;
            this.Controls.AddRange(new Control[] { this.labelDescription, this.listBoxReferences, this.buttonYes, this.buttonYesToAll, this.buttonNo, this.buttonCancel });
        }

        private Button NewButton(string text, DialogResult result, int left)
        {
            Button button = new Button();
            button.Text = text;
            button.DialogResult = result;
            // All four buttons share one row at y 204 with a width of 92. They sit at the left
            // offsets 12, 112, 212 and 312, leaving 8 pixels between them.
            button.SetBounds(left, 204, 92, 24);
            return button;
        }

        public SiteExplorer SiteExplorer
        {
            get { return this.siteExplorer; }
            set { this.siteExplorer = value; }
        }

        public OperationType Operation
        {
            get { return this.operation; }
            set { this.operation = value; }
        }

        /// <summary>
        /// The ResourceInfo or FolderInfo the operation acts on.
        /// </summary>
        public object ResourceOrFolder
        {
            get { return this.resourceOrFolder; }
            set { this.resourceOrFolder = value; }
        }

        /// <summary>
        /// Offers "Yes to all" when more items wait for the same answer.
        /// </summary>
        public bool MultipleWarnings
        {
            get { return this.multipleWarnings; }
            set { this.multipleWarnings = value; }
        }

        public string DescriptionText
        {
            get { return this.descriptionText; }
            set { this.descriptionText = value; }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Set here rather than in the property setter, so the value in force when the dialog
            // loads is the one that counts.
            this.buttonYesToAll.Visible = this.multipleWarnings;
            // Cleared first so that a dialog shown again does not list the references twice.
            this.listBoxReferences.Items.Clear();

            string name = null;
            ResourceInfo resource = this.resourceOrFolder as ResourceInfo;
            FolderInfo folder = this.resourceOrFolder as FolderInfo;
            if (resource != null)
            {
                name = resource.FullName;
                foreach (ResourceInfo referencing in resource.GetReferencingResources())
                {
                    this.listBoxReferences.Items.Add(referencing.FullName);
                }
            }
            else if (folder != null)
            {
                // A folder gets a name but no referencing resources, so its list stays empty.
                name = folder.FullName;
            }

            // A caller's text, even an empty string, replaces the built question entirely.
            if (this.descriptionText != null)
            {
                this.labelDescription.Text = this.descriptionText;
            }
            else
            {
                // Any operation other than Delete or Move reads as "rename". With no recognised
                // item, the name is null and formats as empty text, for example "Do you want to
                // move ? Links from…".
                string verb = this.operation == OperationType.Delete ? "delete" : this.operation == OperationType.Move ? "move" : "rename";
                this.labelDescription.Text = string.Format("Do you want to {0} {1}? Links from the resources listed below may break.", verb, name);
            }
        }
    }
}
