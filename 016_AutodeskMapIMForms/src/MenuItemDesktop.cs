/*
 * Wraps a single Windows Forms ToolStripItem for a MenuItem and sends its clicks back through
 * MenuItem.PerformClick, showing any exception in the exception dialog. The wrapped item can be
 * replaced: setting Text to "-" swaps in a ToolStripSeparator, and any other text swaps back to a
 * ToolStripMenuItem. The mItem setter moves the Click subscription to the new instance. Checked
 * and ToolStripMenuItem apply only while the item is a menu item.
 */
using System;
using System.Runtime.CompilerServices;
using Autodesk.Map.IM.ExceptionDialog;
using Autodesk.Map.IM.Forms.Ui.Interfaces;

namespace Autodesk.Map.IM.Forms;

public class MenuItemDesktop : IMenuItem
{
    private readonly MenuItem mBaseMenu;
    private System.Windows.Forms.ToolStripItem? _mItem;

    internal MenuItemDesktop(ref MenuItem baseMenu)
    {
        mBaseMenu = baseMenu;
        mItem = new System.Windows.Forms.ToolStripMenuItem();
    }

    /// <summary>
    /// Every replacement goes through this setter, which unhooks Click from the old item before
    /// hooking the new one, so only the current item reaches mItem_Click. Synchronized locks the
    /// instance during the swap.
    /// </summary>
    private System.Windows.Forms.ToolStripItem mItem
    {
        get => _mItem!;
        [MethodImpl(MethodImplOptions.Synchronized)]
        set
        {
            if (_mItem != null)
                _mItem.Click -= mItem_Click;

            _mItem = value;

            if (_mItem != null)
                _mItem.Click += mItem_Click;
        }
    }
    public string Text
    {
        get => mItem.Text;
        set
        {
            // Switching kind creates a fresh instance: '-' on a menu item creates a separator, and
            // 'Open' afterwards creates a new ToolStripMenuItem, so image, enabled and checked
            // state set on the old instance are not carried over.
            if (value == "-")
            {
                if (mItem is not System.Windows.Forms.ToolStripSeparator)
                    mItem = new System.Windows.Forms.ToolStripSeparator();
            }
            else
            {
                if (mItem is System.Windows.Forms.ToolStripSeparator)
                    mItem = new System.Windows.Forms.ToolStripMenuItem();
            }
            mItem.Text = value;
        }
    }

    public System.Windows.Forms.ToolStripItem ToolStripItem => mItem;

    /// <summary>
    /// Returns null while the wrapped item is a separator.
    /// </summary>
    public System.Windows.Forms.ToolStripMenuItem? ToolStripMenuItem
    {
        get
        {
            if (mItem is System.Windows.Forms.ToolStripMenuItem toolStripMenu)
            {
                return toolStripMenu;
            }
            else
            {
                return null;
            }
        }
    }

    public bool Checked
    {
        get
        {
            if (mItem is System.Windows.Forms.ToolStripMenuItem toolStripMenu)
            {
                return toolStripMenu.Checked;
            }
            else
            {
                // A separator reads as unchecked, and writes to it are ignored.
                return false;
            }
        }
        set
        {
            if (mItem is System.Windows.Forms.ToolStripMenuItem toolStripMenu)
            {
                toolStripMenu.Checked = value;
            }
        }
    }

    private void mItem_Click(object? sender, EventArgs e)
    {
        try
        {
            mBaseMenu.PerformClick(sender);
        }
        catch (System.Exception exception)
        {
            ExceptionDialog.Dialog.ShowExceptionDialog(exception, true, false);
        }
    }

    public bool Enabled { get => mItem.Enabled; set => mItem.Enabled = value; }
    public bool Visible { get => mItem.Visible; set => mItem.Visible = value; }

    public string PictureFile
    {
        set
        {
            // A name without a dot gets '.ico' appended, so 'open' becomes 'open.ico'; if loading
            // fails, the item keeps its current image.
            if (value.IndexOf(".") < 0)
                value += ".ico";

            try
            {
                mItem.Image = ImageResources.Desktop.IconAsImage.GetIconAsImage(value);
            }
            catch (System.Exception)
            {
                // ignore exceptions - do not show image
            }
        }
    }

    public System.Drawing.Image Image
    {
        get => mItem.Image;
        set => mItem.Image = value;
    }
}
