/*
 * Orders ToolStripItem instances by their Text, ignoring case under the current culture's rules,
 * so "apple" sorts before "Banana".
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Map.IM.Data.Doc;

namespace Autodesk.Map.IM.Templates
{
    class FormsMenuItemComparer : IComparer<ToolStripItem>
    {
        #region IComparer<ToolStripItem> Members

        public int Compare(ToolStripItem x, ToolStripItem y)
        {
            return String.Compare(x.Text, y.Text, StringComparison.CurrentCultureIgnoreCase);
        }

        #endregion
    }
}
