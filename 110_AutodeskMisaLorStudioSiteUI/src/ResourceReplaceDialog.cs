/*
 * Two modal Windows Forms dialogs ask what to do when a copied or moved item meets one of the same
 * name in the target: ResourceReplaceDialog for a resource and FolderReplaceDialog for a folder.
 * Both constructors build the same layout, a label above a row of four buttons made by
 * ReplaceDialogButtons.New, and each button closes the dialog with its own DialogResult. The
 * caller sets the item properties before showing a dialog, because OnLoad reads them once to fill
 * the message and to decide whether "Yes to all" appears.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Autodesk.MisaLor.Studio.Site.UI
{
    /// <summary>
    /// Asks whether a resource being copied or moved replaces the one of the same name and type
    /// in the target folder: Yes replaces, OK ("Yes to all") replaces this and the rest, No skips
    /// it and Cancel stops.
    /// </summary>
    public class ResourceReplaceDialog : Form
    {
        private Label labelDescription;
        /// <summary>
        /// Kept as a field, unlike the other three buttons, because OnLoad shows or hides it after
        /// construction.
        /// </summary>
        private Button buttonYesToAll;
        private ResourceInfo resourceCopying;
        private ResourceInfo resourceCurrent;
        /// <summary>
        /// While false, "Yes to all" stays hidden and only Yes, No and Cancel are offered.
        /// </summary>
        private bool multipleResources;

        public ResourceReplaceDialog()
        {
            this.Text = Application.ProductName;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterParent;
            this.MinimizeBox = false;
            this.MaximizeBox = false;
            this.ShowInTaskbar = false;
            this.ClientSize = new Size(420, 130);
            this.labelDescription = new Label();
            // Leaves 12-pixel margins across the 420-wide client (12 + 396 = 408) and ends at y
            // 84, above the button row at y 96.
            this.labelDescription.SetBounds(12, 12, 396, 72);
            Button buttonYes = ReplaceDialogButtons.New("&Yes", DialogResult.Yes, 12);
            // Buttons sit at lefts 12, 112, 212 and 312 with width 92, so the gaps are 8 pixels
            // and the last button ends at 404.
            this.buttonYesToAll = ReplaceDialogButtons.New("Yes to &all", DialogResult.OK, 112);
            Button buttonNo = ReplaceDialogButtons.New("&No", DialogResult.No, 212);
            Button buttonCancel = ReplaceDialogButtons.New("Cancel", DialogResult.Cancel, 312);
            // Enter answers Yes, while Escape or the close box answers Cancel.
            this.AcceptButton = buttonYes;
            this.CancelButton = buttonCancel;
            this.Controls.AddRange(new Control[] { this.labelDescription, buttonYes, this.buttonYesToAll, buttonNo, buttonCancel });
        }

        /// <summary>
        /// Read only in OnLoad, so a value set after the dialog has loaded does not reach the
        /// label.
        /// </summary>
        public ResourceInfo ResourceCopying
        {
            get { return this.resourceCopying; }
            set { this.resourceCopying = value; }
        }

        public ResourceInfo ResourceCurrent
        {
            get { return this.resourceCurrent; }
            set { this.resourceCurrent = value; }
        }

        public bool MultipleResources
        {
            get { return this.multipleResources; }
            set { this.multipleResources = value; }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            this.buttonYesToAll.Visible = this.multipleResources;
            // A null item shows as an empty name in the message rather than throwing; the item
            // already in the target is named first, then the one being copied.
            this.labelDescription.Text = string.Format("{0} already exists. Replace it with {1}?",
                this.resourceCurrent == null ? string.Empty : this.resourceCurrent.FullName,
                this.resourceCopying == null ? string.Empty : this.resourceCopying.FullName);
        }
    }

    /// <summary>
    /// Asks whether a folder being copied or moved is merged into the folder of the same name in
    /// the target, with the same answers as ResourceReplaceDialog.
    /// </summary>
    public class FolderReplaceDialog : Form
    {
        private Label labelDescription;
        private Button buttonYesToAll;
        private FolderInfo folderCopying;
        private FolderInfo folderCurrent;
        private bool multipleFolders;

        /// <summary>
        /// Builds the same layout as ResourceReplaceDialog; the two differ only in the item type
        /// and the wording of the message.
        /// </summary>
        public FolderReplaceDialog()
        {
            this.Text = Application.ProductName;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterParent;
            this.MinimizeBox = false;
            this.MaximizeBox = false;
            this.ShowInTaskbar = false;
            this.ClientSize = new Size(420, 130);
            this.labelDescription = new Label();
            this.labelDescription.SetBounds(12, 12, 396, 72);
            Button buttonYes = ReplaceDialogButtons.New("&Yes", DialogResult.Yes, 12);
            this.buttonYesToAll = ReplaceDialogButtons.New("Yes to &all", DialogResult.OK, 112);
            Button buttonNo = ReplaceDialogButtons.New("&No", DialogResult.No, 212);
            Button buttonCancel = ReplaceDialogButtons.New("Cancel", DialogResult.Cancel, 312);
            this.AcceptButton = buttonYes;
            this.CancelButton = buttonCancel;
            this.Controls.AddRange(new Control[] { this.labelDescription, buttonYes, this.buttonYesToAll, buttonNo, buttonCancel });
        }

        public FolderInfo FolderCopying
        {
            get { return this.folderCopying; }
            set { this.folderCopying = value; }
        }

        public FolderInfo FolderCurrent
        {
            get { return this.folderCurrent; }
            set { this.folderCurrent = value; }
        }

        public bool MultipleFolders
        {
            get { return this.multipleFolders; }
            set { this.multipleFolders = value; }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // As in the resource dialog, "Yes to all" is offered only when the caller set
            // MultipleFolders.
            this.buttonYesToAll.Visible = this.multipleFolders;
            this.labelDescription.Text = string.Format("The folder {0} already exists. Merge {1} into it, replacing resources of the same name?",
                this.folderCurrent == null ? string.Empty : this.folderCurrent.FullName,
                this.folderCopying == null ? string.Empty : this.folderCopying.FullName);
        }
    }

    internal static class ReplaceDialogButtons
    {
        /// <summary>
        /// Gives every button the shared 92 by 24 size on the row at y 96. Because DialogResult is
        /// set, clicking the button closes a modal form with that result.
        /// </summary>
        internal static Button New(string text, DialogResult result, int left)
        {
            Button button = new Button();
            button.Text = text;
            button.DialogResult = result;
            button.SetBounds(left, 96, 92, 24);
            return button;
        }
    }
}
