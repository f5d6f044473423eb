using System;
using System.ComponentModel;
using System.Windows.Forms;
using Autodesk.Map.IM.Forms.Ui.Interfaces;

namespace Autodesk.Map.IM.Forms.Ui.Desktop
{
    /// <summary>
    /// Desktop view of a <see cref="Autodesk.Map.IM.Forms.ToolBarControl"/>: a tool strip whose one
    /// item hosts the strip of the buttons, so the item is as wide as all buttons together, and is
    /// there when the toolbar has none (the administrator sizes a document's toolbar by its last item).
    /// Each button's item is linked to its button (ToolBarButton.SetDesktop) and a click fires the
    /// button's event through Server.FireEvent, as a menu item's does.
    /// </summary>
    [ToolboxItem(false)]
    public class ToolBarControl : ToolStrip, IControl, IToolBarControl
    {
        private readonly Autodesk.Map.IM.Forms.ToolBarControl mOwner;
        private readonly ToolStrip mButtons = new ToolStrip { GripStyle = ToolStripGripStyle.Hidden, Dock = DockStyle.None };
        private bool mThemeSupportable;

        internal ToolBarControl(Autodesk.Map.IM.Forms.ToolBarControl owner, bool alignDock)
        {
            mOwner = owner;
            Dock = alignDock ? DockStyle.Top : DockStyle.None;
            GripStyle = ToolStripGripStyle.Hidden;
            Items.Add(new ToolStripControlHost(mButtons) { Margin = Padding.Empty });
        }

        Autodesk.Map.IM.Forms.Control IControl.Owner
        {
            get { return mOwner; }
        }

        public bool ThemeSupportable
        {
            get { return mThemeSupportable; }
            set { mThemeSupportable = value; }
        }

        /// <summary>
        /// Builds the items again from the owner's toolbar; without a toolbar the strip is empty.
        /// </summary>
        public void RefreshToolbar()
        {
            SuspendLayout();
            try
            {
                mButtons.Items.Clear();
                if (mOwner.Toolbar != null)
                {
                    foreach (ToolBarButton button in mOwner.Toolbar.Buttons)
                    {
                        mButtons.Items.Add(CreateItem(button));
                    }
                }
            }
            finally
            {
                mButtons.Size = mButtons.PreferredSize;
                ResumeLayout();
            }
        }

        private ToolStripItem CreateItem(ToolBarButton button)
        {
            ToolStripItem item;
            if (button.Style == ToolBarButtonStyle.Separator || button.Text == "-")
            {
                item = new ToolStripSeparator();
            }
            else if (button.Style == ToolBarButtonStyle.DropDownButton)
            {
                var dropDown = new ToolStripDropDownButton();
                foreach (ToolBarButton subButton in button.DropDownButtons)
                {
                    dropDown.DropDownItems.Add(CreateItem(subButton));
                }
                item = dropDown;
            }
            else
            {
                var pushButton = new ToolStripButton();
                pushButton.CheckOnClick = button.Style == ToolBarButtonStyle.ToggleButton;
                pushButton.Checked = button.Pushed;
                item = pushButton;
            }

            if (!(item is ToolStripSeparator))
            {
                item.ToolTipText = button.Text;
                item.DisplayStyle = ToolStripItemDisplayStyle.Image;
                item.Image = GetImage(button.PictureFile);
                if (item.Image == null)
                {
                    item.DisplayStyle = ToolStripItemDisplayStyle.Text;
                    item.Text = button.Text;
                }
                if (!(item is ToolStripDropDownButton))
                {
                    string guid = button.Guid;
                    item.Click += (sender, e) => OnItemClick(guid);
                }
            }
            item.Visible = button.Visible;
            button.SetDesktop(item);
            return item;
        }

        private static System.Drawing.Image GetImage(string pictureFile)
        {
            if (string.IsNullOrEmpty(pictureFile))
            {
                return null;
            }
            try
            {
                return ImageResources.Desktop.IconAsImage.GetIconAsImage(pictureFile);
            }
            catch (System.Exception)
            {
                // a picture that cannot be loaded leaves the button without an image
                return null;
            }
        }

        private static void OnItemClick(string guid)
        {
            try
            {
                Server.FireEvent(guid, "");
            }
            catch (System.Exception exception)
            {
                ExceptionDialog.Dialog.ShowExceptionDialog(exception, true, false);
            }
        }
    }
}
