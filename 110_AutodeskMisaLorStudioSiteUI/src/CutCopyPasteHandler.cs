using System;
using System.Collections;
using System.Windows.Forms;

namespace Autodesk.MisaLor.Studio.Site.UI
{
    /// <summary>
    /// Joins the application's Edit menu to the controls that can cut, copy, paste and delete:
    /// a menu command asks every listener through the Needed events, and each listener acts only
    /// when it holds the focus; a control reports what it can do through DoEditAvailabilityChange,
    /// which enables the menu items.
    /// </summary>
    public static class CutCopyPasteHandler
    {
        public delegate void EditAvailabilityEventType(object sender, EditAvailabilityEventArgs e);

        public static event EventHandler CutNeeded;
        public static event EventHandler CopyNeeded;
        public static event EventHandler PasteNeeded;
        public static event EventHandler DeleteNeeded;
        public static event EditAvailabilityEventType EditAvailabilityChange;

        public static MenuItem menuItemCut;
        public static MenuItem menuItemCopy;
        public static MenuItem menuItemPaste;
        public static MenuItem menuItemDelete;

        private static readonly ArrayList controls = new ArrayList();

        public static void RegisterControl(Control control)
        {
            if (!controls.Contains(control))
            {
                controls.Add(control);
            }
        }

        public static void DeregisterControl(Control control)
        {
            controls.Remove(control);
        }

        public static void DoCutNeeded(object sender)
        {
            Raise(CutNeeded, sender);
        }

        public static void DoCopyNeeded(object sender)
        {
            Raise(CopyNeeded, sender);
        }

        public static void DoPasteNeeded(object sender)
        {
            Raise(PasteNeeded, sender);
        }

        public static void DoDeleteNeeded(object sender)
        {
            Raise(DeleteNeeded, sender);
        }

        /// <summary>
        /// A registered control tells what it can do now; the menu items follow.
        /// </summary>
        public static void DoEditAvailabilityChange(object sender, EditAvailabilityEventArgs e)
        {
            if (sender is Control && !controls.Contains(sender))
            {
                return;
            }
            Enable(menuItemCut, e.Cut);
            Enable(menuItemCopy, e.Copy);
            Enable(menuItemPaste, e.Paste);
            Enable(menuItemDelete, e.Delete);
            EditAvailabilityEventType handler = EditAvailabilityChange;
            if (handler != null)
            {
                handler(sender, e);
            }
        }

        private static void Raise(EventHandler handler, object sender)
        {
            if (handler != null)
            {
                handler(sender, EventArgs.Empty);
            }
        }

        private static void Enable(MenuItem item, bool enabled)
        {
            if (item != null)
            {
                item.Enabled = enabled;
            }
        }
    }
}
