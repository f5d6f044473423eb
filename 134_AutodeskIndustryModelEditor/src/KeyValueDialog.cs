using System.Collections;
using System.Windows.Forms;

namespace Autodesk.IndustryModelEditor
{
    /// <summary>A window that lists key/value items, showing the member named by DisplayMember.</summary>
    public class KeyValueDialog : Form
    {
        private readonly ListBox lstItems = new ListBox { Dock = DockStyle.Fill, HorizontalScrollbar = true };

        public KeyValueDialog()
        {
            this.Size = new System.Drawing.Size(500, 400);
            this.Controls.Add(this.lstItems);
        }

        /// <summary>The items shown.</summary>
        public IList Items
        {
            get { return (IList)this.lstItems.DataSource; }
            set { this.lstItems.DataSource = value; }
        }

        /// <summary>The name of the item property that is shown.</summary>
        public string DisplayMember
        {
            get { return this.lstItems.DisplayMember; }
            set { this.lstItems.DisplayMember = value; }
        }
    }
}
