using System.Collections.Generic;

namespace Autodesk.Map.IM.Forms.DesignTime
{
    /// <summary>
    /// Keeps the grips (SelectionItem) of the selected control on a DesignerView and finds the
    /// control of the designed form under a point of the view.
    /// </summary>
    internal class SelectionManager
    {
        private readonly DesignerView mHost;
        private readonly List<SelectionItem> mItems = new List<SelectionItem>();
        private bool mIsActive;

        public SelectionManager(DesignerView host)
        {
            mHost = host;
        }

        /// <summary>
        /// True while the view is in selection mode, that is while no toolbox item is chosen.
        /// </summary>
        public bool IsActive
        {
            get { return mIsActive; }
            set { mIsActive = value; }
        }

        /// <summary>
        /// Removes all grips.
        /// </summary>
        public void Clear()
        {
            foreach (SelectionItem item in mItems)
            {
                item.Dispose();
            }
            mItems.Clear();
        }

        /// <summary>
        /// Moves the grips onto the given control; null, the form itself or a control that is not
        /// shown leaves none.
        /// </summary>
        public void SelectComponent(Control control)
        {
            Clear();
            System.Windows.Forms.Control shown = control == null ? null : ShownControl(control);
            if (shown != null && control.Parent != null)
            {
                mItems.Add(new SelectionItem(mHost, shown));
            }
        }

        /// <summary>
        /// The innermost control of the designed form whose area holds the point (x, y) of the view,
        /// or null when the point lies on the form itself.
        /// </summary>
        public Control GetControlAtPoint(System.Windows.Forms.Control view, int x, int y)
        {
            Control root = mHost.DesignerHost?.RootComponent as Control;
            if (root == null)
            {
                return null;
            }
            System.Drawing.Point screenPoint = view.PointToScreen(new System.Drawing.Point(x, y));
            return FindAt(root, screenPoint);
        }

        private static Control FindAt(Control parent, System.Drawing.Point screenPoint)
        {
            // Later children lie on top, so they are tried first.
            for (int index = parent.Controls.Count - 1; index >= 0; index--)
            {
                Control child = (Control)parent.Controls[index];
                System.Windows.Forms.Control shown = ShownControl(child);
                if (shown == null || !shown.Visible || shown.Parent == null)
                {
                    continue;
                }
                if (shown.RectangleToScreen(shown.ClientRectangle).Contains(screenPoint))
                {
                    return FindAt(child, screenPoint) ?? child;
                }
            }
            return null;
        }

        private static System.Windows.Forms.Control ShownControl(Control control)
        {
            return control.DesignerControl ?? control.Desktop;
        }
    }
}
