using System.Collections.ObjectModel;
using System.Text;

namespace Autodesk.Map.IM.Forms.UserControls.ToolStripWeb
{
    /// <summary>
    /// The entries of a tool strip or drop-down, in their order.
    /// </summary>
    public class ToolStripItemCollection : Collection<ToolStripItem>
    {
        internal string ToHtmlString()
        {
            StringBuilder html = new StringBuilder();
            foreach (ToolStripItem item in this)
            {
                if (item.Visible)
                {
                    html.Append(item.ToHtmlString());
                }
            }
            return html.ToString();
        }
    }
}
