/*
 * Sizing, option and cleanup helpers for layout controls. GetRequiredClientSize starts from the
 * preferred size plus padding and widens it to reach the far edge of any item. It then limits the
 * size to the primary screen's working area less 40 pixels, and finally raises it to at least 100
 * by 100. Because the lower limit is applied last, it wins over the screen limit on a very small
 * screen.
 */
using System.Windows.Forms;
using DevExpress.XtraLayout;

namespace Autodesk.iLogic.UiBuilder
{
    using Drawing = System.Drawing;

    using DevExpress.XtraLayout;
    using Padding = System.Windows.Forms.Padding;

    public static class LayoutControlExtensions
    {
        public static Drawing.Size GetRequiredClientSize(this LayoutControl layoutControl, Padding padding)
        {
            // Example: a preferred size of 300×200 with padding 10 on every side gives 320×220.
            int width = layoutControl.PreferredSize.Width + padding.Left + padding.Right;

            int height = layoutControl.PreferredSize.Height + padding.Top + padding.Bottom;

            // Item extents are measured from their locations alone, without the padding added
            // above. Continuing the example, an item at X 250 with width 100 raises the width to
            // 350.
            foreach (BaseLayoutItem item in layoutControl.Items)
            {
                int itemW = item.Location.X + item.Width;
                if (itemW > width)
                {
                    width = itemW;
                }
                int itemH = item.Location.Y + item.Height;
                if (itemH > height)
                {
                    height = itemH;
                }
            }
            #region Prevent the form from being created too large
            // Example: a working area of 1920×1040 caps the size at 1880×1000.
            var desktopArea = Screen.PrimaryScreen.WorkingArea;
            if (width > (desktopArea.Width - 40))
            {
                width = desktopArea.Width - 40;
            }
            if (height > (desktopArea.Height - 40))
            {
                height = desktopArea.Height - 40;
            }
            #endregion Prevent the form from being created too large

            #region Prevent the form from being created too small
            if (width < 100)
            {
                width = 100;
            }
            if (height < 100)
            {
                height = 100; // about two rows of controls
            }
            #endregion Prevent the form from being created too small

            return new Drawing.Size(width, height);
        }

        public static void SetDefaultiLogicOptions(this BaseLayoutItem item)
        {
            // The item can be neither hidden nor dragged while the layout is being customized.
            item.AllowHide = false;
            item.OptionsCustomization.AllowDrag = ItemDragDropMode.DisableAll;
        }

        public static void SetReadOnlyForPreview(this LayoutControl layoutControl)
        {
            foreach (BaseLayoutItem item in layoutControl.Items)
            {
                var itemAsLayoutControlItem = item as LayoutControlItem;
                if (itemAsLayoutControlItem != null)
                {
                    // Only TrackBarWithText controls are switched to read-only; all other controls
                    // stay editable.
                    var trackBar = itemAsLayoutControlItem.Control as TrackBarWithText;
                    if (trackBar != null)
                    {
                        trackBar.ReadOnly = true;
                    }
                }
            }
        }

        public static void DisposeAllControls(this LayoutControl layoutControl)
        {
            if (layoutControl.Items == null)
            {
                return;
            }
            foreach (BaseLayoutItem item in layoutControl.Items)
            {
                var itemAsLayoutControlItem = item as LayoutControlItem;
                if (itemAsLayoutControlItem != null)
                {
                    var control = itemAsLayoutControlItem.Control;
                    if (control != null)
                    {
                        // The control is detached from its item before it is disposed, so the item
                        // no longer refers to a disposed control.
                        itemAsLayoutControlItem.Control = null;
                        control.Dispose();
                    }
                }
            }
        }
    }
}
